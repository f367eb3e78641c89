// Plays the Unity editor's part for each scene: on sceneLoaded it builds the scene's scripts on
// GameObjects, fills their serialized fields with objects of the field's type (art left blank),
// gives grids their cell prefabs and wires the events the scene wires. It holds no game rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.scripts.Games;
using Assets.scripts.Print;
using Assets.scripts.Timer;
using Assets.scripts.Utility;
using Static;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static partial class SceneBuilder
    {
        /// <summary>
        /// Script types a scene holds once; every field of such a type points at that one object.
        /// </summary>
        private static readonly Type[] SharedTypes =
        {
            typeof(popupScript), typeof(ErrorMessageBox), typeof(PrintHandler), typeof(GameEventHandler),
            typeof(ClaimWindow), typeof(HealthBar), typeof(TicketDetails)
        };

        private static readonly List<(GameObject root, bool active)> roots = new List<(GameObject, bool)>();

        private static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
        {
            ["sceneStartPage"] = StartPage,
            ["sceneTermsConditions"] = Terms,
            ["sceneLogin"] = Login,
            ["sceneGameSelectionnew"] = Lobby,
            ["sceneSettings"] = Settings,
            ["scenePassword"] = Password,
            ["sceneLogData"] = LogData,
            ["sceneUpdater"] = Updater,
            ["sceneMessage"] = Message,
            ["SceneMigrationWindow"] = Migration,
            ["sceneTicketDetailsNew"] = TicketScene,
        };

        public static void Install()
        {
            SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        }

        public static void Build(string sceneName)
        {
            roots.Clear();
            if (Scenes.TryGetValue(sceneName, out var build))
            {
                build();
            }
            else if (Enumerable.Range(1, 40).Any(id => Static_FixedVariable.SceneNameByGameTypeID(id) == sceneName))
            {
                GameScene();
            }
            else
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            }
            foreach (var (root, active) in roots)
            {
                root.SetActive(active);
            }
        }

        #region Scenes

        private static void StartPage()
        {
            var page = Script<startpageScript>();
            ErrorTo(page.OnSystemError_Handler);
            Script<ExceptionManager>();
        }

        private static void Terms()
        {
            ErrorTo(Script<termsCondotionScript>().OnSystemError_Handler);
        }

        private static void Login()
        {
            var login = Script<LoginScript>();
            login.toggle.onValueChanged.AddListener(_ => login.CredToggleChanged());
            ErrorTo(login.OnSystemError_Handler);
            Script<AuthTokenHit>();
        }

        private static void Lobby()
        {
            Script<GameSelectionScript>();
        }

        private static void Settings()
        {
            Script<PrintHandler>();
            var settings = Script<GameSett>();
            Field<TMPro.TMP_Dropdown>(settings, "dropdownMode").options = new List<TMPro.TMP_Dropdown.OptionData>
            {
                new TMPro.TMP_Dropdown.OptionData("Bluetooth"), new TMPro.TMP_Dropdown.OptionData("USB")
            };
            Field<TMPro.TMP_Dropdown>(settings, "dropdownMode").onValueChanged.AddListener(settings.ModeChange);
            Script<BluetoothToggle>();
            ErrorCloses();
        }

        private static void Password()
        {
            Script<PasswordChangeScript>();
            ErrorCloses();
        }

        private static void LogData()
        {
            var log = Script<PointLog>();
            Grid(Field<PointLogGridAdapter>(log, "grid"), "TicketID", "GameName", "PrevBal", "AddPoint", "MinusPoint", "NewBal", "DnT", "TicketAdjType", "BackgroundImage:Image");
            ErrorTo(log.OnSystemError_Handler);
        }

        private static void Updater()
        {
            Script<UpdateScript>();
        }

        private static void Message()
        {
            Script<MessageScript>();
            ErrorCloses();
        }

        private static void Migration()
        {
            Script<PrintHandler>();
            Script<MigrationWindow>();
            ErrorCloses();
        }

        #endregion

        #region Building blocks

        /// <summary>
        /// A root object holding the script, its serialized fields filled; it is activated, and
        /// so awoken, when the whole scene stands. Fields named in leaveEmpty stay null.
        /// </summary>
        public static T Script<T>(bool active = true, params string[] leaveEmpty) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            roots.Add((go, active));
            var script = go.AddComponent<T>();
            Fill(script, leaveEmpty);
            return script;
        }

        private static T Shared<T>(Type type) where T : class
        {
            foreach (var (root, _) in roots)
            {
                var found = root.GetComponentsInChildren<Component>(true).FirstOrDefault(type.IsInstanceOfType);
                if (found != null)
                {
                    return found as T;
                }
            }
            return null;
        }

        public static T Field<T>(object owner, string name) where T : class =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);

        private static void SetField(object owner, string name, object value) =>
            owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(owner, value);

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsDefined(typeof(SerializeField)) || (f.IsPublic && !f.IsDefined(typeof(HideInInspector)) && !f.IsNotSerialized);
                    if (serialized && !f.IsInitOnly)
                    {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>
        /// Fills each empty serialized field with an object of its type, as a scene would hold it.
        /// </summary>
        public static void Fill(Component owner, params string[] leaveEmpty)
        {
            foreach (var f in SerializedFields(owner.GetType()))
            {
                var current = f.GetValue(owner);
                if (leaveEmpty.Contains(f.Name) || (current != null && !(current is UnityEngine.Object o && o == null)))
                {
                    continue;
                }
                var value = Make(f.FieldType, f.Name, owner);
                if (value != null)
                {
                    f.SetValue(owner, value);
                }
            }
        }

        private static object Make(Type type, string name, Component owner)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type == typeof(GameObject))
            {
                return Child(owner.transform, name);
            }
            if (type == typeof(AnimationCurve))
            {
                return AnimationCurve.Linear(0, 0, 1, 1);
            }
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                return Activator.CreateInstance(type);
            }
            if (type.IsArray)
            {
                var items = MakeMany(type.GetElementType(), name, owner);
                var array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in MakeMany(type.GetGenericArguments()[0], name, owner))
                {
                    list.Add(item);
                }
                return list;
            }
            if (!typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            if (SharedTypes.Any(s => s.IsAssignableFrom(type)))
            {
                var shared = Shared<Component>(type);
                if (shared != null || type.IsAbstract)
                {
                    return shared;
                }
                var go = new GameObject(type.Name);
                go.SetActive(false);
                roots.Insert(0, (go, !(type == typeof(popupScript) || type == typeof(ErrorMessageBox) || type == typeof(ClaimWindow))));
                var made = go.AddComponent(type);
                Fill(made);
                return made;
            }
            if (type.IsAbstract || type == owner.GetType())
            {
                return null;
            }
            var child = Child(owner.transform, name);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return child.transform;
            }
            var component = child.GetComponent(type) ?? child.AddComponent(type);
            if (component is Button)
            {
                Child(child.transform, "Text").AddComponent<Text>();
            }
            Fill(component);
            return component;
        }

        /// <summary>
        /// Sprite lists get blank placeholders, enough for the longest result list, and image
        /// stacks ten images; other lists start empty unless the scene gives their items.
        /// </summary>
        private static List<object> MakeMany(Type element, string name, Component owner)
        {
            if (element == typeof(Sprite))
            {
                return Enumerable.Range(0, 120).Select(i => (object)new Sprite { name = name + i }).ToList();
            }
            if (element == typeof(AnimationCurve))
            {
                return Enumerable.Range(0, 12).Select(i => (object)AnimationCurve.Linear(0, 0, 1, 1)).ToList();
            }
            if (element == typeof(Image))
            {
                return Enumerable.Range(0, 10).Select(i => (object)Child(owner.transform, name + i).AddComponent<Image>()).ToList();
            }
            return new List<object>();
        }

        public static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go;
        }

        /// <summary>
        /// The error dialog's button runs the screen's handler with the dialog's category.
        /// </summary>
        private static void ErrorTo(UnityAction<ErrorCategory> handler)
        {
            Shared<ErrorMessageBox>(typeof(ErrorMessageBox))?.OnButton_Click.AddListener(handler);
        }

        /// <summary>
        /// On a screen without a handler, the error dialog's button only closes it.
        /// </summary>
        private static void ErrorCloses()
        {
            var dialog = Shared<ErrorMessageBox>(typeof(ErrorMessageBox));
            dialog?.OnButton_Click.AddListener(_ => dialog.CloseError());
        }

        /// <summary>
        /// A grid's cell prefab: children named as its views holder looks them up ("Name" for a
        /// Text, "Name:Type" otherwise), and an optional component on the cell itself.
        /// </summary>
        private static void Grid(Component grid, params string[] children)
        {
            var prefab = new GameObject(grid.name + "Cell");
            prefab.SetActive(false);
            roots.Add((prefab, false));
            foreach (var spec in children)
            {
                var parts = spec.Split(':');
                var child = parts[0] == "" ? prefab : Child(prefab.transform, parts[0]);
                var type = parts.Length == 1 ? typeof(Text) : Type.GetType("UnityEngine.UI." + parts[1] + ", UnityEngine");
                child.AddComponent(type);
            }
            var parameters = grid.GetType().GetField("Parameters").GetValue(grid);
            parameters.GetType().GetField("CellPrefab").SetValue(parameters, prefab);
        }

        #endregion
    }
}

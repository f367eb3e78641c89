// Stand-in for the Unity engine: UnityEngine.Object, GameObject, Component, Behaviour and
// MonoBehaviour, with the object registry, lifecycle calls, coroutines and invokes that the
// scripts rely on. Frames are driven by StandInPlayer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o == null);

        public override bool Equals(object other) => other is Object o ? this == o : (other == null && this == null);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyNow();
            }
            else if (obj is Component c)
            {
                c.gameObject.RemoveComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null && go.transform.parent == null)
            {
                go.keepOnLoad = true;
            }
            else
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            }
        }

        /// <summary>
        /// Copies a GameObject with its children and components; fields holding values (numbers,
        /// text, colours, vectors) are copied, references are left to the new components.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)(Object)Clone((GameObject)(Object)original, parent);
        }

        private static GameObject Clone(GameObject source, Transform parent)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(false);
            copy.transform.SetParent(parent);
            CopyValues(source.transform, copy.transform);
            foreach (var c in source.GetComponents<Component>())
            {
                if (c is Transform)
                {
                    continue;
                }
                var target = copy.GetComponent(c.GetType()) ?? copy.AddComponent(c.GetType());
                CopyValues(c, target);
            }
            foreach (var child in source.transform.children.ToList())
            {
                Clone(child.gameObject, copy.transform);
            }
            copy.SetActive(source.activeSelf);
            return copy;
        }

        private static void CopyValues(object source, object target)
        {
            for (var type = source.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && (f.FieldType.IsValueType || f.FieldType == typeof(string)))
                    {
                        f.SetValue(target, f.GetValue(source));
                    }
                }
            }
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type) => GameObject.FindAll(type, false).ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();

        private readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        private bool activeSelfValue = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            var rt = new RectTransform();
            rt.gameObjectValue = this;
            components.Add(rt);
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy => !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (destroyed || value == activeSelfValue)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            bool isActive = activeInHierarchy;
            if (wasActive != isActive)
            {
                HierarchyChanged(isActive);
            }
        }

        internal void HierarchyChanged(bool isActive)
        {
            foreach (var b in HierarchyBehaviours(this))
            {
                if (isActive)
                {
                    b.gameObject.ActivateBehaviour(b);
                }
                else
                {
                    b.Deactivate();
                }
            }
        }

        internal static IEnumerable<MonoBehaviour> HierarchyBehaviours(GameObject root)
        {
            foreach (var c in root.components.ToList())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    yield return mb;
                }
            }
            foreach (var child in root.transform.children.ToList())
            {
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                foreach (var mb in HierarchyBehaviours(child.gameObject))
                {
                    yield return mb;
                }
            }
        }

        internal void ActivateBehaviour(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                b.CallLifecycle("Awake");
            }
            if (b.enabled && !b.destroyed && activeInHierarchy)
            {
                b.CallLifecycle("OnEnable");
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null)
                    {
                        AddComponent(t);
                    }
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                ActivateBehaviour(mb);
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                if (activeInHierarchy && mb.enabled && mb.awoken)
                {
                    mb.Deactivate();
                }
                if (mb.awoken)
                {
                    mb.CallLifecycle("OnDestroy");
                }
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            foreach (var child in transform.children.ToList())
            {
                child.gameObject.DestroyNow();
            }
            foreach (var c in components.ToList())
            {
                if (!(c is Transform))
                {
                    RemoveComponent(c);
                }
            }
            transform.SetParent(null);
            destroyed = true;
            transform.destroyed = true;
            all.Remove(this);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectChildren(this, includeInactive, list);
            return list.ToArray();
        }

        private static void CollectChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children)
            {
                CollectChildren(child.gameObject, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
            {
                mb.CallMethod(methodName, value);
            }
        }

        internal static IEnumerable<Component> FindAll(Type type, bool includeInactive)
        {
            foreach (var go in all.ToList())
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (var c in go.components.ToList())
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject => gameObjectValue;

        public Transform transform => gameObjectValue.transform;

        public override string name { get => gameObjectValue.name; set => gameObjectValue.name = value; }

        public string tag => gameObjectValue.tag;

        public T GetComponent<T>() => gameObjectValue.GetComponent<T>();

        public Component GetComponent(Type type) => gameObjectValue.GetComponent(type);

        public T[] GetComponents<T>() => gameObjectValue.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectValue.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectValue.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObjectValue.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null) => gameObjectValue.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken)
                {
                    mb.CallLifecycle(value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal void CallLifecycle(string method) => CallMethod(method, null);

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private static MethodInfo Find(Type owner, string method)
        {
            if (!methods.TryGetValue((owner, method), out var found))
            {
                for (var type = owner; found == null && type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                }
                methods[(owner, method)] = found;
            }
            return found;
        }

        internal void CallMethod(string method, object arg)
        {
            var m = Find(GetType(), method);
            if (m == null)
            {
                return;
            }
            try
            {
                var ret = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (ret is IEnumerator routine)
                {
                    StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal void Deactivate()
        {
            if (awoken && enabled)
            {
                CallLifecycle("OnDisable");
            }
            StopAllCoroutines();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine?.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                co.Stop();
            }
        }

        public void Invoke(string methodName, float time) => StandInPlayer.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => StandInPlayer.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => StandInPlayer.CancelInvokes(this, null);

        public void CancelInvoke(string methodName) => StandInPlayer.CancelInvokes(this, methodName);

        public bool IsInvoking(string methodName) => StandInPlayer.IsInvoking(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine: a stack of iterators and what the top one waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float resumeAt;
        internal int waitFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            StandInPlayer.coroutines.Add(this);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
            StandInPlayer.coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done)
            {
                return false;
            }
            switch (waitingFor)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case WaitForSeconds _:
                    return !endOfFrame && Time.time >= resumeAt;
                case Coroutine other:
                    return !endOfFrame && other.done;
                case AsyncOperation op:
                    return !endOfFrame && op.isDone;
                default:
                    return !endOfFrame && StandInPlayer.frameCount > waitFrame;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = current;
                waitFrame = StandInPlayer.frameCount;
                if (current is WaitForSeconds w)
                {
                    resumeAt = Time.time + w.seconds;
                }
                return;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}

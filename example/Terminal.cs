// Plays the player's part: runs the commands a person would give the terminal (a button's method,
// typing, toggles, dropdowns, keys, a camera scan, waiting) and reports what newly shows: popups,
// the error dialog and printed slips.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public class Terminal
    {
        private readonly TextWriter output;
        private readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();
        private int printedLines;

        public Terminal(TextWriter output)
        {
            this.output = output;
            printedLines = File.Exists(WinPrinting.WinPrint.PrintFile) ? File.ReadAllLines(WinPrinting.WinPrint.PrintFile).Length : 0;
        }

        /// <summary>
        /// Runs one command line; false once the terminal should end.
        /// </summary>
        public bool Run(string line)
        {
            var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            string rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "quit":
                    return false;
                case "click":
                    Click(words[1], words.Length > 2 ? words[2] : null);
                    break;
                case "type":
                    SetField(words[1], words.Length > 2 ? words[2] : "");
                    break;
                case "toggle":
                case "choose":
                    SetField(words[1], words[2]);
                    break;
                case "key":
                    StandInPlayer.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    break;
                case "scan":
                    UnityEngine.Object.FindObjectOfType<QRCode.QRCodeDecodeController>()?.Scan(rest);
                    break;
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show();
                    break;
                case "open":
                    SceneManager.LoadScene(words[1]);
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
            // A scene the command opens runs its Start in the frame after it loads.
            StandInPlayer.RunFrame();
            StandInPlayer.RunFrame();
            Report();
            return !StandInPlayer.QuitRequested;
        }

        /// <summary>
        /// Runs frames in real time for the given seconds, reporting what shows as it comes.
        /// </summary>
        public void Wait(float seconds) => StandInPlayer.RunSeconds(seconds, Report);

        /// <summary>
        /// Scripts by type or object name, the active ones first: a scene's button may also call a
        /// window that is still hidden.
        /// </summary>
        private static IEnumerable<MonoBehaviour> Scripts(string name) =>
            Resources.FindObjectsOfTypeAll<MonoBehaviour>()
                .Where(s => name == null || s.GetType().Name == name || s.name == name)
                .OrderBy(s => s.gameObject.activeInHierarchy ? 0 : 1);

        private void Click(string target, string arg)
        {
            string script = target.Contains('.') ? target.Substring(0, target.LastIndexOf('.')) : null;
            string method = target.Substring(target.LastIndexOf('.') + 1);
            foreach (var s in Scripts(script))
            {
                var m = s.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1))
                    ?? s.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(PointerEventData));
                if (m != null && arg == null && m.GetParameters().Length == 1)
                {
                    arg = "Left";
                }
                if (m == null)
                {
                    continue;
                }
                var args = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType, s) };
                try
                {
                    if (m.Invoke(s, args) is System.Collections.IEnumerator routine)
                    {
                        s.StartCoroutine(routine);
                    }
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
                return;
            }
            output.WriteLine("no active script has " + target);
        }

        private static object Convert(string value, Type type, MonoBehaviour target)
        {
            if (type == typeof(PointerEventData))
            {
                var button = (PointerEventData.InputButton)Enum.Parse(typeof(PointerEventData.InputButton), value, true);
                return new PointerEventData(null) { button = button, pointerEnter = target.gameObject };
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            if (type == typeof(bool))
            {
                return value == "on" || value == "true" || value == "True";
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets what a person enters in a script's field: an input field's text, a toggle or a
        /// dropdown's choice.
        /// </summary>
        private void SetField(string target, string value)
        {
            string script = target.Substring(0, target.LastIndexOf('.'));
            string name = target.Substring(target.LastIndexOf('.') + 1);
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var owner = Scripts(script).FirstOrDefault(s => s.GetType().GetField(name, flags) != null);
            var field = owner?.GetType().GetField(name, flags);
            switch (field?.GetValue(owner))
            {
                case InputField input:
                    input.text = value;
                    break;
                case TMP_InputField tmpInput:
                    tmpInput.text = value;
                    break;
                case Toggle toggle:
                    toggle.isOn = value == "on";
                    break;
                case ToggleButton toggleButton:
                    toggleButton.IsOn = value == "on";
                    break;
                case TMP_Dropdown dropdown:
                    dropdown.value = int.Parse(value);
                    break;
                case UI.Dates.DatePicker picker:
                    picker.SelectedDate = DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    break;
                default:
                    output.WriteLine("no field " + target);
                    break;
            }
        }

        private void Show()
        {
            output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
            {
                output.WriteLine("  " + text.name + ": " + text.text.Replace(Environment.NewLine, " / "));
            }
            foreach (var toggle in UnityEngine.Object.FindObjectsOfType<ToggleButton>())
            {
                output.WriteLine("  " + toggle.name + ": " + (toggle.IsOn ? "on" : "off"));
            }
            foreach (var dropdown in UnityEngine.Object.FindObjectsOfType<TMP_Dropdown>())
            {
                output.WriteLine("  " + dropdown.name + ": " + string.Join(" | ", dropdown.options.Select((o, i) => (i == dropdown.value ? "*" : "") + o.text)));
            }
        }

        /// <summary>
        /// Prints popups and error dialogs that newly show, and slips newly printed.
        /// </summary>
        public void Report()
        {
            foreach (var popup in UnityEngine.Object.FindObjectsOfType<popupScript>())
            {
                Note(popup, "popup: " + popup.txtMessage.text);
            }
            foreach (var dialog in UnityEngine.Object.FindObjectsOfType<ErrorMessageBox>())
            {
                Note(dialog, "error: " + dialog.txtCaption.text + " - " + dialog.txtMessage.text + " [" + dialog.txtButtonText.text + "]");
            }
            foreach (var hidden in shown.Keys.Where(c => c == null || !c.gameObject.activeInHierarchy).ToList())
            {
                shown.Remove(hidden);
            }
            if (File.Exists(WinPrinting.WinPrint.PrintFile))
            {
                var lines = File.ReadAllLines(WinPrinting.WinPrint.PrintFile);
                foreach (var l in lines.Skip(printedLines))
                {
                    output.WriteLine("printed: " + l);
                }
                printedLines = lines.Length;
            }
        }

        private void Note(Component window, string text)
        {
            if (!shown.TryGetValue(window, out var before) || before != text)
            {
                output.WriteLine(text);
                shown[window] = text;
            }
        }
    }
}

// Stand-in for the TextMesh Pro package: the input field and dropdown keep their text, options and
// value; setting the dropdown's value raises onValueChanged, as in the package.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        private int valueField;

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get => valueField;
            set
            {
                value = UnityEngine.Mathf.Clamp(value, 0, options.Count - 1);
                if (valueField == value)
                {
                    return;
                }
                valueField = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// The value is kept within the options, as the package does.
        /// </summary>
        public void SetValueWithoutNotify(int input) => valueField = UnityEngine.Mathf.Clamp(input, 0, options.Count - 1);
    }
}

// Stand-in for TextMesh Pro: TMP_Dropdown; it keeps its options and value and fires onValueChanged as the package does (see README).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public partial class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public string text { get { return m_Text; } set { m_Text = value; } }

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;

        public DropdownEvent onValueChanged = new DropdownEvent();
        public TMP_Text captionText;

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; RefreshShownValue(); }
        }

        public int value
        {
            get { return m_Value; }
            set { SetValue(value, true); }
        }

        public void SetValueWithoutNotify(int input)
        {
            SetValue(input, false);
        }

        private void SetValue(int value, bool sendCallback)
        {
            // In this stub the early return holds always; the package takes it only while the
            // application is playing.
            if (value == m_Value || options.Count == 0)
                return;
            m_Value = Mathf.Clamp(value, 0, options.Count - 1);
            RefreshShownValue();
            if (sendCallback)
                onValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            // Only the caption text is set; the package also sets the caption image from the
            // option.
            if (captionText != null)
                captionText.text = options.Count > 0 && m_Value >= 0 && m_Value < options.Count ? options[m_Value].text ?? string.Empty : string.Empty;
        }

        public void AddOptions(List<string> options)
        {
            for (int i = 0; i < options.Count; i++)
                this.options.Add(new OptionData(options[i]));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }
}

// Stand-in for TextMesh Pro: the rest of TMP_InputField; it stores its text and fires its events as the package does (see README).
using System;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public partial class TMP_InputField
    {
        public enum ContentType
        {
            Standard,
            Autocorrected,
            IntegerNumber,
            DecimalNumber,
            Alphanumeric,
            Name,
            EmailAddress,
            Password,
            Pin,
            Custom
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] protected string m_Text = string.Empty;

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public SubmitEvent onSubmit = new SubmitEvent();
        public SelectionEvent onSelect = new SelectionEvent();
        public SelectionEvent onDeselect = new SelectionEvent();

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        public ContentType contentType;
        public OnValidateInput onValidateInput;

        private bool m_AllowInput;

        public bool isFocused
        {
            get { return m_AllowInput; }
        }

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        public void SetTextWithoutNotify(string input)
        {
            SetText(input, false);
        }

        protected virtual void SetText(string value, bool sendCallback)
        {
            if (value == null)
                value = string.Empty;
            if (m_Text == value)
                return;
            m_Text = value;
            if (sendCallback)
                onValueChanged.Invoke(m_Text);
        }

        /// <summary>
        /// Here the field counts as focused at once, whether or not it is active or interactable.
        /// TextMesh Pro checks both and activates the field on its next update.
        /// </summary>
        public void ActivateInputField()
        {
            m_AllowInput = true;
        }

        /// <summary>
        /// This body is empty. TextMesh Pro rebuilds the shown label from the text here.
        /// </summary>
        public void ForceLabelUpdate()
        {
        }

        protected TouchScreenKeyboard.Status UpdateLabel(ushort value)
        {
            return default;
        }
    }
}

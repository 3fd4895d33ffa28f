// Stand-in for the Unity engine: localization package, LocalizeStringEvent (see README).
using System;
using UnityEngine.Events;

namespace UnityEngine.Localization.Components
{
    // While enabled, sends its string to OnUpdateString whenever the string changes.
    public partial class LocalizeStringEvent : MonoBehaviour
    {
        [Serializable]
        public partial class UnityEventString : UnityEvent<string>
        {
        }

        [SerializeField] private LocalizedString m_StringReference = new LocalizedString();
        [SerializeField] private UnityEventString m_UpdateString = new UnityEventString();

        public LocalizedString StringReference
        {
            get { return m_StringReference; }
            set
            {
                if (isActiveAndEnabled) m_StringReference.StringChanged -= UpdateString;
                m_StringReference = value;
                if (isActiveAndEnabled) m_StringReference.StringChanged += UpdateString;
            }
        }

        public UnityEventString OnUpdateString
        {
            get { return m_UpdateString; }
            set { m_UpdateString = value; }
        }

        protected virtual void UpdateString(string value)
        {
            m_UpdateString.Invoke(value);
        }

        protected virtual void OnEnable()
        {
            m_StringReference.StringChanged += UpdateString;
        }

        protected virtual void OnDisable()
        {
            m_StringReference.StringChanged -= UpdateString;
        }
    }
}

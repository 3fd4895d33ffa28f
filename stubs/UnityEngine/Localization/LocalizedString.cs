// Stand-in for the Unity engine: localization package, LocalizedReference and LocalizedString (see README).
using System;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    [Serializable]
    public abstract partial class LocalizedReference
    {
        [SerializeField] private TableReference m_TableReference;
        [SerializeField] private TableEntryReference m_TableEntryReference;

        public TableReference TableReference
        {
            get { return m_TableReference; }
            set { m_TableReference = value; ForceUpdate(); }
        }

        public TableEntryReference TableEntryReference
        {
            get { return m_TableEntryReference; }
            set { m_TableEntryReference = value; ForceUpdate(); }
        }

        public bool IsEmpty
        {
            get
            {
                return m_TableReference.ReferenceType == TableReference.Type.Empty
                    || m_TableEntryReference.ReferenceType == TableEntryReference.Type.Empty;
            }
        }

        public void SetReference(TableReference table, TableEntryReference entry)
        {
            m_TableReference = table;
            m_TableEntryReference = entry;
            ForceUpdate();
        }

        protected virtual void ForceUpdate()
        {
        }
    }

    // Looks its entry up in the string database; with no table holding it, the entry's key is
    // the text.
    [Serializable]
    public partial class LocalizedString : LocalizedReference
    {
        public delegate void ChangeHandler(string value);

        private ChangeHandler m_ChangeHandler;

        public LocalizedString()
        {
        }

        public LocalizedString(TableReference tableReference, TableEntryReference entryReference)
        {
            SetReference(tableReference, entryReference);
        }

        // As in the package: a new subscriber is called at once, and again whenever the
        // reference or the selected locale changes.
        public event ChangeHandler StringChanged
        {
            add
            {
                if (m_ChangeHandler == null) LocalizationSettings.SelectedLocaleChanged += OnSelectedLocaleChanged;
                m_ChangeHandler += value;
                value(GetLocalizedString());
            }
            remove
            {
                m_ChangeHandler -= value;
                if (m_ChangeHandler == null) LocalizationSettings.SelectedLocaleChanged -= OnSelectedLocaleChanged;
            }
        }

        public string GetLocalizedString()
        {
            return LocalizationSettings.StringDatabase.GetLocalizedString(TableReference, TableEntryReference);
        }

        public string GetLocalizedString(params object[] arguments)
        {
            return LocalizationSettings.StringDatabase.GetLocalizedString(TableReference, TableEntryReference, arguments);
        }

        protected override void ForceUpdate()
        {
            m_ChangeHandler?.Invoke(GetLocalizedString());
        }

        private void OnSelectedLocaleChanged(Locale locale)
        {
            ForceUpdate();
        }
    }

    // No asset tables are here, so the clip is never found.
    [Serializable]
    public partial class LocalizedAudioClip : LocalizedReference
    {
        public AudioClip LoadAsset()
        {
            return null;
        }
    }
}

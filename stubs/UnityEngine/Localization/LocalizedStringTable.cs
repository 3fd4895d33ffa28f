// Stand-in for the Unity engine: localization package, LocalizedStringTable (see README).
using System;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    [Serializable]
    public partial class LocalizedStringTable
    {
        public delegate void ChangeHandler(StringTable value);

        [SerializeField] private TableReference m_TableReference;
        private ChangeHandler m_ChangeHandler;

        public TableReference TableReference
        {
            get { return m_TableReference; }
            set { m_TableReference = value; m_ChangeHandler?.Invoke(GetTable()); }
        }

        // As in the package: a new subscriber gets the table at once, and again whenever the
        // selected locale changes.
        public event ChangeHandler TableChanged
        {
            add
            {
                if (m_ChangeHandler == null) LocalizationSettings.SelectedLocaleChanged += OnSelectedLocaleChanged;
                m_ChangeHandler += value;
                value(GetTable());
            }
            remove
            {
                m_ChangeHandler -= value;
                if (m_ChangeHandler == null) LocalizationSettings.SelectedLocaleChanged -= OnSelectedLocaleChanged;
            }
        }

        public StringTable GetTable()
        {
            return LocalizationSettings.StringDatabase.GetTable(m_TableReference);
        }

        private void OnSelectedLocaleChanged(Locale locale)
        {
            m_ChangeHandler?.Invoke(GetTable());
        }
    }
}

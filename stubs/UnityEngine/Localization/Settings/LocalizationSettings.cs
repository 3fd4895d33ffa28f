// Stand-in for the Unity engine: localization package, LocalizationSettings with one English locale (see README).
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization.Settings
{
    public partial class LocalizationSettings : ScriptableObject
    {
        private static LocalizationSettings s_Instance;
        private static LocalesProvider s_AvailableLocales;
        private static Locale s_SelectedLocale;
        private static readonly LocalizedStringDatabase s_StringDatabase = new LocalizedStringDatabase();

        public static event Action<Locale> SelectedLocaleChanged;

        // Nothing is loaded, so initialisation is complete from the start.
        public static AsyncOperationHandle<LocalizationSettings> InitializationOperation
        {
            get
            {
                if (s_Instance == null) s_Instance = CreateInstance<LocalizationSettings>();
                return new AsyncOperationHandle<LocalizationSettings>(s_Instance);
            }
        }

        public static LocalesProvider AvailableLocales
        {
            get
            {
                // This stub offers only one locale, English, which it builds on first use. The
                // package loads the project's own locales instead.
                if (s_AvailableLocales == null)
                {
                    s_AvailableLocales = new LocalesProvider();
                    Locale english = Locale.CreateLocale("en");
                    english.LocaleName = "English";
                    s_AvailableLocales.Locales.Add(english);
                }
                return s_AvailableLocales;
            }
        }

        public static Locale SelectedLocale
        {
            get
            {
                if (s_SelectedLocale == null) s_SelectedLocale = AvailableLocales.Locales[0];
                return s_SelectedLocale;
            }
            set
            {
                if (ReferenceEquals(s_SelectedLocale, value)) return;
                s_SelectedLocale = value;
                SelectedLocaleChanged?.Invoke(value);
            }
        }

        public static LocalizedStringDatabase StringDatabase
        {
            get { return s_StringDatabase; }
        }
    }

    public partial class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
    }
}

// Stand-in for the Unity engine: localization package, Locale and LocaleIdentifier (see README).
using System;
using System.Globalization;

namespace UnityEngine.Localization
{
    public partial class Locale : ScriptableObject
    {
        [SerializeField] private LocaleIdentifier m_Identifier;
        [SerializeField] private string m_LocaleName;

        public LocaleIdentifier Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        public string LocaleName
        {
            get
            {
                if (!string.IsNullOrEmpty(m_LocaleName)) return m_LocaleName;
                CultureInfo cultureInfo = m_Identifier.CultureInfo;
                return cultureInfo != null ? cultureInfo.EnglishName : m_Identifier.Code;
            }
            set { m_LocaleName = value; }
        }

        public static Locale CreateLocale(string code)
        {
            Locale locale = CreateInstance<Locale>();
            locale.m_Identifier = new LocaleIdentifier(code);
            locale.name = code;
            return locale;
        }
    }

    [Serializable]
    public partial struct LocaleIdentifier
    {
        [SerializeField] private string m_Code;

        public LocaleIdentifier(string code)
        {
            m_Code = code;
        }

        public string Code
        {
            get { return m_Code; }
        }

        // Null when the runtime knows no culture for the code.
        public CultureInfo CultureInfo
        {
            get
            {
                if (string.IsNullOrEmpty(m_Code)) return null;
                try
                {
                    return CultureInfo.GetCultureInfo(m_Code);
                }
                catch (CultureNotFoundException)
                {
                    return null;
                }
            }
        }
    }
}

// Stand-in for the Unity engine: localization package, LocalizedStringDatabase (see README).
using System.Collections.Generic;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.Localization.Tables;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization.Settings
{
    // One string table per collection name, empty until filled with AddEntry. A lookup that no
    // table answers gives the entry's key.
    public partial class LocalizedStringDatabase
    {
        private readonly Dictionary<string, StringTable> m_Tables = new Dictionary<string, StringTable>();

        public StringTable GetTable(TableReference tableReference)
        {
            string name = tableReference.TableCollectionName ?? string.Empty;
            StringTable table;
            if (!m_Tables.TryGetValue(name, out table) || table == null)
            {
                table = ScriptableObject.CreateInstance<StringTable>();
                table.name = name;
                m_Tables[name] = table;
            }
            return table;
        }

        public string GetLocalizedString(TableReference tableReference, TableEntryReference tableEntryReference, params object[] arguments)
        {
            StringTableEntry entry = GetTable(tableReference).GetEntryFromReference(tableEntryReference);
            if (entry == null)
            {
                // A missing entry gives its key or its id here. The package by default gives a
                // missing-translation message.
                if (tableEntryReference.ReferenceType == TableEntryReference.Type.Id) return tableEntryReference.KeyId.ToString();
                return tableEntryReference.Key ?? string.Empty;
            }
            string value = entry.GetLocalizedString();
            return arguments != null && arguments.Length > 0 ? Smart.Format(value, arguments) : value;
        }

        public AsyncOperationHandle<string> GetLocalizedStringAsync(TableReference tableReference, TableEntryReference tableEntryReference, params object[] arguments)
        {
            // The handle is already complete when it is returned. The package's operation may
            // still be loading.
            return new AsyncOperationHandle<string>(GetLocalizedString(tableReference, tableEntryReference, arguments));
        }
    }
}

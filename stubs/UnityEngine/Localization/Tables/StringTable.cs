// Stand-in for the Unity engine: localization package, StringTable, StringTableEntry, TableReference, TableEntryReference (see README).
using System;
using System.Collections.Generic;

namespace UnityEngine.Localization.Tables
{
    public partial class StringTable : ScriptableObject
    {
        private readonly Dictionary<string, StringTableEntry> m_Entries = new Dictionary<string, StringTableEntry>();

        public StringTableEntry AddEntry(string key, string localized)
        {
            StringTableEntry entry = new StringTableEntry(key, localized);
            m_Entries[key] = entry;
            return entry;
        }

        /// <summary>
        /// For a non-null key this stub never gives null. The package's StringTable gives null for
        /// a key it does not hold.
        /// </summary>
        public StringTableEntry GetEntry(string key)
        {
            StringTableEntry entry;
            if (key == null) return null;
            // No table here holds the game's strings: an entry that is missing reads as its key.
            return m_Entries.TryGetValue(key, out entry) ? entry : new StringTableEntry(key, key);
        }

        // Entries are kept by key only, so an id reference finds none.
        public StringTableEntry GetEntryFromReference(TableEntryReference entryReference)
        {
            return entryReference.ReferenceType == TableEntryReference.Type.Name ? GetEntry(entryReference.Key) : null;
        }
    }

    public partial class StringTableEntry
    {
        public StringTableEntry(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }
        public string Value { get; set; }

        public string GetLocalizedString()
        {
            return Value;
        }
    }

    [Serializable]
    public partial struct TableReference
    {
        public enum Type
        {
            Empty = 0,
            Guid = 1,
            Name = 2
        }

        [SerializeField] private string m_TableCollectionName;

        public Type ReferenceType
        {
            get { return string.IsNullOrEmpty(m_TableCollectionName) ? Type.Empty : Type.Name; }
        }

        public string TableCollectionName
        {
            get { return m_TableCollectionName; }
        }

        public static implicit operator TableReference(string tableCollectionName)
        {
            return new TableReference { m_TableCollectionName = tableCollectionName };
        }
    }

    [Serializable]
    public partial struct TableEntryReference
    {
        public enum Type
        {
            Empty = 0,
            Name = 1,
            Id = 2
        }

        [SerializeField] private long m_KeyId;
        [SerializeField] private string m_Key;

        public Type ReferenceType
        {
            get
            {
                if (!string.IsNullOrEmpty(m_Key)) return Type.Name;
                return m_KeyId != 0 ? Type.Id : Type.Empty;
            }
        }

        public string Key
        {
            get { return m_Key; }
        }

        public long KeyId
        {
            get { return m_KeyId; }
        }

        public static implicit operator TableEntryReference(string key)
        {
            return new TableEntryReference { m_Key = key };
        }

        public static implicit operator TableEntryReference(long keyId)
        {
            return new TableEntryReference { m_KeyId = keyId };
        }
    }
}

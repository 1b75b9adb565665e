/*
 * Gives each setting id one shared object. Every constructed SettingID enters a static
 * case-insensitive dictionary, and getSettingIDByID returns the entry for an id or creates and
 * registers a String-kind one. Equality, hashing and == compare only the id, ignoring case and
 * Kind.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;

namespace Zentevik.GALNENIA.SpeechExec.Common.IDs
{
    /// <summary>The id of a setting (the ID attribute in the settings files) and the kind of its value.</summary>
    public sealed class SettingID
    {
        /// <summary>
        /// Keyed ignoring case, so "abc" and "ABC" share one slot. A later constructor call with
        /// the same id overwrites the earlier entry.
        /// </summary>
        private static readonly Dictionary<string, SettingID> s_byID = new Dictionary<string, SettingID>(StringComparer.OrdinalIgnoreCase);

        public SettingID(string id, SettingKind kind)
        {
            ID = id;
            Kind = kind;
            lock (s_byID)
                s_byID[id] = this;
        }

        public string ID { get; private set; }

        public SettingKind Kind { get; private set; }

        /// <summary>The known setting of that id; an unknown id gets a string setting.</summary>
        public static SettingID getSettingIDByID(string id)
        {
            // Runs the SettingIDs type initializer first, so SettingID objects created there are
            // registered before the search.
            RuntimeHelpers.RunClassConstructor(typeof(SettingIDs).TypeHandle);
            SettingID result;
            lock (s_byID)
            {
                if (s_byID.TryGetValue(id, out result))
                    return result;
            }
            // The constructor registers this new object, so a second lookup of the same id returns
            // it.
            return new SettingID(id, SettingKind.String);
        }

        public override bool Equals(object obj)
        {
            var other = obj as SettingID;
            // Kind plays no part: ids "a" and "A" are equal even if their kinds differ.
            return other != null && string.Equals(ID, other.ID, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(ID);
        }

        public static bool operator ==(SettingID a, SettingID b)
        {
            return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
        }

        public static bool operator !=(SettingID a, SettingID b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return ID;
        }
    }
}

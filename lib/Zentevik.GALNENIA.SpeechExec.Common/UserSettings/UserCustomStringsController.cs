/*
 * Keeps one shared collection of user-typed strings per property ID and turns it to and from a
 * Base64 array of "propertyID=value" entries. Each Add on the collection raises the controller's
 * change event, except while FromBase64 refills it, so the owner stores ToBase64 only after new
 * user strings. Initialized turns true only after a FromBase64 call completes.
 */
using System;
using System.Collections.Generic;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace Zentevik.GALNENIA.SpeechExec.Common.UserSettings
{
    /// <summary>
    /// Keeps the user's own values of set-of-strings dictation properties (stored Base64 in Dict_CustomStringPropValues),
    /// so they are offered again beside the configured values.
    /// </summary>
    public sealed class UserCustomStringsController
    {
        private static readonly UserCustomStringsController m_instance = new UserCustomStringsController();

        public static UserCustomStringsController I => m_instance;

        /// <summary>Raised when a string is added; the owner stores <see cref="ToBase64"/> then.</summary>
        public event VoidDelegate UserCustomStringPropertiesChanged;

        public UserCustomStringCollection CustomStringProperties { get; } = new UserCustomStringCollection();

        public bool Enabled { get; set; }

        public bool Initialized { get; private set; }

        /// <summary>
        /// True only while FromBase64 refills the collection, so those Add calls don't raise
        /// UserCustomStringPropertiesChanged.
        /// </summary>
        private bool m_loading;

        private UserCustomStringsController()
        {
            CustomStringProperties.Changed += () =>
            {
                if (!m_loading)
                    UserCustomStringPropertiesChanged?.Invoke();
            };
        }

        public string[] GetCustomStringsByPropertyID(string propertyID)
        {
            // GetValues gives null for an unknown ID; callers get an empty array instead.
            return CustomStringProperties.GetValues(propertyID) ?? new string[0];
        }

        /// <summary>The strings as "propertyID=value" entries.</summary>
        public string ToBase64()
        {
            var entries = new List<string>();
            // Each value becomes its own entry: ID "A" with values "x" and "y" gives "A=x" and
            // "A=y".
            foreach (string key in CustomStringProperties.AllKeys)
                foreach (string value in CustomStringProperties.GetValues(key))
                    entries.Add(key + "=" + value);
            return Base64Helper.ToBase64WithXmlSerializer(entries.ToArray());
        }

        public void FromBase64(string base64)
        {
            m_loading = true;
            CustomStringProperties.Clear();
            try
            {
                foreach (string entry in Base64Helper.FromBase64WithXmlSerializer<string[]>(base64))
                {
                    // Splits at the first '=', so "A=b=c" gives ID "A" and value "b=c"; entries
                    // with no '=' or a leading '=' are skipped.
                    int separator = entry.IndexOf('=');
                    if (separator > 0)
                        CustomStringProperties.Add(entry.Substring(0, separator), entry.Substring(separator + 1));
                }
            }
            finally
            {
                // Reset even when deserializing throws; Initialized is then left unchanged.
                m_loading = false;
            }
            Initialized = true;
        }
    }
}

/*
 * Holds device settings as name/value pairs whose names ignore case, loaded from and saved to
 * name=value text lines. Every value is checked for control characters, and setting null removes a
 * name. Keyword contents are stored as numbered entries and read until the first gap.
 * ModifyKeyword1 rewrites keyword 1's list and can then pass the whole set to the write callback
 * supplied by its creator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec.DPM.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.DPM
{
    /// <summary>
    /// A set of device settings (name=value lines in a settings file). Keyword k (1..5) has a name (the dictation property
    /// it is mapped to, "Keyword{k}Name") and a list of contents ("Keyword{k}Content{i}", i from 0; content 0 is the active one).
    /// </summary>
    public class DpmDeviceSettings
    {
        /// <summary>
        /// These codes become the ErrorString of the thrown ExDpmComException, which
        /// DpmHandler.onTransferKeywords passes on to its host.
        /// </summary>
        public const string ERRORCODE_INVALID_CHARACTER = "dpmCtrlInvalidCharacter";
        public const string ERRORCODE_INVALID_LINE = "dpmCtrlInvalidLine";

        /// <summary>
        /// Names ignore case, so Keyword1Content0 and keyword1content0 are one entry.
        /// </summary>
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Action<DpmDeviceSettings> m_writeToDevice;

        internal DpmDeviceSettings(Action<DpmDeviceSettings> writeToDevice)
        {
            m_writeToDevice = writeToDevice;
        }

        public string this[string name]
        {
            get
            {
                string value;
                // A missing name gives null, which the keyword readers treat as the end of a list.
                return m_values.TryGetValue(name, out value) ? value : null;
            }
            set
            {
                // Null removes the name, which is how lists are trimmed and entries cleared.
                if (value == null)
                {
                    m_values.Remove(name);
                }
                else
                {
                    // Save writes one setting per line, so a line break or other control character
                    // in a value would split it; such a value throws before it is stored.
                    checkValue(value);
                    m_values[name] = value;
                }
            }
        }

        public IEnumerable<KeyValuePair<string, string>> Values
        {
            // A copy, so callers may change the settings while looping over it.
            get { return m_values.ToList(); }
        }

        public void Clear()
        {
            m_values.Clear();
        }

        /// <summary>Replaces all settings with the ones of the file.</summary>
        public void Load(string file)
        {
            // The file is parsed into a separate dictionary first, so a bad line throws and leaves
            // the current settings untouched.
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim().Length == 0 || line.StartsWith(";"))
                {
                    continue;
                }
                int pos = line.IndexOf('=');
                // No '=' (pos -1) or an empty name (pos 0) is an invalid line.
                if (pos <= 0)
                {
                    throw new ExDpmComException(ERRORCODE_INVALID_LINE, "Invalid settings line: " + line);
                }
                // The line splits at the first '=': A=b=c gives name A and value b=c. The name is
                // trimmed and the value is not, and a repeated name keeps its last value.
                string value = line.Substring(pos + 1);
                checkValue(value);
                values[line.Substring(0, pos).Trim()] = value;
            }
            m_values.Clear();
            foreach (var pair in values)
            {
                m_values[pair.Key] = pair.Value;
            }
        }

        public void Save(string file)
        {
            // Lines follow the dictionary's order; a later Load reads the same pairs back.
            File.WriteAllLines(file, m_values.Select(pair => pair.Key + "=" + pair.Value).ToArray());
        }

        public string getKeywordContent(int keyword, int index)
        {
            return this["Keyword" + keyword + "Content" + index];
        }

        public void setKeywordContent(int keyword, int index, string value)
        {
            this["Keyword" + keyword + "Content" + index] = value;
        }

        /// <summary>The contents of a keyword, in order.</summary>
        public List<string> getKeywordContents(int keyword)
        {
            var ret = new List<string>();
            // Reads Content0, Content1 and so on until one is missing; Content0, Content1 and
            // Content3 give two items.
            for (string value; (value = getKeywordContent(keyword, ret.Count)) != null;)
            {
                ret.Add(value);
            }
            return ret;
        }

        private void setKeywordContents(int keyword, List<string> contents)
        {
            // The old count decides how far to write. With 3 old items and 2 new ones, index 2
            // gets null, which removes it.
            int count = getKeywordContents(keyword).Count;
            for (int i = 0; i < Math.Max(count, contents.Count); i++)
            {
                setKeywordContent(keyword, i, i < contents.Count ? contents[i] : null);
            }
        }

        /// <summary>Adds the author to the author keyword (keyword 1) if it is missing; makes it the active one if asked, and writes the settings to the connected device if asked.</summary>
        public void ModifyKeyword1(string author, bool makeActive, bool writeToDevice)
        {
            List<string> contents = getKeywordContents(1);
            if (makeActive)
            {
                // Removing and then inserting moves the author to the front without a duplicate:
                // A, B with B made active becomes B, A.
                contents.Remove(author);
                contents.Insert(0, author);
            }
            else if (!contents.Contains(author))
            {
                contents.Add(author);
            }
            setKeywordContents(1, contents);
            if (writeToDevice)
            {
                // With DpmHandler's callback this needs a connected device, and when it throws the
                // settings have already changed.
                m_writeToDevice(this);
            }
        }

        private static void checkValue(string value)
        {
            if (value.Any(c => char.IsControl(c)))
            {
                throw new ExDpmComException(ERRORCODE_INVALID_CHARACTER, "Invalid character in a device setting.");
            }
        }
    }
}

/*
 * The properties of one dictation, kept in the XML file beside its sound file: a serialised DataSet whose
 * rows are the properties,
 *   <NewDataSet>
 *     <DictationProperties><PropertyIdentifier>Author</PropertyIdentifier><PropertyValue>JS</PropertyValue></DictationProperties>
 *   </NewDataSet>
 * (the form the web-drive client reads). Values are held as text; the typed properties convert them.
 * The audio format is that of the sound file itself, as the audio engine reads it when it is asked for.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>
    /// Holds a dictation's properties in memory as a map from identifier to text, filled either
    /// from the XML file or from cache values. Setters change only that map, and nothing reaches
    /// disk until SaveDictationProperties writes the whole map back. The typed getters convert the
    /// stored text on each call and fall back to a default when it is missing or unparsable: 0,
    /// false, DateTime.MinValue, default(T) or an empty array. The audio-format members ignore the
    /// map and query the sound file every time.
    /// </summary>
    public class DictationProperty : IDictationProperty, IDictationFileAudioInformation
    {
        /// <summary>
        /// The name given to the constructor, which may be a sound file or an .xml property file.
        /// DictationFileName, XMLFileName, SpecialInstructionFileName and Locked are all derived
        /// from it on every call.
        /// </summary>
        private readonly string m_soundFile;
        /// <summary>
        /// Keys are matched case-sensitively, because the dictionary uses the default string
        /// comparer. A value may be null when the file's row had no PropertyValue or a setter
        /// stored null.
        /// </summary>
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();
        // the folder watchers' threads read property files while the Worklist writes them: one at a time
        private static readonly object s_fileAccess = new object();

        /// <summary>
        /// When there is no XML file the map stays empty, no exception is thrown, and every getter
        /// returns its default.
        /// </summary>
        public DictationProperty(string soundFile)
        {
            m_soundFile = soundFile;
            string xmlFile = XMLFileName;
            if (File.Exists(xmlFile))
            {
                XmlDocument doc = new XmlDocument();
                // Only the read from disk is done under the shared lock. The rows are walked
                // afterwards, from the in-memory document.
                lock (s_fileAccess)
                    doc.Load(xmlFile);
                // Only rows under a NewDataSet root are read. Anything else in the file is never
                // loaded, so the next save drops it.
                foreach (XmlElement row in doc.SelectNodes("/NewDataSet/DictationProperties"))
                {
                    XmlNode id = row.SelectSingleNode("PropertyIdentifier");
                    XmlNode value = row.SelectSingleNode("PropertyValue");
                    // A row without PropertyIdentifier is skipped. A row without PropertyValue is
                    // stored as null. When an identifier appears twice, the later row wins.
                    if (id != null)
                        m_values[id.InnerText] = value == null ? null : value.InnerText;
                }
            }
        }

        /// <summary>Properties taken back from a saved cache (DictationPropertyControl.LoadCache) instead of the XML file.</summary>
        internal DictationProperty(string soundFile, IEnumerable<KeyValuePair<string, string>> values)
        {
            // Reads nothing from disk. If the sequence repeats a key, the last pair wins.
            m_soundFile = soundFile;
            foreach (KeyValuePair<string, string> pair in values)
                m_values[pair.Key] = pair.Value;
        }

        internal IEnumerable<KeyValuePair<string, string>> Values
        {
            // Returns the live map, not a copy, so it reflects later Set calls. Calling a setter
            // while this is being enumerated makes the enumeration throw
            // InvalidOperationException.
            get { return m_values; }
        }

        /// <summary>The text of a property as the file holds it, or null.</summary>
        public string GetRawPropertyValue(string identifier)
        {
            // Unlike the typed getters, this keeps the difference between a property that is
            // absent or null (null) and one that holds empty text ("").
            return Raw(identifier);
        }

        /// <summary>The DPM keyword 4 usage; the sound file header is not read, so it is the stored value.</summary>
        public string GetKeyword4UsageValueFromAudioHeader()
        {
            // Reads as "" when the property is absent.
            return Get("DPMKeywordUsage4");
        }

        public void GetDictationPropertyIdentifiers(ref string[] alProperties)
        {
            // Returns a new array of every identifier, including those whose value is null.
            alProperties = m_values.Keys.ToArray();
        }

        public void SaveDictationProperties()
        {
            // The parameterless save always uses ForceSave.
            SaveDictationProperties(enPropertySaveMode.ForceSave);
        }

        /// <summary>
        /// Builds a fresh document from the map alone and replaces the whole file, so the file ends
        /// up holding exactly the current properties. Only ForcedOverwrite resets the file's
        /// attributes (such as read-only) before writing. Other modes leave the attributes as they
        /// are.
        /// </summary>
        public void SaveDictationProperties(enPropertySaveMode saveMode)
        {
            string xmlFile = XMLFileName;
            if (saveMode == enPropertySaveMode.ForcedOverwrite && File.Exists(xmlFile))
                File.SetAttributes(xmlFile, FileAttributes.Normal);
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("NewDataSet");
            doc.AppendChild(root);
            foreach (KeyValuePair<string, string> pair in m_values)
            {
                XmlElement row = doc.CreateElement("DictationProperties");
                row.AppendChild(doc.CreateElement("PropertyIdentifier")).InnerText = pair.Key;
                // A null value is written as a row with no PropertyValue, and the constructor
                // reads that row back as null. An empty string is written as an empty element and
                // reads back as "". This keeps null and empty apart across a save and reload.
                if (pair.Value != null)
                    row.AppendChild(doc.CreateElement("PropertyValue")).InnerText = pair.Value;
                root.AppendChild(row);
            }
            // Only the write is locked, so it cannot interleave with a constructor reading the
            // same file on another thread.
            lock (s_fileAccess)
                doc.Save(xmlFile);
        }

        public void GetCustomProperty(string sIdentifier, bool bNullEnabled, ref object roValue)
        {
            string value = Raw(sIdentifier);
            // A missing or null property yields "" when bNullEnabled is false and null when it is
            // true. A stored "" stays "" in both cases.
            roValue = value == null && !bNullEnabled ? "" : value;
        }

        public void GetCustomProperty(string sIdentifier, ref object roValue)
        {
            // Null is not allowed here, so a missing property reads as "".
            GetCustomProperty(sIdentifier, false, ref roValue);
        }

        public void SetCustomProperty(string sIdentifier, object oValue)
        {
            // Converts with the invariant culture, so the double 1.5 is stored as "1.5" whatever
            // the user's culture is. A null argument stores null but keeps the identifier, and the
            // save then writes it as a row without a value.
            Set(sIdentifier, oValue == null ? null : Convert.ToString(oValue, CultureInfo.InvariantCulture));
        }

        /// <summary>The file the properties were asked for (the cache's key): the sound file, or the property file of a dictation not downloaded.</summary>
        internal string FileSpec
        {
            get { return m_soundFile; }
        }

        /// <summary>The sound file; empty for a web-drive dictation known by its property file only (not downloaded yet).</summary>
        public string DictationFileName
        {
            // The extension test ignores case, so both "a.xml" and "a.XML" give "".
            get { return m_soundFile.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? "" : m_soundFile; }
        }

        public string SpecialInstructionFileName
        {
            // Checks the disk on each call and returns "" when the special instruction file does
            // not exist.
            get { string s = DictFileMan.GetSpecialInstructionFile(m_soundFile); return File.Exists(s) ? s : ""; }
        }

        public string XMLFileName
        {
            get { return DictFileMan.GetXmlFileName(m_soundFile); }
        }

        public int SpecialInstructionLength
        {
            // Reads 0 when the property is missing or is not an integer. The same holds for the
            // other int properties.
            get { return GetInt("SpecialInstructionLength"); }
        }

        public int DictationLength
        {
            get { return GetInt("DictationLength"); }
        }

        public DateTime CreationDateTime
        {
            // Read-only here. It reads DateTime.MinValue when the property is missing or
            // unparsable.
            get { return GetDate("CreationDateTime"); }
        }

        public DateTime LastModificationDateTime
        {
            get { return GetDate("LastModificationDateTime"); }
        }

        public enDictationState State
        {
            // The state is written as its number. Reading accepts a number or a member name,
            // ignoring case, and Enum.TryParse accepts any integer even when no member has that
            // value. Text that parses as neither gives default(enDictationState).
            get { return GetEnum<enDictationState>("Status"); }
            set { Set("Status", ((int)value).ToString(CultureInfo.InvariantCulture)); }
        }

        public bool Locked
        {
            // Comes from DictFileMan for the sound file and not from the stored properties.
            get { return DictFileMan.IsLocked(m_soundFile); }
        }

        public string LastUserName
        {
            get { return Get("LastUserName"); }
            set { Set("LastUserName", value); }
        }

        public bool Encrypted
        {
            // Only the text "true", in any case, reads as true. "1" or "yes" read as false.
            get { return GetBool("Encrypted"); }
        }

        public string Delivery
        {
            get { return Get("Delivery"); }
            set { Set("Delivery", value); }
        }

        public int[] SendNotifications
        {
            // Items are separated by '|': "3|7" gives [3, 7]. int.Parse throws FormatException on
            // an item that is not an integer, such as "3|x", and that includes the empty item
            // produced by "3||7".
            get { return GetList("SendNotifications").Select(int.Parse).ToArray(); }
            // Joining [3, 7] stores "3|7". An empty array stores "", which reads back as an empty
            // array. Null stores null, which also reads back as an empty array.
            set { Set("SendNotifications", value == null ? null : string.Join("|", value)); }
        }

        public bool AskForNotificationAttachments
        {
            get { return GetBool("AskForNotificationAttachments"); }
            // Writes lowercase "true" or "false", which GetBool reads back.
            set { Set("AskForNotificationAttachments", value ? "true" : "false"); }
        }

        public string[] NotificationReplyToAddresses
        {
            get { return GetList("NotificationReplyToAddresses"); }
            // An address that itself contains '|' reads back as two items.
            set { Set("NotificationReplyToAddresses", value == null ? null : string.Join("|", value)); }
        }

        public string Author
        {
            get { return Get("Author"); }
            set { Set("Author", value); }
        }

        public string RevisionAuthor
        {
            get { return Get("RevisionAuthor"); }
            set { Set("RevisionAuthor", value); }
        }

        public string Title
        {
            get { return Get("Title"); }
            set { Set("Title", value); }
        }

        public string Keyword
        {
            get { return Get("Keyword"); }
            set { Set("Keyword", value); }
        }

        public string Comment
        {
            get { return Get("Comment"); }
            set { Set("Comment", value); }
        }

        public int Priority
        {
            get { return GetInt("Priority"); }
            // Written with the invariant culture so that GetInt, which parses with the same
            // culture, reads it back.
            set { Set("Priority", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public bool EOL
        {
            // Read-only here, like Encrypted.
            get { return GetBool("EOL"); }
        }

        public string Keyword1
        {
            get { return Get("Keyword1"); }
            set { Set("Keyword1", value); }
        }

        public string Keyword2
        {
            get { return Get("Keyword2"); }
            set { Set("Keyword2", value); }
        }

        public string Keyword3
        {
            get { return Get("Keyword3"); }
            set { Set("Keyword3", value); }
        }

        public string Keyword4
        {
            get { return Get("Keyword4"); }
            set { Set("Keyword4", value); }
        }

        public string Keyword5
        {
            get { return Get("Keyword5"); }
            set { Set("Keyword5", value); }
        }

        public string Label1
        {
            get { return Get("Label1"); }
            set { Set("Label1", value); }
        }

        public string Label2
        {
            get { return Get("Label2"); }
            set { Set("Label2", value); }
        }

        public string Barcode
        {
            get { return Get("Barcode"); }
            set { Set("Barcode", value); }
        }

        public DateTime DownloadDate
        {
            get { return GetDate("DownloadDate"); }
            // The "o" round-trip format keeps full precision and the Kind. GetDate parses with
            // RoundtripKind, so a UTC value reads back as UTC.
            set { Set("DownloadDate", value.ToString("o", CultureInfo.InvariantCulture)); }
        }

        public int DictationPosition
        {
            get { return GetInt("DictationPosition"); }
            set { Set("DictationPosition", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public int TranscriptionPosition
        {
            get { return GetInt("TranscriptionPosition"); }
            set { Set("TranscriptionPosition", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public string Worktype
        {
            get { return Get("Worktype"); }
            set { Set("Worktype", value); }
        }

        public string Transcriptionist
        {
            get { return Get("Transcriptionist"); }
            set { Set("Transcriptionist", value); }
        }

        public string DictationId
        {
            get { return Get("DictationId"); }
            set { Set("DictationId", value); }
        }

        public string Department
        {
            get { return Get("Department"); }
            set { Set("Department", value); }
        }

        public string Custom1
        {
            get { return Get("Custom1"); }
            set { Set("Custom1", value); }
        }

        public string Custom2
        {
            get { return Get("Custom2"); }
            set { Set("Custom2", value); }
        }

        public string Custom3
        {
            get { return Get("Custom3"); }
            set { Set("Custom3", value); }
        }

        public string Custom4
        {
            get { return Get("Custom4"); }
            set { Set("Custom4", value); }
        }

        public string Custom5
        {
            get { return Get("Custom5"); }
            set { Set("Custom5", value); }
        }

        public string DictationHistory
        {
            get { return Get("DictationHistory"); }
            set { Set("DictationHistory", value); }
        }

        public string MainDocumentFileName
        {
            get { return Get("MainDocumentFileName"); }
            set { Set("MainDocumentFileName", value); }
        }

        public string[] AttachedDocuments
        {
            // Read-only here, and split on '|' like the other list properties.
            get { return GetList("AttachedDocuments"); }
        }

        public string[] DocumentTypePropertyIDs
        {
            get { return GetList("DocumentTypePropertyIDs"); }
        }

        public bool IsSrDictation
        {
            get { return GetBool("IsSrDictation"); }
            set { Set("IsSrDictation", value ? "true" : "false"); }
        }

        public bool IsQueuedForRecognition
        {
            get { return GetBool("IsQueuedForRecognition"); }
            set { Set("IsQueuedForRecognition", value ? "true" : "false"); }
        }

        public string QueuedForRecognitionBy
        {
            get { return Get("QueuedForRecognitionBy"); }
            set { Set("QueuedForRecognitionBy", value); }
        }

        public int RecognitionPosition
        {
            get { return GetInt("RecognitionPosition"); }
            set { Set("RecognitionPosition", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public int CorrectionPosition
        {
            get { return GetInt("CorrectionPosition"); }
            set { Set("CorrectionPosition", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public string SRInformation
        {
            get { return Get("SRInformation"); }
            set { Set("SRInformation", value); }
        }

        public RecordingSource RecordedWith
        {
            get { return GetEnum<RecordingSource>("RecordedWith"); }
            // Stored as the member name, unlike State, which stores its number. GetEnum reads
            // either form.
            set { Set("RecordedWith", value.ToString()); }
        }

        public bool WordAnalyzingDone
        {
            get { return GetBool("WordAnalyzingDone"); }
            set { Set("WordAnalyzingDone", value ? "true" : "false"); }
        }

        public string Category
        {
            get { return Get("Category"); }
            set { Set("Category", value); }
        }

        public DictationType DictationType
        {
            get { return GetEnum<DictationType>("DictationType"); }
            set { Set("DictationType", value.ToString()); }
        }

        public NumberOfSpeakers NumberOfSpeakers
        {
            get { return GetEnum<NumberOfSpeakers>("NumberOfSpeakers"); }
            set { Set("NumberOfSpeakers", value.ToString()); }
        }

        public string SELiveLastDictationErrorText
        {
            get { return Get("SELiveLastDictationErrorText"); }
            set { Set("SELiveLastDictationErrorText", value); }
        }

        public int SELiveLastDictationErrorCode
        {
            get { return GetInt("SELiveLastDictationErrorCode"); }
            set { Set("SELiveLastDictationErrorCode", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public string SELiveSpeechRecLanguageCode6Char
        {
            get { return Get("SELiveSpeechRecLanguageCode6Char"); }
            set { Set("SELiveSpeechRecLanguageCode6Char", value); }
        }

        public string ListColumn1Content
        {
            get { return Get("ListColumn1Content"); }
            set { Set("ListColumn1Content", value); }
        }

        public string ListColumn2Content
        {
            get { return Get("ListColumn2Content"); }
            set { Set("ListColumn2Content", value); }
        }

        public string ListColumn3Content
        {
            get { return Get("ListColumn3Content"); }
            set { Set("ListColumn3Content", value); }
        }

        public string ListColumn4Content
        {
            get { return Get("ListColumn4Content"); }
            set { Set("ListColumn4Content", value); }
        }

        public string ListColumn5Content
        {
            get { return Get("ListColumn5Content"); }
            set { Set("ListColumn5Content", value); }
        }

        public string ListColumn6Content
        {
            get { return Get("ListColumn6Content"); }
            set { Set("ListColumn6Content", value); }
        }

        public string ListColumn7Content
        {
            get { return Get("ListColumn7Content"); }
            set { Set("ListColumn7Content", value); }
        }

        public string ListColumn8Content
        {
            get { return Get("ListColumn8Content"); }
            set { Set("ListColumn8Content", value); }
        }

        public string ListColumn9Content
        {
            get { return Get("ListColumn9Content"); }
            set { Set("ListColumn9Content", value); }
        }

        public string ListColumn10Content
        {
            get { return Get("ListColumn10Content"); }
            set { Set("ListColumn10Content", value); }
        }

        public ushort FormatTag
        {
            // Each audio member calls SoundFormat, which queries the sound file again. Reading all
            // seven members means seven separate queries.
            get { return SoundFormat.wFormatTag; }
        }

        public int Channels
        {
            get { return SoundFormat.nChannels; }
        }

        public uint SamplesPerSec
        {
            get { return SoundFormat.nSamplesPerSec; }
        }

        public int AvgBytesPerSec
        {
            get { return (int)SoundFormat.nAvgBytesPerSec; }
        }

        public int BlockAlign
        {
            get { return SoundFormat.nBlockAlign; }
        }

        public int BitsPerSample
        {
            get { return SoundFormat.wBitsPerSample; }
        }

        public int Size
        {
            // Returns the format's extraInfoSize, the size of its extra information, and not the
            // size of the file.
            get { return SoundFormat.extraInfoSize; }
        }

        /// <summary>The format of the sound file, read each time (a conversion may change it); empty when it has none.</summary>
        private WAVEFORMATEX SoundFormat
        {
            get
            {
                try
                {
                    // The name passed is DictationFileName, so a dictation known only by its .xml
                    // file asks about "".
                    return AudioManager.AudioManager.FormatOf(DictationFileName);
                }
                catch (InvalidDataException)
                {
                    // Only InvalidDataException is turned into the empty format. Any other
                    // exception from the audio engine propagates to the caller.
                    return WAVEFORMATEX.Empty;
                }
            }
        }

        /// <summary>The text of a property; one the file lacks reads as empty text.</summary>
        private string Get(string id)
        {
            // Missing and null both become "", and the typed getters all parse this value.
            return Raw(id) ?? "";
        }

        private string Raw(string id)
        {
            string value;
            // Returns null both for an absent identifier and for one stored as null.
            return m_values.TryGetValue(id, out value) ? value : null;
        }

        private void Set(string id, string value)
        {
            // Adds or overwrites the entry. A null value keeps the identifier, so it still appears
            // in GetDictationPropertyIdentifiers and in the saved file.
            m_values[id] = value;
        }

        private int GetInt(string id)
        {
            int value;
            // NumberStyles.Integer allows surrounding spaces and a sign, so " -5 " gives -5. Text
            // such as "12.0" or "1,000", or a value beyond the range of int, gives 0.
            return int.TryParse(Get(id), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private bool GetBool(string id)
        {
            // An exact comparison ignoring case, so "True" is true and " true" with a space is
            // false.
            return string.Equals(Get(id), "true", StringComparison.OrdinalIgnoreCase);
        }

        private DateTime GetDate(string id)
        {
            DateTime value;
            // Parses with the invariant culture and keeps the Kind written by the "o" format.
            // Empty or unparsable text gives DateTime.MinValue.
            return DateTime.TryParse(Get(id), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out value) ? value : DateTime.MinValue;
        }

        private string[] GetList(string id)
        {
            string value = Get(id);
            // Empty or missing text gives an empty array. The split keeps empty items, so "a||b"
            // gives ["a", "", "b"].
            return string.IsNullOrEmpty(value) ? new string[0] : value.Split('|');
        }

        private T GetEnum<T>(string id) where T : struct
        {
            T value;
            // Failure gives default(T), which is the enum value 0.
            return Enum.TryParse(Get(id), true, out value) ? value : default(T);
        }
    }
}

/*
 * The properties of one dictation. Most are typed properties; the IDictationPropertyCustomGetSet
 * members read and write any property by its identifier. Members with only a getter, such as
 * Locked, Encrypted, EOL, the lengths, the dates and AttachedDocuments, can't be set through this
 * interface. DictationPropertyControl keeps objects of this type in its cache and hands them out
 * through its events.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>The properties of a dictation, as its XML file holds them.</summary>
    public interface IDictationProperty : IDictationPropertyCustomGetSet
    {
        void GetDictationPropertyIdentifiers(ref string[] alProperties);
        /// <summary>
        /// Writes the values that were set back to storage. The overload takes an
        /// enPropertySaveMode.
        /// </summary>
        void SaveDictationProperties();
        void SaveDictationProperties(enPropertySaveMode saveMode);
        /// <summary>
        /// For implementations other than DictationProperty, SaveFileToCache uses this name as the
        /// cache key. It must therefore match the path under which the dictation is later looked
        /// up.
        /// </summary>
        string DictationFileName { get; }
        string SpecialInstructionFileName { get; }
        /// <summary>
        /// SaveCache writes a DictationProperty to the cache file only while the file at this path
        /// exists.
        /// </summary>
        string XMLFileName { get; }
        int SpecialInstructionLength { get; }
        int DictationLength { get; }
        DateTime CreationDateTime { get; }
        DateTime LastModificationDateTime { get; }
        enDictationState State { get; set; }
        bool Locked { get; }
        string LastUserName { get; set; }
        bool Encrypted { get; }
        string Delivery { get; set; }
        int[] SendNotifications { get; set; }
        bool AskForNotificationAttachments { get; set; }
        string[] NotificationReplyToAddresses { get; set; }
        string Author { get; set; }
        string RevisionAuthor { get; set; }
        string Title { get; set; }
        string Keyword { get; set; }
        string Comment { get; set; }
        int Priority { get; set; }
        bool EOL { get; }
        string Keyword1 { get; set; }
        string Keyword2 { get; set; }
        string Keyword3 { get; set; }
        string Keyword4 { get; set; }
        string Keyword5 { get; set; }
        string Label1 { get; set; }
        string Label2 { get; set; }
        string Barcode { get; set; }
        DateTime DownloadDate { get; set; }
        int DictationPosition { get; set; }
        int TranscriptionPosition { get; set; }
        string Worktype { get; set; }
        string Transcriptionist { get; set; }
        string DictationId { get; set; }
        string Department { get; set; }
        string Custom1 { get; set; }
        string Custom2 { get; set; }
        string Custom3 { get; set; }
        string Custom4 { get; set; }
        string Custom5 { get; set; }
        string DictationHistory { get; set; }
        string MainDocumentFileName { get; set; }
        string[] AttachedDocuments { get; }
        string[] DocumentTypePropertyIDs { get; }
        bool IsSrDictation { get; set; }
        bool IsQueuedForRecognition { get; set; }
        string QueuedForRecognitionBy { get; set; }
        int RecognitionPosition { get; set; }
        int CorrectionPosition { get; set; }
        string SRInformation { get; set; }
        RecordingSource RecordedWith { get; set; }
        bool WordAnalyzingDone { get; set; }
        string Category { get; set; }
        /// <summary>
        /// Holds a DictationType value; its zero value is Normal.
        /// </summary>
        DictationType DictationType { get; set; }
        NumberOfSpeakers NumberOfSpeakers { get; set; }
        string SELiveLastDictationErrorText { get; set; }
        int SELiveLastDictationErrorCode { get; set; }
        string SELiveSpeechRecLanguageCode6Char { get; set; }
        string ListColumn1Content { get; set; }
        string ListColumn2Content { get; set; }
        string ListColumn3Content { get; set; }
        string ListColumn4Content { get; set; }
        string ListColumn5Content { get; set; }
        string ListColumn6Content { get; set; }
        string ListColumn7Content { get; set; }
        string ListColumn8Content { get; set; }
        string ListColumn9Content { get; set; }
        string ListColumn10Content { get; set; }
    }
}

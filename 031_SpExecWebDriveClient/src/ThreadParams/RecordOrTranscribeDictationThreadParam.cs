/*
 * Carries one dictation into a record-or-transcribe thread and carries results back: a new file
 * spec, whether the simple player was requested, and whether check-out stopped.
 */
using SpExec.WebDrive.Client.ViewModels.SingleDictationOperations;

namespace SpExec.WebDrive.Client.ThreadParams
{
    /// <summary>Opening a web-drive dictation for recording or transcription, and what the window reported back.</summary>
    public class RecordOrTranscribeDictationThreadParam : SingleDictationOperationThreadParam
    {
        /// <summary>
        /// Only the operation type is fixed here; the three settable results start as null and
        /// false.
        /// </summary>
        public RecordOrTranscribeDictationThreadParam(string dictationFileSpec, RecordOrTranscribeDictationType operationType)
            : base(dictationFileSpec)
        {
            OperationType = operationType;
        }

        public RecordOrTranscribeDictationType OperationType { get; }

        public string NewDictationFileSpec { get; set; }

        public bool SimplePlayerRequested { get; set; }

        public bool IsCheckOutStopped { get; set; }
    }
}

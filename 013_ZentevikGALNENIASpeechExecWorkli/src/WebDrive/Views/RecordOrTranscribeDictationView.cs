/*
 * Web drive view for recording or transcribing. It carries only two flags, simple player requested
 * and checkout stopped, which callers set and read.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using SpExec.WebDrive.Client.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views
{
    public class RecordOrTranscribeDictationView :
        WebDriveViewBase,
        IRecordOrTranscribeDictationView
    {
        public RecordOrTranscribeDictationView()
        {
            
        }

        public RecordOrTranscribeDictationView(IProgressCallback progressForm) :
            base(progressForm)
        { }

        public bool SimplePlayerRequested { get; set; }
        public bool IsCheckOutStopped { set; get; }
    }
}

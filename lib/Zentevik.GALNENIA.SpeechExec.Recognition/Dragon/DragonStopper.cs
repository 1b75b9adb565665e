using System;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Models;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>Stops what Dragon is doing (its dictation) before its profile is changed or trained.</summary>
    public class DragonStopper
    {
        /// <summary>Dragon does not record any more.</summary>
        public event Action DragonRecordingStopped;

        public void Stop()
        {
            if (OnlineRecognizerModel.I.RecognitionState == RecognitionState.Recording)
                OnlineRecognizerModel.I.SetRecording(false);
            DragonRecordingStopped?.Invoke();
        }
    }
}

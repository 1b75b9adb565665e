using System;
using System.Collections;

namespace Zentevik.GALNENIA.SpeechExec.Updater
{
    /// <summary>The result of an update download: the downloaded files (installer or firmware) or why it failed.</summary>
    public class UpdateCompleteEventArgs : EventArgs
    {
        public UpdateCompleteEventArgs(bool updateSucceeded, bool abortedByUser, Exception failureException, ArrayList binaries)
        {
            UpdateSucceeded = updateSucceeded;
            AbortedByUser = abortedByUser;
            FailureException = failureException;
            Binaries = binaries;
        }

        public bool UpdateSucceeded { get; private set; }
        public bool AbortedByUser { get; private set; }
        public Exception FailureException { get; private set; }
        public ArrayList Binaries { get; private set; }
    }
}

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    /// <summary>
    /// Result of the ConvertToTempFile method.
    /// </summary>
    internal class ConvertToTempResult
    {
        /// <summary>
        /// If true, the user cancelled the operation and FileSpec is empty.
        /// </summary>
        internal bool UserCancelled = false;
        /// <summary>
        /// If operation has completed successfully, contains a path to local copy of the given dictation.
        /// </summary>
        internal string FileSpec = "";
    }
}

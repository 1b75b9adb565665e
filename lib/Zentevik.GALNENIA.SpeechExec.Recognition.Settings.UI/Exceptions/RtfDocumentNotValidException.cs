using System;

namespace SpeechExec.Recognition.Settings.UI.Exceptions
{
    /// <summary>The RTF document the file path names is not valid.</summary>
    public class RtfDocumentNotValidException : Exception
    {
        public RtfDocumentNotValidException(string filePath) : base("The document is not a valid RTF document: " + filePath)
        {
        }
    }
}

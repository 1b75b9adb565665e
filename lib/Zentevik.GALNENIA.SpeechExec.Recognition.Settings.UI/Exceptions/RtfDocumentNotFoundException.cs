using System;

namespace SpeechExec.Recognition.Settings.UI.Exceptions
{
    /// <summary>The RTF document the file path names does not exist.</summary>
    public class RtfDocumentNotFoundException : Exception
    {
        public RtfDocumentNotFoundException(string filePath) : base("The document was not found: " + filePath)
        {
        }
    }
}

using System.IO;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls
{
    /// <summary>
    /// Abstract from file handling static calls, for unittesting purposes.
    /// </summary>
    public class RecognitionControlHelper
    {
        public RecognitionControlHelper()
        {
            Trace.LogEnter("RecognitionControlHelper", "RecognitionControlHelper");
        }

        /// <summary>
        /// Determines whether the specified file path exists.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>
        /// 	<c>true</c> if the specified file path exists; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool FileExists(string filePath)
        {
            Trace.LogEnter("RecognitionControlHelper", "FileExists", "{0}", filePath);
            return DirectoryHelper.CommonFastFileExists(filePath);
        }

        /// <summary>
        /// Reads all RTF text.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>The rtf file's content</returns>
        public virtual string ReadAllRtfText(string filePath)
        {
            Trace.LogEnter("RecognitionControlHelper", "ReadAllRtfText", "{0}", filePath);
            return File.ReadAllText(filePath);
        }
    }
}

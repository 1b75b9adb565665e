using System;
using System.IO;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.FileOpDialogs;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    #region Internal Classes

    /// <summary>
    /// We store information on FileOperation (copy/move) and DeleteFile operations in a 
    /// ThreadParam (either ConvertFileOpThreadParam, DeleteFilesThreadParam or MoveCopyFileOpThreadParam)
    /// which is a parameter to a backgound/async thread starter.
    /// The aforementioned operations return a FileOperationResult element for each file affected.
    /// </summary>
    internal class FileOperationResult
    {
        internal System.IO.FileInfo DestinationFileInfo;
        internal bool OperationHappened;
        internal bool UserAborted;
        internal bool ErrorHappened;
        protected Exception m_LastException;

        internal FileOperationResult()
            : this(false)
        {
        }

        internal enFileOpDialogResult AlwaysOverwriteExistingDestination = enFileOpDialogResult.NO;
        internal enFileOpDialogResult AlwaysDeleteReadOnlySource = enFileOpDialogResult.NO;

        internal FileOperationResult(bool operationHappened)
        {
            this.OperationHappened = operationHappened;
        }

        internal Exception LastException
        {
            get { return m_LastException; }
            set { m_LastException = value; }
        }
    }
    #endregion
}

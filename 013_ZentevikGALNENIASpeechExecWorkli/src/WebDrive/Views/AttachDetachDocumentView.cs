/*
 * Adapts the web drive view base to attaching and detaching one document on a dictation file. The
 * document path and an optional stored password are fixed when the view is built. Both operations
 * pass the same fixed key name and document path to the dictation file manager, and decrypt the
 * password only when one was given.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views;
using SpExec.WebDrive.Client.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views
{
    public class AttachDetachDocumentView :
        WebDriveViewBase,
        IAttachDetachDocumentView
    {
        private string _documentFilePath;
        private string _password;

        public AttachDetachDocumentView(
            IProgressCallback progressForm,
            string documentFilePath,
            string password) : base(progressForm)
        {
            _documentFilePath = documentFilePath;
            _password = password;
        }

        public bool AttachDocument(string dictationFilePath)
        {
            try
            {
                // A null or empty password is passed as null. Otherwise the stored string is
                // decrypted right before the call. The out value returned by the call is
                // discarded.
                DictContWrapper.DictFileManEx.AttachDocument(
                    dictationFilePath,
                    "MainDocumentFileName",
                    _documentFilePath,
                    string.IsNullOrEmpty(_password) ?
                        null :
                        FrmPwdDlg.EncryptionObject.DecryptString(_password),
                    out _);
            }
            catch (ExInvalidFile)
            {
                // Only an invalid-file error is turned into an error message box and a false
                // result. Any other exception reaches the caller.
                FormManager.MsgBoxError(Resources.WLStrings.MESSAGE_ERROR_NOT_ALLOWED_FILE_TYPE_FOR_ATTACHED_DOCUMENT);
                return false;
            }

            return true;
        }

        public void DetachDocument(string dictationFilePath)
        {
            // Unlike attach, nothing is caught here, so any failure reaches the caller, and there
            // is no success flag to return.
            DictContWrapper.DictFileMan.DetachDocument(
                dictationFilePath,
                "MainDocumentFileName",
                _documentFilePath,
                string.IsNullOrEmpty(_password) ?
                    null :
                    FrmPwdDlg.EncryptionObject.DecryptString(_password));
        }
    }
}

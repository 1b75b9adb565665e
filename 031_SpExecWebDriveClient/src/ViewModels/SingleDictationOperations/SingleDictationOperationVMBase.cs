/*
 * Provides the shared step that runs one operation on a single dictation: it tries to go online,
 * asks the ConnectionManager whether the client is offline, and calls the offline or the online
 * function with the dictation path. The view given to the constructor is kept for subclasses and
 * receives progress text and any exception, so callers get false instead of an exception.
 */
using Zentevik.GALNENIA.SpeechExec.Core;
using System;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.WebDrive.Client.ViewModels.SingleDictationOperations
{
    public class SingleDictationOperationVMBase
    {
        public SingleDictationOperationVMBase(Interfaces.IWebDriveViewBase webDriveViewBase)
        {
            Trace.LogEnter($"{nameof(SingleDictationOperationVMBase)}", $"{nameof(SingleDictationOperationVMBase)}");
            _webDriveViewBase = webDriveViewBase;
        }


        #region Protected Data Members
        /// <summary>
        /// Set once by the constructor; subclasses use it for progress text, dialogs, the user name
        /// and document actions.
        /// </summary>
        protected Interfaces.IWebDriveViewBase _webDriveViewBase;
        #endregion
        #region Public Functions
        public virtual bool DoOperation(string dictationFilePath, Func<string, bool> offlineFunction, Func<string, bool> onlineFunction)
        {
            Trace.LogEnter($"{nameof(SingleDictationOperationVMBase)}", $"{nameof(DoOperation)}", $"{{{0}}}", dictationFilePath);

            try
            {
                _webDriveViewBase.UpdateProgressText(Properties.Resources.ConnectingToWebDrive);
                ObjectFactory.GetInstance<Controllers.MainController>(true).TryGoOnline(_webDriveViewBase, Controllers.ErrorHandlingType.ShowOnlyConnectionErrors);

                // Checked after TryGoOnline, so the choice reflects the connection attempt just
                // made.
                if (ObjectFactory.GetInstance<Controllers.ConnectionManager>().IsOffline)
                {
                    return offlineFunction(dictationFilePath);
                }
                else
                {
                    return onlineFunction(dictationFilePath);
                }

            }
            catch (Exception ex)
            {
                // Any exception from connecting or from either function, such as a null delegate
                // or OfflineModeException, goes to the view, and the operation reports false.
                _webDriveViewBase.HandleExceptions(ex);
                return false;
            }
        }
        #endregion
    }
}

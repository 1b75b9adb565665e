using System;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Interfaces;

namespace SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations
{
    /// <summary>Base of the operations on several dictations: they share the view and go online once before the first SpeechDrive file.</summary>
    public class MultipleDictationOperationVMBase
    {
        protected IWebDriveViewBase _webDriveViewBase;

        public MultipleDictationOperationVMBase(IWebDriveViewBase webDriveViewBase)
        {
            Trace.LogEnter(nameof(MultipleDictationOperationVMBase), nameof(MultipleDictationOperationVMBase));
            _webDriveViewBase = webDriveViewBase;
        }

        /// <summary>
        /// Goes online when any of the files lies in a SpeechDrive folder. Returns false when the attempt failed with an error
        /// that the error handling type passes on, so that the caller stops its operation; true otherwise (offline work goes on).
        /// </summary>
        public virtual bool TryLoginToWebDriveIfNeeded(string[] dictationFilePaths, ErrorHandlingType errorHandlingType)
        {
            Trace.LogEnter(nameof(MultipleDictationOperationVMBase), nameof(TryLoginToWebDriveIfNeeded));

            var paths = dictationFilePaths.Where(p => !string.IsNullOrEmpty(p)).ToArray();
            if (!ObjectFactory.GetInstance<WebDriveUtility>().IsAnyWebDrivePath(paths))
            {
                return true;
            }

            try
            {
                _webDriveViewBase.UpdateProgressText(Properties.Resources.ConnectingToWebDrive);
                ObjectFactory.GetInstance<MainController>(true).TryGoOnline(_webDriveViewBase, errorHandlingType);
                return true;
            }
            catch (Exception ex)
            {
                _webDriveViewBase.HandleExceptions(ex);
                return false;
            }
        }
    }
}

/*
 * Runs a web drive operation on a background thread while a modal progress form blocks the main
 * window. The first Start overload acts only for dictation paths that WebDriveUtility recognizes
 * as web drive paths. The second overload hands the form to the thread through its parameter,
 * starts the thread, then shows the dialog until the form closes.
 */
using System.Threading;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.ProgressForms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.ThreadParams;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive
{
    public class WebDriveProcess
    {
        /// <summary>
        /// A non-web-drive path returns without doing anything. Otherwise the run cannot be
        /// cancelled and shows a progress bar.
        /// </summary>
        public void Start(string dictationFullFilePath, ParameterizedThreadStart webDriveThreadFunction, WebDriveThreadParamBase webDriveThreadParam)
        {
            Trace.LogEnter("{0}", dictationFullFilePath);
            
            if (ObjectFactory.GetInstance<WebDriveUtility>(false).IsWebDrivePath(dictationFullFilePath))
            {
                Start(webDriveThreadFunction, webDriveThreadParam, false, true);
            }
        }

        public void Start(ParameterizedThreadStart webDriveThreadFunction, WebDriveThreadParamBase webDriveThreadParam, bool isCancellable = false, bool showProgressBar = true)
        {
            Trace.LogEnter();

            using (var progressForm = new TransparentProgress
            {
                RestorePositionInFirstPaint = false,
                StartPosition = System.Windows.Forms.FormStartPosition.CenterParent,
                Text = WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                Icon = FormManager.I.WLMain.Icon,
                CancelButtonEnabled = isCancellable,
                CancelButtonVisible = isCancellable,
                ProgressBarVisible = showProgressBar
            })
            {
                // The worker gets the form through its parameter. ShowDialog below returns only
                // when the form closes, so closing it ends the wait.
                webDriveThreadParam.ProgressForm = progressForm;
                // Started before ShowDialog, since the dialog call blocks. The caller's cultures
                // are copied so the worker formats and loads resources like the UI thread. As a
                // background thread it does not keep the process alive.
                new Thread(webDriveThreadFunction)
                {
                    Priority = ThreadPriority.BelowNormal,
                    Name = "WebDriveProcessThread",
                    IsBackground = true,
                    CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture,
                    CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture
                }.Start(webDriveThreadParam);
                // Modal to the main form. The using block disposes the form once the dialog
                // returns.
                progressForm.ShowDialog(WorklistMainClass.I.MainForm);
            }
        }
    }
}

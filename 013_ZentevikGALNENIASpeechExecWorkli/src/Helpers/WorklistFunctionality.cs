/*
 * Implements IWorklistFunctionality by forwarding playback, password, cache and folder queries to
 * the worklist's controllers. Convert turns the asynchronous dictation conversion into a blocking
 * call. It waits on a ManualResetEvent that the finished callback sets, relays progress with
 * cancellation, and rethrows any error on the caller's thread. The cache operations log exceptions
 * instead of propagating them.
 */
using System;
using System.Collections.Generic;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    internal sealed class WorklistFunctionality : IWorklistFunctionality
    {
        #region Implementation of IWorklistFunctionality
        #region Playback

        /// <summary>
        /// The passwords are set on the controller only for the length of this call and are cleared
        /// in finally, even if playback throws.
        /// </summary>
        public void StartPlaying(string dictationPath, List<string> possiblePasswords)
        {
            try
            {
                PlayRecController.I.PossiblePasswords = possiblePasswords;
                PlayStopToggleHelper.playSelectedDictation(dictationPath, false);
            }
            finally
            {
                PlayRecController.I.PossiblePasswords = null;
            }
        }

        public void StopPlaying()
        {
            PlayRecController.I.StopPlaying();
        }

        public bool IsPlaying
        {
            get { return PlayRecController.I.IsPlaying; }
        }

        /// <summary>
        /// Subscriptions attach directly to the controller's event, so handlers are raised by the
        /// controller itself.
        /// </summary>
        public event EventHandler<PasswordEventArgs> PasswordAccepted
        {
            add { PlayRecController.I.PasswordAccepted += value; }
            remove { PlayRecController.I.PasswordAccepted -= value; }
        }

        #endregion

        #region Encryption

        public string CheckPassword(string dictationPath, List<string> possiblePasswords)
        {
            return PlayRecController.I.CheckPassword(dictationPath, possiblePasswords);
        }

        public string GetPasswordFromUser(string dictationPath)
        {
            return PlayRecController.I.GetPasswordFromUser(dictationPath);
        }

        #endregion

        #region Conversion

        public event EventHandler<ProgressCancelEventArgs> ConversionProgress;

        /// <summary>
        /// Blocks until OnConversionFinished sets the event. An error reported through
        /// errorCallback is captured by the closure and thrown after the wait.
        /// </summary>
        public void Convert(string sourceFile, WAVEFORMATEX destinationFormat, bool isDeletingOriginalFile)
        {
            var callback = new ConversionProgressCallback();
            callback.ConversionProgress += OnConversionProgress;
            callback.ConversionFinished += OnConversionFinished;

            Exception conversionError = null;
            TemplatedVoidDelegate<Exception> errorCallback = ex => conversionError = ex;

            // Each call replaces the shared _convertFinished field with a new unsignalled event,
            // and OnConversionFinished signals that field.
            _convertFinished = new System.Threading.ManualResetEvent(false);
            ConvertHelper.ConvertDictationAsynchronouslyInThread(sourceFile, null, destinationFormat, isDeletingOriginalFile, callback, errorCallback);
            _convertFinished.WaitOne();

            if (conversionError != null)
                throw conversionError;
        }

        /// <summary>
        /// Relays progress to subscribers and writes their Cancel choice back through the ref flag
        /// so the converter can stop. With no subscribers the flag is left unchanged.
        /// </summary>
        private void OnConversionProgress(int progress, ref bool isCancel)
        {
            if (ConversionProgress != null)
            {
                var args = new ProgressCancelEventArgs(progress, isCancel);
                ConversionProgress(this, args);
                isCancel = args.Cancel;
            }
        }

        private void OnConversionFinished(object sender, EventArgs e)
        {
            _convertFinished.Set();
        }

        public void Decrypt(string sourceFile, string password)
        {
        }

        #endregion
        
        #region General

        /// <summary>
        /// The wait handle used by Convert and set by OnConversionFinished.
        /// </summary>
        private System.Threading.ManualResetEvent _convertFinished;

        public void CloseDictationFile()
        {
            PlayRecController.I.StopCloseHide();
        }

        /// <summary>
        /// Refreshes the dictation cache for the given directory, if available
        /// </summary>
        /// <param name="directory"></param>
        public void RefreshCacheForDirectory(string directory)
        {
            // Nothing happens when no controller exists, and any refresh error is only logged.
            if (DictContWrapper.DictPropController != null)
                try
                {
                    DictContWrapper.DictPropController.RefreshCacheForDirectory(directory);
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                    // intentionally not rethrown
                }
        }

        public void ClearCache()
        {
            // Same handling as RefreshCacheForDirectory: skipped without a controller, errors
            // logged.
            if (DictContWrapper.DictPropController != null)
                try
                {
                    DictContWrapper.DictPropController.ClearCache();
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                    // intentionally not rethrown
                }
        }

        public void SaveCache()
        {
            DictContWrapper.saveDictationCache();
        }
        public bool IsAllFolderLoaded
        {
            get
            {
                // Returns false at the first uninitialized local folder node. It returns true when
                // every node is initialized or the collection is empty.
                foreach (FolderNodeBase folderNode in FolderTreeController.LocalTreeNodes)
                {
                    if (folderNode.IsInitialized == false)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        #endregion
        #endregion
    }
}

/*
 * Removes dictation files during a web drive operation. A caller can first try to take a dictation
 * out of the upload queue and then delete it. Deletion clears the read-only flag and closes the
 * file if the player has it open. It then moves the file to the recycle bin or deletes it, and
 * finally drops it from the property cache.
 */
using static Zentevik.GALNENIA.SpeechExec.Worklist.Controllers.DictContWrapper;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views
{
    public class DeleteDictationView :
        WebDriveViewBase,
        IDeleteDictationView
    {
        private bool _deleteToRecycleBin;

        public DeleteDictationView(IProgressCallback progressForm) :
            base(progressForm)
        { }

        /// <summary>
        /// The progress-percent flag goes straight to the base class. The recycle-bin choice is
        /// read once from the thread parameter.
        /// </summary>
        internal DeleteDictationView(
            DeleteFilesThreadParam deleteFilesThreadParam,
            bool updateProgressPercent)
            : base(deleteFilesThreadParam.ProgressCallback, updateProgressPercent)
        {
            _deleteToRecycleBin = deleteFilesThreadParam.DeleteToRecycleBin;
        }

        /// <summary>
        /// Maps the uploader's queue result to the view's result type. Any value other than
        /// NotInQueue or Dequeued becomes CannotDequeue.
        /// </summary>
        public DequeueForDeleteResult DequeueDictation(string dictationFilePath)
        {
            var dequeuResult = 
                WebDriveQueueUploader.I.DequeueDictationIfInQueue(dictationFilePath);
            switch (dequeuResult)
            {
                case DequeueResult.NotInQueue:
                    return DequeueForDeleteResult.NotInQueue;
                case DequeueResult.Dequeued:
                    return DequeueForDeleteResult.Dequeued;
                default:
                    return DequeueForDeleteResult.CannotDequeue;
            }
        }

        public void DeleteDictation(string dictationFilePath)
        {
            // Both preparation steps run before the removal, so the file is writable and closed
            // when it is deleted or moved.
            DictContWrapper.DictFileMan.HandleReadOnlyFlag(dictationFilePath, false);
            PlayRecController.I.closeFileIfOpened(dictationFilePath);
            // The recycle bin is used only when it was requested and the path is not a web drive
            // path. Web drive paths are always deleted outright.
            if (_deleteToRecycleBin &&
                !ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(dictationFilePath))
            {
                DictContWrapper.DictFileMan.MoveToRecycleBin(dictationFilePath);
            }
            else
            {
                DictContWrapper.DictFileMan.Delete(dictationFilePath);
            }
            DictContWrapper.DictPropController.DeleteFileFromCache(dictationFilePath); //delete from modified dictations cache
        }
    }
}

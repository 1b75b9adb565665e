/*
 * Read-only snapshot of one upload queue row: the dictation id, upload state, target web folder,
 * hierarchy and file name, all copied once at construction.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue
{
    using System;


    public class QueuedItemInfo
    {
        public QueuedItemInfo(DSUploadQueue.UploadQueueRow row)
        {
            this.DictationId = row.DictationId;
            // The row keeps the state as a raw number, which is cast directly to UploadState.
            this.State = (UploadState)row.State;
            this.Filename = row.Filename;
            this.Hierarchy = row.Hierarchy;
            this.WebFolderId = row.WebFolderId;
        }

        public Guid DictationId { get; private set; }

        public UploadState State { get; private set; }

        public Guid WebFolderId { get; private set; }

        public string Filename { get; private set; }

        public string Hierarchy { get; private set; }
    }
}

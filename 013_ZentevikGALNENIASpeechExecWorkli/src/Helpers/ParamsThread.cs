using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Audio;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    #region ThreadParams and ThreadParamBase

    /// <summary>
    /// Used to pass parameters to Threads
    /// </summary>
    internal abstract class ThreadParamBase
    {
        #region Properties

        internal TemplatedVoidDelegate<Exception> ErrorCallback { get; set; }
        internal object CallbackObject { set { this.m_ProgressCallback = value as IProgressCallback; this.m_BeginEndCallback=value as IBeginEndCallback; } }

        /// <summary>
        /// Progress callback interface.
        /// Provide IProgressCallback to report Start, Stop, and current position.
        /// </summary>
        internal IProgressCallback ProgressCallback
        {
            get { return m_ProgressCallback; }
            set { m_ProgressCallback = value; }
        }

        internal IBeginEndCallback BeginEndCallback
        {
            get { return m_BeginEndCallback; }
        }
        #endregion


        #region Fields
        internal bool RunInNewThread = true;
        private IProgressCallback m_ProgressCallback;
        private IBeginEndCallback m_BeginEndCallback;
        #endregion
    }

    internal abstract class ProgressOpThreadParamBase : ThreadParamBase
    {
        internal string[] FileSpecs;
        internal enWebDriveSynchronizationMode WebDriveSynchronizationMode;
        internal Func<string, string, bool> ActionToPerformBeforeAddingToUploadQueue = null;
        protected ProgressOpThreadParamBase() : base()
        {
        }
    }

    internal class ProgressOpThreadParamWithResultFiles : ProgressOpThreadParamBase
    {
        internal NameValueCollection FilesInOperation;
    }

    /// <summary>
    /// Just block for a period of time.
    /// </summary>
    internal class BlankProgressThreaParam : ThreadParamBase
    {
        public BlankProgressThreaParam() : base()
        {
        }
    }

    internal class FileListOperationThreadParam : ProgressOpThreadParamBase
    {
        public FileListOperationThreadParam() : base()
        {
            this.ErrorMessageList = new Dictionary<string, string>();
        }

        internal Dictionary<string, string> ErrorMessageList { get; private set; }
    }

    /// <summary>
    /// Change the state of all the selected dictations
    /// </summary>
    internal class ChangeDictationStateThreadParam : ProgressOpThreadParamBase
    {
        //Required param
        internal enDictationState NewState = enDictationState.None;

        /// <summary>
        /// Always reset dictation position
        /// </summary>
        internal bool ResetDictationPosition = true;

        //Copying from Addin seem need to stop at this error
        internal bool ExitAtFirstSpeechDriveError = true;
        public ChangeDictationStateThreadParam() : base()
        {
        }
    }

    /// <summary>
    /// File operation param base (in background thread)
    /// </summary>
    internal class FileOpThreadParam : ProgressOpThreadParamWithResultFiles
    {
        internal bool UseFileSpecificDestFolders;
        internal string[] FileSpecificDestFolders;

        internal bool ConvertDS2ToDSS = true;
        
        internal bool UserAborted;
        internal bool DeleteSourceFiles;
        /// <summary>
        /// When dictate or finalize download task will set this value, 
        /// set by job manager
        /// </summary>
        internal bool AutoDismiss;

        internal bool ShowErrorMessages = true;
        internal bool ShowOverwriteConfirmation = true;
        /// <summary>
        /// New state of the copied or moved dictations. 
        /// ChangeState and KeepState (the default) are valid values for this member, any other value will result in
        /// no changes for the affected dictation, only if the FileOperationRequest is either Copy or Move
        /// </summary>
        internal enDictationState NewDictationState = enDictationState.None;

        internal enCopyDictationsCreateTargetFolders CreateDestinationFolders;

        internal bool isDPMDownload;

        internal enDictationRefreshMode DictationRefreshMode;

        internal Dictionary<string, string> SourceFilesWasNotDelete;

        internal bool AbortIfErrorHappened = true;

        internal bool ChangeStateOfDraFiles;

        internal FileOpThreadParam() : base()
        {
            this.ErrorMessageList = new Dictionary<string, string>();
        }

        internal Dictionary<string, string> ErrorMessageList { get; private set; }

        internal void OnProgress(string fileName, int progressPercentage)
        {
            if (this.ProgressCallback != null)
            {
                this.ProgressCallback.SetProgressLabel(fileName + string.Format(" {0}%", progressPercentage));
                this.ProgressCallback.StepTo(progressPercentage);
            }
        }

    }

    /// <summary>
    /// Convert file operation param (in background thread)
    /// </summary>
    internal class ConvertFileOpThreadParam : FileOpThreadParam
    {
        public ConvertFileOpThreadParam()
            : base()
        {
            this.DeleteSourceFiles = true;
        }

        private WAVEFORMATEX m_ActualTargetWaveFormat = WAVEFORMATEX.Empty;

        internal WAVEFORMATEX ActualTargetWaveFormat
        {
            get
            {
                if (m_ActualTargetWaveFormat != WAVEFORMATEX.Empty)
                {
                    return m_ActualTargetWaveFormat;
                }
                else
                {
                    return Common.Audio.SupportedFormats.SupportedAudioFormats.GSM610_11025HzMono.WaveFormatEx;
                }
            }
            set { m_ActualTargetWaveFormat = value; }
        }



        internal string Password { get; set; }


    }

    /// <summary>
    /// Delete file operation param (in background thread)
    /// </summary>
    internal class DeleteFilesThreadParam : ProgressOpThreadParamBase
    {
        internal FilesByFolderCollection DeletedFiles;

        /// <summary>
        /// true to move deleted files to the recycle bin
        /// </summary>
        internal bool DeleteToRecycleBin;
    }

    internal class SuccessfullyQueuedThreadParamBase : FileOpThreadParam
    {
        internal StringCollection SuccessfullyQueuedFiles = new StringCollection();
    }

    internal class DeliveryThreadParam : SuccessfullyQueuedThreadParamBase
    {
        //Required params
        internal bool DoEMail;
        internal bool DoFTP;

        internal bool AlwaysDispEmailDialog;
        internal string EmailPluginID ="";
        internal string PreConfEmailContents="";

        public DeliveryThreadParam()
        {
        }
    }

    /// <summary>
    /// Not only delete doc file but also for other folders
    /// </summary>
    internal class PurgeThreadParam : ProgressOpThreadParamBase
    {
        internal class PurgeFolderData
        {
            public FolderType FolderType { get; set; }
            public string FolderPath { get; set; }
            public int Days { get; set; }
            public bool KeepDocs { get; set; }
        }

        internal List<PurgeFolderData> Folders = new List<PurgeFolderData>();

        internal bool PurgeStarted = false;
        internal bool PurgeFinished = false;
        internal enum FolderType
        {
            Archive,
            Backup
        }
        public PurgeThreadParam()
        {
        }
    }

    /// <summary>
    /// Used when told to login automatically on start, via the following:
    /// -Login option
    /// -Option to login at startup
    /// -Application is starting automatically (by software distribution tool)
    /// </summary>
    internal class LoginThreadParam : ThreadParamBase
    {
        public LoginThreadParam()
            : base()
        {
        }
    }

    #endregion

    //use by DPM download.
    internal class DeviceDownloadThreadParam :FileOpThreadParam
    {
        internal bool EnforceTranPendingStateForDPMDownloadedFiles;
    }
}

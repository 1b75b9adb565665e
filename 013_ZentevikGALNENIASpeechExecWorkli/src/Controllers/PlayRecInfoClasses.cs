/*
 * Carries data between the worklist and the player/recorder. PlayRecStartingInfo describes what to
 * open and how, PlayRecResult reports what happened, and PlayRecInfoBase holds the fields both of
 * them share. The file position is stored once in the base as m_iFilePosition. It is exposed as
 * StartingFilePosition on the way in and as FilePositionWhenStopped on the way out.
 * PlayRecCancelEventArgs is a cancelable event argument that also hands the handler the dictation
 * whose window is closing.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    using System;
    using GALNENIA.SpeechExec.Common.Interfaces;
    using GALNENIA.SpeechExec.DictController;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;
    using Zentevik.GALNENIA.SpeechExec.Dictation;

    #region Communication classes
    // *************************************************************************
    // parameters handed over to playrec programm to show dict. f. recording or
    // playing back
    internal class PlayRecStartingInfo : PlayRecInfoBase
    {
        /// <summary>
        /// Starts as STOP until the caller sets another recording state.
        /// </summary>
        internal enNewDictRecordingState NewDictationRecordingState = enNewDictRecordingState.STOP;
        internal string DictationFileSpec = string.Empty;
        private string m_sSpecialInstructionFileSpec = string.Empty;
        /// <summary>
        /// This flag goes with StartingFilePosition, but the position value itself is kept in the
        /// base field whether or not the flag is set.
        /// </summary>
        internal bool UseStartingFilePosition = false;
        internal string DSSPassword = string.Empty;
        internal string OriginalDictationFileSpec = string.Empty;

        internal object SequencedRecorderControl; // a WPF UserControl, kept as object so that the class loads where WPF does not
        internal SpExec.Recorder.Extended.UI.Wpf.ViewModels.SequencedRecordingVM SequencedRecordingVM; // the view model of that panel
        internal bool CreateSequencesAutomatically; // create filename templat when recording new dcitation

        /// <summary>
        /// Stays null unless the caller supplies scan data.
        /// </summary>
        internal BarcodeScanArgs BarcodeScanArgs; // for new Barcode file name generation

        internal bool CreateDataExchangeFileAtStart;

        internal WorkflowManager.UIWorkflowStep WorkflowStep;

        internal IDictationProperty DictationProperty { get; set; }
        /// <summary>
        /// Reads and writes the shared base field without clamping, so a negative value passes
        /// through unchanged here, unlike FilePositionWhenStopped on the result.
        /// </summary>
        internal int StartingFilePosition
        {
            get
            {
                return m_iFilePosition;
            }
            set
            {
                m_iFilePosition = value;
            }
        }
        internal string SpecialInstructionFileSpec
        {
            get
            {
                return m_sSpecialInstructionFileSpec; 
            }
            set
            {
                m_sSpecialInstructionFileSpec = value;
            }
        }
    }

    // return value from playrec programm to show dictation processing results
    internal class PlayRecResult : PlayRecInfoBase
    {
        internal bool m_bPasswordCanceled = false;
        protected int m_iFileLength = 0;

        #region Public properties

        public bool DataExchangeFileCreated { get; set; }
        public string DSSPassword { get; set; }

        #endregion

        #region Internal properties

        internal bool PasswordCanceled
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return m_bPasswordCanceled;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                m_bPasswordCanceled = value;
            }
        }
        internal int FileLength
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return m_iFileLength;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                // Negative lengths are stored as 0. For example, setting -3 leaves FileLength at
                // 0, while 1200 is stored as 1200.
                m_iFileLength = Math.Max(0, value);
            }
        }
        internal int FilePositionWhenStopped
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return m_iFilePosition;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                // Clamps the same way as FileLength and writes the base field that
                // StartingFilePosition also uses, so setting -10 stores 0.
                m_iFilePosition = Math.Max(0, value);
            }
        }

        #endregion
    }

    // holds common parameter of PlayRecStartingInfo and PlayRecResult
    internal class PlayRecInfoBase
    {
        internal bool Recording = false;
        /// <summary>
        /// Defaults to true, so a caller that never sets it is treated as if the worklist window
        /// was visible.
        /// </summary>
        internal bool WLWindowVisibleBeforeRecStart = true;
        /// <summary>
        /// The single backing store for the position properties of both derived classes.
        /// </summary>
        protected int m_iFilePosition = 0;
    }
    #endregion
    // *************************************************************************

    // *************************************************************************
    // event args to check for window closing in playerrecorder
    internal class PlayRecCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        private SpeechExecDictation m_dict; // for showing play-rec. window near to worklist main window
        internal PlayRecCancelEventArgs(SpeechExecDictation playerRecorder, bool bCancel) :
            base(bCancel)
        {
            // bCancel becomes the initial Cancel value through the CancelEventArgs constructor,
            // and handlers can change it to stop the window from closing.
            Trace.LogEnter("PlayRecCancelEventArgs", "PlayRecCancelEventArgs", "{0}", bCancel);
            m_dict = playerRecorder;
        }
        internal SpeechExecDictation PlayerRecorder
        {
            get
            {
                return m_dict;
            }
        }
    }
    // *************************************************************************
}

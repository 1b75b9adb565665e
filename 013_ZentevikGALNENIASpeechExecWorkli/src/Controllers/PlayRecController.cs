using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Audio;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Dictation;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.DPM;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;
using SpExec.Controls.Wpf.Common.Controls;
using SpExec.Controls.Wpf.Common.ViewModels;
using SpExec.Property.Interface;
using SpExec.Recorder.Resources.Properties;
using SpExec.Recorder.Types.UI;
using SpeechExec.Core.UI.WinForms.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SettingIDs = Zentevik.GALNENIA.SpeechExec.Common.Constants.SettingIDs;

#nullable enable
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;

/// <summary>
/// This class encapsulates the dictation playback and recording controller class in Worklist
/// </summary>
public sealed class PlayRecController
{
    /// <summary>
    /// Has the same signature as handleDeviceControlEvent so that onDeviceControlEvent can queue
    /// that method on the main form with BeginInvoke.
    /// </summary>
    delegate void DelDeviceControlEvent(enAudioControlDeviceEvent ControlDeviceEvent, enAudioControlDevice ControlSource);
    /// <summary>
    /// Has the same signature as handleStateEvent so that onStateEvent can queue that method on the
    /// main form with BeginInvoke.
    /// </summary>
    delegate void DelAudioStateEvent(enAudioState enState);

    /// <summary>
    /// The single instance. It is null until initializeLicensing creates it and becomes null again
    /// after deinitialize.
    /// </summary>
    private static PlayRecController? m_Inst;

    /// <summary>
    /// The wrapped control, created by createDictationInstance. Most members use it directly, so
    /// they must be called only after initializeLicensing has created it.
    /// </summary>
    private SpeechExecDictation? m_dict;

    internal event BarcodeScanEventHandler? BarcodeScanned;

    /// <summary>
    /// CloseClicked, FinishClicked and SuspendClicked receive a PlayRecCancelEventArgs. A handler
    /// that sets Cancel keeps the window open and, for finish and suspend, prevents the save.
    /// </summary>
    internal event PlayRecCancelEventHandler CloseClicked;
    internal event PlayRecCancelEventHandler FinishClicked;
    internal event PlayRecCancelEventHandler SuspendClicked;
    /// <summary>
    /// Re-raised on the main form's thread by handleStateEvent, after onStateEvent has recorded the
    /// state history.
    /// </summary>
    internal event StateDelegate? StateEvent;
    internal event EventHandler? DictPropertyClicked;
    internal event EventHandler? PriorityClicked;
    internal event EventHandler? DPMDLClicked;
    internal event CommonDeviceButtonEventHandler? HotkeyableDeviceButtonReleased;
    internal event CommonDeviceButtonEventHandler? DPMButtonDeviceEvent;

    /// <summary>
    /// Starts at STOP, and resetNewDictRecordingState sets it back to STOP.
    /// </summary>
    private enNewDictRecordingState m_NewDictRecordingState = enNewDictRecordingState.STOP;

    /// <summary>
    /// Set to true only at the end of a successful initInstance. deinitInstance does nothing while
    /// it is false, so the control is deinitialized only after it has been initialized.
    /// </summary>
    private bool m_bRecorderInitialized;

    /// <summary>
    /// Replaced by close() each time an open file is closed, with the position and length the file
    /// had at that moment. showModal, playFileVisible and openSimplePlayer return this object.
    /// </summary>
    private PlayRecResult? m_recResult;

    /// <summary>
    /// The UI event that OnEOLClicked raises when the recorder window is topmost. It starts as
    /// FINISH and nothing in this class reassigns it.
    /// </summary>
    private enUIControlEvent m_EventRaisedOnEOLPressed = enUIControlEvent.FINISH;
    /// <summary>
    /// Together with m_TmpPrevAudioState this forms a two-step history. storePrevStateEvent shifts
    /// the last state into this field, so it holds the state before the most recent one. For
    /// example, after RECORDING and then SPOKEN_INSTR it holds RECORDING.
    /// </summary>
    private enAudioState m_PrevAudioState = enAudioState.STOP;
    private enAudioState m_TmpPrevAudioState = enAudioState.STOP;

    /// <summary>
    /// Stored and exposed through NextSpeechMikeRecordClickAcceptsDictPropDlg, with no other logic
    /// attached.
    /// </summary>
    private bool m_bNextSpeechMikeRecordClickAcceptsDictPropDlg = false;

    /// <summary>
    /// While null, SelectedOutputFolderPath falls back to the AUTH_FINISH_FOLDER_PATH user setting.
    /// </summary>
    private string? m_selectedOutputFolderPath = null;

    /// <summary>
    /// Taken from PlayRecStartingInfo in recordFile. It is null when the caller opens no sequenced
    /// recording panel, and prStartNewSequence then does nothing.
    /// </summary>
    private SpExec.Recorder.Extended.UI.Wpf.ViewModels.SequencedRecordingVM? m_sequencedRecordingVM;

    /// <summary>
    /// showModal creates a new instance for every modal session. The members that dereference it
    /// with ! therefore require that showModal has run at least once.
    /// </summary>
    private DictationPropertiesVM? _dictPropsVM;
    /// <summary>
    /// Reset to false at the start of showModal and set to true by OnCloseClicked when the close is
    /// not cancelled. When it is true, showModal does not save the custom dictation properties.
    /// </summary>
    private bool _dialogCanceled;
    /// <summary>
    /// The property IDs read from the PR_UserLabelIDs setting in showModal, split on commas.
    /// </summary>
    private string[]? _requestedProperties;
    /// <summary>
    /// Re-entrancy guard for ShowDictationPropertyDialog while OnDictPropertyClicked is running.
    /// </summary>
    private bool bIgnoreCallToShowDictationPropertyDialog;

    /// <summary>
    /// Gets or sets password list 
    /// </summary>
    public List<string>? PossiblePasswords { get; set; }

    /// <summary>
    /// Initializes the recorder instance
    /// </summary>
    public static void initializeLicensing()
    {
        // Replaces the instance: an existing one is first deinitialized, which unregisters its
        // handlers and deinitializes its control. The new control is created in PLAYER mode but is
        // neither initialized nor hooked to handlers; initialize does both.
        Trace.LogEnter("PlayRecController", "initializeLicensing");

        if (m_Inst != null)
        {
            deinitialize();
        }

        m_Inst = createInstance();
        m_Inst.createDictationInstance();
    }

    /// <summary>
    /// Initializes the object.
    /// </summary>
    public static void initialize()
    {
        Trace.LogEnter("PlayRecController", "initialize");

        // Creates the instance when none exists, then initializes the control and registers the
        // handlers. A repeated call initializes the control again, and the handlers are not
        // doubled because registerEventHandlers unregisters them first.
        if (m_Inst == null)
        {
            initializeLicensing();
        }
        m_Inst.initInstance();
        m_Inst.registerEventHandlers();
    }

    /// <summary>
    /// Deinitializes the object.
    /// </summary>
    internal static void deinitialize()
    {
        Trace.LogEnter("PlayRecController", "deinitialize");

        if (m_Inst != null)
        {
            m_Inst.deinitInstance();
            m_Inst = null;
        }
    }

    /// <summary>
    /// Gets the only instance of this class.
    /// </summary>
    public static PlayRecController? I => m_Inst;

    /// <summary>
    /// Gets the SpeechExecDictation control wrapped by the player.
    /// </summary>
    public SpeechExecDictation? Dictation => m_dict;

    /// <summary>
    /// Getter/Setter property for m_bNextSpeechMikeRecordClickAcceptsDictPropDlg variable
    /// </summary>
    internal bool NextSpeechMikeRecordClickAcceptsDictPropDlg
    {
        get { return m_bNextSpeechMikeRecordClickAcceptsDictPropDlg; }
        set { m_bNextSpeechMikeRecordClickAcceptsDictPropDlg = value; }
    }

    /// <summary>
    /// Reports the control's window visibility. The *IfHidden commands ignore this value and the
    /// other pr* commands require it.
    /// </summary>
    internal bool IsPlayerVisible => m_dict.Visible;

    internal bool IsFileOpenAndVisible => IsPlayerVisible && IsFileOpen;

    internal bool IsFileOpenAndVisibleInRecorder => IsPlayerVisible && IsFileOpen && m_dict.AppMode == enAppMode.RECORDER;

    /// <summary>
    /// Checks that the topmost form's runtime type name contains "WndRecorder". OnEOLClicked uses
    /// this to decide whether the button press belongs to the recorder.
    /// </summary>
    internal bool IsPlayerTopForm => IsPlayerVisible
                                     && FormManager.I.TopMostForm != null
                                     && FormManager.I.TopMostForm.GetType().ToString().IndexOf("WndRecorder") != -1;

    /// <summary>
    /// The control reports NOT_READY when no file is loaded, so any other state counts as an open
    /// file.
    /// </summary>
    internal bool IsFileOpen => m_dict.State != enAudioState.NOT_READY;

    internal string OpenedFileName => m_dict.FileName;

    internal enUIMode UIMode
    {
        get => m_dict.UIMode;
        set => m_dict.UIMode = value;
    }

    internal enNewDictRecordingState NewDictRecordingState
    {
        get => m_NewDictRecordingState;
        set => m_NewDictRecordingState = value;
    }

    internal string SelectedOutputFolderPath
    {
        get
        {
            // While no folder has been selected, the path comes from the user setting, so it
            // follows later changes to that setting.
            if (m_selectedOutputFolderPath == null)
            {
                return UserSettController.QuickAccess.AUTH_FINISH_FOLDER_PATH;
            }
            else
            {
                return m_selectedOutputFolderPath;
            }
        }
    }

    public DictationPropertiesVM? DictationPropertiesViewModel => _dictPropsVM;

    public string[]? RequestedProperties => _requestedProperties;

    public bool IsSimplePlayer => _isSimplePlayer;

    public bool DictationHasReachedEnd()
    {
        Trace.LogEnter("PlayRecController", "DictationHasReachedEnd");
        // Uses >= so that a position at or past the end both count as the end. An empty file, with
        // position 0 and length 0, reports true.
        return m_dict.FilePosition >= m_dict.FileLength;
    }

    internal void UpdateHotkeys(HotkeyItem[] hotkeys)
    {
        Trace.LogEnter("PlayRecController", "UpdateHotkeys");
        m_dict.UpdateHotkeys(hotkeys);
    }

    internal void ShowDictationPropertyDialog()
    {
        // A call that arrives while OnDictPropertyClicked is already running, such as the view
        // model's action firing from inside the dialog, returns at once. The finally clears the
        // flag even if the handler throws, so later calls work again.
        if (bIgnoreCallToShowDictationPropertyDialog)
            return;

        try
        {
            bIgnoreCallToShowDictationPropertyDialog = true;
            OnDictPropertyClicked();
        }
        finally
        {
            bIgnoreCallToShowDictationPropertyDialog = false;
        }
    }

    internal bool isFileCurrentlyOpened(string sDictFileName)
    {
        Trace.LogEnter("PlayRecController", "isFileCurrentlyOpened", "{0}", new object[] { sDictFileName });
        // Returns false when no control exists, and otherwise compares the open file's name with
        // the given one through StringHelper.compare.
        return m_dict != null && StringHelper.compare(m_dict.FileName, sDictFileName, true);
    }

    internal void closeFileIfOpened(string sDictFileName)
    {
        Trace.LogEnter("PlayRecController", "closeFileIfOpened", "{0}", new object[] { sDictFileName });
        // Closes the file only when it is the one that is open, so a close request for another
        // dictation leaves the current file alone.
        if (isFileCurrentlyOpened(sDictFileName))
        {
            close();
        }
    }

    internal void resetNewDictRecordingState()
    {
        Trace.LogEnter("PlayRecController", "resetNewDictRecordingState");
        NewDictRecordingState = enNewDictRecordingState.STOP;
    }

    internal void activateDeviceControl()
    {
        Trace.LogEnter("PlayRecController", "activateDeviceControl");

        if (m_dict != null)
        {
            // Does nothing before the control has been created.
            m_dict.ActivateDeviceControl();
        }
    }

    internal void showAsCompactWindow()
    {
        Trace.LogEnter("PlayRecController", "showAsCompactWindow");
        m_dict.UIMode = enUIMode.COMPACT;
    }

    internal void showAsStandardWindow()
    {
        Trace.LogEnter("PlayRecController", "showAsStandardWindow");
        m_dict.UIMode = enUIMode.STANDARD;
    }

    internal void createNewDictationFile(string sDictFileName, WAVEFORMATEX wfx, string sPassword)
    {
        Trace.LogEnter("PlayRecController", "createNewDictationFile", "{0}", new object[] { sDictFileName });

        // The open file is stopped and closed first, because changeAppMode reinitializes the
        // control and New replaces the open file. The final close leaves the new file created but
        // not open, and it also overwrites m_recResult and LastOnlineTime.
        stop();
        close();

        changeAppMode(enAppMode.RECORDER);
        m_dict.AudioSettings.RecordingFormat = enAudioFormat.CUSTOM;
        m_dict.AudioSettings.CustomRecordingFormat = wfx;
        // The stored password is decrypted through FrmPwdDlg.EncryptionObject before New receives
        // it.
        m_dict.New(sDictFileName, FrmPwdDlg.EncryptionObject.DecryptString(sPassword));

        close();
    }

    internal void doAdaptivePB(int iAdaPBSeconds)
    {
        Trace.LogEnter("PlayRecController", "doAdaptivePB", "{0}", new object[] { iAdaPBSeconds });
        // Plays a window that starts at the current position and lasts iAdaPBSeconds; the *1000
        // treats positions as milliseconds. For example, at position 12000 with 3 seconds it plays
        // from 12000 to 15000.
        int iStartPos = m_dict.FilePosition;
        m_dict.PlayFromTo(iStartPos, iStartPos + iAdaPBSeconds * 1000);
    }

    internal void adjustSpeed(int iChangeBy)
    {
        Trace.LogEnter("PlayRecController", "adjustSpeed", "{0}", new object[] { iChangeBy });
        // Adds a signed step, so a negative iChangeBy lowers the speed. Any range limit is left to
        // AudioSettings. adjustTone, adjustVolume and adjustRecordingVolume follow the same
        // pattern.
        m_dict.AudioSettings.Speed += iChangeBy;
    }

    internal void adjustTone(int iChangeBy)
    {
        Trace.LogEnter("PlayRecController", "adjustTone", "{0}", new object[] { iChangeBy });
        m_dict.AudioSettings.Tone += iChangeBy;
    }

    internal void adjustVolume(int iChangeBy)
    {
        Trace.LogEnter("PlayRecController", "adjustVolume", "{0}", new object[] { iChangeBy });
        m_dict.AudioSettings.Volume += iChangeBy;
    }

    internal void adjustRecordingVolume(int iChangeBy)
    {
        Trace.LogEnter("PlayRecController", "adjustRecordingVolume", "{0}", new object[] { iChangeBy });
        m_dict.AudioSettings.RecordingVolume += iChangeBy;
    }

#region Public commands
    #region Recording
    internal void prRecStopDictToggle()
    {
        Trace.LogEnter("PlayRecController", "prRecStopDictToggle");
        // Acts only in RECORDER mode with a visible open file. Any state other than RECORDING
        // starts recording, and RECORDING stops.
        if (m_dict.AppMode != enAppMode.RECORDER)
            return;
        if (IsFileOpenAndVisible)
        {
            if (m_dict.State != enAudioState.RECORDING) {
                m_dict.Record();
            }
            else {
                m_dict.Stop();
            }
        }
    }

    internal void prRecStopSpecInstrToggle()
    {
        Trace.LogEnter("PlayRecController", "prRecStopSpecInstrToggle");
        if (m_dict.AppMode != enAppMode.RECORDER)
            return;

        // Does nothing while special instructions are turned off in the user settings.
        if (!UserSettController.I.getBoolItem(SettingIDs.PR_SpecialInstructionsEnabled).BoolValue)
            return;

        if (IsFileOpenAndVisible)
        {
            // Needs a SpecialInstruction object on the control and is unavailable during sequenced
            // recording.
            if (m_dict.SpecialInstruction != null && !m_dict.SequencedRecording)
            {
                // Starts recording a special instruction only when neither it nor the dictation is
                // recording. In every other case, including while the dictation records, the else
                // branch stops the special instruction.
                if (m_dict.SpecialInstruction.State != enAudioState.SPEC_INST_RECORDING && m_dict.State != enAudioState.RECORDING)
                {
                    // Stop dictation recording/playing if it is recording/playing
                    m_dict.Stop();

                    // The dictation is stopped just above, so the dictation and the special
                    // instruction are not both active.
                    m_dict.SpecialInstruction.Record();
                }
                else
                {
                    m_dict.SpecialInstruction.Stop();
                }
            }
        }
    }

    internal void prRecStopSpokenInstrToggle()
    {
        Trace.LogEnter("PlayRecController", "prRecStopSpokenInstrToggle");
        if (m_dict.AppMode != enAppMode.RECORDER)
            return;

        if (!UserSettController.I.getBoolItem(SettingIDs.PR_SpokenInstructionsEnabled).BoolValue)
            return;

        if (IsFileOpenAndVisible && !m_dict.SequencedRecording)
        {
            // The first call enters SPOKEN_INSTR. The second call restores the state that came
            // before it, because the state change into SPOKEN_INSTR leaves that earlier state in
            // m_PrevAudioState.
            if (m_dict.State != enAudioState.SPOKEN_INSTR)
            {
                // SPOKEN_INSTR state
                m_dict.RecordSpokenInstruction();
            }
            else
            {
                // STOP or RECORD state
                if (m_PrevAudioState == enAudioState.RECORDING)
                {
                    m_dict.Record();
                }
                else
                {
                    m_dict.Stop();
                }
            }
        }
    }

    internal void prGoToPrevSpokenInstr()
    {
        Trace.LogEnter("PlayRecController", "prGoToPrevSpokenInstr");

        if (!UserSettController.I.getBoolItem(SettingIDs.PR_SpokenInstructionsEnabled).BoolValue)
            return;

        if (IsFileOpenAndVisible)
        {
            // Gated only by the spoken-instructions setting and a visible open file. Unlike
            // recording this instruction, it works in any app mode.
            m_dict.PreviousInstruction();
        }
    }

    internal void prGoToNextSpokenInstr()
    {
        Trace.LogEnter("PlayRecController", "prGoToNextSpokenInstr");
        if (!UserSettController.I.getBoolItem(SettingIDs.PR_SpokenInstructionsEnabled).BoolValue)
            return;

        if (IsFileOpenAndVisible)
        {
            m_dict.NextInstruction();
        }
    }
    #endregion

    #region Playback
    internal void prStop()
    {
        Trace.LogEnter("PlayRecController", "prStop");
        // prStop, prPlay, prFFWD and prRew act only on a visible open file. prStopIfHidden and
        // prPlayIfHidden need only an open file, so they also drive hidden playback.
        if (IsFileOpenAndVisible)
        {
            m_dict.Stop();
        }
    }

    internal void prPlay()
    {
        Trace.LogEnter("PlayRecController", "prPlay");
        if (IsFileOpenAndVisible)
        {
            m_dict.Play();
        }
    }

    internal void prStopIfHidden()
    {
        Trace.LogEnter("PlayRecController", "prStopIfHidden");
        // No visibility check, so this can stop a file that playFileHidden started.
        if (IsFileOpen)
        {
            m_dict.Stop();
        }
    }

    internal void prPlayIfHidden()
    {
        Trace.LogEnter("PlayRecController", "prPlayIfHidden");
        // Plays a hidden file that is already open, for example after
        // prGoToBeginningOfDictIfHidden.
        if (IsFileOpen)
        {
            m_dict.Play();
        }
    }
    #endregion

    #region Header navigation
    internal void prFFWD()
    {
        Trace.LogEnter("PlayRecController", "prFFWD");
        if (IsFileOpenAndVisible)
        {
            // Winding speed comes from the Audio_WindingSpeed setting that
            // transferAudioSettingsToPlayer pushes.
            m_dict.FastForward();
        }
    }

    internal void prRew()
    {
        Trace.LogEnter("PlayRecController", "prRew");
        if (IsFileOpenAndVisible)
        {
            m_dict.FastRewind();
        }
    }
    #endregion

    #region Editing
    internal void prInsOverwriteToggle()
    {
        Trace.LogEnter("PlayRecController", "prInsOverwriteToggle");

        // The parameterless overload toggles in any audio state.
        prInsOverwriteToggle(false);
    }

    internal void prInsOverwriteToggle(bool bOnlyInRecStdbyAndStop)
    {
        Trace.LogEnter("PlayRecController", "prInsOverwriteToggle", "{0}", new object[] { bOnlyInRecStdbyAndStop });
        if (IsFileOpenAndVisible)
        {
            // With the flag false the toggle always applies. With it true, the toggle applies only
            // in RECORD_STANDBY or STOP, so the mode cannot change while recording or playing.
            if (!bOnlyInRecStdbyAndStop || (bOnlyInRecStdbyAndStop &&
                                            (m_dict.State == enAudioState.RECORD_STANDBY ||
                                             m_dict.State == enAudioState.STOP)))
            {
                // INSERT becomes OVERWRITE. Every other mode, APPEND included, becomes INSERT.
                m_dict.RecordMode = m_dict.RecordMode == enRecordMode.INSERT ?
                                    enRecordMode.OVERWRITE : enRecordMode.INSERT;
            }
        }
    }

    internal void prCreateNewIndexMarker()
    {
        Trace.LogEnter("PlayRecController", "prCreateNewIndexMarker");
        if (IsFileOpenAndVisible)
        {
            // The menu command here records a marker in any state, unlike the device index button
            // handled in onDeviceControlEvent, which records one only in STOP.
            m_dict.RecordIndexMarker();
        }
    }
    #endregion

    #region Close
    internal void prFinish()
    {
        Trace.LogEnter("PlayRecController", "prFinish");
        if (IsFileOpenAndVisible)
        {
            // initInstance turns off the control's default handling for FINISH, SUSPEND and
            // CANCEL. onUIControlEvent handles these when the control reports them.
            m_dict.RaiseUIControlEvent(enUIControlEvent.FINISH);
        }
    }

    internal void prSuspend()
    {
        Trace.LogEnter("PlayRecController", "prSuspend");
        if (IsFileOpenAndVisible)
        {
            m_dict.RaiseUIControlEvent(enUIControlEvent.SUSPEND);
        }
    }

    internal void prCancel()
    {
        Trace.LogEnter("PlayRecController", "prCancel");
        if (IsFileOpenAndVisible)
        {
            m_dict.RaiseUIControlEvent(enUIControlEvent.CANCEL);
        }
    }
    #endregion

    #region Selection/Deletion
    internal void prGoToBeginningOfDict()
    {
        Trace.LogEnter("PlayRecController", "prGoToBeginningOfDict");
        if (IsFileOpenAndVisible)
        {
            // setFilePosition clamps the value and swallows errors, so a position the control
            // rejects leaves playback where it was.
            setFilePosition(0);
        }
    }

    internal void prGoToBeginningOfDictIfHidden()
    {
        Trace.LogEnter("PlayRecController", "prGoToBeginningOfDictIfHidden");
        if (IsFileOpen)
        {
            setFilePosition(0);
        }
    }

    internal void prGoToEndOfDict()
    {
        Trace.LogEnter("PlayRecController", "prGoToEndOfDict");
        if (IsFileOpenAndVisible)
        {
            // Goes through the same clamp, and FileLength is the upper bound, so this lands
            // exactly on the end.
            setFilePosition(m_dict.FileLength);
        }
    }

    internal void prMarkBeginningOfSelection()
    {
        Trace.LogEnter("PlayRecController", "prMarkBeginningOfSelection");
        // The selection commands need a visible open file in RECORDER mode. In PLAYER mode they
        // are ignored.
        if (IsFileOpenAndVisibleInRecorder)
        {
            m_dict.RaiseUIControlEvent(enUIControlEvent.MARK_BEGIN_OF_SELECTION);
        }
    }

    internal void prMarkEndOfSelection()
    {
        Trace.LogEnter("PlayRecController", "prMarkEndOfSelection");
        if (IsFileOpenAndVisibleInRecorder)
        {
            m_dict.RaiseUIControlEvent(enUIControlEvent.MARK_END_OF_SELECTION);
        }
    }

    internal void prMarkUndoMark()
    {
        Trace.LogEnter("PlayRecController", "prMarkUndoSelection");
        if (IsFileOpenAndVisibleInRecorder)
        {
            // Writing -1 to both bounds is how this command clears the marks, instead of raising a
            // UI event as the other selection commands do.
            m_dict.SelectionStart = -1;
            m_dict.SelectionEnd = -1;
        }
    }

    internal void prDeleteMarkedSelection()
    {
        Trace.LogEnter("PlayRecController", "prDeleteMarkedSelection");
        if (IsFileOpenAndVisibleInRecorder)
        {
            m_dict.RaiseUIControlEvent(enUIControlEvent.DELETE_MARKED_SECTION);
        }
    }

    internal void prUndoDeleteSelection()
    {
        Trace.LogEnter("PlayRecController", "prUndoDeleteSelection");
        if (IsFileOpenAndVisibleInRecorder)
        {
            m_dict.RaiseUIControlEvent(enUIControlEvent.UNDO_LAST_DELETION);
        }
    }
    #endregion

    #region Player settings
    internal void prVolumeUp()
    {
        Trace.LogEnter("PlayRecController", "prVolumeUp");
        if (IsFileOpenAndVisibleInRecorder)
        {
            // The volume moves in steps of 5, and only in RECORDER mode with a visible open file.
            // Any limit is left to AudioSettings.
            m_dict.AudioSettings.Volume += 5;
        }
    }

    internal void prVolumeDown()
    {
        Trace.LogEnter("PlayRecController", "prVolumeDown");
        if (IsFileOpenAndVisibleInRecorder)
        {
            m_dict.AudioSettings.Volume -= 5;
        }
    }
    #endregion

    #region Supplement recording
    internal void prStartNewSequence()
    {
        Trace.LogEnter("PlayRecController", "prStartNewSequence");
        if (IsFileOpenAndVisibleInRecorder)
        {
            // Does nothing without a sequenced panel. ExecuteIfEnabled leaves the decision to the
            // command's enabled state.
            m_sequencedRecordingVM?.StartNewSequenceCommand.ExecuteIfEnabled();
        }
    }

    /// <summary>Ends the sequence recorded so far: the recording stops and the dictation is saved.</summary>
    internal void finishSequence()
    {
        Trace.LogEnter("PlayRecController", "finishSequence");
        // Stops first so that the recording is complete. saveInner then writes the dictation only
        // when it is editable and modified.
        m_dict.Stop();
        saveInner();
    }

    /// <summary>Saves the sequence recorded so far and records on in the new, empty dictation file (the next sequence).</summary>
    internal void recordNextSequence(string sDictFileName)
    {
        Trace.LogEnter("PlayRecController", "recordNextSequence", "{0}", new object[] { sDictFileName });
        // The current sequence must be saved before New replaces the open file with the new one.
        // New gets an empty password, and recording starts at once in the new file.
        finishSequence();
        m_dict.New(sDictFileName, "");
        m_dict.Record();
    }
    #endregion

    #region Dictation properties
    public void SaveCustomDictationProperties(string fileName)
    {
        Trace.LogEnter("PlayRecController", "SaveCustomDictationProperties", "{0}", new object[] { fileName });

        // Uses the view model and the ID list from the last showModal session; both are
        // dereferenced with ! and must exist.
        WorkflowManager.SaveCustomDictationProperties(
            DictContWrapper.getDictationPropertyObject(fileName),
            _dictPropsVM!,
            _requestedProperties!);
    }

    public void ChangeCustomDictationProperties(string propertyId,
        string propertyValue)
    {
        Trace.LogEnter("PlayRecController", "ChangeCustomDictationProperties", "{0}, {1}", new object[] { propertyId, propertyValue });

        if (_dictPropsVM != null)
        {
            // Changes only the first property whose ID matches. An unknown ID, or a call before
            // any modal session, does nothing.
            var prop = _dictPropsVM.Properties.FirstOrDefault(p => p.PropertyId == propertyId);

            if (prop != null)
            {
                prop.Value = propertyValue;
            }
        }
    }
    #endregion

    /// <summary>
    /// Verifies if a valid license should be considered available for further recording
    /// Shows error message otherwise
    /// </summary>
    internal void CheckLicense()
    {
        Trace.LogEnter("PlayRecController", "CheckLicense");
        // Goes through the Dictation property, so the control must exist.
        Dictation.EnterpriseLicensing.RequestLicense();
    }
#endregion Public commands

#region Static methods which execute the public commands in more complicated ways
    internal PlayRecResult? recordFile(string sDictFileName, string sSpecInstrFileName)
    {
        Trace.LogEnter("PlayRecController", "recordFile", "{0}, {1}", new object[] { sDictFileName, sSpecInstrFileName });

        // Try to record the specified file
        PlayRecStartingInfo oPlayRecStartInfo = new PlayRecStartingInfo();
        oPlayRecStartInfo.DictationFileSpec = sDictFileName;
        oPlayRecStartInfo.SpecialInstructionFileSpec = sSpecInstrFileName;
        // The visibility is taken from whether the main form is minimized. showModal uses it later
        // to decide whether to show that form again.
        oPlayRecStartInfo.WLWindowVisibleBeforeRecStart = !WorklistMainClass.I.NormalMainForm.Minimized;

        return recordFile(oPlayRecStartInfo);
    }

    internal PlayRecResult? recordFile(PlayRecStartingInfo playRecStartInfo)
    {
        Trace.LogEnter("PlayRecController", "recordFile");

        // Stops and closes any open file before changeAppMode reinitializes the control, so the
        // mode switch never runs with a file open.
        stop();
        close();

        // Set application mode to recorder
        changeAppMode(enAppMode.RECORDER);

        // A special instruction is attached only for .dss, .ds2 or .wav names. Any other name, the
        // empty string included, clears it.
        if (isRecordableSpecialInstruction(playRecStartInfo.SpecialInstructionFileSpec))
            m_dict.SpecialInstruction.FileName = playRecStartInfo.SpecialInstructionFileSpec;
        else
            m_dict.SpecialInstruction.FileName = "";

        setUserLabels(playRecStartInfo.DictationFileSpec);

        // the sequenced recording panel (028), when the caller opens one, sits in the recorder window
        m_sequencedRecordingVM = playRecStartInfo.SequencedRecordingVM;
        // The sequenced panel goes into the recorder window, and sequenced mode is on exactly when
        // a panel control was supplied.
        m_dict.ExtendedCustomControl = playRecStartInfo.SequencedRecorderControl;
        m_dict.SequencedRecording = playRecStartInfo.SequencedRecorderControl != null;

        m_dict.ShowAppendModeOnToolbar = true;
        // ForceAppendMode is reset before the setting is applied, so every session starts from the
        // stored value. The recording mode is switched to APPEND only when the setting forces it.
        m_dict.ForceAppendMode = false;
        m_dict.ForceAppendMode = UserSettController.QuickAccess.PR_ForceAppendMode;    // the background colors may change due to this!!
        if (m_dict.ForceAppendMode)
            m_dict.RecordMode = enRecordMode.APPEND;

        Trace.Log("m_dict.Open START");
        // The file is opened before the position is set, because setFilePosition clamps to the
        // open file's length.
        m_dict.Open(playRecStartInfo.DictationFileSpec);
        Trace.Log("m_dict.Open END");

        var sTempDSSPassword = playRecStartInfo.DSSPassword;

        if (playRecStartInfo.UseStartingFilePosition)
            setFilePosition(playRecStartInfo.StartingFilePosition);

        // The settings are pushed before recording starts so that formats and devices apply.
        // showModal is then called with false, so they are not pushed a second time.
        transferAudioSettingsToPlayer();

        // don't go into recording when SpeechMike is in case of Push to Talk
        if (!UserSettController.QuickAccess.Audio_PushToTalkEnabled && !m_dict.CheckFirstSpeechMikeIsOutOfRange())
        {
            // RECORD starts recording and RECORD_PAUSE enters record pause. Any other state leaves
            // the file open without recording. The switch is skipped entirely when the first
            // SpeechMike is reported out of range.
            switch (playRecStartInfo.NewDictationRecordingState)
            {
                case enNewDictRecordingState.RECORD:
                    Trace.Log("m_dict.Record START");
                    m_dict.Record();
                    Trace.Log("m_dict.Record END");
                    break;

                case enNewDictRecordingState.RECORD_PAUSE:
                    m_dict.RecordPause();
                    break;
            }
        }

        // Blocks until the recorder window closes. The result is the one that close() built while
        // the window was closing.
        PlayRecResult? oRes = showModal(playRecStartInfo.DictationFileSpec,
            playRecStartInfo.WLWindowVisibleBeforeRecStart, false, playRecStartInfo.BarcodeScanArgs, playRecStartInfo.DictationProperty);

        if (oRes != null)
        {
            // The caller's password and data-exchange flag are copied onto the result, and
            // Recording marks it as a recording session.
            oRes.DSSPassword = sTempDSSPassword;
            oRes.DataExchangeFileCreated = playRecStartInfo.CreateDataExchangeFileAtStart;
            oRes.Recording = true;
        }

        return oRes;
    } //recordFile

    private bool isRecordableSpecialInstruction(string sSpecInstrFileSpec)
    {
        Trace.LogEnter("PlayRecController", "isRecordableSpecialInstruction", "{0}", new object[] { sSpecInstrFileSpec });

        // Lowercasing makes the test case-insensitive, so "NOTE.WAV" qualifies.
        sSpecInstrFileSpec = sSpecInstrFileSpec.ToLower();

        return sSpecInstrFileSpec.EndsWith(".dss") ||
               sSpecInstrFileSpec.EndsWith(".ds2") ||
               sSpecInstrFileSpec.EndsWith(".wav");
    } //isRecordableSpecialInstruction

    private void setFilePosition(int iFilePos)
    {
        Trace.LogEnter("PlayRecController", "setFilePosition", "{0}", new object[] { iFilePos });

        try
        {
            // Clamps to the range 0 to FileLength. With a length of 60000, a request of -500 gives
            // 0 and a request of 90000 gives 60000. Any exception from the control is swallowed
            // and the position stays as it was.
            m_dict.FilePosition = Math.Min(Math.Max(0, iFilePos), m_dict.FileLength);
        }
        catch { }
    }

    internal PlayRecResult? recordFile(string sDictFileName)
    {
        Trace.LogEnter("PlayRecController", "recordFile", "{0}", new object[] { sDictFileName });

        // Same as the two-argument overload with no special instruction, which clears the
        // control's special-instruction file name.
        return recordFile(sDictFileName, string.Empty);
    } //recordFile

    internal PlayRecResult? playFileVisible(PlayRecStartingInfo playRecStartInfo)
    {
        Trace.LogEnter("PlayRecController", "playFileVisible");

        // Set certain Hump-related settings
        m_dict.SequencedRecording = false;
        // Turns sound-position checking off for visible playback.
        m_dict.ShouldCheckSoundPosition = false;

        // The title starts as the file name. It switches to user text only for an m4a original
        // further below.
        m_dict.TitleBarText = enTitleBarText.Filename;
        m_dict.TitleBarTextString = string.Empty;

        string? sTempDSSPassword = playRecStartInfo.DSSPassword;
        // Opens in PLAYER mode with the window hidden. Visibility comes later from showModal.
        if (!openFileHidden(playRecStartInfo.DictationFileSpec, true, ref sTempDSSPassword))
        {
            // file could not be opened
            close();

            m_recResult.PasswordCanceled = true;

            return m_recResult;
        }

        // Unlike recordFile, the special-instruction name is assigned without an extension check.
        m_dict.SpecialInstruction.FileName = playRecStartInfo.SpecialInstructionFileSpec;

        if (playRecStartInfo.UseStartingFilePosition)
        {
            setFilePosition(playRecStartInfo.StartingFilePosition);
        }

        setUserLabels(playRecStartInfo.DictationFileSpec);

        // The test uses OriginalDictationFileSpec, not DictationFileSpec, because the file that is
        // opened can differ from the original m4a.
        if (M4AConvertHelper.IsM4aFile(playRecStartInfo.OriginalDictationFileSpec))
        {
            m_dict.TitleBarText = enTitleBarText.UserText;   // show converted archive file name as title bar text
            m_dict.TitleBarTextString = Path.GetFileName(playRecStartInfo.OriginalDictationFileSpec);
        }

        // Passes true so that showModal pushes the settings to the control before showing it.
        PlayRecResult? oRes = showModal(playRecStartInfo.DictationFileSpec,
            playRecStartInfo.WLWindowVisibleBeforeRecStart, true, null, playRecStartInfo.DictationProperty);
        if (oRes != null)
        {
            oRes.DSSPassword = sTempDSSPassword;
            oRes.DataExchangeFileCreated = playRecStartInfo.CreateDataExchangeFileAtStart;
        }

        return oRes;
    } //playFileVisible

    /// <summary>
    /// True only while openSimplePlayer's modal session runs. showModal reads it to make every
    /// dictation property read-only.
    /// </summary>
    bool _isSimplePlayer = false;
    internal PlayRecResult? openSimplePlayer(PlayRecStartingInfo playRecStartInfo)
    {
        // Plays in a reduced window: file buttons, toolbar, Play and skip-back commands are
        // disabled and the Cancel button reads Close. The finally turns everything back on so the
        // shared control is normal for the next session.
        Trace.LogEnter("PlayRecController", "openSimplePlayer");

        // Set certain settings
        m_dict.SequencedRecording = false;
        m_dict.TitleBarText = enTitleBarText.Filename;
        m_dict.TitleBarTextString = string.Empty;

        if (!openFileHidden(playRecStartInfo.DictationFileSpec, true))
        {
            // file could not be opened
            close();

            m_recResult.PasswordCanceled = true;

            return m_recResult;
        }

        m_dict.SpecialInstruction.FileName = playRecStartInfo.SpecialInstructionFileSpec;

        if (playRecStartInfo.UseStartingFilePosition)
        {
            setFilePosition(playRecStartInfo.StartingFilePosition);
        }

        setUserLabels(playRecStartInfo.DictationFileSpec);

        // Tone and speed are set to 50 before display, the same values playFileHidden sets.
        m_dict.AudioSettings.Tone = 50;
        m_dict.AudioSettings.Speed = 50;
        m_dict.SetUIElement(enUIElement.ALL_FILE_OP_BUTTONS, false);
        m_dict.SetUIElement(enUIElement.TOOLBAR, false);
        m_dict.SetToolbarButton(enToolbarButton.Play, false);
        m_dict.SetMenuCommand(enMenuCommand.CONTINUOUS_PLAY, false);
        m_dict.SetMenuCommand(enMenuCommand.PLAY, false);
        m_dict.SetMenuCommand(enMenuCommand.SKIP_BACKWARD, false);

        try
        {
            _isSimplePlayer = true;
            // The label is set to Close for this session and back to Cancel after showModal
            // returns.
            m_dict.SetUIElementsText(enUIElement.CANCEL_OR_OK, SpExec.Recorder.Resources.Properties.Strings.Close);

            if (M4AConvertHelper.IsM4aFile(playRecStartInfo.OriginalDictationFileSpec))
            {
                m_dict.TitleBarText = enTitleBarText.UserText;   // show converted archive file name as title bar text
                m_dict.TitleBarTextString = Path.GetFileName(playRecStartInfo.OriginalDictationFileSpec);
            }

            PlayRecResult? oRes = showModal(playRecStartInfo.DictationFileSpec, playRecStartInfo.WLWindowVisibleBeforeRecStart, true, null, playRecStartInfo.DictationProperty);

            m_dict.SetUIElementsText(enUIElement.CANCEL_OR_OK, SpExec.Recorder.Resources.Properties.Strings.Cancel);

            return oRes;
        }
        finally
        {
            // Runs even when showModal throws, so the disabled buttons, toolbar and menu commands
            // never stay off in later sessions.
            m_dict.SetUIElement(enUIElement.ALL_FILE_OP_BUTTONS, true);
            m_dict.SetUIElement(enUIElement.TOOLBAR, true);
            m_dict.SetToolbarButton(enToolbarButton.Play, true);
            m_dict.SetMenuCommand(enMenuCommand.CONTINUOUS_PLAY, true);
            m_dict.SetMenuCommand(enMenuCommand.PLAY, true);
            m_dict.SetMenuCommand(enMenuCommand.SKIP_BACKWARD, true);
            _isSimplePlayer = false;
        }
    }

    internal bool ValidateDictationPropertyChanges()
    {
        Trace.LogEnter("PlayRecController", "ValidateDictationPropertyChanges");

        // Returns true when validation produced a message, which is shown as an error, and false
        // when the message is empty. Requires a prior showModal because of the !.
        string message = _dictPropsVM!.ValidateDictationPropertyChanges();
        if (message != string.Empty)
        {
            FormManager.MsgBoxError(message);
            return true;
        }

        return false;
    }

    internal void playFileHidden(string sDictFileName)
    {
        Trace.LogEnter("PlayRecController", "playFileHidden", "{0}", new object[] { sDictFileName });

        // Always switches to PLAYER mode.
        playFileHidden(sDictFileName, true);
    }

    private void playFileHidden(string sDictFileName, bool bChangeToPlayerAppMode)
    {
        Trace.LogEnter("PlayRecController", "playFileHidden", "{0}, {1}", new object[] { sDictFileName, bChangeToPlayerAppMode });

        // When the open fails, any partly opened file is closed and nothing is played.
        if (!openFileHidden(sDictFileName, bChangeToPlayerAppMode))
        {
            close();
            return;
        }

        // This is a workardound for hidden play of MP3 files
        // which are sometimes not played especially (notably when recorded in 
        // 32KBps on Windows Vista with Neosonik codec) at the very beginning
        // (partial playback)
        // In these cases remaining time is not updated in SpeechExecDictationControl,
        // either, (Audiostate remains unchanged).
        try
        {
            if (Path.GetExtension(sDictFileName).ToLower() == ".mp3")
            {
                m_dict.FilePosition = 100;
                m_dict.FilePosition = 0;
            }
        }
        catch (Exception exc)
        {
            // This is a workaround - if it fails, we don't want to know it, but remember the exception
            Trace.LogError("Hidden MP3 file playback hack failed: " + exc.Message);
        }

        // The preferred playback device is set before playing. A failure is logged, and playback
        // goes on with whichever device the control already had.
        try
        { this.AudioSettings_PlaybackDeviceId = findPreferredAudioDeviceID(true); }
        catch (Exception exc)
        {
            Trace.LogError(exc);
        }

        // Tone and speed are set to 50 right before Play, so adjustments from an earlier session
        // do not carry over.
        m_dict.AudioSettings.Tone = 50;
        m_dict.AudioSettings.Speed = 50;
        m_dict.Play();
    }

    private bool openFileHidden(string sDictFileName, bool bChangeToPlayerAppMode)
    {
        string? sDSSPassword = null;

        // Starts with a null password and discards whatever the ref overload leaves in it.
        return openFileHidden(sDictFileName, bChangeToPlayerAppMode, ref sDSSPassword);
    } //openFileHidden

    private bool openFileHidden(string sDictFileName, bool bChangeToPlayerAppMode, ref string? password)
    {
        Trace.LogEnter("PlayRecController", "openFileHidden", "{0}, {1}", new object[] { sDictFileName, bChangeToPlayerAppMode });

        // The open goes through openFileHiddenWithoutPassword; the ref password is passed in but
        // not used in this body.
        openFileHiddenWithoutPassword(sDictFileName, bChangeToPlayerAppMode);
        return true;
    } //openFileHidden

    private void openFileHiddenWithoutPassword(string sDictFileName, bool bChangeToPlayerAppMode)
    {
        Trace.LogEnter("PlayRecController", "openFileHiddenWithoutPassword", "{0}, {1}", new object[] { sDictFileName, bChangeToPlayerAppMode });

        // The order matters: the file stops, then closes, then the window hides, all before
        // changeAppMode reinitializes the control and Open loads the new file.
        stop();
        close();
        hide();
        if (bChangeToPlayerAppMode)
            changeAppMode(enAppMode.PLAYER);
        m_dict.Open(sDictFileName);
    } //openFileHiddenWithoutPassword

    internal void stop()
    {
        Trace.LogEnter("PlayRecController", "stop");
        // Does nothing before the control exists. When the window is hidden, an open file is also
        // closed, so hidden playback releases it; a visible window keeps it open.
        if (m_dict == null)
            return;

        if (IsFileOpen)
        {
            m_dict.Stop();
            if (!IsPlayerVisible) close();
        }
    }

    /// <summary>
    /// Closes the currently open file depending on the current app mode.
    /// </summary>
    internal void closeWindow()
    {
        Trace.LogEnter("PlayRecController", "closeWindow");

        // Stops, closes and hides. The close inside produces the m_recResult that showModal
        // returns.
        closeInner();
    }

    /// <summary>
    /// Filled by close() from GetOnlineTimeMiliSeconds and kept until the next open file is closed.
    /// </summary>
    private long m_lastOnlineTime = 0;
    internal long LastOnlineTime => m_lastOnlineTime;

    internal void StopCloseHide()
    {
        Trace.LogEnter("PlayRecController", "StopCloseHide");

        stop();
        close();
        hide();
    }

    internal void close()
    {
        Trace.LogEnter("PlayRecController", "close");

        if (m_dict == null)
            return;

        // When no file is open, nothing changes and m_recResult keeps the previous result.
        // Position and length are captured before Close so that the result describes the file
        // being closed.
        if (IsFileOpen)
        {
            m_recResult = new PlayRecResult();
            m_recResult.FilePositionWhenStopped = m_dict.FilePosition;
            m_recResult.FileLength = m_dict.FileLength;

            m_lastOnlineTime = m_dict.GetOnlineTimeMiliSeconds();

            try
            {
                m_dict.Close();
            }
            catch (Exception exc)
            {
                // A failing Close is logged and reported in a message box, not rethrown, so the
                // rest of the closing sequence still runs.
                Trace.LogError("close: " + exc.Message);
                FormManager.MsgBoxError(string.Format(WLStrings.MESSAGE_ERROR_WHILE_CLOSING_DICTATION, exc.Message));
            }
        }
    }

    internal void recoverFile(string sFile)
    {
        Trace.LogEnter("PlayRecController", "recoverFile", "{0}", new object[] { sFile });
        if (m_dict == null)
            return;

        // Any open file is closed directly, without stop() or building a new result, before the
        // switch to RECORDER mode.
        if (IsFileOpen)
            m_dict.Close();

        changeAppMode(enAppMode.RECORDER);

        try
        {
            // Files other than .dra are opened, saved and closed, which writes them back through
            // the control. A .dra file is skipped. Errors are only logged.
            if (Path.GetExtension(sFile).ToLower() != ".dra")
            {
                m_dict.Open(sFile);
                m_dict.Save();
                m_dict.Close();
            }
        }
        catch (Exception exc)
        {
            Trace.LogError("recoverFile: " + exc.Message);
        }
    }

    internal void setStatusLabel(string label)
    {
        Trace.LogEnter("PlayRecController", "setStatusLabel", "{0}", new object[] { label });
        // Does nothing before the control exists. togglePriority also writes this label.
        if (m_dict != null)
        {
            m_dict.StatusbarLabel = label;
        }
    }

    internal void clearStatusLabel()
    {
        Trace.LogEnter("PlayRecController", "clearStatusLabel");
        if (m_dict != null)
        {
            // Clears the label to the empty string, which togglePriority treats as "no priority
            // mark".
            m_dict.StatusbarLabel = "";
        }
    }

#endregion Static methods which execute the public commands in more complicated ways

#region misc
    ///<summary>
    /// Private constructor.
    ///</summary>        
    private PlayRecController()
    {
        Trace.LogEnter("PlayRecController", "PlayRecController");
    }

    private static PlayRecController createInstance()
    {
        Trace.LogEnter("PlayRecController", "createInstance");
        return new PlayRecController();
    }

    private void createDictationInstance()
    {
        Trace.LogEnter("PlayRecController", "createDictationInstance");

        // Makes up to 11 attempts with no pause between them: the 11th failure pushes the counter
        // past 10 and rethrows. m_dict is reset to null at the start of each attempt, so a failed
        // attempt leaves no half-built control.
        int iNumTries = 0;

        while (true)
        {
            try
            {
                m_dict = null;
                m_dict = new SpeechExecDictation();
                m_dict.AppMode = enAppMode.PLAYER;
            }
            catch
            {
                iNumTries++;
                if (iNumTries > 10)
                {
                    // too many tries - rethrow exception
                    throw;
                }
                Trace.Log(("PlayRecController.initInstance: " + iNumTries + ". retry to create SpeechExecDictation"));
                continue;
            }

            break;
        }
    } //createDictationInstance
    
    private void initInstance()
    {
        Trace.LogEnter("PlayRecController", "initInstance");

        if (m_dict == null)
        {
            createDictationInstance();
        }

        // PLAYER mode is set before Initialize, so the control always starts out as a player.
        m_dict.AppMode = enAppMode.PLAYER;

        // Makes up to 6 Initialize attempts. Between attempts the control is deinitialized,
        // ignoring errors, so each retry starts fresh; the 6th failure rethrows.
        int iNumTries = 0;

        while (true)
        {
            try
            {
                m_dict.Initialize(CultureInfoManager.CurrentSpeechExecCultureInfo.Name);
                // ExecAudioSettings may be null, and then this step is skipped.
                if (m_dict.ExecAudioSettings != null)
                {
                    m_dict.ExecAudioSettings.DisplaySettingsFromSpeechExec = true;
                }
            }
            catch
            {
                iNumTries++;
                if (iNumTries > 5)
                {
                    // too many tries - rethrow exception
                    throw;
                }

                // try to deinitialize recorder before the next retry
                try
                {
                    m_dict.Deinitialize();
                }
                catch
                {
                }
                Trace.Log(string.Format("PlayRecController.initInstance: {0}. retry to do SpeechExecDictation.Initialize", iNumTries));
                continue;
            }

            break;
        }

        //Change defaults for some UI controls
        m_dict.SetDefaultUIControlHandling(enUIControlEvent.CANCEL, false);
        // CANCEL, CLOSE, FINISH, SUSPEND and EDIT_PROGRESS_PROPERTIES lose the control's default
        // handling. onUIControlEvent handles the first four, which lets the Cancel events and
        // saveInner run.
        m_dict.SetDefaultUIControlHandling(enUIControlEvent.CLOSE, false);
        m_dict.SetDefaultUIControlHandling(enUIControlEvent.FINISH, false);
        m_dict.SetDefaultUIControlHandling(enUIControlEvent.SUSPEND, false);
        m_dict.SetDefaultUIControlHandling(enUIControlEvent.EDIT_PROGRESS_PROPERTIES, false);

        //Disable audio feedback
        m_dict.AudioSettings.AutoOpenSave = false;

        // Push-to-talk is copied into the control here, and again by transferAudioSettingsToPlayer
        // before each recording.
        m_dict.AudioSettings.PushToTalkEnabled = UserSettController.QuickAccess.Audio_PushToTalkEnabled;

        m_dict.SetControlDeviceButtons(enAudioControlDevice.ALL, false);

        // Reached only after Initialize succeeded, which allows deinitInstance to run later.
        m_bRecorderInitialized = true;
    } //initInstance

    internal void registerEventHandlers()
    {
        Trace.LogEnter("PlayRecController", "registerEventHandlers");

        // Unregistering first prevents duplicate subscriptions on repeated calls. Removing a new
        // delegate works because C# delegates with the same target and method compare equal.
        unregisterEventHandlers();
        if (m_dict == null)
            return;

        m_dict.DeviceControlEvent += new DeviceControlDelegate(onDeviceControlEvent);
        m_dict.UIControlEvent += new UIControlDelegate(onUIControlEvent);
        m_dict.StateEvent += new StateDelegate(onStateEvent);
        m_dict.ErrorEvent += new ErrorDelegate(onErrorEvent);

        m_dict.SystemShutdownInitiated += new System.ComponentModel.CancelEventHandler(onSystemShutdownInitiated);

        // register for barcode scanned event from the host controller
        m_dict.BarcodeScannedEvent += new BarcodeScanEventHandler(this.onNewBarcodeScannedEvent);
        // Hotkeys go straight to the static FunctionalityController.executeRecorderHotkey and skip
        // this class's forwarding events.
        m_dict.HotkeyEvent += new HotkeyDelegate(FunctionalityController.executeRecorderHotkey);
    }

    private void unregisterEventHandlers()
    {
        Trace.LogEnter("PlayRecController", "unregisterEventHandlers");

        if (m_dict == null)
            return;

        try
        {
            // Each removal has its own try, so a failure in one does not keep the others from
            // running.
            m_dict.DeviceControlEvent -= new DeviceControlDelegate(onDeviceControlEvent);
        }
        catch
        {
        }
        try
        {
            m_dict.UIControlEvent -= new UIControlDelegate(onUIControlEvent);
        }
        catch
        {
        }
        try
        {
            m_dict.StateEvent -= new StateDelegate(onStateEvent);
        }
        catch
        {
        }
        try
        {
            m_dict.ErrorEvent -= new ErrorDelegate(onErrorEvent);
        }
        catch
        {
        }
        try
        {
            m_dict.SystemShutdownInitiated -= new System.ComponentModel.CancelEventHandler(onSystemShutdownInitiated);
        }
        catch
        {
        }

        try
        {
            m_dict.BarcodeScannedEvent -= new BarcodeScanEventHandler(this.onNewBarcodeScannedEvent);
        }
        catch
        {
        }
        m_dict.HotkeyEvent -= new HotkeyDelegate(FunctionalityController.executeRecorderHotkey);
    } //unregisterEventHandlers

    private void deinitInstance()
    {
        Trace.LogEnter("PlayRecController", "deinitInstance");

        // Each step has its own try, so a failing stop still lets the handlers be unregistered and
        // the control be deinitialized, and the flag is always cleared.
        if (!m_bRecorderInitialized)
            return;

        try
        {
            stop();
        }
        catch
        {
        }
        try
        {
            unregisterEventHandlers();
        }
        catch
        {
        }
        try
        {
            m_dict.Deinitialize();
        }
        catch
        {
        }

        m_bRecorderInitialized = false;
    } //deinitInstance
    
    private void hide()
    {
        Trace.LogEnter("PlayRecController", "hide");

        // Hides the control's window only; an open file stays open.
        m_dict.Hide();
    } //hide

    internal bool AudioSettings_HandsFreeMode
    {
        get
        {
            // Reads and writes the control's HandsFreeMode directly, so the change takes effect in
            // the control at once.
            return m_dict.AudioSettings.HandsFreeMode;
        }

        set
        {
            try
            {
                m_dict.AudioSettings.HandsFreeMode = value;
            }
            catch
            {
                throw;
            }
        }
    }

    internal WAVEFORMATEX AudioSettings_CustomRecordingFormat
    {
        set
        {
            m_dict.AudioSettings.CustomRecordingFormat = value;
        }
    }

    /// <summary>
    /// OnPriorityClicked forwards the priority button only while this is true.
    /// </summary>
    internal bool PriorityForEOLDoublePress
    {
        get
        {
            return m_dict.AudioSettings.EOLDoubleClick;
        }
        set
        {
            try
            {
                m_dict.AudioSettings.EOLDoubleClick = value;
            }
            catch { throw; }
        }
    }

    internal void ReInitializeAudioControl()
    {
        Trace.LogEnter("PlayRecController", "ReInitializeAudioControl");

        // The audio control is deinitialized and then initialized again. Any exception, including
        // one from a settings object that is not ExecAudioSettings, is logged and swallowed.
        try
        {
            (m_dict.AudioSettings as ExecAudioSettings).DeInitializeAudioControl();
            (m_dict.AudioSettings as ExecAudioSettings).InitializeAudioControl();
        }
        catch (Exception ex)
        {
            Trace.LogError(ex);
        }
    }

    public static int findPreferredAudioDeviceID(bool bForPlayback)
    {
        Trace.LogEnter("PlayRecController", "findPreferredAudioDeviceID", "{0}", new object[] { bForPlayback });

        // Playback devices use PR_PlaybackDevice and recording devices use PR_RecordingDevice;
        // PreferredDeviceHelper resolves the name to an ID.
        System.String strPreferredDeviceName = bForPlayback ? UserSettController.QuickAccess.PR_PlaybackDevice : UserSettController.QuickAccess.PR_RecordingDevice;

        return PreferredDeviceHelper.FindPreferredAudioDeviceID(bForPlayback, strPreferredDeviceName);
    }

    internal void transferAudioSettingsToPlayer()
    {
        Trace.LogEnter("PlayRecController", "transferAudioSettingsToPlayer");

        try
        {

            // Most settings below follow one pattern: the value is written into AudioSettings and
            // the setting item is then passed to SetSettingWithLock. Everything is in one try, so
            // the first exception skips the remaining settings and is only logged.
            m_dict.ExecAudioSettings.SetRecordingFormatSettingWithLock(UserSettController.I.getAudioItem(SettingIDs.NewDict_WAVAudioFormatBinary));


            Boolean bSequencedRecording = m_dict.SequencedRecording;

            // Sequenced recording always uses STANDARD. Otherwise the stored integer is cast to
            // enUIMode.
            m_dict.UIMode = bSequencedRecording ? enUIMode.STANDARD :
                            (enUIMode)UserSettController.I.getIntItem(SettingIDs.PR_PlayerUIMode).IntValue;

            int titleBarVisbilityType = UserSettController.I.getIntItem(SettingIDs.PR_TitlebarInCompactMode).IntValue;
            // A stored value that matches none of the three cases leaves TitleBarVisibility as it
            // was.
            switch ((TitleBarInCompactModeType)titleBarVisbilityType)
            {
                case TitleBarInCompactModeType.VisibleInCompactModeOnly:
                    m_dict.TitleBarVisibility = TitleBarVisibility.CompactMode;
                    break;
                case TitleBarInCompactModeType.VisibleAlways:
                    m_dict.TitleBarVisibility = TitleBarVisibility.Always;
                    break;
                case TitleBarInCompactModeType.VisibleNever:
                    m_dict.TitleBarVisibility = TitleBarVisibility.Never;
                    break;
            }
            

            //Function point: Voice Commands can be executed from SpeechMike device or mouse.
            BoolSettingItem bs = UserSettController.I.getBoolItem(SettingIDs.SpeechM_EnableCMDForSpokenInstruction);
            // Sequenced recording turns the spoken-instruction voice commands off whatever the
            // setting says, while SetSettingWithLock still receives the stored item.
            m_dict.AudioSettings.EnableCMDForSpokenInstruction = !bSequencedRecording && bs.BoolValue;
            m_dict.ExecAudioSettings.SetSettingWithLock(UserSettController.I.getBoolItem(SettingIDs.SpeechM_EnableCMDForSpokenInstruction));

            //Function point: Priority job by double clicking the SpeechMike device, the status bar indicates a "!" in status bar. 
            bs = UserSettController.I.getBoolItem(SettingIDs.SpeechM_EOLDoubleClickForPriority);
            m_dict.AudioSettings.EOLDoubleClick = bs.BoolValue;
            m_dict.ExecAudioSettings.SetSettingWithLock(UserSettController.I.getBoolItem(SettingIDs.SpeechM_EOLDoubleClickForPriority));

            // The stored user value is converted by ExecAudioSettings before being assigned.
            // transferAudioSettingsFromPlayer writes it back.
            m_dict.ExecAudioSettings.SpeechMikePremium_AutoStopAfterPutOnDesk =
            ExecAudioSettings.GetSpeechMikePremiumAutoStopAfterPutOnDeskValueFromUserSetting
            (UserSettController.QuickAccess.SpeechM_PremiumAutoStopAfterPutOnDesk);

            // Command flags are set first, then the preferred playback device. Each of these has
            // its own error handling or none at all.
            TransferUISettingsToPlayer(bSequencedRecording);

            TransferPreferredDeviceSettings();

            //Function point: push to talk button configuration 
            bs = UserSettController.I.getBoolItem(SettingIDs.Audio_AcousticFeedbackEnabled);
            // The same pattern is repeated for the acoustic feedback, winding speed, backspace,
            // voice activation, record standby and acoustic indication settings.
            // transferAudioSettingsFromPlayer reads each of them back.
            m_dict.AudioSettings.AudioFeedback = bs.BoolValue;
            m_dict.ExecAudioSettings.SetSettingWithLock(UserSettController.I.getBoolItem(SettingIDs.Audio_AcousticFeedbackEnabled));

            IntSettingItem intItem = UserSettController.I.getIntItem(SettingIDs.Audio_WindingSpeed);
            m_dict.AudioSettings.WindingSpeed = intItem.IntValue;
            m_dict.ExecAudioSettings.SetSettingWithLock(UserSettController.I.getIntItem(SettingIDs.Audio_WindingSpeed));

            intItem = UserSettController.I.getIntItem(SettingIDs.Audio_AutoBackspaceSeconds);
            m_dict.AudioSettings.AutoBackspaceInterval = intItem.IntValue;
            m_dict.ExecAudioSettings.SetSettingWithLock(UserSettController.I.getIntItem(SettingIDs.Audio_AutoBackspaceSeconds));

            bs = UserSettController.I.getBoolItem(SettingIDs.Audio_AutoBackspaceEnabled);
            m_dict.AudioSettings.AutoBackspace = bs.BoolValue;
            m_dict.ExecAudioSettings.SetSettingWithLock(UserSettController.I.getBoolItem(SettingIDs.Audio_AutoBackspaceEnabled));

            intItem = UserSettController.I.getIntItem(SettingIDs.Audio_VoiceActivationLevel);
            m_dict.AudioSettings.VALevel = intItem.IntValue;
            m_dict.ExecAudioSettings.SetSettingWithLock(UserSettController.I.getIntItem(SettingIDs.Audio_VoiceActivationLevel));

            bs = UserSettController.I.getBoolItem(SettingIDs.Audio_EnableRecordStandby);
            m_dict.AudioSettings.EnableRecordStandby = bs.BoolValue;
            m_dict.ExecAudioSettings.SetSettingWithLock(UserSettController.I.getBoolItem(SettingIDs.Audio_EnableRecordStandby));

            bs = UserSettController.I.getBoolItem(SettingIDs.Audio_AcousticRecordStandbyIndication);
            m_dict.AudioSettings.AcousticRecordStandbyIndication = bs.BoolValue;
            m_dict.ExecAudioSettings.SetSettingWithLock(UserSettController.I.getBoolItem(SettingIDs.Audio_AcousticRecordStandbyIndication));

            bs = UserSettController.I.getBoolItem(SettingIDs.Audio_AcousticSpokenInstructionIndication);
            m_dict.AudioSettings.AcousticSpokenInstructionIndication = bs.BoolValue;
            m_dict.ExecAudioSettings.SetSettingWithLock(UserSettController.I.getBoolItem(SettingIDs.Audio_AcousticSpokenInstructionIndication));

            bs = UserSettController.I.getBoolItem(SettingIDs.Audio_AcousticRecordingStartedIndication);
            m_dict.AudioSettings.AcousticRecordingStartedIndication = bs.BoolValue;
            m_dict.ExecAudioSettings.SetSettingWithLock(UserSettController.I.getBoolItem(SettingIDs.Audio_AcousticRecordingStartedIndication));

            m_dict.AudioSettings.AutoResumePlaybackAfterPosChange =
            UserSettController.I.getBoolItem(SettingIDs.Audio_AutoResumePlaybackAfterPosChange).BoolValue;

            // Read from the settings again, so a change made since initInstance is applied before
            // this recording.
            m_dict.AudioSettings.PushToTalkEnabled = UserSettController.I.getBoolItem(SettingIDs.Audio_PushToTalkEnabled).BoolValue;

            m_dict.AlwaysOnTop = UserSettController.QuickAccess.PR_PlayerAlwaysOnTop;

            // ShowDs2RecordingFormat is turned off for every session that goes through this
            // method.
            m_dict.ShowDs2RecordingFormat = false;
        }
        catch (Exception exc)
        {
            Trace.LogError(exc);
        }
    } //transferAudioSettingsToPlayer


    public int AudioSettings_PlaybackDeviceId 
    {
        // The direct cast throws InvalidCastException when AudioSettings is not an
        // ExecAudioSettings, unlike the as-cast in ReInitializeAudioControl.
        get { return ((ExecAudioSettings)m_dict.AudioSettings).PreferredPlaybackDeviceId; }
        set { ((ExecAudioSettings)m_dict.AudioSettings).PreferredPlaybackDeviceId = value; }
    }

    public int AudioSettings_RecordingDeviceId
    {
        get { return ((ExecAudioSettings)m_dict.AudioSettings).PreferredRecordingDeviceId; }
        set { ((ExecAudioSettings)m_dict.AudioSettings).PreferredRecordingDeviceId = value; }
    }

    private void TransferPreferredDeviceSettings()
    {
        Trace.LogEnter("PlayRecController", "TransferPreferredDeviceSettings");

        try
        {
            // A failure to resolve the preferred device is logged, and the control keeps its
            // current device.
            this.AudioSettings_PlaybackDeviceId = findPreferredAudioDeviceID(true);
        }
        catch (Exception exc)
        {
            Trace.LogError(exc);
        }
    }

    private void TransferUISettingsToPlayer(Boolean _bSequencedRecording)
    {
        Trace.LogEnter("PlayRecController", "TransferUISettingsToPlayer", "{0}", new object[] { _bSequencedRecording });

        // Fixed command flags for every session. Only SHOW_DIALOG_RECORD_SPOKEN_INSTRUCTIONS
        // follows a user setting, and transferAudioSettingsFromPlayer copies it back when
        // recording is not sequenced.
        m_dict.SetCommand(enCommand.RECORD_WITHOUT_DS2_RECORDING_FORMAT, true);
        m_dict.SetCommand(enCommand.START_NEW_SEQUENCE, false);

        m_dict.SetCommand(enCommand.SHOW_DIALOG_RECORD_SPOKEN_INSTRUCTIONS, UserSettController.I.getBoolItem(SettingIDs.PR_SpokenInstructionsEnabled).BoolValue);
        m_dict.SetCommand(enCommand.SHOW_FORCE_APPEND_MODE_ALERT_SPEECH, false);
        m_dict.SetCommand(enCommand.IGNORE_ELECTRET_AT_RECORD_START, false);
        m_dict.SetCommand(enCommand.INSTRUCTION_CREATE_EMPTY_SEQUENCE, false);
        m_dict.SetCommand(enCommand.USE_SHORT_RECORD, false);
        m_dict.SetCommand(enCommand.IGNORE_LEVEL_TEST_RESULT, false);
        m_dict.SetCommand(enCommand.SHOW_RECORDING_FORMAT_ALERT, false);
    } //TransferUISettingsToPlayer

    private void setUserLabels(string sDictFileName)
    {
        Trace.LogEnter("PlayRecController", "setUserLabels", "{0}", new object[] { sDictFileName });

        // Labels from the previous dictation are cleared first, so they never carry over, even
        // when user labels are turned off.
        string[] userLabels = new string[0];
        m_dict.SetUserLabels(ref userLabels);   // delete prev. labels in recorder

        if (!UserSettController.QuickAccess.PR_UserLabelsEnabled)
        {
            return;
        }

        // An empty file name keeps the empty array, so the labels element is hidden.
        if (sDictFileName != "")
        {
            userLabels = PlayRecUserLabelsHelper.I.createUserLabelsStringArray(sDictFileName);
        }

        // A null or empty result from the helper counts as "no labels", and the labels UI element
        // is then hidden.
        bool bHasUserLabels = (userLabels != null && userLabels.Length > 0);
        if (bHasUserLabels)
        {
            m_dict.SetUserLabels(ref userLabels);
        }

        m_dict.SetUIElement(enUIElement.USER_LABELS, bHasUserLabels);
    } //setUserLabels

    internal void transferAudioSettingsFromPlayer()
    {
        Trace.LogEnter("PlayRecController", "transferAudioSettingsFromPlayer");

        // Declared outside the try so that the finally can read it. If reading SequencedRecording
        // throws, it stays false and the settings are still saved.
        Boolean bSequencedRecording = false;

        try
        {
            bSequencedRecording = m_dict.SequencedRecording;

            // Change notifications are suppressed while many items are written, and the finally
            // turns them back on even after an error.
            UserSettController.FireUserSettingsChangedEventEnabled = false;

            // In sequenced recording the UI mode, voice-command, spoken-instruction and
            // recording-format values are not written back, because transferAudioSettingsToPlayer
            // forced those values instead of taking them from the settings.
            if (!bSequencedRecording)
            {
                UserSettController.I.setIntItemValueIfNotLockedWOSaving(SettingIDs.PR_PlayerUIMode,
                    (int)m_dict.UIMode);
            }

            //Function point: Voice Commands can be executed from SpeechMike device or mouse.
            if (!bSequencedRecording)
            {
                UserSettController.I.setBoolItemValueIfNotLockedWOSaving(SettingIDs.SpeechM_EnableCMDForSpokenInstruction,
                        m_dict.AudioSettings.EnableCMDForSpokenInstruction);
            }

            //Function point: Priority job by double clicking the SpeechMike device, the status bar indicates a "!" in status bar. 
            UserSettController.I.setBoolItemValueIfNotLockedWOSaving(SettingIDs.SpeechM_EOLDoubleClickForPriority,
                        m_dict.AudioSettings.EOLDoubleClick);

            UserSettController.I.setBoolItemValueIfNotLockedWOSaving(SettingIDs.SpeechM_PremiumAutoStopAfterPutOnDesk,
                        m_dict.ExecAudioSettings.SpeechMikePremium_AutoStopAfterPutOnDesk);

            if (!bSequencedRecording)
            {
                UserSettController.I.setBoolItemValueIfNotLockedWOSaving(SettingIDs.PR_SpokenInstructionsEnabled,
                        m_dict.GetCommand(enCommand.SHOW_DIALOG_RECORD_SPOKEN_INSTRUCTIONS));
            }

            // The device ID is turned back into a name, because the setting stores the playback
            // device by name.
            UserSettController.I.setStringItemValueIfNotLockedWOSaving(SettingIDs.PR_PlaybackDevice,
             PreferredDeviceHelper.FindPreferredAudioDeviceName(true, this.AudioSettings_PlaybackDeviceId));

            //Function point: push to talk button configuration 
            UserSettController.I.setBoolItemValueIfNotLockedWOSaving(SettingIDs.Audio_AcousticFeedbackEnabled,
                        m_dict.AudioSettings.AudioFeedback);

            UserSettController.I.setIntItemValueIfNotLockedWOSaving(SettingIDs.Audio_WindingSpeed,
                        m_dict.AudioSettings.WindingSpeed);
            UserSettController.I.setIntItemValueIfNotLockedWOSaving(SettingIDs.Audio_AutoBackspaceSeconds,
                        m_dict.AudioSettings.AutoBackspaceInterval);
            UserSettController.I.setBoolItemValueIfNotLockedWOSaving(SettingIDs.Audio_AutoBackspaceEnabled, m_dict.AudioSettings.AutoBackspace);
            UserSettController.I.setIntItemValueIfNotLockedWOSaving(SettingIDs.Audio_VoiceActivationLevel,
                        m_dict.AudioSettings.VALevel);
            UserSettController.I.setBoolItemValueIfNotLockedWOSaving(SettingIDs.Audio_EnableRecordStandby,
                        m_dict.AudioSettings.EnableRecordStandby);
            UserSettController.I.setBoolItemValueIfNotLockedWOSaving(SettingIDs.Audio_AcousticRecordStandbyIndication,
                        m_dict.AudioSettings.AcousticRecordStandbyIndication);

            UserSettController.I.setBoolItemValueIfNotLockedWOSaving(SettingIDs.Audio_AcousticSpokenInstructionIndication,
                        m_dict.AudioSettings.AcousticSpokenInstructionIndication);
            UserSettController.I.setBoolItemValueIfNotLockedWOSaving(SettingIDs.Audio_AcousticRecordingStartedIndication,
                        m_dict.AudioSettings.AcousticRecordingStartedIndication);
            UserSettController.I.setBoolItemValueIfNotLockedWOSaving(SettingIDs.Audio_AutoResumePlaybackAfterPosChange,
                        m_dict.AudioSettings.AutoResumePlaybackAfterPosChange);

            UserSettController.I.setBoolItemValueIfNotLockedWOSaving(SettingIDs.Audio_PushToTalkEnabled, m_dict.AudioSettings.PushToTalkEnabled);

            UserSettController.I.setBoolItemValueIfNotLockedWOSaving(SettingIDs.PR_PlayerAlwaysOnTop, m_dict.AlwaysOnTop);

            // Function point: recording quality
            if (!bSequencedRecording)
            {
                // A missing or locked recording-format setting is left untouched.
                AudioSettingItem? wFX = UserSettController.QuickAccess.NewDict_WAVAudioFormatBinary;
                if (wFX != null && !wFX.Locked)
                {
                    // The fetched WAVEFORMATEX setting object is updated in memory
                    // and passed to the UserSettController to be updated in the Settings storage.
                    wFX.WaveFormatEX = m_dict.AudioSettings.CustomRecordingFormat;
                    // The format is written into the fetched item and passed to setItem, so the
                    // stored setting matches what the control recorded with.
                    UserSettController.I.setItem(wFX, false, false);
                }
            }
        }
        catch (Exception exc)
        {
            // Errors are published and shown to the user, and the finally still runs.
            Trace.PublishException(exc);
            ErrorHelper.ShowErrorMessage(exc);
        }
        finally
        {
            // Settings are persisted with save(false) only outside sequenced recording. Events are
            // turned back on in every case.
            if (!bSequencedRecording)
                UserSettController.I.save(false);
            UserSettController.FireUserSettingsChangedEventEnabled = true;
        }
    } //transferAudioSettingsFromPlayer

    private PlayRecResult? showModal(string sDictFileName, bool bWLVisiblePreviously, bool bTransferAudioSettingsToPlayer, BarcodeScanArgs? barcodeScanArgs, Zentevik.GALNENIA.SpeechExec.DictController.IDictationProperty actDictProp)
    {
        Trace.LogEnter("PlayRecController", "showModal", "{0}, {1}, {2}", new object[] { sDictFileName, bWLVisiblePreviously, bTransferAudioSettingsToPlayer });

        // When this setting is true the main form is never hidden during the session, and the
        // finally shows it again under a different rule.
        bool bIsWLVisibilityHandlingDisabled =
            UserSettController.I.getBoolItem(SettingIDs.WL_WorklistVisibleWhenDictateTranscribeAppActive).BoolValue;

        if (bTransferAudioSettingsToPlayer)
        {
            transferAudioSettingsToPlayer();
        }

        try
        {
            if (!bIsWLVisibilityHandlingDisabled)
            {
                WorkflowManager.HideWL();
            }

            m_dict.ShowInTaskbar = true;

            // Reset for every session so that a cancel from an earlier window does not suppress
            // saving in this one.
            _dialogCanceled = false;

            // A new view model per session. Its callback is ShowDictationPropertyDialog, which is
            // guarded against re-entry.
            _dictPropsVM = new DictationPropertiesVM(new Action(ShowDictationPropertyDialog));
            
            // Empty entries are removed, so ",,a," gives ["a"] and an empty setting gives an empty
            // array, which hides the panel.
            _requestedProperties = UserSettController.I.getStringItem(SettingIDs.PR_UserLabelIDs)
                .Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            if (_requestedProperties != null && _requestedProperties.Length > 0)
            {
                var properties = DictContWrapper.GetProperties(actDictProp, _requestedProperties);
                // The toggle and panel are used only when at least one requested property exists
                // for this dictation. Otherwise both are turned off so that an earlier session's
                // panel does not remain.
                if (properties.Length > 0)
                {
                    I.Dictation.UseToggleButtonForDictationProperties = true;
                    I.Dictation.IsDictationPropertiesPanelVisible = UserSettController.QuickAccess.PR_UserLabelsEnabled;

                    foreach (var prop in properties)
                    {
                        //we should disable it if we are in the simple player
                        if (_isSimplePlayer)
                            prop.IsEnabled = false;

                        // Each property is added to the view model only after the read-only flag
                        // has been applied.
                        _dictPropsVM.AddProperty(prop);
                    }

                    I.Dictation.DictationPropertiesPanelControl = createDictationPropertiesPanel();
                }
                else
                {
                    //Dictation Properties Panel shouldn't be visible
                    I.Dictation.UseToggleButtonForDictationProperties = false;
                    I.Dictation.IsDictationPropertiesPanelVisible = false;
                }
            }
            else
            {
                //Dictation Properties Panel shouldn't be visible
                I.Dictation.UseToggleButtonForDictationProperties = false;
                I.Dictation.IsDictationPropertiesPanelVisible = false;
            }

            // Blocks until the window closes. The UI event handlers run during this call and may
            // close the file, which fills m_recResult.
            m_dict.ShowDialog(barcodeScanArgs);

            // save custom properties (if there were any and not invalid dictation properties are entered)
            if (!_dialogCanceled
                && !FormManager.I.WLMain.IsSystemShuttingDown
                && !m_dict.SequencedRecording)
            {
                // Properties are saved only when the window was not cancelled, the system is not
                // shutting down and the recording was not sequenced.
                WorkflowManager.SaveCustomDictationProperties(
                    DictContWrapper.getDictationPropertyObject(sDictFileName),
                    _dictPropsVM!,
                    _requestedProperties!);
            }

            // Returns the result that close() built during this session. If no file was closed,
            // this is the result from an earlier close.
            return m_recResult;
        }
        finally
        {
            // During system shutdown the finally does nothing. Otherwise it takes the window off
            // the taskbar, reads the settings back and clears the user labels before the main form
            // is handled.
            if (!FormManager.I.WLMain.IsSystemShuttingDown)
            {
                m_dict.ShowInTaskbar = false;
                transferAudioSettingsFromPlayer();

                string[] dummy = new string[0];
                bool popupMessage = true;
                m_dict.SetUserLabels(ref dummy);

                // For the author app type, the main form is shown if hidden and then brought to
                // the front and activated. For other app types it is shown again only when it was
                // visible before the session and this method hid it.
                if (AppType.I.IsAuthor)
                {
                    if (bIsWLVisibilityHandlingDisabled || (!bIsWLVisibilityHandlingDisabled && popupMessage))
                    {
                        //if the recorder is shown and comes to the center dont hide the action bar
                        if (!WorklistMainClass.I.NormalMainForm.Visible)
                            WorkflowManager.ShowWL();

                        //make an update of the action bar
                        WorklistMainClass.I.NormalMainForm.BringToFront();
                        WorklistMainClass.I.NormalMainForm.Activate();
                    }
                }
                else if (!bIsWLVisibilityHandlingDisabled && bWLVisiblePreviously &&
                         !WorklistMainClass.I.NormalMainForm.Visible && popupMessage)
                {
                    WorkflowManager.ShowWL();
                }
            }
        }
    } //showModal

    /// <summary>The WPF panel of the dictation properties, created in a member of its own so that showModal runs where WPF does not load.</summary>
    private object createDictationPropertiesPanel()
    {
        // The view model of the current session becomes the panel's DataContext.
        return new DictationPropertiesPanelControl() { DataContext = _dictPropsVM };
    }

    private void changeAppMode(enAppMode newMode)
    {
        Trace.LogEnter("PlayRecController", "changeAppMode");

        // The recording format is saved before Initialize and restored afterwards, so a mode
        // switch keeps the format that createNewDictationFile or transferAudioSettingsToPlayer
        // set. Initialize runs even when the mode does not change.
        WAVEFORMATEX customAudioFormat = m_dict.AudioSettings.CustomRecordingFormat;
        enAudioFormat recordingFormat = m_dict.AudioSettings.RecordingFormat;

        if (m_dict.AppMode != newMode)
        {
            m_dict.AppMode = newMode;
        }

        m_dict.Initialize(CultureInfoManager.CurrentSpeechExecCultureInfo.Name);

        m_dict.AudioSettings.RecordingFormat = recordingFormat;
        m_dict.AudioSettings.CustomRecordingFormat = customAudioFormat;
    }

    private void closeInner()
    {
        Trace.LogEnter("PlayRecController", "closeInner");

        // Same order as StopCloseHide.
        stop();
        close();
        hide();
    } //closeInner

    private void saveInner()
    {
        Trace.LogEnter("PlayRecController", "saveInner");

        try
        {
            // The dictation is saved only when it is editable and modified. The special
            // instruction is saved only when it is modified and not empty. Errors are shown, not
            // rethrown, so the window still closes after a failed save.
            if (m_dict.CanEdit && m_dict.FileModified)
            {
                m_dict.Save();
            }

            if (m_dict.SpecialInstruction.FileModified && m_dict.SpecialInstruction.FileLength > 0)
            {
                m_dict.SpecialInstruction.Save();
            }
        }
        catch (Exception exc)
        {
            ErrorHelper.ShowErrorMessage(exc);
        }
    } //saveInner

    private void togglePriority()
    {
        Trace.LogEnter("PlayRecController", "togglePriority");
        // An empty label becomes "!", and any other text, not only "!", becomes empty.
        m_dict.StatusbarLabel = m_dict.StatusbarLabel == "" ? "!" : "";
    } //togglePriority

#endregion

#region Event forwarding
    private void onDPMButtonDeviceEvent(enAudioControlDeviceEvent deviceEvent)
    {
        Trace.LogEnter("PlayRecController", "onDPMButtonDeviceEvent");
        // No-op when nothing is subscribed.
        DPMButtonDeviceEvent?.Invoke(deviceEvent);
    } //onDPMButtonDeviceEvent

    private void onHotkeyableDeviceButtonReleased(enAudioControlDeviceEvent deviceEvent)
    {
        Trace.LogEnter("PlayRecController", "onHotkeyableDeviceButtonReleased");
        HotkeyableDeviceButtonReleased?.Invoke(deviceEvent);
    } //onHotkeyableDeviceButtonReleased

    private void OnCloseClicked()
    {
        Trace.LogEnter("PlayRecController", "OnCloseClicked");
        
        // Subscribers can veto the close. Otherwise the window closes, and _dialogCanceled is set
        // so that showModal skips saving the custom properties.
        PlayRecCancelEventArgs args = new PlayRecCancelEventArgs(m_dict, false);
        CloseClicked?.Invoke(args);

        if (!args.Cancel)
        {
            closeWindow();
            _dialogCanceled = true;
        }
    } //onCloseClicked

    private void OnDictPropertyClicked()
    {
        Trace.LogEnter("PlayRecController", "OnDictPropertyClicked");

        // While the dialog is open, every property set that the UI loads is saved into the
        // session's view model. The handler is unsubscribed in the finally, so it never outlives
        // this call.
        Action<Zentevik.GALNENIA.SpeechExec.DictController.IDictationProperty> propertiesLoadedHandler = (Zentevik.GALNENIA.SpeechExec.DictController.IDictationProperty prop) =>
        {
            WorkflowManager.SaveCustomDictationProperties(prop, _dictPropsVM!,
            _requestedProperties!);
        };

        try
        {
            // Without a subscriber no dialog opens and nothing is saved.
            if (DictPropertyClicked != null)
            {
                DictContWrapper.DictPropUI.PropertiesLoaded += propertiesLoadedHandler;

                EventArg<bool> dictPropResult = new EventArg<bool>();             
                DictPropertyClicked.Invoke(this, dictPropResult);

                // When the dialog reports true and the session's panel is in use, the panel values
                // are refreshed from the file name plus ".xml". For example, "a.dss" gives
                // "a.dss.xml".
                if (dictPropResult.Value && _dictPropsVM != null &&
                    I.Dictation.UseToggleButtonForDictationProperties)
                {
                    WorkflowManager.UpdateDictProps(_dictPropsVM, _requestedProperties!,
                        m_dict.FileName + ".xml");
                }
            }
        }
        finally
        {
            try
            {
                DictContWrapper.DictPropUI.PropertiesLoaded -= propertiesLoadedHandler;
            }
            catch { }
        }
    } //onDictPropertyClicked

    private void OnPriorityClicked()
    {
        Trace.LogEnter("PlayRecController", "OnPriorityClicked");

        // Forwarded only while EOLDoubleClick is on and the control exists.
        if (PriorityClicked != null
            && m_dict != null && m_dict.AudioSettings.EOLDoubleClick)
        {
            PriorityClicked(this, EventArgs.Empty);
        }
    } //onPriorityClicked

    private void OnDPMDLClicked()
    {
        Trace.LogEnter("PlayRecController", "OnDPMDLClicked");

        if (DPMDLClicked != null)
        {
            //Check when audio is in proper state. Job Delete is only allowed when audio state is STOP or NOT_READY
            if (m_dict.State == enAudioState.STOP || m_dict.State == enAudioState.NOT_READY)
            {
                DPMDLClicked(this, EventArgs.Empty);
            }
        }
    } //onDPMDLClicked

    private void OnFinishClicked()
    {
        Trace.LogEnter("PlayRecController", "OnFinishClicked");

        // The finish can be vetoed. In sequenced recording it does not save here, because
        // finishSequence saves each sequence; otherwise the file is saved and the window closed.
        PlayRecCancelEventArgs args = new PlayRecCancelEventArgs(m_dict, false);
        FinishClicked?.Invoke(args);

        if (!args.Cancel)
        {
            if (!m_dict.SequencedRecording)
            {
                saveInner();
            }
            closeWindow();
        }
    } //onFinishClicked

    private void OnEOLClicked()
    {
        Trace.LogEnter("PlayRecController", "OnEOLClicked");

        // The lock on this instance keeps overlapping calls from acting on the topmost form at the
        // same time.
        lock (this)
        {
            // When the recorder is topmost, the configured UI event is raised. When a property
            // list is topmost, that list is closed with OK. Otherwise the press is ignored.
            if (IsPlayerTopForm)
            {
                m_dict.RaiseUIControlEvent(m_EventRaisedOnEOLPressed);
            }
            else if (FormManager.I.TopMostForm is FrmPropertyList)
            {
                FrmPropertyList form = FormManager.I.TopMostForm as FrmPropertyList;
                form.CloseWithOK();
            }
        }
    } //onEOLClicked

    private void OnSuspendClicked()
    {
        Trace.LogEnter("PlayRecController", "OnSuspendClicked");

        // Unlike finish, suspend saves even in sequenced recording before closing.
        PlayRecCancelEventArgs args = new PlayRecCancelEventArgs(m_dict, false);
        SuspendClicked?.Invoke(args);

        if (!args.Cancel)
        {
            saveInner();
            closeWindow();
        }
    } //OnSuspendclicked

    private void onDeviceControlEvent(enAudioControlDeviceEvent ControlDeviceEvent, enAudioControlDevice ControlSource)
    {
        Trace.LogEnter("PlayRecController", "onDeviceControlEvent");
        // RECORD, END_OF_LETTER, PRIORITY, STOP and DICTATIONPROPERTY are queued onto the main
        // form's thread. handleDeviceControlEvent acts on only three of them, so RECORD and STOP
        // pass through the queue without effect.
        switch (ControlDeviceEvent)
        {
            case enAudioControlDeviceEvent.PRESSED_RECORD:
            case enAudioControlDeviceEvent.PRESSED_END_OF_LETTER:
            case enAudioControlDeviceEvent.PRESSED_PRIORITY:
            case enAudioControlDeviceEvent.PRESSED_STOP:
            case enAudioControlDeviceEvent.PRESSED_DICTATIONPROPERTY:

                WorklistMainClass.I.MainForm.BeginInvoke(
                        new DelDeviceControlEvent(handleDeviceControlEvent),
                        new object[] { ControlDeviceEvent, ControlSource });
                break;

            case enAudioControlDeviceEvent.PRESSED_INSTRUCTION:
                // With push-to-talk on, this press stops the control, and nothing is forwarded.
                if (m_dict.AudioSettings.PushToTalkEnabled)
                {
                    m_dict.Stop();
                }
                break;

            case enAudioControlDeviceEvent.PRESSED_OVERWRITE:
            case enAudioControlDeviceEvent.PLAY_BACK:
            case enAudioControlDeviceEvent.PRESSED_FAST_FORWARD:
            case enAudioControlDeviceEvent.PRESSED_REWIND:
            case enAudioControlDeviceEvent.PRESSED_F1:
            case enAudioControlDeviceEvent.PRESSED_F2:
            case enAudioControlDeviceEvent.PRESSED_F3:
            case enAudioControlDeviceEvent.PRESSED_F4:
                onHotkeyableDeviceButtonReleased(ControlDeviceEvent);
                break;

            case enAudioControlDeviceEvent.PRESSED_INDEX:
                // A marker is recorded only in STOP, but the press is forwarded as a hotkey in
                // every state.
                if (m_dict.State == enAudioState.STOP)
                {
                    m_dict.RecordIndexMarker();
                }
                onHotkeyableDeviceButtonReleased(ControlDeviceEvent);
                break;

            // Header buttons are forwarded only as DPM events. The DPM buttons below are forwarded
            // both as DPM events and as hotkeys.
            case enAudioControlDeviceEvent.PRESSED_HEADER:
            case enAudioControlDeviceEvent.PRESSED_DELETEHEADER:
                onDPMButtonDeviceEvent(ControlDeviceEvent);
                break;

            case enAudioControlDeviceEvent.PRESSED_DPM_BUTTON:
            case enAudioControlDeviceEvent.PRESSED_DPM_F1:
            case enAudioControlDeviceEvent.PRESSED_DPM_F2:
            case enAudioControlDeviceEvent.PRESSED_DPM_F3:
            case enAudioControlDeviceEvent.PRESSED_DPM_OK:
                onDPMButtonDeviceEvent(ControlDeviceEvent);
                onHotkeyableDeviceButtonReleased(ControlDeviceEvent);
                break;

            // Any other event is ignored.
            default:
                break;
        }
    } //onDeviceControlEvent

    private void handleDeviceControlEvent(enAudioControlDeviceEvent ControlDeviceEvent, enAudioControlDevice ControlSource)
    {
        Trace.LogEnter("PlayRecController", "handleDeviceControlEvent");
        // Runs on the main form's thread through BeginInvoke. Each case calls the matching On*
        // method, and other events are ignored.
        switch (ControlDeviceEvent)
        {
            case enAudioControlDeviceEvent.PRESSED_END_OF_LETTER:
                OnEOLClicked();
                break;

            case enAudioControlDeviceEvent.PRESSED_PRIORITY:
                OnPriorityClicked();
                break;

            case enAudioControlDeviceEvent.PRESSED_DICTATIONPROPERTY:
                OnDPMDLClicked();
                break;

            default:
                break;
        }
    }

    private void onUIControlEvent(enUIControlEvent eventType)
    {
        Trace.LogEnter("PlayRecController", "onUIControlEvent");

        // CLOSE and CANCEL take the same path. Any other event type is ignored, as
        // EDIT_PROGRESS_PROPERTIES is, although its default handling is off.
        switch (eventType)
        {
            case enUIControlEvent.DICTATION_PROPERTY:
                OnDictPropertyClicked();
                break;

            case enUIControlEvent.CLOSE:
            case enUIControlEvent.CANCEL:
                OnCloseClicked();
                break;

            case enUIControlEvent.FINISH:
                OnFinishClicked();
                break;

            case enUIControlEvent.SUSPEND:
                OnSuspendClicked();
                break;
        }
    } //onUIControlEvent

    private void storePrevStateEvent(enAudioState newState)
    {
        Trace.LogEnter("PlayRecController", "storePrevStateEvent", "{0}", new object[] { newState });

        // The previous state is shifted before the new one is stored. For example, with Tmp at
        // STOP, a RECORDING event leaves Prev at STOP and Tmp at RECORDING.
        m_PrevAudioState = m_TmpPrevAudioState;
        m_TmpPrevAudioState = newState;
    } //storePrevStateEvent

    private void onStateEvent(enAudioState enState)
    {
        Trace.LogEnter("PlayRecController", "onStateEvent", "{0}", new object[] { enState });

        // The history is updated even when nobody subscribes to StateEvent. The event itself is
        // raised later on the main form's thread.
        storePrevStateEvent(enState);

        if (StateEvent != null)
        {
            WorklistMainClass.I.MainForm.BeginInvoke(
                new DelAudioStateEvent(handleStateEvent),
                new object[] { enState });
        }
    } //onStateEvent

    private void handleStateEvent(enAudioState enState)
    {
        Trace.LogEnter("PlayRecController", "handleStateEvent", "{0}", new object[] { enState });

        // Checked again because subscribers may have been removed between the BeginInvoke and the
        // moment this runs.
        if (StateEvent != null)
        {
            StateEvent(enState);
        }
    } //handleStateEvent

    private void onErrorEvent(enError Error)
    {
        Trace.LogEnter("PlayRecController", "onErrorEvent", "{0}", new object[] { Error });

        // Every control error is reported to the user through ErrorHelper.
        ErrorHelper.ShowAudioErrorMessage(Error);
    } //onErrorEvent

    private void onSystemShutdownInitiated(object sender, System.ComponentModel.CancelEventArgs e)
    {
        Trace.LogEnter("PlayRecController", "onSystemShutdownInitiated");

        // The shutdown is cancelled when the main form reports that it cannot proceed.
        e.Cancel = !FormManager.I.WLMain.canProceedShutdown();
    }

    private void onNewBarcodeScannedEvent(BarcodeScanArgs arg)
    {
        Trace.LogEnter("PlayRecController", "onNewBarcodeScannedEvent");

        // No-op when nothing is subscribed.
        BarcodeScanned?.Invoke(arg);
    }
#endregion

    public void StartPlaying(string dictationPath, List<string> possiblePasswords)
    {
        Trace.LogEnter("PlayRecController", "StartPlaying", "{0}", new object[] { dictationPath });
        // The password list is stored, and then the file is played hidden in PLAYER mode.
        PossiblePasswords = possiblePasswords;
        playFileHidden(dictationPath);
    }

    public void StopPlaying()
    {
        Trace.LogEnter("PlayRecController", "StopPlaying");
        // Stops the file, and because the player is hidden during hidden playback, stop() also
        // closes it.
        stop();
    }

    /// <summary>
    /// Reads the control directly, so the control must exist.
    /// </summary>
    public bool IsPlaying => m_dict.IsPlaying;

    public event EventHandler<PasswordEventArgs>? PasswordAccepted;

    private void FirePasswordAccepted(string password, string fileName)
    {
        Trace.LogEnter("PlayRecController", "FirePasswordAccepted", "{0}", new object[] { fileName });

        // Raised with the accepted password and the file name.
        if (PasswordAccepted != null)
        {
            PasswordAccepted(this, new PasswordEventArgs(password, fileName));
        }
    } //FirePasswordAccepted

    public string? CheckPassword(string dictationPath, List<string> possiblePasswords)
    {
        Trace.LogEnter("PlayRecController", "CheckPassword", "{0}", new object[] { dictationPath });

        return null;
    } //CheckPassword

    public string? GetPasswordFromUser(string dictationPath)
    {
        Trace.LogEnter("PlayRecController", "GetPasswordFromUser", "{0}", new object[] { dictationPath });
        return null; 
    } //GetPasswordFromUser
} //class PlayRecController

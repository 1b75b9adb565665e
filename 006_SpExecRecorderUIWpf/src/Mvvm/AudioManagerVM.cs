/*
 * Connects an AudioManager, along with its AudioSettingsFeatures and SpecialInstruction
 * sub-objects, to WPF bindings. Initialize subscribes to their change events. Each handler either
 * copies the reported value into a backing field or raises PropertyChanged for a property whose
 * getter reads the manager directly. User actions arrive through RelayCommands built in
 * InitializeCommands: their can-execute checks go to a RecorderFunctionality resolved from
 * ObjectFactory, and their actions call the manager, which reports results back through the same
 * events. The class also accumulates online time from state transitions and builds the window
 * title from a base part and an additional part, while Deinitialize removes the event
 * subscriptions again.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.AudioManager;
using Zentevik.GALNENIA.SpeechExec.AudioManager.ExtensionMethods;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
using SpExec.Common.Utility;
using SpExec.Controls.Wpf.Common.ViewModels;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using SpExec.Functionality.Execution;
using SpExec.Functionality.Recorder;
using SpExec.Functionality.Recorder.Args;
using SpExec.Recorder.Resources.Properties;
using SpExec.Recorder.Types.Audio;
using SpExec.Recorder.Types.UI;
using SpExec.Recorder.UI;
using SpExec.Recorder.UI.Wpf.Mvvm.Layout;

namespace SpExec.Recorder.UI.Wpf.Mvvm
{
    /// <summary>
    /// Functionality for the audio manager.
    /// Audio manager acts as a command invoker and reports to all subscribers, by propagating the state, that 
    /// a certain command has been executed.
    /// </summary>
    [SuppressMessage("Suppress Metrics Error !", "CA1506:AvoidExcessiveClassCoupling", Justification = "High complexity is acceptable in this specific method.")]
    [SuppressMessage("Suppress Metrics Warning !", "CA1502:AvoidExcessiveComplexity", Justification = "High complexity is acceptable in this specific method.")]
    [SuppressMessage("Suppress Metrics Warning !", "CA1500:VariableNamesShouldNotMatchFieldNames", Justification = "High complexity is acceptable in this specific method.")]
    public class AudioManagerVM : ObservableObject
    {
        #region constructors
        /// <summary>
        /// The constructor only traces and forwards to Initialize. Because Initialize is virtual,
        /// an override in a derived class runs before that derived class's own constructor body has
        /// executed, so an override must not rely on state that the derived constructor sets up.
        /// </summary>
        public AudioManagerVM(AudioManager audioManager, IErrorDisplayer errorDisplayer)
        {
            Trace.LogEnter("AudioManagerVM", "AudioManagerVM");
            Initialize(audioManager, errorDisplayer);
        }
        #endregion constructors

        #region functions
        /// <summary>
        /// Initializes this instance of AudioManager.
        /// </summary>
        protected virtual void Initialize(AudioManager audioManager, IErrorDisplayer errorDisplayer)
        {
            Trace.LogEnter("AudioManagerVM", "Initialize");
            // Both references must be stored before anything below runs. Every handler and command
            // reads _audioManager, and the COMException paths in Play, Record, FastRewind and
            // FastForward call _errorDisplayer; nothing in this class assigns either field again.
            _audioManager = audioManager;
            _errorDisplayer = errorDisplayer;
            // Creates one Mono VolumeVM before any subscription exists.
            // SpecialInstruction_VolumeChanged and AudioManager_VolumeStereoChange write
            // Volumes[0], so an element has to be there even before the first channel-count event
            // replaces the list with the real channel layout.
            CreateVolumeVMsForChannels(1);
            // Each += here has a matching -= in Deinitialize. A new subscription added to this
            // list needs its removal added there as well, or the manager keeps calling into this
            // instance after deinitialization.
            _audioManager.AudioStateChanged += AudioManager_AudioStateChange;
            _audioManager.SoundLengthChanged += AudioManager_AudioLengthChanged;
            _audioManager.AudioChannelNumberChanged += AudioManager_AudioChannelNumberChanged;
            _audioManager.SoundPositionChanged += AudioManager_AudioSoundPositionChanged;
            _audioManager.VolumeStereoChanged += AudioManager_VolumeStereoChange;
            _audioManager.RecordModeChanged += AudioManager_RecordModeChange;
            _audioManager.FilePathChanged += AudioManager_FilePathChanged;
            _audioManager.FileNameChanged += AudioManager_FileNameChanged;
            _audioManager.SelectionChanged += AudioManager_SelectionChanged;
            _audioManager.DeleteHappenedChanged += AudioManager_DeleteHappenedChanged;
            _audioManager.SpokenInstructionChanged += AudioManager_SpokenInstructionChanged;
            _audioManager.IsDictationOpenedReadOnlyChanged += AudioManager_IsDictationOpenedReadOnlyChanged;
            _audioManager.AudioControlDeviceEventOccured += AudioManager_AudioControlDeviceEventOccured;

            #region ContentControl
            // The settings-feature handlers only raise notifications and do not store the values
            // they receive. The matching view-model properties (Volume, Balance, Speed, Tone,
            // RecordingVolume, ChannelMode) read AudioSettingsFeatures on every get.
            _audioManager.AudioSettingsFeatures.VolumeChanged += AudioSettingsFeatures_VolumeChanged;
            _audioManager.AudioSettingsFeatures.BalanceChanged += AudioSettingsFeatures_BalanceChanged;
            _audioManager.AudioSettingsFeatures.SpeedChanged += AudioSettingsFeatures_SpeedChanged;
            _audioManager.AudioSettingsFeatures.ToneChanged += AudioSettingsFeatures_ToneChanged;
            _audioManager.AudioSettingsFeatures.RecordingVolumeChanged += AudioSettingsFeatures_RecordingVolumeChanged;
            _audioManager.AudioSettingsFeatures.ChannelModeChanged += AudioSettingsFeatures_ChannelModeChanged;

            // The special-instruction events feed IsSpecialInstructionFileOpen,
            // IsSpecialInstructionFileNameSet, DoesSpecialInstructionFileExist, State and the
            // first VolumeVM, and the special-instruction commands are tied to those properties.
            _audioManager.SpecialInstruction.AudioStateChanged += SpecialInstruction_AudioStateChanged;
            _audioManager.SpecialInstruction.SpecialInstructionFileExistenceChanged += SpecialInstruction_SpecialInstructionStateChanged;
            _audioManager.SpecialInstruction.VolumeChanged += SpecialInstruction_VolumeChanged;
            #endregion ContentControl

            // Setting FilePath to an empty string moves it away from the field's initial null. The
            // setter's inequality check therefore raises one FilePath notification here, and later
            // code can rely on the path being non-null until the manager reports a path.
            FilePath = "";
            // The backing field starts as false, so this assignment raises the
            // UseRealSelectionWidth notification once. SelectSpokenInstruction is the only code in
            // this class that turns it off.
            UseRealSelectionWidth = true;

            // manual initialization of the state
            AudioManager_AudioStateChange(_audioManager.State);

            // _soundLength starts at -1, so any non-negative length from the manager counts as a
            // change. The setter then formats the length and refreshes the title info. If the
            // manager also reports -1, the setter skips all of that and SoundLengthFormatted stays
            // null for now.
            AudioManager_AudioLengthChanged(_audioManager.SoundLength);
            // The position is not pulled from the manager at this point. _soundPosition keeps -1
            // until the first SoundPositionChanged event, and this call formats that current value
            // so SoundPositionFormatted is not left null.
            UpdateSoundPositionFormatted();
            // This must run before InitializeCommands. AssignErrorHandlingFuncToCommands reads
            // every public property by reflection, including NumberOfSpokenInstructions and
            // NumberOfIndexMarkers, which call ToList on SpokenInstructions. This call guarantees
            // SpokenInstructions is an array, empty when the manager has none.
            AudioManager_SpokenInstructionChanged();
            // Commands are created only after State, FilePath, the length and the spoken
            // instructions hold initial values, because their can-execute predicates read all of
            // these.
            InitializeCommands();
            // The base title is built once here. After that it is rebuilt only when the file name,
            // the title bar text style or, in the custom-text style, the custom text changes.
            UpdateBaseTitle();

            // AudioStateDescription, AudioStateDescriptionColor, HasSpokenInstruction and Title
            // have getters only. These pairs link each one to the properties it is computed from,
            // so a notification for State, RecordMode, SpokenInstructions, TitleBase or
            // TitleAdditionalInfo also covers the derived value.
            this.AddPropertyDependecy(x => x.State, x => x.AudioStateDescription);
            this.AddPropertyDependecy(x => x.State, x => x.AudioStateDescriptionColor);
            this.AddPropertyDependecy(x => x.RecordMode, x => x.AudioStateDescriptionColor);
            this.AddPropertyDependecy(x => x.SpokenInstructions, x => x.HasSpokenInstruction);
            this.AddPropertyDependecy(x => x.TitleBase, x => x.Title);
            this.AddPropertyDependecy(x => x.TitleAdditionalInfo, x => x.Title);
        }

        /// <summary>
        /// De-initializes this instance of AudioManager.
        /// </summary>
        public virtual void Deinitialize()
        {
            Trace.LogEnter("AudioManagerVM", "Deinitialize");
            // Every removal sits in its own try with an empty catch, so an exception from one does
            // not stop the rest. For example, a null AudioSettingsFeatures or SpecialInstruction
            // throws on member access. Commands, property dependencies and the CommandExecuting
            // event are left unchanged by this method.
            try
            {
                _audioManager.AudioStateChanged -= AudioManager_AudioStateChange;
            }
            catch { }

            try
            {
                _audioManager.SoundLengthChanged -= AudioManager_AudioLengthChanged;
            }
            catch { }

            try
            {
                _audioManager.AudioChannelNumberChanged -= AudioManager_AudioChannelNumberChanged;
            }
            catch { }

            try
            {
                _audioManager.SoundPositionChanged -= AudioManager_AudioSoundPositionChanged;
            }
            catch { }

            try
            {
                _audioManager.VolumeStereoChanged -= AudioManager_VolumeStereoChange;
            }
            catch { }

            try
            {
                _audioManager.RecordModeChanged -= AudioManager_RecordModeChange;
            }
            catch { }

            try
            {
                _audioManager.FilePathChanged -= AudioManager_FilePathChanged;
            }
            catch { }

            try
            {
                _audioManager.FileNameChanged -= AudioManager_FileNameChanged;
            }
            catch { }

            try
            {
                _audioManager.SelectionChanged -= AudioManager_SelectionChanged;
            }
            catch { }

            try
            {
                _audioManager.DeleteHappenedChanged -= AudioManager_DeleteHappenedChanged;
            }
            catch { }

            try
            {
                _audioManager.SpokenInstructionChanged -= AudioManager_SpokenInstructionChanged;
            }
            catch { }

            try
            {
                _audioManager.IsDictationOpenedReadOnlyChanged -= AudioManager_IsDictationOpenedReadOnlyChanged;
            }
            catch { }

            try
            {
                _audioManager.AudioControlDeviceEventOccured -= AudioManager_AudioControlDeviceEventOccured;
            }
            catch { }

            #region ContentControl
            // The removals from here down undo the AudioSettingsFeatures and SpecialInstruction
            // subscriptions from Initialize, one try block each, in the same order they were
            // added.
            try
            {
                _audioManager.AudioSettingsFeatures.VolumeChanged -= AudioSettingsFeatures_VolumeChanged;
            }
            catch { }

            try
            {
                _audioManager.AudioSettingsFeatures.BalanceChanged -= AudioSettingsFeatures_BalanceChanged;
            }
            catch { }

            try
            {
                _audioManager.AudioSettingsFeatures.SpeedChanged -= AudioSettingsFeatures_SpeedChanged;
            }
            catch { }

            try
            {
                _audioManager.AudioSettingsFeatures.ToneChanged -= AudioSettingsFeatures_ToneChanged;
            }
            catch { }

            try
            {
                _audioManager.AudioSettingsFeatures.RecordingVolumeChanged -= AudioSettingsFeatures_RecordingVolumeChanged;
            }
            catch { }

            try
            {
                _audioManager.AudioSettingsFeatures.ChannelModeChanged -= AudioSettingsFeatures_ChannelModeChanged;
            }
            catch { }

            try
            {
                _audioManager.SpecialInstruction.AudioStateChanged -= SpecialInstruction_AudioStateChanged;
            }
            catch { }

            try
            {
                _audioManager.SpecialInstruction.SpecialInstructionFileExistenceChanged -= SpecialInstruction_SpecialInstructionStateChanged;
            }
            catch { }

            try
            {
                _audioManager.SpecialInstruction.VolumeChanged -= SpecialInstruction_VolumeChanged;
            }
            catch { }
            #endregion ContentControl

        }
        #endregion

        #region methods

        #region InitializeCommands
        /// <summary>
        /// Initializes audio manager's commands.
        /// </summary>
        private void InitializeCommands()
        {
            // Builds every command exposed in the commands region. Each action is paired with a
            // predicate that asks RecorderFunctionality, and the ListenOn chain names properties
            // of this view model, mostly the ones that predicate reads. When a predicate starts
            // reading another property, review its ListenOn list together with it.
            Trace.LogEnter("AudioManagerVM", "InitializeCommands");
            OpenCommand = new RelayCommand(Open, IsOpenEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.FilePath);

            // CloseCommand has no ListenOn entries. Its predicate reads
            // _audioManager.IsCancelVisible, for which this class raises no notification.
            CloseCommand = new RelayCommand(Close, IsCloseEnabled);

            PlayCommand = new RelayCommand(Play, IsPlayEnabled)
                 .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.FilePath);

            StopCommand = new RelayCommand(Stop, IsStopEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.FilePath);

            RecordCommand = new RelayCommand(Record, IsRecordEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.FilePath)
                .ListenOn(this, x => x.IsDictationOpenedReadOnly);

            // SaveCommand is tied to State only, although IsSaveEnabled also passes
            // IsDictationOpenedReadOnly to RecorderFunctionality.
            SaveCommand = new RelayCommand(Save, IsSaveEnabled)
                .ListenOn(this, x => x.State);

            // The parameter carries the target RecordMode for SetRecordMode.
            // IsRecordModeChangeEnabled ignores that value and gives the same answer for every
            // mode, because it only looks at the recorder flag, read-only flag, state and
            // ForceAppendMode.
            RecordModeCommand = new RelayCommand<RecordMode>(SetRecordMode, IsRecordModeChangeEnabled)
                .ListenOn(this, x => x.RecordMode)
                .ListenOn(this, x => x.State);

            FastRewindCommand = new RelayCommand(FastRewind, IsFastRewindEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.FilePath);

            FastForwardCommand = new RelayCommand(FastForward, IsFastForwardEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.FilePath);

            HomeCommand = new RelayCommand(Home, IsHomeEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.FilePath);

            EndCommand = new RelayCommand(End, IsEndEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.FilePath);

            // MarkBeginCommand and MarkEndCommand share IsMarkEnabled, so they are always enabled
            // or disabled together. MarkEnd additionally does nothing while no start has been
            // marked.
            MarkBeginCommand = new RelayCommand(MarkBeginning, IsMarkEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.RecordMode)
                .ListenOn(this, x => x.IsDictationOpenedReadOnly);

            MarkEndCommand = new RelayCommand(MarkEnd, IsMarkEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.RecordMode)
                .ListenOn(this, x => x.IsDictationOpenedReadOnly);

            UnmarkCommand = new RelayCommand(Unmark, IsUnmarkEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.SelectionStart);

            // DeleteSelectionCommand listens on both selection ends. Their notifications come from
            // the SelectionStart and SelectionEnd setters and from AudioManager_SelectionChanged
            // when the manager changes the selection itself.
            DeleteSelectionCommand = new RelayCommand(DeleteSelection, IsDeleteSelectionEnabled)
                .ListenOn(this, x => x.SelectionStart)
                .ListenOn(this, x => x.SelectionEnd)
                .ListenOn(this, x => x.State);

            // DeleteHappened has no setter here. Its notification is raised only by
            // AudioManager_DeleteHappenedChanged when the manager reports that a deletion state
            // changed.
            UndoDeleteSelectionCommand = new RelayCommand(UndoDeleteSelection, IsUndoDeleteSelectionEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.DeleteHappened);

            // IsSpecialInstructionFileNameSet and DoesSpecialInstructionFileExist are updated
            // together in SpecialInstruction_SpecialInstructionStateChanged, and
            // IsSpecialInstructionFileOpen in SpecialInstruction_AudioStateChanged.
            RecordSpecialInstructionCommand = new RelayCommand(RecordSpecialInstruction, IsRecordSpecialInstructionEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.IsSpecialInstructionFileNameSet)
                .ListenOn(this, x => x.IsDictationOpenedReadOnly);

            PlaySpecialInstructionCommand = new RelayCommand(PlaySpecialInstruction, IsPlaySpecialInstructionEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.DoesSpecialInstructionFileExist)
                .ListenOn(this, x => x.IsSpecialInstructionFileOpen);

            DeleteSpecialInstructionCommand = new RelayCommand(DeleteSpecialInstruction, IsDeleteSpecialInstructionEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.DoesSpecialInstructionFileExist)
                .ListenOn(this, x => x.IsSpecialInstructionFileOpen);

            // The step commands for volume, speed, tone and recording volume, and the channel-mode
            // command, are built without a can-execute predicate. Their actions clamp or assign
            // values themselves.
            VolumeCommand = new RelayCommand<SettingChangeType>(SetVolume);
            RecordSpokenInstructionCommand = new RelayCommand(RecordSpokenInstruction, IsRecordSpokenInstructionEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.FilePath)
                .ListenOn(this, x => x.IsDictationOpenedReadOnly)
                .ListenOn(this, x => x.IsSpokenInstructionEnabled);

            SpeedCommand = new RelayCommand<SettingChangeType>(SetSpeed);
            ToneCommand = new RelayCommand<SettingChangeType>(SetTone);

            // HasSpokenInstruction raises no notification of its own. Its change reaches these two
            // commands through the dependency on SpokenInstructions registered in Initialize.
            GoToNextSpokenInstructionCommand = new RelayCommand(GoToNextSpokenInstruction, IsGoToNextSpokenInstructionEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.FilePath)
                .ListenOn(this, x => x.HasSpokenInstruction);

            GoToPreviousSpokenInstructionCommand = new RelayCommand(GoToPreviousSpokenInstruction, IsGoToPreviousSpokenInstructionEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.FilePath)
                .ListenOn(this, x => x.HasSpokenInstruction);

            RecordIndexMarkerCommand = new RelayCommand(RecordIndexMarker, IsRecordIndexMarkerEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.FilePath)
                .ListenOn(this, x => x.IsDictationOpenedReadOnly)
                .ListenOn(this, x => x.IsSpokenInstructionEnabled);

            RecordingVolumeCommand = new RelayCommand<SettingChangeType>(SetRecordingVolume);
            // The window handle comes in as object, so the view model's type holds no WPF type and loads without WPF.
            AudioSettingsCommand = new RelayCommand<object>(windowInteropHelper => SetAudioSettings((WindowInteropHelper)windowInteropHelper));

            // IsFinishEnabled compares SoundPosition with SoundLength. This is what the "Needed
            // for isFinsishEnabled" remarks in the position and length code refer to.
            FinishCommand = new RelayCommand(Finish, IsFinishEnabled)
                .ListenOn(this, x => x.SoundPosition);

            SuspendCommand = new RelayCommand(Suspend, IsSuspendEnabled);
            ExitCommand = new RelayCommand(Exit, IsExitEnabled);
            RemainingTimeCommand = new RelayCommand(NegateRemainingTime, IsNegateRemainingTime);
            // The SpokenInstruction argument is used only by the action. The predicate ignores it
            // and reuses IsMarkEnabled, so selecting an instruction is allowed exactly when
            // marking is.
            SelectSpokenInstructionCommand = new RelayCommand<SpokenInstruction>(SelectSpokenInstruction, IsSelectSpokenInstructionEnabled)
                .ListenOn(this, x => x.State)
                .ListenOn(this, x => x.RecordMode)
                .ListenOn(this, x => x.IsDictationOpenedReadOnly);
            // The four custom commands share IsCustomEnabled, which depends on State alone. Their
            // actions only raise CommandExecuting with their own UIControlEvent value and never
            // call the manager.
            Custom1Command = new RelayCommand(Custom1Executed, IsCustomEnabled)
                .ListenOn(this, x => x.State);
            Custom2Command = new RelayCommand(Custom2Executed, IsCustomEnabled)
                .ListenOn(this, x => x.State);
            Custom3Command = new RelayCommand(Custom3Executed, IsCustomEnabled)
                .ListenOn(this, x => x.State);
            Custom4Command = new RelayCommand(Custom4Executed, IsCustomEnabled)
                .ListenOn(this, x => x.State);

            ChannelModeCommand = new RelayCommand<AudioChannelMode>(SetChannelMode);

            // Must stay the last step. It only reaches commands that already exist, so a command
            // assigned after this call would get no ErrorHandlingFunc.
            AssignErrorHandlingFuncToCommands();
        }

        private void AssignErrorHandlingFuncToCommands()
        {
            Trace.LogEnter("AudioManagerVM", "AssignErrorHandlingFuncToCommands");
            // typeof(AudioManagerVM) lists the public properties declared here or inherited, not
            // properties that exist only on a derived class. GetValue runs every one of those
            // getters, including computed ones, so each public getter must work at this point of
            // Initialize.
            foreach (var propName in typeof(AudioManagerVM).GetProperties())
            {
                var command = propName.GetValue(this) as IErrorHandler;
                if (command == null)
                    continue;

                // A property value that is null or does not implement IErrorHandler is skipped by
                // the as-cast. Every command found gets the same handler instance method.
                command.ErrorHandlingFunc = HandleErrorDuringCommandExecution;
            }
        }

        private void HandleErrorDuringCommandExecution(Exception ex)
        {
            Trace.LogEnter("AudioManagerVM", "HandleErrorDuringCommandExecution");
            // The coordinator is resolved from ObjectFactory on each error, not cached.
            // IsDisplayingErrorMessages is read at the moment of the failure, so changing it
            // affects later errors only.
            ObjectFactory.GetInstance<UIErrorCoordinator>(true).HandleUIError(
                ex,
                IsDisplayingErrorMessages,
                _errorDisplayer);
        }

        /// <summary>
        /// Marks the beginnig of the selection.
        /// </summary>
        private void MarkBeginning()
        {
            // Sets the start to the manager's current position and the end to -1. An end of -1
            // marks a selection that has only a beginning, and MarkEnd completes it. Both writes
            // go through the properties, which forward to the manager and set
            // UseRealSelectionWidth back to true.
            Trace.LogEnter("AudioManagerVM", "MarkBeginning");
            SelectionStart = _audioManager.SoundPosition;
            SelectionEnd = -1;
        }

        /// <summary>
        /// Gets the value indicating can mark be executed.
        /// Only valid for Pro and Recorder version.
        /// </summary>
        private bool IsMarkEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsMarkEnabled");
            // RecorderFunctionality is fetched on every evaluation. ForceAppendMode is read
            // straight from the manager and is in no ListenOn chain, so a change to it alone does
            // not re-evaluate marking.
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            return functionality.IsMarkingEnabled(
                new RecordModeChangeCanExecuteArgs(
                    IsRecorder,
                    IsDictationOpenedReadOnly,
                    State,
                    _audioManager.ForceAppendMode));
        }

        private bool IsSelectSpokenInstructionEnabled(SpokenInstruction spokenInstruction)
        {
            Trace.LogEnter("AudioManagerVM", "IsSelectSpokenInstructionEnabled");
            // The spokenInstruction argument is ignored on purpose by the delegation. Enablement
            // is the marking rule for every instruction.
            return IsMarkEnabled();
        }


        /// <summary>
        /// Marks the end of the selection.
        /// </summary>
        private void MarkEnd()
        {
            Trace.LogEnter("AudioManagerVM", "MarkEnd");
            // Acts only after MarkBeginning has stored a start; with SelectionStart at -1 nothing
            // changes. If the cursor is now before the start, the two are swapped so that start
            // never exceeds end. For example, start 5000 and position 3000 give end 5000 and start
            // 3000. End is written first so that the old start is copied before it is overwritten.
            if (SelectionStart > -1)
            {
                if (_audioManager.SoundPosition < SelectionStart)
                {
                    SelectionEnd = SelectionStart;
                    SelectionStart = _audioManager.SoundPosition;
                }
                else
                {
                    SelectionEnd = _audioManager.SoundPosition;
                }
            }
        }

        /// <summary>
        /// Sets the record mode.
        /// </summary>
        /// <param name="recMode">Record mode to set .</param>
        /// <remarks>Is valid for all versions.</remarks>
        private void SetRecordMode(RecordMode recMode)
        {
            Trace.LogEnter("AudioManagerVM", "SetRecordMode");
            // RecordMode has a private setter that writes through to the manager and raises the
            // notification only when the mode actually differs. The manager's RecordModeChanged
            // event may then raise it again through AudioManager_RecordModeChange.
            RecordMode = recMode;
        }

        /// <summary>
        /// Determines whether is record mode change enabled.
        /// </summary>
        /// <param name="recMode">Record mode to set.</param>
        /// <remarks>Is valid for all versions.</remarks>
        private bool IsRecordModeChangeEnabled(RecordMode recMode)
        {
            Trace.LogEnter("AudioManagerVM", "IsRecordModeChangeEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            // This takes the same four inputs as IsMarkEnabled but asks a different
            // RecorderFunctionality rule, so marking and record-mode switching can be enabled
            // independently.
            return functionality.IsRecordModeChangeEnabled(
                new RecordModeChangeCanExecuteArgs(
                    IsRecorder,
                    IsDictationOpenedReadOnly,
                    State,
                    _audioManager.ForceAppendMode));
        }
        #endregion

        /// <summary>
        /// Formats the length of the sound.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void FormatSoundLength()
        {
            Trace.LogEnter("AudioManagerVM", "FormatSoundLength");
            // Called only from the SoundLength setter after the field changes. The Formatter is
            // resolved from ObjectFactory on each call.
            SoundLengthFormatted = ObjectFactory.GetInstance<Formatter>(true).FormatSoundLength(SoundLength);
        }

        /// <summary>
        /// Event handler, fires each time when sound position has changed.
        /// </summary>
        /// <param name="newPosition">New position.</param>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioManager_AudioSoundPositionChanged(int newPosition)
        {
            Trace.LogEnter("AudioManagerVM", "AudioManager_AudioSoundPositionChanged", "{0}", newPosition);

            // Writes the backing field instead of going through the SoundPosition setter. The
            // setter would write the value back to the manager and, with auto-resume on, could
            // call Play for a position the manager itself reported. The equality check also turns
            // an echo of the setter's own write into a no-op.
            if (_soundPosition != newPosition)
            {
                _soundPosition = newPosition;
                RaisePropertyChanged(_SoundPositionChangedArgs);
                // While recording, the length grows together with the cursor. If a length event
                // has already raised the length with its notification suppressed (see the
                // SoundLength setter), the position catching up brings it back here. For example,
                // position 1000 and length 1000, then length 1200 arrives, then position 1200:
                // this branch raises the SoundLength notification.
                if (State == AudioState.Record || State == AudioState.RecordStandby)
                {
                    //Needed for isFinsishEnabled
                    if (SoundLength == SoundPosition)
                    {
                        RaisePropertyChanged(_SoundLengthChangedArgs);
                    }
                }

                // Both the position text and the title's additional info depend on the position,
                // so both are refreshed on every accepted change.
                UpdateSoundPositionFormatted();
                UpdateTitleAdditionalInfo();
            }
        }

        /// <summary>
        /// Event handler, fires each time when spoken instruction has changed.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioManager_SpokenInstructionChanged()
        {
            Trace.LogEnter("AudioManagerVM", "AudioManager_SpokenInstructionChanged");
            // IsSpokenInstructionEnabled depends only on whether the manager returns an array. An
            // empty array still counts as enabled, while null disables it and is converted to an
            // empty SpokenInstruction array, so SpokenInstructions is never null after this call.
            var spokenInstructionPositions = _audioManager.SpokenInstructions;
            IsSpokenInstructionEnabled = (spokenInstructionPositions != null);
            SpokenInstructions = ConvertSpokenInstructionPositions(spokenInstructionPositions);
        }

        /// <summary>
        /// Event handler, fires each time when change of state of file is detected (locked or not).
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioManager_IsDictationOpenedReadOnlyChanged(bool isReadOnly)
        {
            Trace.LogEnter("AudioManagerVM", "AudioManager_IsDictationOpenedReadOnlyChanged", "{0}", isReadOnly);
            // Goes through the private setter, whose notification re-evaluates Record, MarkBegin,
            // MarkEnd, RecordSpokenInstruction, RecordIndexMarker, RecordSpecialInstruction and
            // SelectSpokenInstruction.
            IsDictationOpenedReadOnly = isReadOnly;
        }

        private void AudioManager_AudioControlDeviceEventOccured(AudioControlDeviceEvent controlEvent, AudioControlDeviceType controlSource)
        {
            Trace.LogEnter("AudioManagerVM", "AudioManager_IsDictationOpenedReadOnlyChanged", "{0}, {1}", controlEvent, controlSource);

            // Only StopRecording is acted on, and only while State is Record and the
            // SpeechMikePremium_AutoStopAfterPutOnDesk setting is on. It then runs the same Stop
            // as StopCommand, which also stops the special instruction. Every other event, and
            // controlSource in all cases, is ignored here.
            if (controlEvent == AudioControlDeviceEvent.StopRecording)
            {
                if (State == AudioState.Record && _audioManager.AudioSettingsFeatures.SpeechMikePremium_AutoStopAfterPutOnDesk)
                {
                    Stop();
                }
            }
        }

        /// <summary>
        /// Updates the sound position formatted.
        /// </summary>
        private void UpdateSoundPositionFormatted()
        {
            Trace.LogEnter("AudioManagerVM", "UpdateSoundPositionFormatted");
            // Remaining-time mode needs both length and position, while elapsed mode needs the
            // position alone. That is why the SoundLength setter calls this only when
            // DisplayRemainingTime is true. The position is read from _soundPosition, so the value
            // written by either the handler or the setter is used.
            if (DisplayRemainingTime)
            {
                SoundPositionFormatted = ObjectFactory.GetInstance<Formatter>(true).FormatRemainingSoundLength(SoundLength, _soundPosition);
            }
            else
            {
                SoundPositionFormatted = ObjectFactory.GetInstance<Formatter>(true).FormatSoundLength(_soundPosition);
            }
        }

        /// <summary>
        /// Event handler, fires each time when audio state of sound is changed.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioManager_AudioStateChange(AudioState state)
        {
            Trace.LogEnter("AudioManagerVM", "AudioManager_AudioStateChange", "{0}", state);
            // Goes through the State setter, which also accounts online time. IsStereo is raised
            // because its getter returns false in Stop regardless of the channel count.
            State = state;
            RaisePropertyChanged(_IsStereoChangedArgs);
        }

        #region ContentControl
        /// <summary>
        /// Event handler, fires each time the value of recording volume was changed.
        /// </summary>
        /// <param name="recordingVolume">New recording volume.</param>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioSettingsFeatures_RecordingVolumeChanged(int recordingVolume)
        {
            Trace.LogEnter("AudioManagerVM", "AudioSettingsFeatures_RecordingVolumeChanged", "{0}", recordingVolume);
            // As with the other settings handlers, the value argument is not stored.
            // RecordingVolume reads AudioSettingsFeatures, so only the notification is needed.
            RaisePropertyChanged(_RecordingVolumeChangedArgs);
        }
        #endregion

        /// <summary>
        /// Event handler, fires each time the value of record mode was changed.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioManager_RecordModeChange(RecordMode recordMode)
        {
            Trace.LogEnter("AudioManagerVM", "AudioManager_RecordModeChange");
            // The mode argument is unused. RecordMode reads the manager, and AudioStateDescription
            // and AudioStateDescriptionColor follow through their registered dependencies.
            RaisePropertyChanged(_RecordModeChangedArgs);
        }

        #region ContentControl
        /// <summary>
        /// Event handler, fires each time the value of volume was changed.
        /// </summary>
        /// <param name="volume">New volume.</param>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioSettingsFeatures_VolumeChanged(int volume)
        {
            Trace.LogEnter("AudioManagerVM", "AudioSettingsFeatures_VolumeChanged", "{0}", volume);
            // Volume is read through AudioSettingsFeatures, so raising the notification is enough
            // for bindings to pick up the new value.
            RaisePropertyChanged(_VolumeChangedArgs);
        }

        /// <summary>
        /// Event handler, fires each time the value of balance was changed.
        /// </summary>
        /// <param name="balance">New balance.</param>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioSettingsFeatures_BalanceChanged(int balance)
        {
            Trace.LogEnter("AudioManagerVM", "AudioSettingsFeatures_BalanceChanged", "{0}", balance);
            RaisePropertyChanged(_BalanceChangedArgs);
        }

        /// <summary>
        /// Event handler, fires each time the value of playback speed was changed.
        /// </summary>
        /// <param name="speed">New playback speed.</param>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioSettingsFeatures_SpeedChanged(int speed)
        {
            Trace.LogEnter("AudioManagerVM", "AudioSettingsFeatures_SpeedChanged", "{0}", speed);
            RaisePropertyChanged(_SpeedChangedArgs);
        }

        /// <summary>
        /// Event handler, fires each time the value of tone was changed.
        /// </summary>
        /// <param name="tone">New tone.</param>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioSettingsFeatures_ToneChanged(int tone)
        {
            Trace.LogEnter("AudioManagerVM", "AudioSettingsFeatures_ToneChanged", "{0}", tone);
            RaisePropertyChanged(_ToneChangedArgs);
        }

        private void AudioSettingsFeatures_ChannelModeChanged(AudioChannelMode channelMode)
        {
            Trace.LogEnter("AudioManagerVM", "AudioSettingsFeatures_ChannelModeChanged");
            // Raised after any channel-mode change in AudioSettingsFeatures. This includes writes
            // made by the ChannelMode property here and the reassignment in
            // AudioManager_FileNameChanged, if the features object reports those writes.
            RaisePropertyChanged(_ChannelModeChangedArgs);
        }

        /// <summary>
        /// Event handler, fires each time the audio state of special instruction was changed.
        /// </summary>
        /// <param name="state">New state.</param>
        /// <remarks>Is valid for all versions.</remarks>
        private void SpecialInstruction_AudioStateChanged(AudioState state)
        {
            Trace.LogEnter("AudioManagerVM", "SpecialInstruction_AudioStateChanged", "{0}", state);

            // Stop only marks the special instruction file as closed and leaves State untouched,
            // so the main audio state stays as the manager last reported it. Any other state marks
            // the file open and is copied into State. Device control is left as it is in the two
            // standby states and reactivated in every other non-Stop state.
            if (state == AudioState.Stop)
            {
                IsSpecialInstructionFileOpen = false;
            }
            else
            {
                IsSpecialInstructionFileOpen = true;
                if (state != AudioState.SpecialInstructionStandbyRecording && state != AudioState.SpecialInstructionStandbyPlayback)
                {
                    _audioManager.ActivateDeviceControl();
                }
                State = state;
            }
        }

        /// <summary>
        /// Event handler, fires each time the state of the special instruction was changed.
        /// </summary>
        /// <param name="fileName">Name of the new special instruction file.</param>
        /// <remarks>Is valid for all versions.</remarks>
        private void SpecialInstruction_SpecialInstructionStateChanged(string fileName)
        {
            Trace.LogEnter("AudioManagerVM", "SpecialInstruction_SpecialInstructionStateChanged", "{0}", fileName);
            // A null or empty name clears both flags. File existence is checked through
            // IOOperation only when a name is set, and only at the moment of this event; this
            // class does not check it again later.
            bool isSpecialInstructionFileNameSet = !string.IsNullOrEmpty(fileName);

            IsSpecialInstructionFileNameSet = isSpecialInstructionFileNameSet;
            DoesSpecialInstructionFileExist = isSpecialInstructionFileNameSet && ObjectFactory.GetInstance<IOOperation>(true).FileExists(fileName);
        }
        #endregion

        /// <summary>
        /// Event handler, fires each time the volume of the special instruction was changed.
        /// </summary>
        /// <param name="volume">New volume.</param>
        /// <remarks>Is valid for all versions.</remarks>
        private void SpecialInstruction_VolumeChanged(int volume)
        {
            Trace.LogEnter("AudioManagerVM", "SpecialInstruction_VolumeChanged", "{0}", volume);
            // The special instruction's volume is shown on the first VolumeVM, which is the Mono
            // entry for one channel or the Left entry for stereo.
            Volumes[0].Value = volume;
        }

        /// <summary>
        /// Event handler, fires each time the value of sound length was changed.
        /// </summary>
        /// <param name="audioLength">New sound length.</param>
        /// <remarks>Valid for all versions.</remarks>
        private void AudioManager_AudioLengthChanged(int audioLength)
        {
            Trace.LogEnter("AudioManagerVM", "AudioManager_AudioLengthChanged", "{0}", audioLength);
            // The SoundLength setter does the formatting, the title update and the guarded
            // notification, so the handler only forwards the value.
            SoundLength = audioLength;
        }

        /// <summary>
        /// Event handler, fires each time the number of audio channels is changed.
        /// </summary>
        /// <param name="channelNumber">new number of audio channels.</param>
        /// <remarks>Valid for all versions</remarks>
        private void AudioManager_AudioChannelNumberChanged(short channelNumber)
        {
            Trace.LogEnter("AudioManagerVM", "AudioManager_AudioChannelNumberChanged");
            // The list is rebuilt only when the count differs, and rebuilding resets the VolumeVM
            // values. IsStereo is raised because its getter tests for exactly 2 channels.
            CreateVolumeVMsForChannels(channelNumber);
            RaisePropertyChanged(_IsStereoChangedArgs);
        }

        /// <summary>
        /// Event handler, fires each time the value of file path was changed.
        /// </summary>
        /// <param name="filePath">New file path.</param>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioManager_FilePathChanged(string filePath)
        {
            Trace.LogEnter("AudioManagerVM", "AudioManager_FilePathChanged", "{0}", filePath);
            // FilePath feeds the can-execute checks of most transport commands, which listen on
            // it.
            FilePath = filePath;
        }

        /// <summary>
        /// Event handler, fires each time the value of the file name has been changed.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioManager_FileNameChanged(string fileName)
        {
            Trace.LogEnter("AudioManagerVM", "AudioManager_FileNameChanged", "{0}", fileName);
            // The title is rebuilt for every reported name, including an empty one. The
            // channel-mode step below runs only for a non-empty name on audio with more than one
            // channel.
            UpdateBaseTitle();
            if (fileName != string.Empty)
            {
                // Reenforce channel selection, since driver has change it to 2 channel mode!
                if (_audioManager.AudioChannelNumber > 1)
                {
                    // Writes AudioSettingsFeatures.ChannelMode directly rather than this class's
                    // ChannelMode property. The property's equality check would drop an assignment
                    // of the unchanged value.
                    _audioManager.AudioSettingsFeatures.ChannelMode = _audioManager.AudioSettingsFeatures.ChannelMode;
                }
            }
        }

        /// <summary>
        /// Event handler, fires each time the values of both volume streams are changed.
        /// </summary>
        /// <param name="left">New left volume stream.</param>
        /// <param name="right">New right volume stream.</param>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioManager_VolumeStereoChange(int left, int right)
        {
            Trace.LogEnter("AudioManagerVM", "AudioManager_VolumeStereoChange", "{0}, {1}", left, right);
            // With two or more VolumeVMs, left and right go to the first two entries. With a
            // single Mono entry, only the left value is shown and the right is dropped.
            if (Volumes.Count > 1)
            {
                Volumes[0].Value = left;
                Volumes[1].Value = right;
            }
            else
            {
                Volumes[0].Value = left;
            }
        }

        /// <summary>
        /// Event handler, fires each time the selection of the audio has been changed.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioManager_SelectionChanged(int selectionStart, int selectionEnd)
        {
            Trace.LogEnter("AudioManagerVM", "AudioManager_SelectionChanged", "{0}, {1}", selectionStart, selectionEnd);
            // The arguments are not stored. SelectionStart and SelectionEnd read the manager, so
            // raising both notifications is enough; Unmark and DeleteSelection depend on them.
            RaisePropertyChanged(_SelectionStartChangedArgs);
            RaisePropertyChanged(_SelectionEndChangedArgs);
        }

        /// <summary>
        /// Event handler, fires each time the delete happened property has been changed.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void AudioManager_DeleteHappenedChanged()
        {
            Trace.LogEnter("AudioManagerVM", "AudioManager_DeleteHappenedChanged");
            // DeleteHappened is a pass-through getter. UndoDeleteSelectionCommand lists it in its
            // ListenOn chain, and this notification is the only one raised for it.
            RaisePropertyChanged(_DeleteHappenedChangedArgs);
        }

        #region Commands

        /// <summary>
        /// Opens new audio file.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void Open()
        {
            Trace.LogEnter("AudioManagerVM", "Open");
            // Opens whatever FilePath currently holds. IsOpenEnabled receives the same FilePath
            // together with State.
            _audioManager.Open(FilePath);
        }

        private void CreateVolumeVMsForChannels(int audioChannelCount)
        {
            Trace.LogEnter("AudioManagerVM", "CreateVolumeVMsForChannels", "{0}", audioChannelCount);
            // Volumes is created on the first call, which comes from Initialize. If the count
            // already matches, the existing VolumeVMs and their values are kept. Otherwise the
            // list is replaced: 1 gives Mono; 2 gives Left and Right; more than 2 gives Left,
            // Right and extra entries with the default Channel; 0 or negative gives an empty list.
            if (Volumes == null)
            {
                Volumes = new ObservableCollection<VolumeVM>();
            }

            if (Volumes.Count != audioChannelCount)
            {
                Volumes.Clear();

                for (int i = 0; i < audioChannelCount; i++)
                {
                    Volumes.Add(new VolumeVM());
                }

                if (audioChannelCount == 1)
                {
                    Volumes[0].Channel = VolumeChannel.Mono;
                }
                else if (audioChannelCount > 1)
                {
                    Volumes[0].Channel = VolumeChannel.Left;
                    Volumes[1].Channel = VolumeChannel.Right;
                }
            }
        }

        /// <summary>
        /// Gets the value indicating can open be executed.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private bool IsOpenEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsOpenEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            // OpenCanExecuteArgs takes only State and FilePath, so Open is re-evaluated through
            // the two properties it listens on.
            return functionality.IsOpenEnabled(new OpenCanExecuteArgs(State, FilePath));
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void Close()
        {
            Trace.LogEnter("AudioManagerVM", "Close");
            // CommandExecuting is raised before CloseInUI so subscribers see UIControlEvent.Close
            // before the manager acts. Exit, Finish and Suspend follow the same order.
            OnCommandExecuting(UIControlEvent.Close);
            _audioManager.CloseInUI();
        }

        /// <summary>
        /// Exits this application.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void Exit()
        {
            Trace.LogEnter("AudioManagerVM", "Exit");
            OnCommandExecuting(UIControlEvent.Exit);
            _audioManager.Exit();
        }

        /// <summary>
        /// Toggles the display of the remaining time.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void NegateRemainingTime()
        {
            Trace.LogEnter("AudioManagerVM", "NegateRemainingTime");
            // The DisplayRemainingTime setter reformats the position text, so the display switches
            // between elapsed and remaining time at once.
            DisplayRemainingTime = !DisplayRemainingTime;
        }

        private bool IsNegateRemainingTime()
        {
            Trace.LogEnter("AudioManagerVM", "IsNegateRemainingTime");
            // Always true, so RemainingTimeCommand is always executable and needs no ListenOn.
            return true;
        }

        /// <summary>
        /// Plays the audio being loaded in audio manager.
        /// </summary>
        /// <remarks>Is valid for playback.</remarks>
        private void Play()
        {
            Trace.LogEnter("AudioManagerVM", "Play");
            try
            {
                // A running special instruction is stopped first. The command then toggles:
                // outside Playback it starts playback, in Playback it stops. A COMException goes
                // to the displayer, which may return a replacement exception that is thrown
                // instead. Otherwise the original is rethrown with throw;, which keeps its stack
                // trace.
                _audioManager.SpecialInstruction.Stop();

                if (State != AudioState.Playback)
                {
                    _audioManager.Play();
                }
                else
                {
                    _audioManager.Stop();
                }
            }
            catch (COMException ex)
            {
                var execException = _errorDisplayer.HandleDeviceOpenErrorDuringPlayback(ex);
                if (execException != null)
                {
                    throw execException;
                }
                throw;
            }
        }

        /// <summary>
        /// Gets the value indicating can play be executed.
        /// </summary>
        /// <remarks>Is valid for playback.</remarks>
        private bool IsPlayEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsPlayEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            // RecordCanExecuteArgs is built from FilePath and State here. Stop, FastRewind,
            // FastForward, Home and End use the same pair.
            return functionality.IsPlaybackEnabled(new RecordCanExecuteArgs(FilePath, State));
        }

        /// <summary>
        /// Stops the playback or recording.
        /// </summary>
        /// <remarks>Is valid for playback and recording.</remarks>
        private void Stop()
        {
            Trace.LogEnter("AudioManagerVM", "Stop");
            // The special instruction is stopped before the main audio. The auto-stop path in
            // AudioManager_AudioControlDeviceEventOccured reuses this method.
            _audioManager.SpecialInstruction.Stop();
            _audioManager.Stop();
        }

        /// <summary>
        /// Gets the value indicating can stop be executed.
        /// </summary>
        /// <remarks>Is valid for playback and recording.</remarks>
        private bool IsStopEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsStopEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            return functionality.IsStopEnabled(new RecordCanExecuteArgs(FilePath, State));
        }

        /// <summary>
        /// Starts the recording of an audio file.
        /// </summary>
        /// <remarks>Is valid for Standard and Pro version.</remarks>
        private void Record()
        {
            Trace.LogEnter("AudioManagerVM", "Record");
            try
            {
                // When CheckFirstSpeechMikeIsOutOfRange returns true, the command does nothing.
                // Otherwise the special instruction is stopped and the selection cleared before
                // toggling. In Record or Pause it stops; in any other state it starts recording.
                // Device-open COMExceptions use the recording variant of the displayer hook.
                if (!_audioManager.CheckFirstSpeechMikeIsOutOfRange())
                {
                    _audioManager.SpecialInstruction.Stop();
                    _audioManager.ClearSelection();

                    if (State == AudioState.Record || State == AudioState.Pause)
                    {
                        _audioManager.Stop();
                    }
                    else
                    {
                        _audioManager.Record();
                    }
                }
            }
            catch (COMException ex)
            {
                var execException = _errorDisplayer.HandleDeviceOpenErrorDuringRecording(ex);
                if (execException != null)
                {
                    throw execException;
                }
                throw;
            }
        }

        /// <summary>
        /// Gets the value indicating can record be executed.
        /// </summary>
        /// <remarks>Is valid for Standard and Pro version.</remarks>
        private bool IsRecordEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsRecordEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            // Unlike Play and Stop, recording also depends on IsDictationOpenedReadOnly, which is
            // why RecordCommand listens on that property as well.
            return functionality.IsRecordEnabled(
                new RecordCanExecuteArgs(
                    FilePath,
                    State,
                    IsDictationOpenedReadOnly));
        }

        /// <summary>
        /// Fast rewinds the audio being loaded in audio manager.
        /// </summary>
        /// <remarks>Is valid for playback.</remarks>
        private void FastRewind()
        {
            Trace.LogEnter("AudioManagerVM", "FastRewind");
            try
            {
                if (!_audioManager.CheckFirstSpeechMikeIsOutOfRange())
                {
                    _audioManager.SpecialInstruction.Stop();

                    // A second press while already rewinding ends the rewind. Playback resumes
                    // only if AutoResumePlaybackAfterPosChange is on and the manager's
                    // PreviousState is Playback; otherwise it stops. For example, Playback, press
                    // (FastRewindControl), press again with auto-resume on and PreviousState
                    // Playback gives Play.
                    if (State == AudioState.FastRewindControl)
                    {

                        if (_audioManager.AudioSettingsFeatures.AutoResumePlaybackAfterPosChange && _audioManager.PreviousState == AudioState.Playback)
                        {
                            _audioManager.Play();
                        }
                        else
                        {
                            _audioManager.Stop();
                        }
                    }
                    else
                    {
                        _audioManager.FastRewind();
                    }
                }
            }
            catch (COMException ex)
            {
                var execException = _errorDisplayer.HandleDeviceOpenErrorDuringPlayback(ex);
                if (execException != null)
                {
                    throw execException;
                }
                throw;
            }
        }

        /// <summary>
        /// Gets the value indicating can fast rewind be executed.
        /// </summary>
        /// <remarks>Is valid for playback.</remarks>
        private bool IsFastRewindEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsFastRewindEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            return functionality.IsFastRewindEnabled(new RecordCanExecuteArgs(FilePath, State));
        }

        /// <summary>
        /// Fast forwads the audio being loaded in audio manager.
        /// </summary>
        /// <remarks>Is valid for playback.</remarks>
        private void FastForward()
        {
            Trace.LogEnter("AudioManagerVM", "FastForward");
            try
            {
                if (!_audioManager.CheckFirstSpeechMikeIsOutOfRange())
                {
                    _audioManager.SpecialInstruction.Stop();

                    // Mirrors FastRewind: a press while in FastForwardControl ends the wind,
                    // resuming playback under the same two conditions, and any other state starts
                    // fast forward.
                    if (State == AudioState.FastForwardControl)
                    {
                        if (_audioManager.AudioSettingsFeatures.AutoResumePlaybackAfterPosChange && _audioManager.PreviousState == AudioState.Playback)
                        {
                            _audioManager.Play();
                        }
                        else
                        {
                            _audioManager.Stop();
                        }
                    }
                    else
                    {
                        _audioManager.FastForward();
                    }
                }
            }
            catch (COMException ex)
            {
                var execException = _errorDisplayer.HandleDeviceOpenErrorDuringPlayback(ex);
                if (execException != null)
                {
                    throw execException;
                }
                throw;
            }
        }

        /// <summary>
        /// Gets the value indicating can fast forward be executed.
        /// </summary>
        /// <remarks>Is valid for playback.</remarks>
        private bool IsFastForwardEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsFastForwardEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            return functionality.IsFastForwardEnabled(new RecordCanExecuteArgs(FilePath, State));
        }

        /// <summary>
        /// Saves the recorded audio file.
        /// </summary>
        /// <remarks>Is valid for recording.</remarks>
        private void Save()
        {
            Trace.LogEnter("AudioManagerVM", "Save");
            // Saving is enabled from State and the read-only flag only. FilePath is not part of
            // SaveCommand's check.
            _audioManager.Save();
        }

        /// <summary>
        /// Gets the value indicating can save be executed.
        /// </summary>
        /// <remarks>Is valid for recording.</remarks>
        private bool IsSaveEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsSaveEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            return functionality.IsSaveEnabled(new RecordCanExecuteArgs(State, IsDictationOpenedReadOnly));
        }

        /// <summary>
        /// Puts playback cursor on the beginning of the file
        /// </summary>
        /// <remarks>Is valid for playback.</remarks>
        private void Home()
        {
            Trace.LogEnter("AudioManagerVM", "Home");
            _audioManager.Home();
        }

        /// <summary>
        /// Gets the value indicating can put playback cursor to the beginning of the audio be executed.
        /// </summary>
        /// <remarks>Is valid for playback.</remarks>
        public bool IsHomeEnabled()
        {
            // Public, unlike the other predicates, but evaluated the same way from FilePath and
            // State.
            Trace.LogEnter("AudioManagerVM", "IsHomeEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            return functionality.IsHomeEnabled(new RecordCanExecuteArgs(FilePath, State));
        }

        /// <summary>
        /// Puts playback cursor to the end of the file
        /// </summary>
        /// <remarks>Is valid for playback.</remarks>
        private void End()
        {
            Trace.LogEnter("AudioManagerVM", "End");
            _audioManager.End();
        }

        /// <summary>
        /// Gets the value indicating can put playback cursor to the end of the audio be executed.
        /// </summary>
        /// <remarks>Is valid for playback.</remarks>
        private bool IsEndEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsEndEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            return functionality.IsEndEnabled(new RecordCanExecuteArgs(FilePath, State));
        }

        /// <summary>
        /// Unmarks the selected audio.
        /// </summary>
        /// <remarks>Is valid for Pro and Recorder version.</remarks>
        private void Unmark()
        {
            Trace.LogEnter("AudioManagerVM", "Unmark");
            // Clears the selection in the manager. Because SelectionStart and SelectionEnd read
            // the manager, they return the cleared values right away.
            _audioManager.ClearSelection();
        }

        /// <summary>
        /// Gets the value indicating can marking be executed.
        /// </summary>
        /// <remarks>Is valid for Pro and Recorder version.</remarks>
        private bool IsUnmarkEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsUnmarkEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            // Unmark and DeleteSelection pass the same five values, so the difference between them
            // lies only in RecorderFunctionality's two rules.
            return functionality.IsUnmarkEnabled(
                new SelectionCanExecuteArgs(
                    State,
                    SelectionStart,
                    SelectionEnd,
                    IsDictationOpenedReadOnly,
                    IsRecorder));
        }

        /// <summary>
        /// Updates base title.
        /// </summary>
        protected virtual void UpdateBaseTitle()
        {
            Trace.LogEnter("AudioManagerVM", "UpdateBaseTitle");
            // The file name and read-only flag come straight from the manager, while style and
            // custom text come from this class's fields. Derived classes can override this to
            // change how TitleBase is produced.
            TitleBase = ObjectFactory.GetInstance<LayoutAssistant>(true).GetTitleString(IsRecorder, _titleBarTextStyle, _customTitleBarText, _audioManager.FileName, _audioManager.IsDictationOpenedReadOnly);
        }

        /// <summary>
        /// Updates additional title info.
        /// </summary>
        protected virtual void UpdateTitleAdditionalInfo()
        {
            Trace.LogEnter("AudioManagerVM", "UpdateTitleAdditionalInfo");
            // The additional info depends on the chosen TitleBarAdditionalInfoType and the current
            // position and length. It is refreshed on every accepted position or length change.
            TitleAdditionalInfo = ObjectFactory.GetInstance<LayoutAssistant>(true).GetAdditionalTitleString(_titleBarAdditionalInfoType, SoundPosition, SoundLength);
        }

        /// <summary>
        /// Deletes the selected portion of the audio.
        /// </summary>
        /// <remarks>Is valid for Pro and Recorder version.</remarks>
        private void DeleteSelection()
        {
            Trace.LogEnter("AudioManagerVM", "DeleteSelection");
            // The deletion itself happens in the manager. DeleteHappened and the selection are
            // then reported back through the manager's events handled above.
            _audioManager.DeleteSelection();
        }

        /// <summary>
        /// Gets the value indicating can delete selection be executed.
        /// </summary>
        /// <remarks>Is valid for Pro and Recorder version.</remarks>
        private bool IsDeleteSelectionEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsDeleteSelectionEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            return functionality.IsDeleteSelectionEnabled(
                new SelectionCanExecuteArgs(
                    State,
                    SelectionStart,
                    SelectionEnd,
                    IsDictationOpenedReadOnly,
                    IsRecorder));
        }

        /// <summary>
        /// Records the special instruction.
        /// </summary>
        [SuppressMessage("Suppress Metrics Warning !", "CA1502:AvoidExcessiveComplexity", Justification = "High complexity is acceptable in this specific method.")]
        private void RecordSpecialInstruction()
        {
            Trace.LogEnter("AudioManagerVM", "RecordSpecialInstruction");
            // Stops the main audio first. If a special-instruction recording or its standby is
            // active, device control is reactivated and the special instruction stopped. Otherwise
            // device control is turned off before recording starts.
            if (!_audioManager.CheckFirstSpeechMikeIsOutOfRange())
            {
                _audioManager.Stop();
                if (State == AudioState.SpecialInstructionStandbyRecording || State == AudioState.SpecialInstructionRecording)
                {
                    _audioManager.ActivateDeviceControl();
                    _audioManager.SpecialInstruction.Stop();
                }
                else
                {
                    _audioManager.DeactivateDeviceControl();
                    try
                    {
                        // If starting the recording throws, device control is reactivated before
                        // the exception is rethrown, so a failed start does not leave the device
                        // deactivated.
                        _audioManager.SpecialInstruction.Record();
                    }
                    catch
                    {
                        _audioManager.ActivateDeviceControl();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the value indicating can record special instruction be executed.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private bool IsRecordSpecialInstructionEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsRecordSpecialInstructionEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            // The third argument is passed as false for file existence, so this rule is asked with
            // only State and whether a file name is set.
            return functionality.IsRecordSpecialInstructionEnabled(
                 new SpecialInstructionCanExecuteArgs(State, IsSpecialInstructionFileNameSet, false));
        }

        /// <summary>
        /// Plays the special instruction.
        /// </summary>
        [SuppressMessage("Suppress Metrics Warning !", "CA1502:AvoidExcessiveComplexity", Justification = "High complexity is acceptable in this specific method.")]
        private void PlaySpecialInstruction()
        {
            Trace.LogEnter("AudioManagerVM", "PlaySpecialInstruction");
            // Same pattern as RecordSpecialInstruction. Here only
            // SpecialInstructionStandbyPlayback counts as running and leads to stopping with
            // device control reactivated.
            if (!_audioManager.CheckFirstSpeechMikeIsOutOfRange())
            {
                _audioManager.Stop();
                if (State == AudioState.SpecialInstructionStandbyPlayback)
                {
                    _audioManager.ActivateDeviceControl();
                    _audioManager.SpecialInstruction.Stop();
                }
                else
                {
                    _audioManager.DeactivateDeviceControl();
                    try
                    {
                        _audioManager.SpecialInstruction.Play();
                    }
                    catch
                    {
                        _audioManager.ActivateDeviceControl();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the value indicating can play special instruction be executed.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private bool IsPlaySpecialInstructionEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsPlaySpecialInstructionEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            // The file name is passed as set (true) without reading
            // IsSpecialInstructionFileNameSet. Only existence of the file comes from this
            // instance.
            return functionality.IsPlaySpecialInstructionEnabled(
                 new SpecialInstructionCanExecuteArgs(
                     State,
                     isSpecialInstructionFileNameSet: true,
                     specialInstructionFileExists: DoesSpecialInstructionFileExist));
        }

        /// <summary>
        /// Deletes the special instruction.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void DeleteSpecialInstruction()
        {
            Trace.LogEnter("AudioManagerVM", "DeleteSpecialInstruction");
            // Main audio is stopped before the special instruction file is deleted. Existence and
            // open flags are then updated from the special instruction's events.
            _audioManager.Stop();
            _audioManager.SpecialInstruction.Delete();
        }

        /// <summary>
        /// Gets the value indicating can delete special instruction be executed.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private bool IsDeleteSpecialInstructionEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsDeleteSpecialInstructionEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            return functionality.IsDeleteSpecialInstructionEnabled(
                new SpecialInstructionCanExecuteArgs(
                     State,
                     isSpecialInstructionFileNameSet: true,
                     specialInstructionFileExists: DoesSpecialInstructionFileExist));
        }

        /// <summary>
        /// Undo the previous editation of an audio file.
        /// </summary>
        /// <remarks>Is valid for Pro and Recorder version.</remarks>
        private void UndoDeleteSelection()
        {
            Trace.LogEnter("AudioManagerVM", "UndoDeleteSelection");
            // Reverts the last deletion in the manager. The DeleteHappened notification comes back
            // through AudioManager_DeleteHappenedChanged.
            _audioManager.UndoDeleteSelection();
        }

        /// <summary>
        /// Gets the value indicating can undo deletion be executed.
        /// </summary>
        /// <remarks>Is valid for Pro and Recorder version.</remarks>
        private bool IsUndoDeleteSelectionEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsUndoDeleteSelectionEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            // Only State and DeleteHappened are passed, which matches the two properties
            // UndoDeleteSelectionCommand listens on.
            return functionality.IsUndoDeleteSelectionEnabled(new SelectionCanExecuteArgs(State, DeleteHappened));
        }

        /// <summary>
		/// Sets default handling for device events ("Stop recording", "Start recording", "Rewind", "Fast forward", "Halt", "Stop")
		/// </summary>
		/// <remarks>Is valid for all versions.</remarks>
		internal void SetDefaultControlDeviceHandling(AudioControlDeviceEvent audioControlDeviceEvent, AudioControlDeviceType audioControlDeviceType, bool isEnabled)
        {
            Trace.LogEnter("AudioManagerVM", "SetDefaultControlDeviceHandling", "{0}", isEnabled);
            // A plain pass-through to the manager. Only isEnabled is written to the trace.
            _audioManager.SetDefaultControlDeviceHandling(audioControlDeviceEvent, audioControlDeviceType, isEnabled);
        }

        /// <summary>
        /// Gets a value indicating whether [enable control device for spoken instruction setting].
        /// </summary>
        /// <value><c>true</c> if [enable control device for spoken instruction setting]; otherwise, <c>false</c>.</value>
        /// <remarks>Is valid for all versions.</remarks>
        [SuppressMessage("Suppress Metrics Warning !", "CA1822:MarkMembersAsStatic", Justification = "Keep in mind VB API.")]
        internal bool GetEnableCMDForSpokenInstructionSetting()
        {
            Trace.LogEnter("AudioManagerVM", "GetEnableCMDForSpokenInstructionSetting");
            // Reads the setting on every call; nothing here caches it.
            return _audioManager.AudioSettingsFeatures.EnableCMDForSpokenInstruction;
        }

        /// <summary>
        /// Sets the volume.
        /// </summary>
        /// <param name="changeType"></param>
        /// <remarks>Is valid for all versions.</remarks>
        private void SetVolume(SettingChangeType changeType)
        {
            Trace.LogEnter("AudioManagerVM", "SetVolume");
            // Steps by 5 and clamps to 0..100. For example, 97 Increase gives 102 and stores 100,
            // and 3 Decrease gives -2 and stores 0. Any other change type leaves the value
            // unchanged, and the Volume setter then skips the write because nothing differs.
            int newVolume = Volume;
            if (changeType == SettingChangeType.Increase)
            {
                newVolume += 5;
                if (newVolume > 100)
                {
                    newVolume = 100;
                }
            }
            else if (changeType == SettingChangeType.Decrease)
            {
                newVolume -= 5;
                if (newVolume < 0)
                {
                    newVolume = 0;
                }
            }
            Volume = newVolume;
        }

        /// <summary>
        /// Sets the speed.
        /// </summary>
        /// <param name="changeType"></param>
        /// <remarks>Is valid for all versions.</remarks>
        private void SetSpeed(SettingChangeType changeType)
        {
            Trace.LogEnter("AudioManagerVM", "SetSpeed");
            // Same 5-step, 0..100 clamp as SetVolume, applied to Speed. For example, 50 Decrease
            // stores 45.
            int newSpeed = Speed;
            if (changeType == SettingChangeType.Increase)
            {
                newSpeed += 5;
                if (newSpeed > 100)
                {
                    newSpeed = 100;
                }
            }
            else if (changeType == SettingChangeType.Decrease)
            {
                newSpeed -= 5;
                if (newSpeed < 0)
                {
                    newSpeed = 0;
                }
            }

            Speed = newSpeed;
        }

        /// <summary>
        /// Sets the tone.
        /// </summary>
        /// <param name="changeType"></param>
        /// <remarks>Is valid for all versions.</remarks>
        private void SetTone(SettingChangeType changeType)
        {
            Trace.LogEnter("AudioManagerVM", "SetTone");
            // Same step and clamp applied to Tone, stored through the Tone property, which writes
            // AudioSettingsFeatures only when the value differs.
            int newTone = Tone;
            if (changeType == SettingChangeType.Increase)
            {
                newTone += 5;
                if (newTone > 100)
                {
                    newTone = 100;
                }
            }
            else if (changeType == SettingChangeType.Decrease)
            {
                newTone -= 5;
                if (newTone < 0)
                {
                    newTone = 0;
                }
            }
            Tone = newTone;
        }

        /// <summary>
        /// Sets the recording volume.
        /// </summary>
        /// <param name="changeType"></param>
        /// <remarks>Is valid for all versions.</remarks>
        private void SetRecordingVolume(SettingChangeType changeType)
        {
            Trace.LogEnter("AudioManagerVM", "SetRecordingVolume");
            // Same step and clamp applied to RecordingVolume. For example, 100 Increase gives 105
            // and stores 100, so a repeated press at the top changes nothing.
            int newRecordingVolume = RecordingVolume;
            if (changeType == SettingChangeType.Increase)
            {
                newRecordingVolume += 5;
                if (newRecordingVolume > 100)
                {
                    newRecordingVolume = 100;
                }
            }
            else if (changeType == SettingChangeType.Decrease)
            {
                newRecordingVolume -= 5;
                if (newRecordingVolume < 0)
                {
                    newRecordingVolume = 0;
                }
            }
            RecordingVolume = newRecordingVolume;
        }

        /// <summary>
        ///  Sets the channel mode.
        /// </summary>
        /// <param name="channelMode"></param>
        /// <remarks>Is valid for ProSlim version.</remarks>
        private void SetChannelMode(AudioChannelMode channelMode)
        {
            Trace.LogEnter("AudioManagerVM", "SetChannelMode");
            // ChannelModeCommand has no predicate, so the mode is assigned whenever the command is
            // invoked. The property skips equal values.
            ChannelMode = channelMode;
        }

        /// <summary>
        /// Convert the spoken instruction's position.
        /// </summary>
        /// <param name="positions">An int[,] type spoken instruction's position.</param>
        /// <returns>An SpokenInstruction[] type spoken instruction's position.</returns>
        /// <remarks>Is valid for all versions.</remarks>
        private SpokenInstruction[] ConvertSpokenInstructionPositions(int[,] positions)
        {
            Trace.LogEnter("AudioManagerVM", "ConvertSpokenInstructionPositions");
            // The array is read as two rows: row 0 holds starts and row 1 holds ends, one column
            // per entry. For example, {{100,500},{100,800}} becomes (100,100), an index marker
            // since start equals end, and (500,800), a spoken instruction. Null gives an empty
            // array, never null.
            if (positions == null)
            {
                return new SpokenInstruction[0];
            }
            else
            {
                var converted = new System.Collections.Generic.List<SpokenInstruction>();

                for (var index = 0; index < positions.GetLength(1); ++index)
                {
                    converted.Add(new SpokenInstruction(positions[0, index], positions[1, index]));
                }
                return converted.ToArray();
            }
        }

        /// <summary>
        /// Records spoken instruction.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void RecordSpokenInstruction()
        {
            Trace.LogEnter("AudioManagerVM", "RecordSpokenInstruction");
            // Does nothing when CheckFirstSpeechMikeIsOutOfRange returns true. In RecordStandby,
            // or in Pause entered from RecordStandby, this press ends the spoken instruction:
            // recording resumes if PreviousState is Record, otherwise it stops. In the Pause case
            // PreviousState is RecordStandby, so it always stops. Any other state starts a spoken
            // instruction recording.
            if (!_audioManager.CheckFirstSpeechMikeIsOutOfRange())
            {
                if (_audioManager.State == AudioState.RecordStandby
                    || (_audioManager.State == AudioState.Pause && _audioManager.PreviousState == AudioState.RecordStandby))
                {
                    if (_audioManager.PreviousState == AudioState.Record)
                    {
                        _audioManager.Record();
                    }
                    else
                    {
                        _audioManager.Stop();
                    }
                }
                else
                {
                    _audioManager.RecordSpokenInstruction();
                }
            }
        }

        /// <summary>
        /// Gets the value indicating can record spoken instruction be executed.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private bool IsRecordSpokenInstructionEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsRecordSpokenInstructionEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            // Spoken instruction recording and index marker recording use the same
            // RecordSpokenCanExecuteArgs with the same four values.
            return functionality.IsRecordSpokenInstructionEnabled(
                new RecordSpokenCanExecuteArgs(FilePath, State, IsDictationOpenedReadOnly, IsSpokenInstructionEnabled));
        }

        /// <summary>
        /// Goes to next spoken instruction or index marker.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void GoToNextSpokenInstruction()
        {
            Trace.LogEnter("AudioManagerVM", "GoToNextSpokenInstruction");
            // Stops first, then moves to the first entry in array order whose start lies after the
            // cursor and not beyond the length. For example, starts 100, 500, 900, position 500
            // and length 1000 give 900. The move goes through the SoundPosition setter, so it
            // reaches the manager; no match leaves the cursor in place.
            _audioManager.Stop();
            foreach (SpokenInstruction instruction in SpokenInstructions)
            {
                if (instruction.Start > SoundPosition && instruction.Start <= SoundLength)
                {
                    SoundPosition = instruction.Start;
                    return;
                }
            }
        }

        /// <summary>
        /// Gets the value indicating can go to next spoken instruction be executed.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private bool IsGoToNextSpokenInstructionEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsGoToNextSpokenInstructionEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            // HasSpokenInstruction is passed so that navigation can be disabled when the array is
            // empty.
            return functionality.IsGoToNextSpokenInstructionEnabled(
                new SpokenInstructionCanExecuteArgs(FilePath, State, HasSpokenInstruction));
        }

        /// <summary>
        /// Records index marker.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void RecordIndexMarker()
        {
            Trace.LogEnter("AudioManagerVM", "RecordIndexMarker");
            // The marker is recorded by the manager; the updated positions come back through
            // SpokenInstructionChanged.
            _audioManager.RecordIndexMarker();
        }

        /// <summary>
        /// Gets the value indicating can record index marker be executed.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private bool IsRecordIndexMarkerEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsRecordIndexMarkerEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            // Uses exactly the inputs of IsRecordSpokenInstructionEnabled, so the two commands
            // share their enablement inputs.
            return functionality.IsRecordIndexMarkerEnabled(
                new RecordSpokenCanExecuteArgs(
                    FilePath, State, IsDictationOpenedReadOnly, IsSpokenInstructionEnabled));
        }

        /// <summary>
        /// Goes to previous spoken instruction or index marker.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void GoToPreviousSpokenInstruction()
        {
            Trace.LogEnter("AudioManagerVM", "GoToPreviousSpokenInstruction");
            // Walks the array from the end and takes the first start strictly before the cursor.
            // For example, starts 100, 500, 900 and position 500 give 100, because 500 is not
            // before 500. A cursor at or before the first start does not move.
            _audioManager.Stop();
            foreach (var instruction in SpokenInstructions.Reverse())
            {
                if (SoundPosition > instruction.Start)
                {
                    SoundPosition = instruction.Start;
                    return;
                }

            }
        }

        /// <summary>
        /// Gets the value indicating can go to previous spoken instruction be executed.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private bool IsGoToPreviousSpokenInstructionEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsGoToPreviousSpokenInstructionEnabled");
            var functionality = ObjectFactory.GetInstance<RecorderFunctionality>(true);
            // Same inputs as the forward navigation, so both directions are enabled or disabled
            // together.
            return functionality.IsGoToPreviousSpokenInstructionEnabled(
                new SpokenInstructionCanExecuteArgs(
                    FilePath, State, HasSpokenInstruction));
        }

        /// <summary>
        /// Sets audio settings.
        /// </summary>
        private void SetAudioSettings(WindowInteropHelper windowInteropHelper)
        {
            Trace.LogEnter("AudioManagerVM", "SetAudioSettings");
            // The window handle is passed to the preferences dialog as an int. InitAudioControls
            // runs after ShowPreferencesDialog returns, so settings changed in the dialog are
            // taken over by the audio controls.
            _audioManager.AudioSettingsFeatures.ShowPreferencesDialog(windowInteropHelper.Handle.ToInt32(), IsRecorder);
            _audioManager.InitAudioControls();
        }

        /// <summary>
        /// Finishes the editing of the current audio file.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private void Finish()
        {
            Trace.LogEnter("AudioManagerVM", "Finish");
            // CommandExecuting with UIControlEvent.Finish reaches subscribers before the manager
            // finishes the edit.
            OnCommandExecuting(UIControlEvent.Finish);
            _audioManager.Finish();
        }

        /// <summary>
        /// Gets the value indicating can finish be executed.
        /// </summary>
        /// <remarks>Is valid for all versions.</remarks>
        private bool IsFinishEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsFinishEnabled");
            // ShouldCheckSoundPosition is a plain property set from outside. It controls whether
            // RecorderFunctionality takes the position-versus-length comparison into account.
            return ObjectFactory.GetInstance<RecorderFunctionality>(true).IsFinishEnabled(new FinishCanExecuteArgs
            {
                SoundPosition = this.SoundPosition,
                SoundLength = this.SoundLength,
                ShouldCheckSoundPosition = this.ShouldCheckSoundPosition
            }
                );
        }

        /// <summary>
        /// Suspends the current SpeechExec edit at the current cursor position
        /// </summary>
        /// <remarks>Is valid for Dictation.</remarks>
        private void Suspend()
        {
            Trace.LogEnter("AudioManagerVM", "Suspend");
            // CommandExecuting is raised first, then the manager suspends the edit.
            OnCommandExecuting(UIControlEvent.Suspend);
            _audioManager.Suspend();
        }

        /// <summary>
        /// Gets the value indicating can suspend be executed.
        /// </summary>
        /// <remarks>Is valid for Dictation.</remarks>
        private bool IsSuspendEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsSuspendEnabled");
            // Enablement depends only on the manager's IsSequencedRecording flag, which this class
            // does not watch for changes.
            return ObjectFactory.GetInstance<RecorderFunctionality>(true).IsSuspendEnabled(_audioManager.IsSequencedRecording);
        }

        /// <summary>
        /// Gets the value indicating can exit be executed.
        /// </summary>
        /// <remarks>Is valid for Dictation.</remarks>
        private bool IsExitEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsExitEnabled");
            // Exit and Close are both enabled from IsCancelVisible; only the rule applied by
            // RecorderFunctionality differs.
            return ObjectFactory.GetInstance<RecorderFunctionality>(true).IsExitEnabled(_audioManager.IsCancelVisible);
        }

        /// <summary>
        /// Gets the value indicating can close be executed.
        /// </summary>
        /// <remarks>Is valid for Dictation.</remarks>
        private bool IsCloseEnabled()
        {
            Trace.LogEnter("AudioManagerVM", "IsCloseEnabled");
            return ObjectFactory.GetInstance<RecorderFunctionality>(true).IsCloseEnabled(_audioManager.IsCancelVisible);
        }
        #endregion commands
        #endregion methods

        #region additions for WPF

        /// <summary>Activates the device control.</summary>
        public void ActivateDeviceControl()
        {
            Trace.LogEnter("AudioManagerVM", "ActivateDeviceControl");
            // A public pass-through, so code outside this view model can turn device control back
            // on after the special-instruction paths have turned it off.
            _audioManager.ActivateDeviceControl();
        }

        /// <summary>Selects the spoken instruction.</summary>
        /// <param name="spokenInstruction">The spoken instruction.</param>
        private void SelectSpokenInstruction(SpokenInstruction spokenInstruction)
        {
            Trace.LogEnter("AudioManagerVM", "SelectSpokenInstruction");
            // Start and end are set first, and each setter turns UseRealSelectionWidth back to
            // true. Setting it to false must come last, or the setters would undo it.
            SelectionStart = spokenInstruction.Start;
            SelectionEnd = spokenInstruction.End;
            UseRealSelectionWidth = false;
        }

        /// <summary>Gets or sets a value indicating whether [use real selection width].</summary>
        [NotNotifyProperty]
        public virtual bool UseRealSelectionWidth
        {
            get { return _UseRealSelectionWidth; }
            set
            {
                // Only a real change raises the notification. Every SelectionStart or SelectionEnd
                // write sets it to true, and SelectSpokenInstruction is the only place that sets
                // it to false.
                if (_UseRealSelectionWidth != value)
                {
                    _UseRealSelectionWidth = value;
                    RaisePropertyChanged(_UseRealSelectionWidthChangedArgs);
                }
            }
        }

        /// <summary>
        /// The custom handlers do nothing beyond raising CommandExecuting with their
        /// UIControlEvent, leaving the behaviour to subscribers.
        /// </summary>
        private void Custom1Executed()
        {
            Trace.LogEnter("AudioManagerVM", "Custom1Executed");
            OnCommandExecuting(UIControlEvent.Custom1Control);
        }

        private void Custom2Executed()
        {
            Trace.LogEnter("AudioManagerVM", "Custom2Executed");
            OnCommandExecuting(UIControlEvent.Custom2Control);
        }

        private void Custom3Executed()
        {
            Trace.LogEnter("AudioManagerVM", "Custom3Executed");
            OnCommandExecuting(UIControlEvent.Custom3Control);
        }

        private void Custom4Executed()
        {
            Trace.LogEnter("AudioManagerVM", "Custom4Executed");
            OnCommandExecuting(UIControlEvent.Custom4Control);
        }

        /// <summary>
        /// Gets the value indicating can custom be executed.
        /// </summary>
        private bool IsCustomEnabled()
        {
            // Custom command enablement depends on State alone, matching their single ListenOn
            // entry.
            Trace.LogEnter("AudioManagerVM", "IsCustomEnabled");
            return ObjectFactory.GetInstance<RecorderFunctionality>(true).IsCustomEnabled(new AudioStateCanExecuteArgs(State));
        }

        private void CalculateOnlineTime(AudioState newState)
        {
            Trace.LogEnter("AudioManagerVM", "CalculateOnlineTime", "{0}", newState);
            // Called from the State setter before the field changes, so State here is still the
            // old value. Leaving Stop for any state except Unknown or Stop starts a new total at
            // 0. For example, Stop then Playback resets the total and opens an interval, Pause
            // adds the elapsed milliseconds, and Playback opens a new interval.
            if (State == AudioState.Stop && newState != AudioState.Unknown && newState != AudioState.Stop)
            {
                TotalOnlineTimeMiliSeconds = 0;
            }

            // Active states close the running interval and open a new one, so even a repeated
            // assignment of the same state keeps the total current. Paused and special-instruction
            // playing or recording states only close it. Stop, Unknown and every other state drop
            // the open interval without adding it.
            switch (newState)
            {
                case AudioState.Playback:
                case AudioState.FastForwardControl:
                case AudioState.FastRewindControl:
                case AudioState.Record:
                case AudioState.RecordStandby:
                case AudioState.SpecialInstructionStandbyRecording:
                case AudioState.SpecialInstructionStandbyPlayback:
                    CollectOnlineTime();
                    _onlineTimeStart = DateTime.Now;
                    return;

                case AudioState.Close:
                case AudioState.Pause:
                case AudioState.RecordPause:
                case AudioState.SpecialInstructionPlayback:
                case AudioState.SpecialInstructionRecording:
                    CollectOnlineTime();
                    return;

                case AudioState.Stop:
                case AudioState.Unknown:
                    _onlineTimeStart = null;
                    return;

                default:
                    _onlineTimeStart = null;
                    return;
            }
        }

        #region Collect online time

        private void CollectOnlineTime()
        {
            Trace.LogEnter("AudioManagerVM", "CollectOnlineTime");
            // Adds the milliseconds since the interval opened, cast to long, then clears the
            // start. A second call without a new start therefore adds nothing.
            if (_onlineTimeStart != null)
            {
                TotalOnlineTimeMiliSeconds += (long)(DateTime.Now - _onlineTimeStart.Value).TotalMilliseconds;
            }
            _onlineTimeStart = null;
        }

        /// <summary>Gets or sets the total online time mili seconds.</summary>
        [NotNotifyProperty]
        public virtual long TotalOnlineTimeMiliSeconds { get; internal set; }

        #endregion

        #region commands
        /// <summary>
        /// Each command is assigned once in InitializeCommands. The private setters keep bindings
        /// pointing at the same instances, and AssignErrorHandlingFuncToCommands reaches them
        /// through these public getters.
        /// </summary>
        public virtual RelayCommand OpenCommand { get; private set; }
        public virtual RelayCommand CloseCommand { get; private set; }
        public virtual RelayCommand PlayCommand { get; private set; }
        public virtual RelayCommand StopCommand { get; private set; }
        public virtual RelayCommand RecordCommand { get; private set; }
        public virtual RelayCommand SaveCommand { get; private set; }
        public virtual RelayCommand<RecordMode> RecordModeCommand { get; private set; }
        public virtual RelayCommand FastRewindCommand { get; private set; }
        public virtual RelayCommand FastForwardCommand { get; private set; }
        public virtual RelayCommand HomeCommand { get; private set; }
        public virtual RelayCommand EndCommand { get; private set; }
        public virtual RelayCommand UnmarkCommand { get; private set; }
        public virtual RelayCommand MarkBeginCommand { get; private set; }
        public virtual RelayCommand MarkEndCommand { get; private set; }
        public virtual RelayCommand DeleteSelectionCommand { get; private set; }
        public virtual RelayCommand RecordSpecialInstructionCommand { get; private set; }
        public virtual RelayCommand PlaySpecialInstructionCommand { get; private set; }
        public virtual RelayCommand UndoDeleteSelectionCommand { get; private set; }
        public virtual RelayCommand DeleteSpecialInstructionCommand { get; private set; }
        public virtual RelayCommand<SettingChangeType> VolumeCommand { get; private set; }
        public virtual RelayCommand RecordSpokenInstructionCommand { get; private set; }
        public virtual RelayCommand<SettingChangeType> SpeedCommand { get; private set; }
        public virtual RelayCommand GoToNextSpokenInstructionCommand { get; private set; }
        public virtual RelayCommand GoToPreviousSpokenInstructionCommand { get; private set; }
        public virtual RelayCommand<SettingChangeType> ToneCommand { get; private set; }
        public virtual RelayCommand RecordIndexMarkerCommand { get; private set; }
        public virtual RelayCommand<SettingChangeType> RecordingVolumeCommand { get; private set; }
        public virtual RelayCommand<object> AudioSettingsCommand { get; private set; }
        public virtual RelayCommand FinishCommand { get; private set; }
        public virtual RelayCommand SuspendCommand { get; private set; }
        public virtual RelayCommand ExitCommand { get; private set; }
        public virtual RelayCommand RemainingTimeCommand { get; private set; }
        public virtual RelayCommand<SpokenInstruction> SelectSpokenInstructionCommand { get; private set; }
        public virtual RelayCommand Custom1Command { get; private set; }
        public virtual RelayCommand Custom2Command { get; private set; }
        public virtual RelayCommand Custom3Command { get; private set; }
        public virtual RelayCommand Custom4Command { get; private set; }
        public virtual RelayCommand<AudioChannelMode> ChannelModeCommand { get; private set; }
        #endregion

        /// <summary>Gets a value indicating whether the opened audio has two channels.</summary>
        [NotNotifyProperty]
        public virtual bool IsStereo
        {
            // False in Stop even for two-channel audio. Notifications are raised on every audio
            // state change and every channel-count change, the two inputs of this getter.
            get { return _audioManager.State != AudioState.Stop && _audioManager.AudioChannelNumber == 2; }
        }

        /// <summary>Gets or sets a value indicating whether this instance is displaying error messages.</summary>
        [NotNotifyProperty]
        public virtual bool IsDisplayingErrorMessages { get; set; }

        /// <summary>Gets or sets the selection start.</summary>
        public virtual int SelectionStart
        {
            // SelectionStart reads the manager on every get, so it also reflects selection changes
            // the manager makes itself.
            get
            {
                return _audioManager.SelectionStart;
            }
            set
            {
                // Compares against the manager's value, not a local copy. A write of the same
                // value neither touches the manager nor resets UseRealSelectionWidth.
                if (_audioManager.SelectionStart != value)
                {
                    _audioManager.SelectionStart = value;
                    UseRealSelectionWidth = true;
                    RaisePropertyChanged(_SelectionStartChangedArgs);
                }
            }
        }

        /// <summary>Gets or sets the selection end.</summary>
        public virtual int SelectionEnd
        {
            get
            {
                return _audioManager.SelectionEnd;
            }
            set
            {
                // Same write-through rule as SelectionStart. -1 is stored by MarkBeginning to mark
                // an end that is not yet set.
                if (_audioManager.SelectionEnd != value)
                {
                    _audioManager.SelectionEnd = value;
                    UseRealSelectionWidth = true;
                    RaisePropertyChanged(_SelectionEndChangedArgs);
                }
            }
        }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        public AudioState State
        {
            get { return _state; }
            set
            {
                // Online time is updated on every assignment, even an unchanged one, because the
                // call comes before the equality check. Only a real change raises State and,
                // through the dependencies, the description and color.
                CalculateOnlineTime(value);
                if (_state != value)
                {
                    _state = value;
                    RaisePropertyChanged(_StateChangedArgs);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating audio manager state description.
        /// </summary>
        [NotNotifyProperty]
        public string AudioStateDescription
        {
            get
            {
                // Record gets a mode-specific text for Overwrite, Insert or Append, and
                // RecordPause a standby text. Every other combination, including Record with any
                // other mode, falls back to the state's own description.
                if (State == AudioState.Record && RecordMode == RecordMode.Overwrite)
                {
                    return Strings.AudioStateDescriptionOverwriteRecording;
                }
                if (State == AudioState.Record && RecordMode == RecordMode.Insert)
                {
                    return Strings.AudioStateDescriptionInsertRecording;
                }
                if (State == AudioState.Record && RecordMode == RecordMode.Append)
                {
                    return Strings.AudioStateDescriptionAppendRecording;
                }
                if (State == AudioState.RecordPause)
                {
                    return Strings.AudioStateDescriptionRecordingStandby;
                }
                return State.ToDescription();
            }
        }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                // A plain local field. Open reads it, and the manager's FilePathChanged event is
                // the other writer.
                if (_filePath != value)
                {
                    _filePath = value;
                    RaisePropertyChanged(_FilePathChangedArgs);
                }
            }
        }

        /// <summary>
        /// Gets the sound length.
        /// </summary>
        public int SoundLength
        {
            get { return _soundLength; }
            set
            {
                // The notification is suppressed only while recording and only when the old length
                // equalled the position, that is when the cursor is at the end and the length
                // grows. For example, in Record with position 1000, length 1000 going to 1200
                // raises nothing. Any other change raises it immediately.
                if (_soundLength != value)
                {
                    int oldValue = _soundLength;
                    _soundLength = value;

                    //Needed for isFinsishEnabled
                    if ((State != AudioState.Record && State != AudioState.RecordStandby) || oldValue != SoundPosition)
                    {
                        RaisePropertyChanged(_SoundLengthChangedArgs);
                    }

                    // The formatted length and the title are always refreshed. The position text
                    // only in remaining-time mode, where it depends on the length.
                    FormatSoundLength();

                    if (DisplayRemainingTime)
                    {
                        UpdateSoundPositionFormatted();
                    }
                    UpdateTitleAdditionalInfo();
                }
            }
        }

        /// <summary>
        /// Gets the sound length formatted.
        /// </summary>
        public string SoundLengthFormatted
        {
            get { return _soundLengthFormatted; }
            private set
            {
                // A private setter, written only by FormatSoundLength, so bindings see it as
                // read-only.
                if (_soundLengthFormatted != value)
                {
                    _soundLengthFormatted = value;
                    RaisePropertyChanged(_SoundLengthFormattedChangedArgs);
                }
            }
        }

        /// <summary>
        /// Gets the current position of the cursor.
        /// </summary>
        public int SoundPosition
        {
            get { return _soundPosition; }
            set
            {
                // Used for positions chosen in the view model, such as spoken instruction
                // navigation. Unlike the event handler, it writes the value to the manager and may
                // restart playback.
                if (_soundPosition != value)
                {
                    _soundPosition = value;
                    RaisePropertyChanged(_SoundPositionChangedArgs);
                    if (State == AudioState.Record || State == AudioState.RecordStandby)
                    {
                        //Needed for isFinsishEnabled
                        if (SoundLength == SoundPosition)
                        {
                            RaisePropertyChanged(_SoundLengthChangedArgs);
                        }
                    }

                    // The manager is updated after the local notification. If the manager reports
                    // this same value back, the handler's equality check ignores it.
                    _audioManager.SoundPosition = value;
                    UpdateSoundPositionFormatted();
                    UpdateTitleAdditionalInfo();

                    // With AutoResumePlaybackAfterPosChange on, a move made during Playback,
                    // FastForwardControl or FastRewindControl calls Play. Winding therefore ends
                    // in normal playback from the new position.
                    if (_audioManager.AudioSettingsFeatures.AutoResumePlaybackAfterPosChange)
                    {
                        if (State == AudioState.Playback || State == AudioState.FastForwardControl || State == AudioState.FastRewindControl)
                        {
                            _audioManager.Play();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the current position of the cursor formatted.
        /// </summary>
        public string SoundPositionFormatted
        {
            get { return _soundPositionFormatted; }
            private set
            {
                if (_soundPositionFormatted != value)
                {
                    _soundPositionFormatted = value;
                    RaisePropertyChanged(_SoundPositionFormattedChangedArgs);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [display remaining time].
        /// </summary>
        /// <value><c>true</c> if [display remaining time]; otherwise, <c>false</c>.</value>
        public bool DisplayRemainingTime
        {
            get { return _displayRemainingTime; }
            set
            {
                // Only a real toggle raises the notification and reformats the position text.
                if (_displayRemainingTime != value)
                {
                    _displayRemainingTime = value;
                    RaisePropertyChanged(_DisplayRemainingTimeChangedArgs);
                    UpdateSoundPositionFormatted();
                }
            }
        }

        /// <summary>
        /// Gets or sets the record mode.
        /// </summary>
        public virtual RecordMode RecordMode
        {
            get { return _audioManager.RecordMode; }
            private set
            {
                // Reads and writes go straight to the manager, so this class keeps no copy of the
                // mode.
                if (_audioManager.RecordMode != value)
                {
                    _audioManager.RecordMode = value;
                    RaisePropertyChanged(_RecordModeChangedArgs);
                }
            }
        }

        /// <summary>
        /// Gets the volumes.
        /// </summary>
        [NotNotifyProperty]
        public ObservableCollection<VolumeVM> Volumes { get; private set; }

        /// <summary>
        /// Gets the value indicating is audio manager Dictaphone or Recorder version.
        /// </summary>
        [NotNotifyProperty]
        public virtual bool IsRecorder { get { return _audioManager.IsRecorder; } }

        /// <summary>
        /// Gets the color of the audio manager state description.
        /// </summary>
        [NotNotifyProperty]
        public AudioStateDescriptionColor AudioStateDescriptionColor
        {
            get
            {
                // Record and RecordStandby give Blue for Insert, Orange for Overwrite and Yellow
                // otherwise. RecordPause gives the lighter LightBlue or LightOrange, or White
                // otherwise. SpecialInstructionStandbyRecording gives Tan, and every other state
                // Green.
                switch (State)
                {
                    case AudioState.Record:
                    case AudioState.RecordStandby:
                        if (RecordMode == RecordMode.Insert)
                        {
                            return AudioStateDescriptionColor.Blue;
                        }
                        else if (RecordMode == RecordMode.Overwrite)
                        {
                            return AudioStateDescriptionColor.Orange;
                        }
                        return AudioStateDescriptionColor.Yellow;
                    case AudioState.RecordPause:
                        if (RecordMode == RecordMode.Insert)
                        {
                            return AudioStateDescriptionColor.LightBlue;
                        }
                        else if (RecordMode == RecordMode.Overwrite)
                        {
                            return AudioStateDescriptionColor.LightOrange;
                        }
                        return AudioStateDescriptionColor.White;
                    case AudioState.SpecialInstructionStandbyRecording:
                        return AudioStateDescriptionColor.Tan;
                    default:
                        return AudioStateDescriptionColor.Green;
                }
            }
        }


        /// <summary>
        /// Gets or sets the title bar text style.
        /// </summary>
        /// <value>The title bar text style.</value>
        [NotNotifyProperty]
        public virtual TitleBarTextStyle TitleBarTextStyle
        {
            get { return _titleBarTextStyle; }
            set
            {
                // A style change rebuilds the base title, which then uses the stored custom text
                // and file name.
                if (_titleBarTextStyle != value)
                {
                    _titleBarTextStyle = value;
                    UpdateBaseTitle();
                }
            }
        }

        /// <summary>
        /// Gets or sets the title bar window addition info.
        /// </summary>
        /// <value>The title bar additional info.</value>
        [NotNotifyProperty]
        public virtual TitleBarAdditionalInfoType TitleBarAdditionalInfoType
        {
            get { return _titleBarAdditionalInfoType; }
            set
            {
                // Changing the info type recomputes the additional info from the current position
                // and length.
                if (_titleBarAdditionalInfoType != value)
                {
                    _titleBarAdditionalInfoType = value;
                    UpdateTitleAdditionalInfo();
                }
            }
        }

        /// <summary>
        /// Gets or sets the custom title bar text.
        /// </summary>
        /// <value>The custom title bar text.</value>
        [NotNotifyProperty]
        public virtual string CustomTitleBarText
        {
            get { return _customTitleBarText; }
            set
            {
                if (_customTitleBarText != value)
                {
                    _customTitleBarText = value;

                    // The text is always stored, but the title is rebuilt only when the style is
                    // ApplicationNameAndCustomText. A later switch to that style rebuilds it
                    // through the TitleBarTextStyle setter, using the stored text.
                    if (TitleBarTextStyle == TitleBarTextStyle.ApplicationNameAndCustomText)
                    {
                        UpdateBaseTitle();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the window title.
        /// </summary>
        public virtual string Title
        {
            // The additional info comes first, separated by one space. For example, info "A" and
            // base "B" give "A B", and empty or null info gives just "B".
            get { return !string.IsNullOrEmpty(TitleAdditionalInfo) ? TitleAdditionalInfo + " " + TitleBase : TitleBase; }
        }

        /// <summary>
        /// Gets or sets the title base.
        /// </summary>
        public virtual string TitleBase
        {
            get { return _titleBase; }
            set
            {
                // The Title notification is raised through the dependency on TitleBase registered
                // in Initialize.
                if (_titleBase != value)
                {
                    _titleBase = value;
                    RaisePropertyChanged(_TitleBaseChangedArgs);
                }
            }
        }

        /// <summary>
        /// Gets or sets the title additional info.
        /// </summary>
        public virtual string TitleAdditionalInfo
        {
            get { return _titleAdditionalInfo; }
            set
            {
                // Also rebuilds Title through its dependency, which happens on every accepted
                // position or length change.
                if (_titleAdditionalInfo != value)
                {
                    _titleAdditionalInfo = value;
                    RaisePropertyChanged(_TitleAdditionalInfoChangedArgs);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether special instruction file name set.
        /// </summary>
        public virtual bool IsSpecialInstructionFileNameSet
        {
            get { return _isSpecialInstructionFileNameSet; }
            private set
            {
                // A private setter, written only when the special instruction reports a file name
                // change.
                if (_isSpecialInstructionFileNameSet != value)
                {
                    _isSpecialInstructionFileNameSet = value;
                    RaisePropertyChanged(_IsSpecialInstructionFileNameSetChangedArgs);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the special instruction file exists.
        /// </summary>
        public virtual bool DoesSpecialInstructionFileExist
        {
            get { return _doesSpecialInstructionFileExist; }
            private set
            {
                if (_doesSpecialInstructionFileExist != value)
                {
                    _doesSpecialInstructionFileExist = value;
                    RaisePropertyChanged(_DoesSpecialInstructionFileExistChangedArgs);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether editation has occured.
        /// </summary>
        [NotNotifyProperty]
        public bool DeleteHappened
        {
            // Read from the manager on every get. The notification comes only from
            // AudioManager_DeleteHappenedChanged.
            get { return _audioManager.DeleteHappened; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether special instruction file open.
        /// </summary>
        public virtual bool IsSpecialInstructionFileOpen
        {
            get { return _isSpecialInstructionFileOpen; }
            set
            {
                // The setter is public, but within this class only
                // SpecialInstruction_AudioStateChanged writes it: false on Stop and true on any
                // other state.
                if (_isSpecialInstructionFileOpen != value)
                {
                    _isSpecialInstructionFileOpen = value;
                    RaisePropertyChanged(_IsSpecialInstructionFileOpenChangedArgs);
                }
            }
        }

        /// <summary>Gets or sets the volume.</summary>
        /// <value>The volume.</value>
        public int Volume
        {
            get { return _audioManager.AudioSettingsFeatures.Volume; }
            set
            {
                // Writes go to AudioSettingsFeatures. The notification may then come twice, once
                // here and once from the features' VolumeChanged event handled above.
                if (_audioManager.AudioSettingsFeatures.Volume != value)
                {
                    _audioManager.AudioSettingsFeatures.Volume = value;
                    RaisePropertyChanged(_VolumeChangedArgs);
                }
            }
        }

        /// <summary>Gets or sets the balance.</summary>
        /// <value>The balance.</value>
        public int Balance
        {
            get { return _audioManager.AudioSettingsFeatures.Balance; }
            set
            {
                if (_audioManager.AudioSettingsFeatures.Balance != value)
                {
                    _audioManager.AudioSettingsFeatures.Balance = value;
                    RaisePropertyChanged(_BalanceChangedArgs);
                }
            }
        }

        /// <summary>Gets or sets the speed.</summary>
        /// <value>The speed.</value>
        public int Speed
        {
            get { return _audioManager.AudioSettingsFeatures.Speed; }
            set
            {
                if (_audioManager.AudioSettingsFeatures.Speed != value)
                {
                    _audioManager.AudioSettingsFeatures.Speed = value;
                    RaisePropertyChanged(_SpeedChangedArgs);
                }
            }
        }

        /// <summary>Gets or sets the tone.</summary>
        /// <value>The tone.</value>
        public int Tone
        {
            get { return _audioManager.AudioSettingsFeatures.Tone; }
            set
            {
                if (_audioManager.AudioSettingsFeatures.Tone != value)
                {
                    _audioManager.AudioSettingsFeatures.Tone = value;
                    RaisePropertyChanged(_ToneChangedArgs);
                }
            }
        }

        public virtual AudioChannelMode ChannelMode
        {
            // The equality check here is why AudioManager_FileNameChanged writes the features
            // object directly when it has to repeat the current mode.
            get { return _audioManager.AudioSettingsFeatures.ChannelMode; }
            set
            {
                if (_audioManager.AudioSettingsFeatures.ChannelMode != value)
                {
                    _audioManager.AudioSettingsFeatures.ChannelMode = value;
                    RaisePropertyChanged(_ChannelModeChangedArgs);
                }
            }
        }

        /// <summary>
        /// Gets or sets the spoken instructions.
        /// </summary>
        public SpokenInstruction[] SpokenInstructions
        {
            get
            {
                return _spokenInstructions;
            }
            set
            {
                // Compares array references, not contents. A new array with equal entries still
                // raises all three notifications, while changing an element inside the same array
                // raises none.
                if (_spokenInstructions != value)
                {
                    _spokenInstructions = value;

                    RaisePropertyChanged(_SpokenInstructionChangedArgs);
                    RaisePropertyChanged(_NumberOfIndexMarkersChangedArgs);
                    RaisePropertyChanged(_NumberOfSpokenInstructionsChangedArgs);
                }
            }
        }

        [NotNotifyProperty]
        public bool HasSpokenInstruction
        {
            // True only for a non-null array with at least one entry, which may be a spoken
            // instruction or an index marker.
            get { return SpokenInstructions != null && SpokenInstructions.Length != 0; }
        }

        /// <summary>
        /// Gets a value indicating whether the dictation is opened read-only.
        /// </summary>
        public bool IsDictationOpenedReadOnly
        {
            get { return _isDictationOpenedReadOnly; }
            private set
            {
                if (_isDictationOpenedReadOnly != value)
                {
                    _isDictationOpenedReadOnly = value;
                    RaisePropertyChanged(_IsDictationOpenedReadOnlyChangedArgs);
                }
            }
        }

        [NotNotifyProperty]
        public bool IsSpokenInstructionEnabled
        {
            // Set only from AudioManager_SpokenInstructionChanged. It follows whether the manager
            // returned any array, empty or not.
            get { return _isSpokenInstructionEnabled; }
            set
            {
                if (_isSpokenInstructionEnabled != value)
                {
                    _isSpokenInstructionEnabled = value;
                    RaisePropertyChanged(_IsSpokenInstructionEnabledChangedArgs);
                }
            }
        }

        [NotNotifyProperty]
        public AudioState PreviousState
        {
            // A direct read of the manager with no notification. RecordSpokenInstruction and the
            // wind commands read the manager's value themselves.
            get { return _audioManager.PreviousState; }
        }

        /// <summary>Gets or sets the recording volume.</summary>
        /// <value>The recording volume.</value>
        public int RecordingVolume
        {
            get { return _audioManager.AudioSettingsFeatures.RecordingVolume; }
            set
            {
                if (_audioManager.AudioSettingsFeatures.RecordingVolume != value)
                {
                    _audioManager.AudioSettingsFeatures.RecordingVolume = value;
                    RaisePropertyChanged(_RecordingVolumeChangedArgs);
                }
            }
        }

        [NotNotifyProperty]
        public int NumberOfSpokenInstructions
        {
            // Counts entries whose start and end differ. For example, (100,100) and (500,800) give
            // 1. The notification is raised from the SpokenInstructions setter.
            get { return SpokenInstructions.ToList().Where(instruction => instruction.Start != instruction.End).ToList().Count(); }
        }

        [NotNotifyProperty]
        public int NumberOfIndexMarkers
        {
            // Counts entries whose start equals end, the counterpart of
            // NumberOfSpokenInstructions. The same example gives 1.
            get { return SpokenInstructions.ToList().Where(instruction => instruction.Start == instruction.End).ToList().Count(); }
        }

        [NotNotifyProperty]
        public virtual bool ShouldCheckSoundPosition { get; set; }

        // Event and delegate
        public virtual event Action<UIControlEvent> CommandExecuting;
        /// <summary>
        /// Raises CommandExecuting with the given event only when there is at least one subscriber,
        /// so the commands that call it work without any subscriber.
        /// </summary>
        public void OnCommandExecuting(UIControlEvent uiControlEvent)
        {
            Trace.LogEnter("AudioManagerVM", "OnCommandExecuting");
            if (CommandExecuting != null)
                CommandExecuting(uiControlEvent);
        }
        #endregion additions for WPF

        #region private fields
        /// <summary>
        /// Assigned once in Initialize and then read by every handler, command and pass-through
        /// property.
        /// </summary>
        private AudioManager _audioManager;
        private IErrorDisplayer _errorDisplayer;
        private string _filePath;
        private bool _isDictationOpenedReadOnly;
        private string _soundLengthFormatted;
        private string _soundPositionFormatted;
        private bool _displayRemainingTime;
        private TitleBarTextStyle _titleBarTextStyle;
        private TitleBarAdditionalInfoType _titleBarAdditionalInfoType;
        private string _customTitleBarText;
        private string _titleBase;
        private string _titleAdditionalInfo;
        private bool _isSpecialInstructionFileNameSet;
        private bool _doesSpecialInstructionFileExist;
        /// <summary>
        /// Holds the default AudioState until the initial AudioManager_AudioStateChange call in
        /// Initialize copies the manager's state.
        /// </summary>
        private AudioState _state;
        private bool _isSpecialInstructionFileOpen;
        private SpokenInstruction[] _spokenInstructions;
        private bool _isSpokenInstructionEnabled;
        private bool _UseRealSelectionWidth;
        /// <summary>
        /// Null means no online interval is open. CollectOnlineTime adds an interval only while
        /// this holds a start time.
        /// </summary>
        private DateTime? _onlineTimeStart;
        /// <summary>
        /// -1 makes the first reported length or position differ from the stored value, so even an
        /// initial 0 passes the setters' equality checks and is formatted.
        /// </summary>
        private int _soundLength = -1;
        private int _soundPosition = -1;

        /// <summary>
        /// Every argument object is created once per type from a property expression and reused for
        /// each raise of that property, so no new PropertyChangedEventArgs is built per
        /// notification.
        /// </summary>
        private static readonly System.ComponentModel.PropertyChangedEventArgs _AudioStateDescriptionChangedArgs = CreateArgs<AudioManagerVM>(o => o.AudioStateDescription);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _StateChangedArgs = CreateArgs<AudioManagerVM>(o => o.State);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _FilePathChangedArgs = CreateArgs<AudioManagerVM>(o => o.FilePath);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _SoundLengthChangedArgs = CreateArgs<AudioManagerVM>(o => o.SoundLength);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _SoundLengthFormattedChangedArgs = CreateArgs<AudioManagerVM>(o => o.SoundLengthFormatted);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _SoundPositionChangedArgs = CreateArgs<AudioManagerVM>(o => o.SoundPosition);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _SoundPositionFormattedChangedArgs = CreateArgs<AudioManagerVM>(o => o.SoundPositionFormatted);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _DisplayRemainingTimeChangedArgs = CreateArgs<AudioManagerVM>(o => o.DisplayRemainingTime);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _RecordModeChangedArgs = CreateArgs<AudioManagerVM>(o => o.RecordMode);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _AudioStateDescriptionColorChangedArgs = CreateArgs<AudioManagerVM>(o => o.AudioStateDescriptionColor);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _TitleBaseChangedArgs = CreateArgs<AudioManagerVM>(o => o.TitleBase);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _TitleAdditionalInfoChangedArgs = CreateArgs<AudioManagerVM>(o => o.TitleAdditionalInfo);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _SelectionStartChangedArgs = CreateArgs<AudioManagerVM>(o => o.SelectionStart);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _SelectionEndChangedArgs = CreateArgs<AudioManagerVM>(o => o.SelectionEnd);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _IsSpecialInstructionFileNameSetChangedArgs = CreateArgs<AudioManagerVM>(o => o.IsSpecialInstructionFileNameSet);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _DoesSpecialInstructionFileExistChangedArgs = CreateArgs<AudioManagerVM>(o => o.DoesSpecialInstructionFileExist);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _DeleteHappenedChangedArgs = CreateArgs<AudioManagerVM>(o => o.DeleteHappened);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _IsSpecialInstructionFileOpenChangedArgs = CreateArgs<AudioManagerVM>(o => o.IsSpecialInstructionFileOpen);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _VolumeChangedArgs = CreateArgs<AudioManagerVM>(o => o.Volume);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _BalanceChangedArgs = CreateArgs<AudioManagerVM>(o => o.Balance);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _SpokenInstructionChangedArgs = CreateArgs<AudioManagerVM>(o => o.SpokenInstructions);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _HasSpokenInstructionChangedArgs = CreateArgs<AudioManagerVM>(o => o.HasSpokenInstruction);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _SpeedChangedArgs = CreateArgs<AudioManagerVM>(o => o.Speed);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _ToneChangedArgs = CreateArgs<AudioManagerVM>(o => o.Tone);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _IsDictationOpenedReadOnlyChangedArgs = CreateArgs<AudioManagerVM>(o => o.IsDictationOpenedReadOnly);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _IsSpokenInstructionEnabledChangedArgs = CreateArgs<AudioManagerVM>(o => o.IsSpokenInstructionEnabled);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _RecordingVolumeChangedArgs = CreateArgs<AudioManagerVM>(o => o.RecordingVolume);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _NumberOfSpokenInstructionsChangedArgs = CreateArgs<AudioManagerVM>(o => o.NumberOfSpokenInstructions);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _NumberOfIndexMarkersChangedArgs = CreateArgs<AudioManagerVM>(o => o.NumberOfIndexMarkers);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _UseRealSelectionWidthChangedArgs = CreateArgs<AudioManagerVM>(o => o.UseRealSelectionWidth);

        private static readonly System.ComponentModel.PropertyChangedEventArgs _ChannelModeChangedArgs = CreateArgs<AudioManagerVM>(o => o.ChannelMode);

        /// <summary>
        /// Raised from AudioManager_AudioStateChange and AudioManager_AudioChannelNumberChanged,
        /// the two events that can change IsStereo's result.
        /// </summary>
        private static readonly System.ComponentModel.PropertyChangedEventArgs _IsStereoChangedArgs = CreateArgs<AudioManagerVM>(o => o.IsStereo);
        #endregion
    }
}

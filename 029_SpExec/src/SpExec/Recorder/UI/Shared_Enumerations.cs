/*
 * Defines the ids the recorder UI uses for button images, for audio and other recorder functions,
 * and for the direction of a setting change. The image and functionality enums add alias members
 * that reuse the values of base members, so a window name and its base name are the same value.
 */
namespace SpExec.Recorder.UI
{
    /// <summary>
    /// Base members run from 0 to 23 in blocks of three per button (normal, mouse-over, pressed),
    /// so Play is 3 and StopPressed is 11. Because aliases share these values, a switch cannot have
    /// case labels for both an alias and its base member, and ToString on a shared value may return
    /// either name.
    /// </summary>
    public enum RecorderAudioFunctionalityImages
    {
        Record,
        RecordMouseOver,
        RecordPressed,
        Play,
        PlayMouseOver,
        PlayPressed,
        Pause,
        PauseMouseOver,
        PausePressed,
        Stop,
        StopMouseOver,
        StopPressed,
        FastRewind,
        FastRewindMouseOver,
        FastRewindPressed,
        FastForward,
        FastForwardMouseOver,
        FastForwardPressed,
        Home,
        HomeMouseOver,
        HomePressed,
        End,
        EndMouseOver,
        EndPressed,
        // Names the recorder window uses: Enabled/Selected = the normal image, Over = MouseOver, Disabled = Pressed.
        RecordEnabled = Record, RecordSelected = Record, RecordOver = RecordMouseOver, RecordDisabled = RecordPressed,
        PlayEnabled = Play, PlaySelected = Play, PlayOver = PlayMouseOver, PlayDisabled = PlayPressed,
        PauseEnabled = Pause, PauseSelected = Pause, PauseOver = PauseMouseOver, PauseDisabled = PausePressed,
        StopEnabled = Stop, StopSelected = Stop, StopOver = StopMouseOver, StopDisabled = StopPressed,
        /// <summary>
        /// Rewind alone also has aliases ending in MouseOver and Pressed, beside the Over and
        /// Disabled forms used for the other buttons.
        /// </summary>
        RewindEnabled = FastRewind, RewindMouseOver = FastRewindMouseOver, RewindPressed = FastRewindPressed,
        FastRewindSelected = FastRewind, FastRewindOver = FastRewindMouseOver, FastRewindDisabled = FastRewindPressed,
        FastForwardEnabled = FastForward, FastForwardSelected = FastForward, FastForwardOver = FastForwardMouseOver, FastForwardDisabled = FastForwardPressed,
        HomeEnabled = Home, HomeSelected = Home, HomeOver = HomeMouseOver, HomeDisabled = HomePressed,
        EndEnabled = End, EndSelected = End, EndOver = EndMouseOver, EndDisabled = EndPressed,
    }

    /// <summary>
    /// These values 0 to 6 do not map to image blocks by multiplying by three: Stop is 2 here, but
    /// its image block starts at 9, because the images have a Pause block and this enum has no
    /// Pause.
    /// </summary>
    public enum RecorderAudioFunctionalities
    {
        Record,
        Play,
        Stop,
        FastRewind,
        FastForward,
        Home,
        End
    }    

    public enum RecorderFunctionalities
    {
        MarkBeginning,
        MarkEnd,
        Unmark,
        DeleteSelection,
        UndoDeleteSelection,
        RecordSpecialInstruction,
        PlaySpecialInstruction,
        DeleteSpecialInstruction,
        RecordSpokenInstruction,
        GoToNextSpokenInstruction,
        GoToPreviousSpokenInstruction,
        RecordIndexMarker,
        AudioSettings,
        DictationProperties,
        Finish,
        Suspend,
        Close,
        CompactMode,
        ExpandedMode,
        Help,
        // Names the recorder window uses for the same functions.
        MarkStart = MarkBeginning, DeleteSelectedAudio = DeleteSelection, UndoDeleteSelectedAudio = UndoDeleteSelection,
        SpecialInstructionRecord = RecordSpecialInstruction, SpecialInstructionPlay = PlaySpecialInstruction, SpecialInstructionDelete = DeleteSpecialInstruction,
        AddSpokenInstruction = RecordSpokenInstruction, NextSpokenInstruction = GoToNextSpokenInstruction, PreviousSpokenInstruction = GoToPreviousSpokenInstruction,
        /// <summary>
        /// Compact and SwitchToCompactMode both equal CompactMode (17), and Cancel equals Close
        /// (16).
        /// </summary>
        Settings = AudioSettings, Cancel = Close, Compact = CompactMode, Expand = ExpandedMode, SwitchToCompactMode = CompactMode, SwitchToExpandedMode = ExpandedMode
    }

    public enum SettingChangeType
    {
        Increase,
        Decrease,
    }
}

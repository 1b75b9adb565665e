/*
 * Decides, from a snapshot of recorder state passed in an args object, whether each recorder
 * command is currently available. Every method is a check that reads its argument and returns a
 * bool, with no stored state besides one tolerance constant, so calls can come in any order. Most
 * checks combine the AudioState with whether a file path is set and whether the file is read-only.
 * Methods that take an args object dereference it, so passing null throws. All are virtual, so a
 * subclass can replace a single rule.
 */
using SpExec.Functionality.Execution;
using SpExec.Functionality.Recorder.Args;
using SpExec.Recorder.Types.Audio;

namespace SpExec.Functionality.Recorder
{
    public class RecorderFunctionality : FunctionalityBase
    {
        /// <summary>
        /// Gap allowed between SoundPosition and SoundLength within which IsFinishEnabled treats
        /// the sound as at its end, in the same units as those two values.
        /// </summary>
        private const int SoundPositionAtTheEndTolerance = 500;

        /// <summary>
        /// A null or empty dictation name disables Open even in Close.
        /// </summary>
        public virtual bool IsOpenEnabled(OpenCanExecuteArgs args)
        {
            return args.State == AudioState.Close && !string.IsNullOrEmpty(args.DictationFileName);
        }

        /// <summary>
        /// Any state other than Close enables closing; no file path is checked.
        /// </summary>
        public virtual bool IsCloseEnabled(AudioStateCanExecuteArgs args)
        {
            return args.State != AudioState.Close;
        }

        /// <summary>
        /// Playback, fast rewind, fast forward, home and end share this rule: a path must be set
        /// and the recorder must not be closed, locked, recording or playing.
        /// </summary>
        public virtual bool IsPlaybackEnabled(RecordCanExecuteArgs args)
        {
            return (args.State != AudioState.Close && args.State != AudioState.Record && args.State != AudioState.Playback && args.State != AudioState.Locked
                    && !string.IsNullOrEmpty(args.FilePath));
        }

        /// <summary>
        /// Unlike playback, Stop stays enabled during Record and Playback so active work can be
        /// stopped; only Close, Locked or a missing path disable it.
        /// </summary>
        public virtual bool IsStopEnabled(RecordCanExecuteArgs args)
        {
            return (args.State != AudioState.Close && args.State != AudioState.Locked
                    && !string.IsNullOrEmpty(args.FilePath));
        }

        /// <summary>
        /// Same state rule as playback plus a writable file; a read-only file disables recording in
        /// every state.
        /// </summary>
        public virtual bool IsRecordEnabled(RecordCanExecuteArgs args)
        {
            return (!string.IsNullOrEmpty(args.FilePath) && !args.IsFileReadOnly && args.State != AudioState.Close && args.State != AudioState.Record
                    && args.State != AudioState.Playback && args.State != AudioState.Locked);
        }

        public virtual bool IsFastRewindEnabled(RecordCanExecuteArgs args)
        {
            return (args.State != AudioState.Close && args.State != AudioState.Record && args.State != AudioState.Playback && args.State != AudioState.Locked
                    && !string.IsNullOrEmpty(args.FilePath));
        }

        public virtual bool IsFastForwardEnabled(RecordCanExecuteArgs args)
        {
            return (args.State != AudioState.Close && args.State != AudioState.Record && args.State != AudioState.Playback && args.State != AudioState.Locked
                    && !string.IsNullOrEmpty(args.FilePath));
        }

        /// <summary>
        /// Save checks no file path, only an open recorder and a writable file.
        /// </summary>
        public virtual bool IsSaveEnabled(RecordCanExecuteArgs args)
        {
            return args.State != AudioState.Close && !args.IsFileReadOnly;
        }

        /// <summary>
        /// Example: State Stop with IsForceAppendMode true leaves isInValidState false, so the
        /// result is false even for a writable recorder file.
        /// </summary>
        public virtual bool IsRecordModeChangeEnabled(RecordModeChangeCanExecuteArgs args)
        {
            bool isInValidState = false;

            if (args.State == AudioState.Stop || args.State == AudioState.Files || args.State == AudioState.OpenedRecording)
                if (!args.IsForceAppendMode)
                    isInValidState = true;

            return args.IsRecorder && !args.IsFileReadOnly && isInValidState;
        }

        public virtual bool IsHomeEnabled(RecordCanExecuteArgs args)
        {
            return (args.State != AudioState.Close && args.State != AudioState.Record && args.State != AudioState.Playback && args.State != AudioState.Locked
                    && !string.IsNullOrEmpty(args.FilePath));
        }

        public virtual bool IsEndEnabled(RecordCanExecuteArgs args)
        {
            return (args.State != AudioState.Close && args.State != AudioState.Record && args.State != AudioState.Playback && args.State != AudioState.Locked
                    && !string.IsNullOrEmpty(args.FilePath));
        }

        /// <summary>
        /// Only SelectionStart is tested: any value above -1, including 0, enables unmarking, and
        /// SelectionEnd is ignored.
        /// </summary>
        public virtual bool IsUnmarkEnabled(SelectionCanExecuteArgs args)
        {
            return args.State != AudioState.Close && args.SelectionStart > -1;
        }

        /// <summary>
        /// Accepts more paused states than mode change, but still needs force-append off and a
        /// writable recorder file.
        /// </summary>
        public virtual bool IsMarkingEnabled(RecordModeChangeCanExecuteArgs args)
        {
            bool isInValidState = (args.State == AudioState.Stop || args.State == AudioState.Pause || args.State == AudioState.RecordPause
                                   || args.State == AudioState.AppendPaused || args.State == AudioState.OpenedRecording);

            return !args.IsFileReadOnly && args.IsRecorder && !args.IsForceAppendMode && isInValidState;
        }

        public virtual bool IsDeleteSelectionEnabled(SelectionCanExecuteArgs args)
        {
            bool isInValidState = (args.State == AudioState.Stop || args.State == AudioState.Pause || args.State == AudioState.RecordPause
                                   || args.State == AudioState.AppendPaused || args.State == AudioState.OpenedRecording);

            // A selection counts as set when neither end equals -1; the order of start and end is
            // not checked.
            bool areSelectionSet = (args.SelectionStart != -1 && args.SelectionEnd != -1);

            return !args.IsFileReadOnly && args.IsRecorder && areSelectionSet && isInValidState;
        }

        /// <summary>
        /// Needs only a file name and an open recorder, not an existing file.
        /// </summary>
        public virtual bool IsRecordSpecialInstructionEnabled(SpecialInstructionCanExecuteArgs args)
        {
            return args.IsSpecialInstructionFileNameSet && args.State != AudioState.Close;
        }

        /// <summary>
        /// Unlike most checks, playing or deleting a special instruction is allowed while Locked,
        /// recording or playing, provided the file exists.
        /// </summary>
        public virtual bool IsPlaySpecialInstructionEnabled(SpecialInstructionCanExecuteArgs args)
        {
            bool isAudioStateValid = (args.State == AudioState.Stop || args.State == AudioState.Locked || args.State == AudioState.Playback
                                      || args.State == AudioState.OpenedRecording || args.State == AudioState.Record);

            return args.SpecialInstructionFileExists && isAudioStateValid;
        }

        public virtual bool IsDeleteSpecialInstructionEnabled(SpecialInstructionCanExecuteArgs args)
        {
            bool isAudioStateValid = (args.State == AudioState.Stop || args.State == AudioState.Locked || args.State == AudioState.Playback
                                      || args.State == AudioState.OpenedRecording || args.State == AudioState.Record);

            return args.SpecialInstructionFileExists && isAudioStateValid;
        }

        /// <summary>
        /// Undo is available while open whenever the caller reports that a delete happened.
        /// </summary>
        public virtual bool IsUndoDeleteSelectionEnabled(SelectionCanExecuteArgs args)
        {
            return args.State != AudioState.Close && args.DeleteHappened;
        }

        /// <summary>
        /// Same rule as IsRecordEnabled plus the spoken-instruction flag;
        /// IsRecordIndexMarkerEnabled applies the identical rule.
        /// </summary>
        public virtual bool IsRecordSpokenInstructionEnabled(RecordSpokenCanExecuteArgs args)
        {
            return (!string.IsNullOrEmpty(args.FilePath) && !args.IsFileReadOnly && args.IsSpokenInstructionEnabled && args.State != AudioState.Close
                    && args.State != AudioState.Record && args.State != AudioState.Playback && args.State != AudioState.Locked);
        }

        /// <summary>
        /// Navigation in either direction needs at least one spoken instruction, a path and a
        /// non-busy state; read-only files are allowed.
        /// </summary>
        public virtual bool IsGoToNextSpokenInstructionEnabled(SpokenInstructionCanExecuteArgs args)
        {
            return (!string.IsNullOrEmpty(args.FilePath) && args.HasSpokenInstruction && args.State != AudioState.Close && args.State != AudioState.Record
                    && args.State != AudioState.Playback && args.State != AudioState.Locked);
        }

        public virtual bool IsGoToPreviousSpokenInstructionEnabled(SpokenInstructionCanExecuteArgs args)
        {
            return (!string.IsNullOrEmpty(args.FilePath) && args.HasSpokenInstruction && args.State != AudioState.Close && args.State != AudioState.Record
                    && args.State != AudioState.Playback && args.State != AudioState.Locked);
        }

        public virtual bool IsRecordIndexMarkerEnabled(RecordSpokenCanExecuteArgs args)
        {
            return (!string.IsNullOrEmpty(args.FilePath) && !args.IsFileReadOnly && args.IsSpokenInstructionEnabled && args.State != AudioState.Close
                    && args.State != AudioState.Record && args.State != AudioState.Playback && args.State != AudioState.Locked);
        }

        /// <summary>
        /// Otherwise the position must lie within the tolerance of the end: with length 10000,
        /// position 9500 gives 10000 &gt;= 10000, true, while 9499 gives 9999, false.
        /// </summary>
        public virtual bool IsFinishEnabled(FinishCanExecuteArgs args)
        {
            if (!args.ShouldCheckSoundPosition)
                return true;

            return args.SoundPosition + SoundPositionAtTheEndTolerance >= args.SoundLength;
        }

        /// <summary>
        /// Suspend is blocked for sequenced recording and allowed otherwise.
        /// </summary>
        public virtual bool IsSuspendEnabled(bool isSequencedRecording)
        {
            return !isSequencedRecording;
        }

        /// <summary>
        /// Returns cancel-button visibility unchanged.
        /// </summary>
        public virtual bool IsExitEnabled(bool isCancelVisible)
        {
            return isCancelVisible;
        }

        /// <summary>
        /// Overload resolution picks this version for a bool argument and the earlier one for an
        /// args object.
        /// </summary>
        public virtual bool IsCloseEnabled(bool isCancelVisible)
        {
            //closing form is not enabled when is cancel button not enabled!!!
            return isCancelVisible;
        }

        /// <summary>
        /// Dictation properties and custom commands need only an open recorder.
        /// </summary>
        public virtual bool IsDictationPropertiesEnabled(AudioStateCanExecuteArgs args)
        {
            return args.State != AudioState.Close;
        }

        public virtual bool IsCustomEnabled(AudioStateCanExecuteArgs args)
        {
            return args.State != AudioState.Close;
        }
    }
}

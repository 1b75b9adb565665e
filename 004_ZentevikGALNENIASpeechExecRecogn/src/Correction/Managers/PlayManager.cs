/*
 * Drives playback, fast-forward and fast-rewind of the correction audio over the recognized words
 * that the TextManager singleton supplies, and keeps the text highlight or cursor in step with the
 * reported sound position. Each start method first asks TextManager to rebuild its word lists from
 * the cursor. CreateSoundPlayList then turns those words into merged position segments, filling
 * uncovered audio with MISSING_WORD chunks, and the segments go to the AudioManager either as one
 * play list or, for winding, one WindFromTo segment at a time, with each Stop notification sending
 * the next. Position notifications are matched against the current word list to pick the word to
 * highlight. Requested actions wait in NextAction and run on a WinForms timer tick, which first
 * stops whatever is running. Initialize must run before Open and the start methods, which
 * otherwise throw through CheckInitialize, and _isProcessing keeps Start and Stop from re-entering
 * each other.
 */
namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Managers
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using Zentevik.GALNENIA.SpeechExec.AudioManager;
    using Zentevik.GALNENIA.SpeechExec.Core;
    using Zentevik.GALNENIA.SpeechExec.Recognition;
    using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
    using static Zentevik.GALNENIA.SpeechExec.Trace;
    using Zentevik.GALNENIA.SpeechMagic.SmXAudioLib;

    using SpExec.Recorder.Types.Audio;

    using GALNENIA.SpeechExec.Common.EventHandling;

    #endregion

    public class PlayManager
    {
        /// <summary>
        /// Set by Initialize and cleared by DeInitialize; CheckInitialize throws while it is null,
        /// so every playback call depends on Initialize having run first.
        /// </summary>
        private AudioManager _audioManager;
        /// <summary>
        /// Last known transport state, copied from AudioManager_AudioStateChange and forced to Stop
        /// by Stop(true); it selects the forward or rewind word list when positions arrive, and it
        /// stays on the winding state while a winding chain moves between segments.
        /// </summary>
        private AudioState _audioState;
        /// <summary>
        /// Re-entrancy flag, not a thread lock: Stop and the start methods return at once while it
        /// is set, and position notifications are ignored while it is set, so no highlighting runs
        /// during a transport change.
        /// </summary>
        private bool _isProcessing;
        /// <summary>
        /// Two-row arrays: row 0 holds segment starts and row 1 segment ends, one column per word
        /// or merged run; the rewind arrays hold each word's end in row 0 and its start in row 1,
        /// so winding runs backwards.
        /// </summary>
        private int[,] _soundPositions;
        private int[,] _rewindSoundPositions;
        /// <summary>
        /// Positions of every recognized word, clamped to the sound length; GetMissingSoundChunks
        /// scans it to find audio that no word covers.
        /// </summary>
        private int[,] _allSoundPositions;
        /// <summary>
        /// Marked for marshalling as a SAFEARRAY of 32-bit integers; after a successful
        /// CreateSoundPlayList it refers to the same array as _soundPositions, and Stop sets it to
        /// null, which also ends a winding chain.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        private int[,] _soundPlayList;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        private int[,] _rewindSoundPlayList;
        /// <summary>
        /// Used as the action timer interval in milliseconds and passed as both AudioManager
        /// notification intervals in Open.
        /// </summary>
        private const int NOTIFICATION_SOUNDPOSITION_INTERVAL = 50;
        List<PhraseElement> _allRecognizedWordList = new List<PhraseElement>();
        /// <summary>
        /// Gap segments found by GetMissingSoundChunks, each with MISSING_WORD as its text;
        /// MergeSoundChunk splices them into the word lists and removes the ones it uses for the
        /// rewind list.
        /// </summary>
        List<PhraseElement> _missingChunks = new List<PhraseElement>();
        private const string MISSING_WORD = "MISSING_WORD";
        /// <summary>
        /// Index of the next column that Winding sends to WindFromTo; CreateSoundPlayList resets it
        /// to zero.
        /// </summary>
        private int _actualWindingSound;
        private Timer _timer;
        /// <summary>
        /// Guards _nextAction so a request made while a timer tick runs is neither lost nor
        /// overwritten by the tick's clear.
        /// </summary>
        private readonly object NextActionLock = new object();
        private AudioState? _nextAction;
        /// <summary>
        /// Last handled position: a repeated value is skipped, and it is compared with the new
        /// position to decide whether an already highlighted word should be passed over. Start
        /// methods reset it to null so the first notification of a run is always processed.
        /// </summary>
        private int? _previousSoundPosition;
        /// <summary>
        /// Used only when highlighting is off: during playback the word reached last is kept here
        /// instead of moving the cursor, and Stop places the cursor on it.
        /// </summary>
        private PhraseElement _lastHighlightElement;

        public virtual event VoidDelegate AudioStateChange;
        public event TemplatedVoidDelegate<AudioState> PlaybackPrepareRequest;
        public event Action<int> VolumeLevelChanged;
        /// <summary>
        /// Asked by AutoBackspaceIfNeeded how many words to step back before playback; with several
        /// subscribers only the last one's return value is used, as for any multicast delegate.
        /// </summary>
        public event Func<int> RequestAutoBackspaceWordsCount;

        protected PlayManager()
        {
            LogEnter(nameof(PlayManager), nameof(PlayManager));
        }

        /// <summary>
        /// Subscribes to state and volume changes only; the position handler is attached per run by
        /// SubscribeSoundPositionChangeEvent and detached again by Stop.
        /// </summary>
        public virtual void Initialize(AudioManager audioManager)
        {
            LogEnter(nameof(PlayManager), nameof(Initialize));
            _audioManager = audioManager;
            _audioManager.AudioStateChanged += AudioManager_AudioStateChange;
            _audioManager.VolumeChanged += AudioManager_VolumeChanged;
        }

        /// <summary>
        /// Starts the timer that carries out queued NextAction requests; as a WinForms timer, its
        /// ticks, and so the actions, run on the thread whose message loop created it.
        /// </summary>
        public virtual void InitializeActionTimer()
        {
            LogEnter(nameof(PlayManager), nameof(InitializeActionTimer));

            _timer = new Timer();
            _timer.Tick += NextActionTick;
            _timer.Interval = NOTIFICATION_SOUNDPOSITION_INTERVAL;
            _timer.Start();
        }

        /// <summary>
        /// Attached by SubscribeSoundPositionChangeEvent; positions reported while a start method
        /// or Stop is running are dropped.
        /// </summary>
        private void AudioManager_AudioSoundPositionChanged(int NewPosition)
        {
            LogEnter(nameof(PlayManager), nameof(AudioManager_AudioSoundPositionChanged), "{0}", NewPosition);

            if (!_isProcessing)
            {
                OnSmAudioSoundPositionChanged(NewPosition);
            }
        }

        /// <summary>
        /// Runs one tick at once, the same step the timer performs, so a queued action is carried
        /// out without waiting for the interval.
        /// </summary>
        public virtual void TickNextActionTimer()
        {
            NextActionTick(null, null);
        }
        /// <summary>
        /// The timer is stopped while an action runs so the next tick cannot re-enter it, and the
        /// finally block restarts it even when the action throws.
        /// </summary>
        private void NextActionTick(Object sender, EventArgs e)
        {
            try
            {
                _timer.Stop();

                AudioState? action = NextAction;

                if (action != null)
                {
                    // Stop(false) halts the running audio and clears the playlists, but does not
                    // itself set _audioState to Stop or raise AudioStateChange before the new
                    // action starts.
                    Stop(false);

                    // The queued action is cleared only if it still equals the one read above, so
                    // an action queued meanwhile survives for the next tick. Example: Playback is
                    // read, Stop is queued during Stop(false); Playback runs now and Stop runs on
                    // the following tick.
                    lock (NextActionLock)
                    {
                        AudioState? oldVal = action;
                        AudioState? curVal = NextAction;
                        if (oldVal == curVal)
                            NextAction = null;
                    }
                    // The action read before the lock is the one carried out, and each start
                    // passes true so the document is reopened before the cursor and word lists are
                    // rebuilt. Any other AudioState value ends after the stop above.
                    switch ((AudioState)action)
                    {
                        case AudioState.FastForwardControl:
                            StartFastForward(true);
                            break;

                        case AudioState.FastRewindControl:
                            StartFastRewind(true);
                            break;

                        case AudioState.Playback:
                            StartPlay(true);
                            break;

                        case AudioState.Stop:
                            Stop(true);
                            break;
                    }
                }
            }
            finally
            {
                _timer.Start();
            }
        }

        /// <summary>
        /// Chunks created by GetMissingSoundChunks carry this text, so it tells filler audio apart
        /// from recognized words when highlighting.
        /// </summary>
        private bool IsMissingWord(PhraseElement element)
        {
            LogEnter(nameof(PlayManager), nameof(IsMissingWord));

            return element.PhraseElementText == MISSING_WORD;
        }

        /// <summary>
        /// Maps a sound position to an element of the current word list and highlights it, or moves
        /// the cursor to it when highlighting is off. forAutoBackspace forces the rewind list and
        /// direction even during playback.
        /// </summary>
        private void OnSmAudioSoundPositionChanged(int NewPosition, bool forAutoBackspace = false)
        {
            try
            {
                // The absolute cursor offset comes from the last explicitly set row and column
                // when there is one, otherwise from the live cursor; it limits the search to words
                // on the side of the cursor the audio moves toward.
                int currentCursorPos_Abs = TextManager.I.LastSetCursorPosition == null
                    ? TextManager.I.CursorPos
                    : TextManager.I.ConvertRowColToAbs(TextManager.I.LastSetCursorPosition.Line, TextManager.I.LastSetCursorPosition.Col);

                bool isRewind = forAutoBackspace || _audioState == AudioState.FastRewindControl;

                List<PhraseElement> currentWordList = isRewind ? TextManager.I.RewindRecognizedWordList : TextManager.I.RecognizedWordList;

                // A repeated position would pick the same element, so it is skipped before the
                // list is scanned.
                if (_previousSoundPosition != null && NewPosition == _previousSoundPosition)
                {
                    return;
                }

                // Find word
                PhraseElement elementToHighlight = null;
                PhraseElement nextPhraseElementToHighlight = null;

                // The first element in list order that passes both tests is taken and the loop
                // stops.
                for (int i = 0; i < currentWordList.Count; i++)
                {
                    var phraseElement = currentWordList[i];
                    var phraseElement_posAbs = TextManager.I.ConvertRowColToAbs(phraseElement.CursorPosition.Line, phraseElement.CursorPosition.Col);

                    // && binds tighter than ||, so the third clause reads (highlighting off and
                    // playing), which makes every element a candidate whatever the cursor.
                    // Otherwise forward movement accepts elements at or after the cursor and
                    // rewind accepts those at or before it.
                    if ((isRewind && currentCursorPos_Abs >= phraseElement_posAbs)
                        || (!isRewind && currentCursorPos_Abs <= phraseElement_posAbs)
                        || !CorrectionEnableHighlight && _audioState == AudioState.Playback)
                    {
                        // An element matches with 120 units of slack on each side. Example: one
                        // spanning 1000 to 1400 matches positions from 880 to 1520, so
                        // neighbouring elements can both match and the one earlier in the list
                        // wins.
                        if (NewPosition >= phraseElement.StartPosition - 120 && NewPosition <= phraseElement.EndPosition + 120)
                        {
                            elementToHighlight = phraseElement;
                            nextPhraseElementToHighlight = GetNextToHightlightableElement(isRewind, currentWordList, i, 1);

                            // When the matched element was already highlighted, the next one
                            // shares its BookmarkId, and the previous position passes the
                            // direction test (forward: above NewPosition - 120; rewind: below it),
                            // the next element is taken instead and the look-ahead moves one step
                            // further.
                            if (phraseElement.WasHighlighted
                                && nextPhraseElementToHighlight != null
                                && phraseElement.BookmarkId == nextPhraseElementToHighlight.BookmarkId
                                && ((!isRewind
                                    && _previousSoundPosition.HasValue
                                    && _previousSoundPosition.Value > NewPosition - 120)
                                || (isRewind && _previousSoundPosition.HasValue && _previousSoundPosition.Value < NewPosition - 120)))
                            {
                                elementToHighlight = nextPhraseElementToHighlight;
                                nextPhraseElementToHighlight = GetNextToHightlightableElement(isRewind, currentWordList, i, 2);

                            }
                            break;
                        }
                    }
                }
                // Each element is acted on once: WasHighlighted is set here and this method never
                // clears it, so later positions inside the same element cause no further UI calls.
                if (elementToHighlight != null && !elementToHighlight.WasHighlighted)
                {
                    elementToHighlight.WasHighlighted = true;

                    // With highlighting on, the longer Highlight call is used when a following
                    // element exists and also gets the direction and whether the element is a
                    // MISSING_WORD chunk; the last element in the direction of travel gets the
                    // one-argument call.
                    if (CorrectionEnableHighlight)
                    {
                        if (nextPhraseElementToHighlight != null)
                        {
                            TextManager.I.Highlight(elementToHighlight, nextPhraseElementToHighlight, isRewind, nextPhraseElementToHighlight == null, IsMissingWord(elementToHighlight));
                        }
                        else
                        {
                            TextManager.I.Highlight(elementToHighlight);
                        }
                    }
                    else if (_audioState != AudioState.Playback)
                    {
                        TextManager.I.DeselectTextEx(isRewind);
                        TextManager.I.SetCursorPosition(elementToHighlight);
                    }
                    else
                    {
                        _lastHighlightElement = elementToHighlight;
                    }
                }

                // Updated only after a pass that does not throw; after a logged exception the next
                // notification is compared with the older value.
                _previousSoundPosition = NewPosition;
            }
            catch(Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Returns the element offset places away in the direction of travel, or null past either
        /// end. Examples: forward with 5 elements, i = 3 and offset 2 give null since 5 &gt; 5 is
        /// false; rewind with i = 1 gives element 0 for offset 1 and null for offset 2.
        /// </summary>
        private PhraseElement GetNextToHightlightableElement(bool rewind, List<PhraseElement> currentWordList, int i, int offset)
        {
            LogEnter(nameof(PlayManager), nameof(GetNextToHightlightableElement), "{0}, {1}, {2}", rewind, i, offset);

            PhraseElement nextToHighlight;
            if (rewind)
            {
                nextToHighlight = (i > (offset - 1)) ? currentWordList[i - offset] : null;
            }
            else
            {
                nextToHighlight = (currentWordList.Count > i + offset) ? currentWordList[i + offset] : null;
            }

            return nextToHighlight;
        }

        /// <summary>
        /// A Stop reported while winding may only mean one WindFromTo segment finished, so Winding
        /// is asked to send the next; if it does, the method returns and _audioState keeps the
        /// winding state. When no segment is left, or for a Stop in any other state, Stop(true)
        /// ends the run.
        /// </summary>
        private void AudioManager_AudioStateChange(AudioState state)
        {
            LogEnter(nameof(PlayManager), nameof(AudioManager_AudioStateChange), "{0}", state);

            if (state == AudioState.Stop)
            {
                if (_audioState == AudioState.FastRewindControl)
                {
                    if (Winding(true))
                    {
                        //mark stop transfering
                        return;
                    }
                }
                else if (_audioState == AudioState.FastForwardControl && Winding(false))
                {
                    //mark stop transfering
                    return;
                }

                // Stop(true) sets _audioState to Stop and raises AudioStateChange itself when the
                // old state was not Stop, so the comparison below then finds nothing new to
                // announce.
                Stop(true);
            }

            // Any other reported state is copied and announced only when it differs from the
            // stored one, so a repeated report raises AudioStateChange once.
            if (state != _audioState)
            {
                _audioState = state;
                OnAudioStateChange();
            }
        }

        /// <summary>
        /// Passes the AudioManager volume level on unchanged to VolumeLevelChanged subscribers.
        /// </summary>
        private void AudioManager_VolumeChanged(int volumeLevel)
        {
            LogEnter(nameof(PlayManager), nameof(AudioManager_VolumeChanged), "{0}", volumeLevel);
            if (VolumeLevelChanged != null)
            {
                VolumeLevelChanged(volumeLevel);
            }

        }

        /// <summary>
        /// The event carries no arguments, so the new state has to be read from the AudioState
        /// property.
        /// </summary>
        private void OnAudioStateChange()
        {
            LogEnter(nameof(PlayManager), nameof(OnAudioStateChange));

            if (AudioStateChange != null)
            {
                AudioStateChange();
            }
        }

        private void OnPlaybackPrepareRequest(AudioState audioState)
        {
            LogEnter(nameof(PlayManager), nameof(OnPlaybackPrepareRequest), "{0}", audioState);

            if (PlaybackPrepareRequest != null)
            {
                PlaybackPrepareRequest(audioState);
            }
        }

        /// <summary>
        /// Steps playback back by a subscriber-requested word count. The start is the StartPosition
        /// of entry count - 1 of the rewind list, or 0 when the list is shorter; example: a count
        /// of 3 uses entry 2. Passing true makes the position handler search the rewind list, and
        /// the word lists are then rebuilt from the cursor as that update left it. No subscriber or
        /// a count of zero or less does nothing.
        /// </summary>
        private void AutoBackspaceIfNeeded()
        {
            int backspaceWordCount = 0;
            if (RequestAutoBackspaceWordsCount != null)
            {
                backspaceWordCount = RequestAutoBackspaceWordsCount();
            }

            if (backspaceWordCount > 0)
            {
                int soundStart = 0;

                if (TextManager.I.RewindRecognizedWordList.Count >= backspaceWordCount)
                {
                    soundStart = TextManager.I.RewindRecognizedWordList[backspaceWordCount - 1].StartPosition;
                }

                OnSmAudioSoundPositionChanged(soundStart, true);

                TextManager.I.CreatePlaylistFromCurrentPosition();
            }
        }

        /// <summary>
        /// Stops the action timer first so no queued action runs against a released AudioManager,
        /// then detaches all three handlers, each in its own try so one failure does not leave the
        /// others attached.
        /// </summary>
        public virtual void DeInitialize()
        {
            LogEnter(nameof(PlayManager), nameof(DeInitialize));

            DeinitializeActionTimer();

            if (_audioManager != null)
            {
                try
                {
                    _audioManager.AudioStateChanged -= AudioManager_AudioStateChange;
                }
                catch
                {
                }

                try
                {
                    _audioManager.SoundPositionChanged -= AudioManager_AudioSoundPositionChanged;
                }
                catch
                {
                }

                try
                {
                    _audioManager.VolumeChanged -= AudioManager_VolumeChanged;
                }
                catch
                {
                }
            }

            _audioManager = null;
        }

        /// <summary>
        /// Does nothing when the timer was never created or was already released; otherwise it
        /// stops the timer, detaches the tick handler and drops the reference.
        /// </summary>
        public virtual void DeinitializeActionTimer()
        {
            LogEnter(nameof(PlayManager), nameof(DeinitializeActionTimer));

            if (_timer != null)
            {
                _timer.Stop();
                try
                {
                    _timer.Tick -= NextActionTick;
                }
                catch
                {
                }
                _timer = null;
            }
        }

        /// <summary>
        /// Deinitializes the AudioManager's SmAudio object only; handlers and the _audioManager
        /// reference are left to DeInitialize.
        /// </summary>
        public virtual void DeInitializeSmAudio()
        {
            LogEnter(nameof(PlayManager), nameof(DeInitializeSmAudio));

            if (_audioManager != null)
            {
                _audioManager.SmAudio.Deinitialize();
            }
        }

        /// <summary>
        /// Throws NotInitializedException while Initialize has not run or after DeInitialize has
        /// cleared the AudioManager.
        /// </summary>
        public virtual void CheckInitialize()
        {
            LogEnter(nameof(PlayManager), nameof(CheckInitialize));

            if (_audioManager == null)
            {
                throw new NotInitializedException("The AudioManager object is null!",
                    "The AudioManager object is null! This message shall not be displayed on the UI!");
            }
        }

        /// <summary>
        /// Drops any queued action before opening, so an action requested for the previous file
        /// cannot run on the new one; the notification intervals and audio feedback are set after
        /// OpenForCorrection.
        /// </summary>
        public virtual void Open(string audioFilePath)
        {
            LogEnter(nameof(PlayManager), nameof(Open), "{0}", audioFilePath);

            CheckInitialize();

            NextAction = null;
            _audioManager.OpenForCorrection(audioFilePath);
            _audioManager.NotificationIntervalPosLength = NOTIFICATION_SOUNDPOSITION_INTERVAL;
            _audioManager.NotificationIntervalAudio = NOTIFICATION_SOUNDPOSITION_INTERVAL;
            _audioManager.AudioFeedback = true;
        }

        /// <summary>
        /// The queued action is cleared after closing, so the timer finds nothing to run on the
        /// closed file.
        /// </summary>
        public virtual void Close()
        {
            LogEnter(nameof(PlayManager), nameof(Close));

            CheckInitialize();
            _audioManager.CloseForCorrection();
            NextAction = null;
        }

        /// <summary>
        /// stopDoneByUser decides whether the stop is final: true sets _audioState to Stop and
        /// raises AudioStateChange, false, as used by NextActionTick before starting another
        /// action, only halts the audio and clears the playlists.
        /// </summary>
        internal virtual void Stop(bool stopDoneByUser)
        {
            LogEnter(nameof(PlayManager), nameof(Stop), "{0}", stopDoneByUser);

            CheckInitialize();

            if (_isProcessing)
            {
                return;
            }

            try
            {
                _isProcessing = true;
                var oldState = _audioState;

                // The position handler is detached first so a late notification cannot
                // re-highlight text after the selection is cleared below.
                if (_audioState != AudioState.Stop)
                {
                    try
                    {
                        _audioManager.SoundPositionChanged -= AudioManager_AudioSoundPositionChanged;
                    }
                    catch
                    {
                    }

                    if (stopDoneByUser)
                    {
                        _audioState = AudioState.Stop;
                    }
                }

                // AudioManager.Stop is called only when the manager is not already stopped, as
                // when this runs in response to its own Stop notification.
                if (_audioManager.State != AudioState.Stop)
                {
                    _audioManager.Stop();
                }

                // With both playlists null, any later Winding call returns false, which ends a
                // winding chain.
                _soundPlayList = null;
                _rewindSoundPlayList = null;

                // The old state tells the deselect whether the selection was made while rewinding.
                if (oldState != AudioState.Stop)
                {
                    TextManager.I.DeselectTextEx(oldState == AudioState.FastRewindControl);

                    if (stopDoneByUser)
                        OnAudioStateChange();
                }

                // With highlighting off, stopping playback moves the cursor to the last element
                // reached, by its bookmark when it has one, and then forgets that element.
                if (!CorrectionEnableHighlight)
                {
                    if (oldState == AudioState.Playback && _lastHighlightElement != null)
                    {
                        if (!string.IsNullOrEmpty(_lastHighlightElement.BookmarkId))
                        {
                            TextManager.I.SetCursorPositionToBookmark(_lastHighlightElement.BookmarkId);
                        }
                        else
                        {
                            TextManager.I.SetCursorPosition(_lastHighlightElement);
                        }
                        _lastHighlightElement = null;
                    }
                }
            }
            finally
            {
                _isProcessing = false;
            }
        }

        /// <summary>
        /// Order matters: the cursor goes to the selection start, TextManager rebuilds its word
        /// lists from it, auto-backspace may step back and rebuild again, and only then is the
        /// sound playlist built from those lists. The position handler is attached before PlayList
        /// so the first positions are handled.
        /// </summary>
        internal virtual void StartPlay(bool reopenDocument)
        {
            LogEnter(nameof(PlayManager), nameof(StartPlay), "{0}", reopenDocument);

            CheckInitialize();

            if (_isProcessing)
            {
                return;
            }

            try
            {
                _isProcessing = true;

                if (reopenDocument)
                {
                    TextManager.I.ReopenDocument();
                }

                TextManager.I.SetCursorToSelectionStart();
                TextManager.I.CreatePlaylistFromCurrentPosition();

                AutoBackspaceIfNeeded();

                CreateSoundPlayList(false, false);

                SubscribeSoundPositionChangeEvent();

                // After CreateSoundPlayList(false, false) returns, the playlist is set; an empty
                // word list gives a single 0 to 0 segment, which is still passed to PlayList.
                if (_soundPlayList != null)
                {
                    _previousSoundPosition = null;
                    _audioManager.PlayList(_soundPlayList);
                }
            }
            finally
            {
                _isProcessing = false;
            }
        }

        /// <summary>
        /// Removing before adding keeps exactly one subscription of the position handler, however
        /// often the start methods run.
        /// </summary>
        public void SubscribeSoundPositionChangeEvent()
        {
            LogEnter(nameof(PlayManager), nameof(SubscribeSoundPositionChangeEvent));

            try
            {
                _audioManager.SoundPositionChanged -= AudioManager_AudioSoundPositionChanged;
            }
            catch
            {
            }

            _audioManager.SoundPositionChanged += AudioManager_AudioSoundPositionChanged;

        }

        /// <summary>
        /// Unlike play, the cursor goes to the selection end before the rewind word list is rebuilt
        /// from it, and auto-backspace is not applied.
        /// </summary>
        internal virtual void StartFastRewind(bool reopenDocument)
        {
            LogEnter(nameof(PlayManager), nameof(StartFastRewind), "{0}", reopenDocument);

            CheckInitialize();

            if (_isProcessing)
            {
                return;
            }

            try
            {
                _isProcessing = true;

                if (reopenDocument)
                {
                    TextManager.I.ReopenDocument();
                }

                TextManager.I.SetCursorToSelectionEnd();
                TextManager.I.CreatePlaylistFromCurrentPosition();

                CreateSoundPlayList(false, true);

                SubscribeSoundPositionChangeEvent();

                if (_rewindSoundPlayList != null)
                {
                    // We need at least two positions in the rewind list to rewind the audio, otherwise we should only stop
                    if (_rewindSoundPositions.GetLength(1) == 1 && _rewindSoundPositions[0, 0] == _rewindSoundPositions[1, 0])
                    {
                        _isProcessing = false;
                        Stop(true);
                        // Raises AudioStateChange even when the state was already Stop, in which
                        // case Stop(true) raised nothing.
                        OnAudioStateChange();
                        return;
                    }

                    _previousSoundPosition = null;
                    // Winding(true) sends the first segment; each Stop the AudioManager reports
                    // then sends the next one through AudioManager_AudioStateChange.
                    Winding(true);
                }
            }
            finally
            {
                _isProcessing = false;
            }
        }

        /// <summary>
        /// Same sequence as StartFastRewind over the forward playlist, with the cursor at the
        /// selection start; the zero-length test reads _soundPlayList, which is the same array as
        /// _soundPositions after a build.
        /// </summary>
        internal virtual void StartFastForward(bool reopenDocument)
        {
            LogEnter(nameof(PlayManager), nameof(StartFastForward), "{0}", reopenDocument);

            CheckInitialize();

            if (_isProcessing)
            {
                return;
            }

            try
            {
                _isProcessing = true;

                if (reopenDocument)
                {
                    TextManager.I.ReopenDocument();
                }

                TextManager.I.SetCursorToSelectionStart();
                TextManager.I.CreatePlaylistFromCurrentPosition();

                CreateSoundPlayList(false, false);

                SubscribeSoundPositionChangeEvent();

                if (_soundPlayList != null)
                {
                    // We need at least two positions in the playlist to fastforward the audio, otherwise we should only stop
                    if (_soundPlayList.GetLength(1) == 1 && _soundPlayList[0, 0] == _soundPlayList[1, 0])
                    {
                        _isProcessing = false;
                        Stop(true);
                        OnAudioStateChange();
                        return;
                    }

                    _previousSoundPosition = null;
                    Winding(false);
                }

            }
            finally
            {
                _isProcessing = false;
            }
        }
        /// <summary>
        /// Sends the segment at _actualWindingSound to WindFromTo and advances the index; returns
        /// false without winding when the playlist for the direction is null or all segments were
        /// sent. Example: with three segments the start method sends segment 0, the next two Stop
        /// notifications send 1 and 2, and the third gets false, so the run is stopped.
        /// </summary>
        private bool Winding(bool rewind)
        {
            LogEnter(nameof(PlayManager), nameof(Winding), "{0}", rewind);

            // If we do not have rewinding playlist and rewinding -> we rewinded all the part
            // or
            // If we do not have playlist and do not rewinding -> we fastfowided all the part
            if ((_rewindSoundPlayList == null & rewind == true) || (_soundPlayList == null && rewind == false))
            {
                return false;
            }
            if (rewind)
            {
                // If the actual winding sound is the last from the playlist
                if (_actualWindingSound >= _rewindSoundPlayList.GetLength(1))
                {
                    return false;
                }
                else
                {
                    
                    // Rewind columns hold the later position in row 0, so WindFromTo runs from a
                    // word's end back to an earlier start.
                    _audioManager.WindFromTo(_rewindSoundPlayList[0, _actualWindingSound], _rewindSoundPlayList[1, _actualWindingSound]);
                }

            }
            else
            {
                if (_actualWindingSound >= _soundPlayList.GetLength(1))
                {
                    return false;
                }
                else
                {
                    _audioManager.WindFromTo(_soundPlayList[0, _actualWindingSound], _soundPlayList[1, _actualWindingSound]);

                }
            }
            _actualWindingSound++;
            return true;
        }
        /// <summary>
        /// Turns TextManager's word lists into merged position segments. With recreate false it
        /// also fills gaps: it finds uncovered audio, splices those chunks into TextManager's lists
        /// and calls itself with recreate true to rebuild every array from the spliced lists.
        /// Example: sound length 1000, with both lists holding words 0-200 and 300-500, gives
        /// chunks 200-300 and 500-1000, and the second pass yields one segment 0 to 1000.
        /// </summary>
        public virtual void CreateSoundPlayList(bool recreate, bool isRewinding)
        {
            LogEnter(nameof(PlayManager), nameof(CreateSoundPlayList), "{0}, {1}", recreate, isRewinding);

            // Everything is reset first, including the winding index, so a new build never
            // continues an earlier chain; the nested pass repeats this reset.
            _rewindSoundPlayList = null;
            _soundPlayList = null;
            _soundPositions = null;
            _rewindSoundPositions = null;
            _allSoundPositions = null;
            _actualWindingSound = 0;
            int _retLength = 0;

            // Each array gets at least one column so the reads of column 0 below still work on
            // empty lists.
            _soundPositions = new int[2, TextManager.I.RecognizedWordList.Count > 0 ? TextManager.I.RecognizedWordList.Count : 1];
            _rewindSoundPositions = new int[2, TextManager.I.RewindRecognizedWordList.Count > 0 ? TextManager.I.RewindRecognizedWordList.Count : 1];
            _allSoundPositions = new int[2, TextManager.I.AllRecognizedWordList.Count > 0 ? TextManager.I.AllRecognizedWordList.Count : 1];

            // SoundLength
            int sLength = _audioManager.SoundLength;

            #region AllSound
            // Positions past the sound length are clamped to it, here and in both lists below, so
            // no segment points beyond the audio.
            for (int i = 0; i < TextManager.I.AllRecognizedWordList.Count; i++)
            {
                _allSoundPositions[0, i] = (TextManager.I.AllRecognizedWordList[i].StartPosition > sLength) ? sLength : TextManager.I.AllRecognizedWordList[i].StartPosition;
                _allSoundPositions[1, i] = (TextManager.I.AllRecognizedWordList[i].EndPosition > sLength) ? sLength : TextManager.I.AllRecognizedWordList[i].EndPosition;

            }
            #endregion

            if (isRewinding == false)
            {
                #region PlayList
                for (int i = 0; i < TextManager.I.RecognizedWordList.Count; i++)
                {

                    _soundPositions[0, i] = (TextManager.I.RecognizedWordList[i].StartPosition > sLength) ? sLength : TextManager.I.RecognizedWordList[i].StartPosition;
                    _soundPositions[1, i] = (TextManager.I.RecognizedWordList[i].EndPosition > sLength) ? sLength : TextManager.I.RecognizedWordList[i].EndPosition;
                    _retLength += _soundPositions[1, i] - _soundPositions[0, i];
                }
                #region AllSound
                // Merges words into runs: a word starting exactly where the current run ends
                // extends it, and any gap closes it. Example: 0-100, 100-250 and 300-400 give
                // 0-250 and 300-400.
                int[,] _soundPlaylist = new int[2, _soundPositions.GetLength(1)];
                int arrayLength = 0, _sendFrom = _soundPositions[0, 0], _sendTo = _soundPositions[1, 0];


                for (int i = 0; i < TextManager.I.RecognizedWordList.Count; i++)
                {
                    // The last word closes the open run with its own end.
                    if (i == TextManager.I.RecognizedWordList.Count - 1)
                    {
                        _soundPlaylist[0, arrayLength] = _sendFrom;
                        _soundPlaylist[1, arrayLength] = _soundPositions[1, i];
                        break;
                    }
                    if (_sendTo == _soundPositions[0, i + 1])
                    {
                        _sendTo = _soundPositions[1, i + 1];

                    }
                    else
                    {

                        _soundPlaylist[0, arrayLength] = _sendFrom;
                        _soundPlaylist[1, arrayLength] = _sendTo;
                        _sendFrom = _soundPositions[0, i + 1];
                        _sendTo = _soundPositions[1, i + 1];
                        arrayLength++;
                    }

                }
                // Unused columns stay 0 to 0, so counting columns with any non-zero value gives
                // the number of runs, and the array is shrunk to that many columns, at least one.
                int _writableLength = 0;
                for (int i = 0; i < _soundPlaylist.GetLength(1); i++)
                {
                    if ((_soundPlaylist[0, i] != 0) || _soundPlaylist[1, i] != 0)
                    {
                        _writableLength++;
                    }
                }

                _writableLength = (_writableLength > 0) ? _writableLength : 1;
                _soundPositions = new int[2, _writableLength];
                for (int i = 0; i < _writableLength; i++)
                {
                    _soundPositions[0, i] = _soundPlaylist[0, i];
                    _soundPositions[1, i] = _soundPlaylist[1, i];
                }
                #endregion
                #endregion
                #region PlayListGenerate
                // Only the first pass fills gaps; the nested pass falls through to the end with
                // _soundPlayList still null, and this call then assigns the rebuilt
                // _soundPositions.
                if (TextManager.I.RecognizedWordList.Count > 0)
                {
                    if (recreate == false)
                    {
                        _missingChunks.Clear();
                        GetMissingSoundChunks(0);
                        MergeSoundChunk();
                        CreateSoundPlayList(true, false);
                        _soundPlayList = _soundPositions;
                        return;
                    }
                }
                else
                {
                    // With no words the playlist is a single 0 to 0 segment, which the
                    // fast-forward start treats as nothing to wind.
                    _soundPositions[0, 0] = 0;
                    _soundPositions[1, 0] = 0;
                    _soundPlayList = _soundPositions;
                    return;
                }

                #endregion
            }
            else //isRewinding == true
            {
                #region RewindList
                // Rewind columns are reversed: row 0 holds a word's end and row 1 its start.
                for (int i = 0; i < TextManager.I.RewindRecognizedWordList.Count; i++)
                {
                    _rewindSoundPositions[0, i] = (TextManager.I.RewindRecognizedWordList[i].EndPosition > sLength) ? sLength : TextManager.I.RewindRecognizedWordList[i].EndPosition;
                    _rewindSoundPositions[1, i] = (TextManager.I.RewindRecognizedWordList[i].StartPosition > sLength) ? sLength : TextManager.I.RewindRecognizedWordList[i].StartPosition;

                }

                #region Lebutyul
                // A run grows while an entry's start equals the next entry's end, so entries
                // ordered from later to earlier audio join. Example: 300-400, 250-300 and 0-100
                // become columns 400 to 250 and 100 to 0.
                int[,] _rewindSoundPlaylist = new int[2, _rewindSoundPositions.GetLength(1)];
                int arrayLength = 0, _sendFrom = _rewindSoundPositions[0, 0], _sendTo = _rewindSoundPositions[1, 0];


                for (int i = 0; i < TextManager.I.RewindRecognizedWordList.Count; i++)
                {
                    // The last entry writes the open run as it stands, since _sendTo already holds
                    // that entry's start.
                    if (i == _rewindSoundPositions.GetLength(1) - 1)
                    {
                        _rewindSoundPlaylist[0, arrayLength] = _sendFrom;
                        _rewindSoundPlaylist[1, arrayLength] = _sendTo;
                        break;
                    }
                    if (_rewindSoundPositions[1, i] == _rewindSoundPositions[0, i + 1])
                    {
                        _sendTo = _rewindSoundPositions[1, i + 1];

                    }
                    else
                    {

                        _rewindSoundPlaylist[0, arrayLength] = _sendFrom;
                        _rewindSoundPlaylist[1, arrayLength] = _sendTo;
                        _sendFrom = _rewindSoundPositions[0, i + 1];
                        _sendTo = _rewindSoundPositions[1, i + 1];
                        arrayLength++;
                    }

                }
                #endregion

                // Same shrinking as the forward branch: columns left at 0 to 0 are dropped,
                // keeping at least one.
                int _writableLength = 0;
                for (int i = 0; i < _rewindSoundPlaylist.GetLength(1); i++)
                {
                    if ((_rewindSoundPlaylist[0, i] != 0) || _rewindSoundPlaylist[1, i] != 0)
                    {
                        _writableLength++;
                    }
                }

                _writableLength = (_writableLength > 0) ? _writableLength : 1;

                _rewindSoundPositions = new int[2, _writableLength];
                for (int i = 0; i < _writableLength; i++)
                {
                    _rewindSoundPositions[0, i] = _rewindSoundPlaylist[0, i];
                    _rewindSoundPositions[1, i] = _rewindSoundPlaylist[1, i];
                }
                #region RewindList
                // As in the forward branch, only the first pass fills gaps and assigns the result;
                // an empty rewind list assigns a single 0 to 0 segment.
                if (TextManager.I.RewindRecognizedWordList.Count > 0)
                {
                    if (recreate == false)
                    {
                        _missingChunks.Clear();
                        GetMissingSoundChunks(0);
                        MergeSoundChunk();
                        CreateSoundPlayList(true, true);
                        _rewindSoundPlayList = _rewindSoundPositions;
                        return;
                    }
                }
                else
                {
                    _rewindSoundPositions[0, 0] = 0;
                    _rewindSoundPositions[1, 0] = 0;
                    _rewindSoundPlayList = _rewindSoundPositions;
                }
                #endregion
                #endregion
            }

        }

        /// <summary>
        /// Walks the audio from nextStartPosition to the sound length, recursing once per word or
        /// gap, so depth grows with their number. A word starting exactly at the position jumps to
        /// its end; otherwise a gap is recorded up to the nearest later word start, or to the sound
        /// length. Example: length 1000, words 0-200 and 300-500: 0 jumps to 200, 200 adds 200-300,
        /// 300 jumps to 500, 500 adds 500-1000, 1000 stops.
        /// </summary>
        private void GetMissingSoundChunks(int nextStartPosition)
        {
            LogEnter(nameof(PlayManager), nameof(GetMissingSoundChunks), "{0}", nextStartPosition);

            int startpos = nextStartPosition, endpos = _audioManager.SoundLength;

            // If the actual start is the end of the SoundLength 
            if (nextStartPosition == _audioManager.SoundLength)
            {
                return;
            }

            // Reads _allSoundPositions, so it must run after CreateSoundPlayList has filled that
            // array in the same pass.
            for (int i = 0; i < TextManager.I.AllRecognizedWordList.Count; i++)
            {
                if (_allSoundPositions[0, i] == nextStartPosition)
                {
                    startpos = _allSoundPositions[1, i];
                    GetMissingSoundChunks(_allSoundPositions[1, i]);
                    return;
                }
                else if (endpos > _allSoundPositions[0, i] && _allSoundPositions[0, i] > nextStartPosition)
                {
                    endpos = _allSoundPositions[0, i];
                }
            }
            _missingChunks.Add(new PhraseElement(MISSING_WORD, startpos, endpos));
            GetMissingSoundChunks(endpos);
        }


        /// <summary>
        /// Fill in the playlists with missing parts
        /// </summary>
        private void MergeSoundChunk()
        {
            LogEnter(nameof(PlayManager), nameof(MergeSoundChunk));

            // Builds new forward and rewind lists with the gap chunks spliced in and gives them to
            // TextManager, so later lookups and the nested build see MISSING_WORD entries among
            // the words.
            List<PhraseElement> newPlaylist = new List<PhraseElement>();
            List<PhraseElement> newRewindPlaylist = new List<PhraseElement>();
            int add = 0;
            

            // We have to take the starting missing chunks from the start, because we have to listen to the beginning
            foreach (PhraseElement phrase in _missingChunks)
            {
                // Leading chunks are taken only while they form an unbroken chain from position 0.
                if (phrase.StartPosition != add)
                {
                    break;
                }
                newPlaylist.Add(phrase);
                add = phrase.EndPosition;
            }

            // Leading chunks are kept only when the first forward word starts where they end, so
            // they are dropped when playback starts later in the audio. Example: chunk 0-150 stays
            // before a first word at 150 and is dropped before one at 400.
            if (TextManager.I.RecognizedWordList.Count > 0 && newPlaylist.Count > 0)
            {
                if (TextManager.I.RecognizedWordList[0].StartPosition != newPlaylist[newPlaylist.Count - 1].EndPosition)
                {
                    newPlaylist.Clear();
                }
            }

            // Step through the playlist(RecognizedWordList) for searching missingsoundchunks
            foreach (PhraseElement word in TextManager.I.RecognizedWordList)
            {
                int nextStart = word.EndPosition;
                newPlaylist.Add(word);

                // While we finde a continuous-correlated missingsoundchunk, we add it to the playlist 
                foreach (PhraseElement phrase in _missingChunks)
                {
                    if (phrase.StartPosition == nextStart)
                    {
                        newPlaylist.Add(phrase);
                        nextStart = phrase.EndPosition;
                    }
                }
            }

            // Step through the rewindplaylist(RewindRecognizedWordList) for searching missingsoundchunks
            for (int i = 0; i < TextManager.I.RewindRecognizedWordList.Count; i++)
            {
                PhraseElement word = TextManager.I.RewindRecognizedWordList[i];
                int nextStart = word.EndPosition;

                // The first rewind entry is added without chunks; each later entry is preceded by
                // the chunks that start at its own end.
                if (i == 0)
                {
                    newRewindPlaylist.Add(word);
                }
                else
                {
                    List<PhraseElement> toRemove = new List<PhraseElement>();

                    foreach (PhraseElement phrase in _missingChunks)
                    {
                        // While we finde a continuous-correlated missingsoundchunk, we add it to the playlist 
                        if (phrase.StartPosition == nextStart)
                        {
                            newRewindPlaylist.Add(phrase);
                            nextStart = phrase.EndPosition;

                            //remove it from the missing chunks, because next time we start from the beginning of the list
                            toRemove.Add(phrase);
                        }
                    }

                    // Used chunks are removed after the scan, not inside it, because changing a
                    // List while foreach enumerates it throws.
                    foreach (PhraseElement phrase in toRemove)
                    {
                        _missingChunks.Remove(phrase);
                    }

                    newRewindPlaylist.Add(word);
                }
            }
            // The old lists are cleared before the new ones are assigned, so any other holder of
            // the old list objects sees them empty.
            TextManager.I.RewindRecognizedWordList.Clear();
            TextManager.I.RecognizedWordList.Clear();
            TextManager.I.RecognizedWordList = newPlaylist;
            TextManager.I.RewindRecognizedWordList = newRewindPlaylist;
        }

        public virtual AudioManager AudioManager
        {
            get
            {
                return _audioManager;
            }
        }

        public virtual bool IsProcessing
        {
            get
            {
                return _isProcessing;
            }
        }

        public virtual AudioState AudioState
        {
            get
            {
                return _audioState;
            }
        }

        /// <summary>
        /// Read and written under NextActionLock; setting it queues an action for the timer, and
        /// Open and Close clear it.
        /// </summary>
        public virtual AudioState? NextAction
        {
            get
            {
                AudioState? retVal;
                lock (NextActionLock)
                {
                    retVal = _nextAction;
                }
                return retVal;
            }
            set
            {
                lock (NextActionLock)
                {
                    _nextAction = value;
                }
            }
        }

        public virtual int[,] SoundPlayList
        {
            get
            {
                return _soundPlayList;
            }
        }

        public virtual int[,] RewindSoundPlayList
        {
            get
            {
                return _rewindSoundPlayList;
            }
        }

        /// <summary>
        /// Throws through CheckInitialize when no AudioManager is set.
        /// </summary>
        public virtual int SoundLength
        {
            get
            {
                CheckInitialize();
                return _audioManager.SoundLength;
            }
        }

        /// <summary>
        /// Chooses between highlighting the current word and moving the cursor to it, or during
        /// playback only remembering it for Stop.
        /// </summary>
        public virtual bool CorrectionEnableHighlight { get; set; }

        /// <summary>
        /// Creates and registers an instance in ObjectFactory on first access; later accesses
        /// return the registered one.
        /// </summary>
        public static PlayManager I
        {
            get
            {
                if (!ObjectFactory.ContainsInstance<PlayManager>())
                {
                    ObjectFactory.RegisterInstance(typeof(PlayManager), new PlayManager());
                }
                return ObjectFactory.GetInstance<PlayManager>(true);
            }
        }
    }
}

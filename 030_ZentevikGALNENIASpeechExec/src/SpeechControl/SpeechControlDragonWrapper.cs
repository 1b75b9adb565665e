/*
 * Wraps the Dragon speech engine so the rest of the program can start and stop recording, start
 * playback, open dialogs, open correction and step the cursor by words. Every public command first
 * moves itself onto the dispatcher thread captured in Init. It then returns OK without acting when
 * IsRunning is false, and DragonNotAvailableCurrently while the status is in a transition state. A
 * private status field records the current activity: commands set the transition states, and the
 * microphone and Dragon bar event handlers turn them into settled states. Cursor and selection
 * commands repeat synthetic keystrokes from a System.Timers.Timer whose interval shrinks over
 * time. Releasing the microphone only mutes Windows input at first; a one-second timer after the
 * last utterance ends then switches the Dragon microphone off.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Zentevik.GALNENIA.SpeechExec.SpeechControl;
using DNSTools;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Timers;
using SpeechExec.Core.WinAPI;
using System.Windows.Threading;
using System.Windows.Input;
using Zentevik.GALNENIA.SpeechExec.Core;
using System.Runtime.Remoting.Messaging;
using Zentevik.GALNENIA.SpeechMagic.SmXAudioLib;

namespace Zentevik.GALNENIA.SpeechExec.SpeechControl
{
    /// <summary>
    /// This class contains the Dragon specific implementation for speechcontrol tasks. 
    /// </summary>
    public static partial class SpeechControlDragonWrapper
    {
        /// <summary>
        /// Captured in Init from the thread that calls it; every later call is marshalled to it
        /// with Invoke, so that thread must keep running a dispatcher loop for the whole lifetime
        /// of this class.
        /// </summary>
        private static Dispatcher _Dispatcher;
        public static ManualResetEvent InitializationFinished { get { return _initializationFinished; } }
        /// <summary>
        /// Starts unsignaled; Init resets and then sets it, and ShutDown resets it again, so
        /// threads waiting on InitializationFinished block whenever initialization is in progress
        /// or the engine has been shut down.
        /// </summary>
        private static ManualResetEvent _initializationFinished = new ManualResetEvent(false);

        #region Init/Release/Version
        /// <summary>
        /// Created on the captured dispatcher with a one-second interval; it is stopped when an
        /// utterance begins and started when one ends while Windows input is muted.
        /// </summary>
        private static DispatcherTimer _UtteranceEndWaitTimer;
        /// <summary>
        /// Tracks whether an utterance is in progress, so the wait timer's tick can tell whether
        /// speech resumed before the second ran out.
        /// </summary>
        private static bool _IsInUtterance;
        static private bool _IsRunning;

        /// <summary>
        /// Initializes the Dragon components
        /// </summary>
        public static void Init()
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "Init");
            try
            {
                // Reset first so a waiter cannot see a signal left over from an earlier Init or
                // ShutDown cycle while this run is still in progress.
                _initializationFinished.Reset();
                // Init has to run on the thread whose dispatcher will serve all later commands,
                // because this line captures that dispatcher.
                _Dispatcher = Dispatcher.CurrentDispatcher;
                IsDragonReleased = false;
                InitDragon(false);
                // On an early return the finally block still signals InitializationFinished, but
                // the hotkey table and both timers stay unset.
                if (!IsInstalled)
                    return;

                InitHotkeyDictionary();

                _TimerOperationParameter = new TimerOperationParameter();
                lock (_TimerOperationParameter)
                {
                    // Keys are tick counts and values are intervals in milliseconds. Starting
                    // gives one step at once and then ticks 500 ms apart; tick 2 switches to 250,
                    // tick 6 to 150, tick 10 to 100 and tick 15 to 50, which stays for the rest of
                    // the run.
                    _TimerOperationParameter.TimerIntervals.Add(0, 500);
                    _TimerOperationParameter.TimerIntervals.Add(2, 250);
                    _TimerOperationParameter.TimerIntervals.Add(6, 150);
                    _TimerOperationParameter.TimerIntervals.Add(10, 100);
                    _TimerOperationParameter.TimerIntervals.Add(15, 50);
                    // Stays disabled until StartBackgroundOperationTimer. Elapsed is raised on a
                    // thread-pool thread, so the handler locks the parameter object and
                    // ExecuteCurrentOperation marshals back to the dispatcher.
                    _TimerOperationParameter.Timer.Enabled = false;
                    _TimerOperationParameter.Timer.Elapsed += new ElapsedEventHandler(BackgroundOperationTimer_Elapsed);
                }

                // A DispatcherTimer bound to the captured dispatcher raises Tick on that thread,
                // so the tick handler can change status without marshalling.
                _UtteranceEndWaitTimer = new DispatcherTimer(DispatcherPriority.Normal, _Dispatcher);
                _UtteranceEndWaitTimer.Interval = TimeSpan.FromSeconds(1);
                _UtteranceEndWaitTimer.Tick += UtteranceEndWaitTimer_Tick;
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                // With IsRunning false every public command becomes a no-op that returns OK.
                IsRunning = false;
            }
            finally
            {
                Trace.LogDebug("Signaling InitializationFinished");
                // Signaled on every path, including failure and the not-installed return, so
                // waiters are never left blocked after Init.
                _initializationFinished.Set();
            }
        }
        private static void DragonEngine_UtteranceBegin()
        {
            // Speech has resumed, so any countdown toward a full stop is cancelled.
            _IsInUtterance = true;
            _UtteranceEndWaitTimer.Stop();
        }

        private static void DragonEngine_UtteranceEnd()
        {
            _IsInUtterance = false;
            // The countdown only starts when UserMicrophoneOff has muted Windows input; while
            // input is open, recording just goes on.
            if (IsWindowsMicMuted)
            {
                Trace.Log("Starting timer to check if Dragon stop is needed");
                _UtteranceEndWaitTimer.Start();
            }
        }
        private static void UtteranceEndWaitTimer_Tick(object sender, EventArgs e)
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "UtteranceEndWaitTimer_Tick");
            // Stopped at once so each countdown fires only one time.
            _UtteranceEndWaitTimer.Stop();

            // A full stop happens only if no new utterance began during the second and Windows
            // input is still muted; MicrophoneOn and MicrophoneOffStop both clear the muted flag.
            if (!_IsInUtterance)
            {
                if (IsWindowsMicMuted)
                {
                    MicrophoneOffStop();
                }
            }
        }
        private static void InitHotkeyDictionary()
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "InitHotkeyDictionary");
            // Maps each command to the keystrokes that trigger it in Dragon: Shift with the
            // numeric-keypad minus key for playback, and the same key alone for correction.
            var dictEnglish = new Dictionary<DragonCommand, List<Hotkey>>() {
                {DragonCommand.PlayFromCursor, new List<Hotkey>(){new Hotkey() {Key=Key.Subtract, Modifiers= ModifierKeys.Shift}} },
                {DragonCommand.Correction, new List<Hotkey>(){new Hotkey() {Key = Key.Subtract}} }
            };
            // Only the English table exists, and GetDragonHotkeyList always reads that entry.
            HotkeyDictionary = new Dictionary<DgnLanguageConstants, Dictionary<DragonCommand, List<Hotkey>>>() {
                  {DgnLanguageConstants.dgnlEnglish, dictEnglish }
            };
        }

        /// <summary>
        /// Set after the COM objects are released, so a second ShutDown skips unregistering and
        /// releasing them again.
        /// </summary>
        private static bool IsDragonReleased { get; set; }//flag to prevent releasing objects multiple times

        /// <summary>
        /// Cleanup object, is called when the program exits
        /// </summary>
        public static void ShutDown(bool fromWindowsShutdown)
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "ShutDown", "{0}", fromWindowsShutdown);
            // The COM objects are used on the dispatcher thread, so a call from any other thread
            // is re-run there synchronously.
            if (!_Dispatcher.CheckAccess())
            {
                _Dispatcher.Invoke(new ShutDownDelagate(ShutDown), fromWindowsShutdown);
                return;
            }
            // Reset before teardown so code that waits for initialization blocks after shutdown.
            _initializationFinished.Reset();
            if (IsInstalled && !IsDragonReleased)
            {
                try
                {
                    // Failures here are only logged, so a problem stopping the microphone or
                    // setting the LED does not block unregistering and releasing the COM objects.
                    try
                    {
                        UnMuteWindowsMic();
                        MicrophoneOffStop();
                        SetSpeechMikeLED(false);
                    }
                    catch (Exception ex)
                    {
                        Trace.LogError(ex);
                    }
                    // Unregistering happens before ReleaseComObject because the objects cannot be
                    // called once they are released.
                    DragonMicBtn.UnRegister();
                    DragonEngine.UnRegister(false);
                    Marshal.ReleaseComObject(DragonMicBtn);
                    Marshal.ReleaseComObject(DragonEngine);
                    IsDragonReleased = true;
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                }
            }
        }

        #endregion

        #region shared members
        /// <summary>
        /// Indicated is Dragon is installed on the machine
        /// </summary>
        public static bool IsInstalled { get; private set; }

        #endregion

        #region public methods
        internal static bool IsRunning
        {
            get { return _IsRunning; }
            set
            {
                // Only a real change is stored and logged, so repeated sets of the same value stay
                // silent.
                if (_IsRunning != value)
                {
                    _IsRunning = value;
                    Trace.Log("SpeechControlDragonWrapper.IsRunning is " + _IsRunning);
                }
            }
        }

        /// <summary>
        /// Shows Dragon Dialogs like the Options dialog or Dragon Bar
        /// </summary>
        /// <param name="dragonDialog"></param>
        /// <returns></returns>
        public static DragonOperationResult ShowDialog(DgnDialogConstants dragonDialog)
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "ShowDialog");
            Trace.Log("dragonDialog = " + dragonDialog);
            // Same pattern as every public command: marshal synchronously to the dispatcher,
            // return OK when not running, and refuse during a transition.
            if (!_Dispatcher.CheckAccess())
            {
                return (DragonOperationResult)_Dispatcher.Invoke(new DragonOperationResultDgnDialogConstantsDelegate(ShowDialog), dragonDialog);
            }
            try
            {
                if (!IsRunning)
                    return DragonOperationResult.OK;
                if (IsInTransition)
                    return DragonOperationResult.DragonNotAvailableCurrently;

                // Dragon reports whether the dialog can be opened right now; any status other than
                // OK is returned as Failed without trying to show it.
                var dlgState = DragonEngine.DlgStatusGet(dragonDialog);
                if (dlgState != DgnDlgStatusConstants.dgnstatusOK)
                {
                    Trace.LogError("Dragon dialog status is not OK. Status = " + dlgState);
                    return DragonOperationResult.Failed;
                }
                DragonEngine.DlgShow(dragonDialog, 0, null, 0);
                return DragonOperationResult.OK;
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                return DragonOperationResult.Failed;
            }
        }

        /// <summary>
        /// Starts the playback at the cursor using SpeechControl
        /// </summary>
        /// <returns></returns>
        public static DragonOperationResult PlayFromCursor()
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "PlayFromCursor");
            if (!_Dispatcher.CheckAccess())
            {
                return (DragonOperationResult)_Dispatcher.Invoke(new DragonOperationResultEmptyDelegate(PlayFromCursor));
            }
            if (!IsRunning)
                return DragonOperationResult.OK;
            if (IsInTransition)
                return DragonOperationResult.DragonNotAvailableCurrently;

            // Recording or a running timer is stopped first. When playback is already running, the
            // hotkey is sent again without stopping it.
            if (CurrentDragonStatus != DragonStatus.Playing)
                MicrophoneOffStop();
            // Set before the hotkey goes out so that the Dragon bar's play command event can
            // recognize the transition and move the status to Playing.
            CurrentDragonStatus = DragonStatus.TransitionToPlay;
            Trace.Log("starting to start playback");
            // The result depends only on whether the synthetic input was sent, not on whether
            // playback actually started.
            if (GetDragonHotkeyList(DragonCommand.PlayFromCursor).GetInputList().SendInput())
                return DragonOperationResult.OK;
            return DragonOperationResult.Failed;

        }

        /// <summary>
        /// Starts or stops the playback at the cursor in Dragon
        /// </summary>
        /// <returns></returns>
        public static DragonOperationResult PlaybackToggle()
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "PlaybackToggle");
            if (!_Dispatcher.CheckAccess())
            {
                return (DragonOperationResult)_Dispatcher.Invoke(new DragonOperationResultEmptyDelegate(PlaybackToggle));
            }
            try
            {
                if (!IsRunning)
                    return DragonOperationResult.OK;
                if (IsInTransition)
                    return DragonOperationResult.DragonNotAvailableCurrently;

                // While playing, this stops playback; in every other settled state it starts
                // playback at the cursor.
                if (CurrentDragonStatus == DragonStatus.Playing)
                    return MicrophoneOffStop();
                else
                    return PlayFromCursor();
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                return DragonOperationResult.Failed;
            }
        }

        /// <summary>
        /// Sets the microphone in Dragon to the "on" state. No recording takes place if nobody is speaking
        /// </summary>
        /// <returns></returns>
        public static DragonOperationResult MicrophoneOn()
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "MicrophoneOn");
            if (!_Dispatcher.CheckAccess())
            {
                return (DragonOperationResult)_Dispatcher.Invoke(new DragonOperationResultEmptyDelegate(MicrophoneOn));
            }
            try
            {
                if (!IsRunning)
                    return DragonOperationResult.OK;
                if (IsInTransition)
                    return DragonOperationResult.DragonNotAvailableCurrently;
                // Unmuted in every case, which reopens input that UserMicrophoneOff had muted
                // while Dragon kept recording.
                UnMuteWindowsMic();
                // Already recording, for example after the user had released the microphone, so
                // only the LED is restored and Dragon's microphone is left as it is.
                if (CurrentDragonStatus == DragonStatus.Recording)
                {
                    SetSpeechMikeLED(true);
                    return DragonOperationResult.OK;
                }
                else if (CurrentDragonStatus != DragonStatus.Idle)
                {
                    // Playing or Timer: that activity is stopped and the status returns to Idle
                    // before recording starts.
                    MicrophoneOffStop();
                }
                Trace.Log("starting to start recording");
                // Stays TransitionToRecord until the microphone state event reports that the
                // microphone is on, which sets Recording.
                CurrentDragonStatus = DragonStatus.TransitionToRecord;
                DragonMicBtn.MicState = DgnMicStateConstants.dgnMicOn;
                return DragonOperationResult.OK;
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                return DragonOperationResult.Failed;
            }
        }

        /// <summary>
        /// Toggles the recording of the microphone in Dragon
        /// </summary>
        /// <returns></returns>
        public static DragonOperationResult MicrophoneToggle()
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "MicrophoneToggle");
            if (!_Dispatcher.CheckAccess())
            {
                return (DragonOperationResult)_Dispatcher.Invoke(new DragonOperationResultEmptyDelegate(MicrophoneToggle));
            }
            try
            {
                if (!IsRunning)
                    return DragonOperationResult.OK;
                if (IsInTransition)
                    return DragonOperationResult.DragonNotAvailableCurrently;

                // The muted case means the user released the microphone but Dragon is still
                // recording, so toggling reopens input instead of turning recording off.
                if (CurrentDragonStatus == DragonStatus.Recording)
                {
                    if (IsWindowsMicMuted) // currently the SpeechControl might disable the microphone, so we enable and don't disable the microphone here
                        return MicrophoneOn();
                    else
                        return UserMicrophoneOff();
                }
                else
                    return MicrophoneOn();
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                return DragonOperationResult.Failed;
            }
        }

        /// <summary>
        /// Sets the microphone inDragon to the "off" state
        /// </summary>
        /// <returns></returns>
        public static DragonOperationResult MicrophoneOffStop()
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "MicrophoneOffStop");
            if (!_Dispatcher.CheckAccess())
            {
                // Uses the generic Invoke overload with a Func instead of one of the delegate
                // types declared below.
                return _Dispatcher.Invoke<DragonOperationResult>(MicrophoneOffStop);
            }
            try
            {
                if (!IsRunning)
                    return DragonOperationResult.OK;
                if (IsInTransition)
                    return DragonOperationResult.DragonNotAvailableCurrently;

                // LED and Windows input are reset before the switch, so they are cleared even when
                // the status is already Idle.
                SetSpeechMikeLED(false);
                UnMuteWindowsMic();
                // Transition states cannot reach this switch because IsInTransition returned
                // earlier; any other value throws and is returned as Failed by the catch.
                switch (CurrentDragonStatus)
                {
                    case DragonStatus.Idle:
                        return DragonOperationResult.OK;
                    case DragonStatus.Playing:
                        Trace.Log("stopping playback");
                        // Playback has no state event here, so the status is set to Idle directly
                        // and the Esc keystroke is sent to stop playback.
                        CurrentDragonStatus = DragonStatus.Idle;
                        SendEscToDesktop();
                        return DragonOperationResult.OK;
                    case DragonStatus.Recording:
                        Trace.Log("starting to stop recording");
                        // Turning off the microphone completes in DragonMicBtn_MicState, which
                        // moves TransitionFromRecord to Idle.
                        CurrentDragonStatus = DragonStatus.TransitionFromRecord;
                        DragonMicBtn.MicState = DgnMicStateConstants.dgnMicOff;
                        return DragonOperationResult.OK;
                    case DragonStatus.Timer:
                        // Stops the repeating keystrokes; the status goes straight to Idle because
                        // no engine event is involved.
                        StopBackgroundOperationTimer();
                        CurrentDragonStatus = DragonStatus.Idle;
                        return DragonOperationResult.OK;
                    default:
                        throw new InvalidOperationException("Internal error: invalid DragonTask enum value");
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                return DragonOperationResult.Failed;
            }
        }
        /// <summary>
        /// Dragon bug: playback is not terminated if Word is in the foreground; solution: change to desktop first, then send Esc 
        /// </summary>
        private static void SendEscToDesktop()
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "SendEscToDesktop");
            // The window in front is remembered so it can be brought back after the keystroke.
            IntPtr currentWindow = WinApiFunctionality.GetForegroundWindow();
            Trace.Log("SendEscToDesktop/currentWindow= " + currentWindow);
            if (currentWindow != IntPtr.Zero)
            {
                var procName = Helpers.GetProcessNameFromWindow(currentWindow);
                // Only these two process names, compared without regard to case, make the desktop
                // come to the front first; for every other window the keystroke is sent where it
                // is.
                if (String.Compare(procName, "OUTLOOK", true) == 0 || String.Compare(procName, "WINWORD", true) == 0)
                {
                    IntPtr desktopWindow = WinApiFunctionality.GetDesktopWindow();
                    Trace.Log("SendEscToDesktop/desktopWindow=" + desktopWindow);
                    var setFG = WinApiFunctionality.SetForegroundWindow(desktopWindow);
                    Trace.Log("SendEscToDesktop/SetForegroundWindow(desktop)=" + setFG);
                    // If the desktop could not be brought forward, focus never moved, so there is
                    // nothing to restore later.
                    if (!setFG)
                        currentWindow = IntPtr.Zero;
                }
                else
                {
                    // Zeroing the handle skips the restore step below.
                    currentWindow = IntPtr.Zero;
                    Trace.Log("SendEscToDesktop/skipping to change to desktop because target is natspeak");
                }
            }

            // Sent in every case, whether or not focus was moved.
            new Hotkey(Key.Escape, ModifierKeys.None).GetInputList().SendInput();
            if (currentWindow != IntPtr.Zero)
            {
                Trace.Log("SendEscToDesktop/Sleep (50)");
                // Waits 50 ms so the keystroke is handled before focus returns to the original
                // window.
                Thread.Sleep(50);
                var setFG = WinApiFunctionality.SetForegroundWindow(currentWindow);
                Trace.Log("SendEscToDesktop/SetForegroundWindow(restore)=" + setFG);
            }

        }
        /// <summary>
        /// Starts the correction dialog in Dragon
        /// </summary>
        /// <returns></returns>
        public static DragonOperationResult Correction()
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "Correction");
            if (!_Dispatcher.CheckAccess())
            {
                return (DragonOperationResult)_Dispatcher.Invoke(new DragonOperationResultEmptyDelegate(Correction));
            }
            try
            {
                if (!IsRunning)
                    return DragonOperationResult.OK;
                if (IsInTransition)
                    return DragonOperationResult.DragonNotAvailableCurrently;
                // Playback, recording or a running timer is stopped first so the correction
                // keystroke reaches Dragon on its own.
                MicrophoneOffStop();
                if (GetDragonHotkeyList(DragonCommand.Correction).GetInputList().SendInput())
                    return DragonOperationResult.OK;
                return DragonOperationResult.Failed;
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                return DragonOperationResult.Failed;
            }

        }

        /// <summary>
        /// Moves the dragon cursor one word backward
        /// </summary>
        /// <returns></returns>
        public static DragonOperationResult MoveCursorBackward(OperationExecutionContext context)
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "MoveCursorBackward");
            if (!_Dispatcher.CheckAccess())
            {
                return (DragonOperationResult)_Dispatcher.Invoke(new DragonOperationResultOperationExecutionContextDelegate(MoveCursorBackward), context);
            }
            if (!IsRunning)
                return DragonOperationResult.OK;
            if (IsInTransition)
                return DragonOperationResult.DragonNotAvailableCurrently;
            // Only starts the repeating keystrokes; the first step runs right away, and the call
            // returns OK without waiting for any repeat.
            StartBackgroundOperationTimer(TimerOperationType.MoveBackward, context);
            return DragonOperationResult.OK;
        }

        /// <summary>
        /// Moves the dragon cursor one word forward
        /// </summary>
        /// <returns></returns>
        public static DragonOperationResult MoveCursorForward(OperationExecutionContext context)
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "MoveCursorForward");
            if (!_Dispatcher.CheckAccess())
            {
                return (DragonOperationResult)_Dispatcher.Invoke(new DragonOperationResultOperationExecutionContextDelegate(MoveCursorForward), context);
            }
            if (!IsRunning)
                return DragonOperationResult.OK;
            if (IsInTransition)
                return DragonOperationResult.DragonNotAvailableCurrently;
            // Same as the backward move, with the forward key step.
            StartBackgroundOperationTimer(TimerOperationType.MoveForward, context);
            return DragonOperationResult.OK;
        }

        /// <summary>
        /// Selects the preceding word in Dragon
        /// </summary>
        /// <returns></returns>
        public static DragonOperationResult SelectWordBackward(OperationExecutionContext context)
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "SelectWordBackward");
            if (!_Dispatcher.CheckAccess())
            {
                return (DragonOperationResult)_Dispatcher.Invoke(new DragonOperationResultOperationExecutionContextDelegate(SelectWordBackward), context);
            }
            if (!IsRunning)
                return DragonOperationResult.OK;
            if (IsInTransition)
                return DragonOperationResult.DragonNotAvailableCurrently;
            StartBackgroundOperationTimer(TimerOperationType.SelectWordBackward, context);
            return DragonOperationResult.OK;
        }

        /// <summary>
        /// Selects the following word in Dragon
        /// </summary>
        /// <returns></returns>
        public static DragonOperationResult SelectWordForward(OperationExecutionContext context)
        {
            Trace.LogEnter("SpeechControlDragonWrapper", "SelectWordForward");
            if (!_Dispatcher.CheckAccess())
            {
                return (DragonOperationResult)_Dispatcher.Invoke(new DragonOperationResultOperationExecutionContextDelegate(SelectWordForward), context);
            }
            if (!IsRunning)
                return DragonOperationResult.OK;
            if (IsInTransition)
                return DragonOperationResult.DragonNotAvailableCurrently;
            StartBackgroundOperationTimer(TimerOperationType.SelectWordForward, context);
            return DragonOperationResult.OK;
        }

        #endregion

        #region current dragon status / transition check
        private static bool IsInTransition
        {
            get
            {
                // Idle, Playing, Recording and Timer are settled states; the three Transition
                // states last until an engine event settles them, and while they last commands are
                // refused.
                switch (CurrentDragonStatus)
                {
                    case DragonStatus.Idle:
                    case DragonStatus.Playing:
                    case DragonStatus.Recording:
                    case DragonStatus.Timer:
                        return false;
                    case DragonStatus.TransitionToPlay:
                    case DragonStatus.TransitionFromRecord:
                    case DragonStatus.TransitionToRecord:
                        return true;
                    default:
                        throw new InvalidOperationException("INTERNAL ERROR: unknown status " + CurrentDragonStatus);
                }
            }
        }
        /// <summary>
        /// True only in Idle, not during playback, recording or a running timer.
        /// </summary>
        public static bool IsInIdleStatus
        {
            get
            {
                return CurrentDragonStatus == DragonStatus.Idle;
            }
        }
        #endregion

        #region timer operations

        /// <summary>
        /// Idle means no step is pending; a tick that arrives after a stop sends nothing.
        /// </summary>
        private enum TimerOperationType { Idle, MoveBackward, MoveForward, SelectWordBackward, SelectWordForward }

        /// <summary>
        /// Shared between the dispatcher and thread-pool timer callbacks; each access to the
        /// counter, interval and operation fields takes a lock on the instance.
        /// </summary>
        private class TimerOperationParameter
        {
            public TimerOperationParameter()
            {
                Trace.LogEnter("TimerOperationParameter", "TimerOperationParameter");
                Timer = new System.Timers.Timer();
                TimerIntervals = new Dictionary<int, int>();
            }
            public TimerOperationType OperationType { get; set; }
            public OperationExecutionContext ExecutionContext { get; set; }
            public System.Timers.Timer Timer { get; private set; }
            /// <summary>
            /// Maps a tick count to the interval that applies from that tick onward; counts without
            /// an entry keep the current interval.
            /// </summary>
            public Dictionary<int, int> TimerIntervals { get; set; }
            /// <summary>
            /// Reset to zero on every start and increased on each Elapsed.
            /// </summary>
            public int Counter { get; set; }
            public void ExecuteCurrentOperation()
            {
                Trace.LogEnter("TimerOperationParameter", "ExecuteCurrentOperation");
                // Timer ticks arrive on a thread-pool thread, so the step is re-run synchronously
                // on the dispatcher.
                if (!_Dispatcher.CheckAccess())
                {
                    _Dispatcher.Invoke(new Action(ExecuteCurrentOperation));
                    return;
                }
                // Stops itself once the engine is no longer running and sets the status back to
                // Idle.
                if (!SpeechControlDragonWrapper.IsRunning)
                {
                    Trace.Log("timer is stopping because Dragon is not running anymore");
                    SpeechControlDragonWrapper.StopBackgroundOperationTimer();
                    SpeechControlDragonWrapper.CurrentDragonStatus = DragonStatus.Idle;
                    return;
                }
                uint processId;
                // The steps stop when the foreground window belongs to a process other than the
                // one recorded in the context when the operation started, so keystrokes go only to
                // that process.
                WinApiFunctionality.GetWindowThreadProcessId(WinApiFunctionality.GetForegroundWindow(), out processId);
                if (processId != ExecutionContext.ProcessId) // check if foreground window still the same as the start of the operation
                {
                    Trace.Log("timer is stopping because process change");
                    SpeechControlDragonWrapper.StopBackgroundOperationTimer();
                    SpeechControlDragonWrapper.CurrentDragonStatus = DragonStatus.Idle;
                    return;
                }
                List<WinApiFunctionality.INPUT> inputs = new List<WinApiFunctionality.INPUT>();
                // Each operation pairs a key press and release with the modifier key codes to
                // hold; backward and forward differ only in the key, and selecting adds a second
                // modifier to the one that moving uses.
                switch (OperationType)
                {
                    // Returns without sending input; this case is reached after
                    // StopBackgroundOperationTimer has run.
                    case TimerOperationType.Idle:
                        return;
                    case TimerOperationType.MoveBackward:
                        inputs.AddKeyPressRelease(0x25);
                        inputs.AddModifierKeyManagement(new List<ushort> { 0x11 });
                        break;
                    case TimerOperationType.MoveForward:
                        inputs.AddKeyPressRelease(0x27);
                        inputs.AddModifierKeyManagement(new List<ushort> { 0x11 });
                        break;
                    case TimerOperationType.SelectWordBackward:
                        inputs.AddKeyPressRelease(0x25);
                        inputs.AddModifierKeyManagement(new List<ushort> { 0x11, 0x10 });
                        break;
                    case TimerOperationType.SelectWordForward:
                        inputs.AddKeyPressRelease(0x27);
                        inputs.AddModifierKeyManagement(new List<ushort> { 0x11, 0x10 });
                        break;
                    default:
                        throw new InvalidOperationException("INTERNAL ERROR: unknown operation type: " + _TimerOperationParameter.OperationType);
                }
                // Called again with no list after the switch, then the whole sequence is sent in
                // one SendInput call.
                inputs.AddModifierKeyManagement();
                inputs.SendInput();
            }
        }
        private static void StartBackgroundOperationTimer(TimerOperationType operationType, OperationExecutionContext executionContext)
        {
            Trace.LogEnter("TimerOperationParameter", "StartBackgroundOperationTimer");
            // Playback, recording or an earlier timer run is stopped first so only one activity
            // runs at a time.
            if (CurrentDragonStatus != DragonStatus.Idle)
                MicrophoneOffStop();
            // Timer counts as a settled state, so further move or select commands stay allowed and
            // replace the current operation.
            CurrentDragonStatus = DragonStatus.Timer;
            lock (_TimerOperationParameter)
            {
                // The timer is stopped before the fields change so that a tick cannot run a
                // half-updated operation.
                _TimerOperationParameter.Timer.Stop();
                _TimerOperationParameter.OperationType = operationType;
                _TimerOperationParameter.ExecutionContext = executionContext;
                // The first step runs at once, so a single short command moves or selects one word
                // before any repetition starts.
                _TimerOperationParameter.ExecuteCurrentOperation();
                _TimerOperationParameter.Counter = 0;
                // Restarting the timer after setting Interval begins the run at the first, 500 ms
                // entry.
                _TimerOperationParameter.Timer.Interval = _TimerOperationParameter.TimerIntervals[0];
                _TimerOperationParameter.Timer.Start();
            }
        }

        private static void StopBackgroundOperationTimer()
        {
            Trace.LogEnter("TimerOperationParameter", "StopBackgroundOperationTimer");
            lock (_TimerOperationParameter)
            {
                _TimerOperationParameter.Timer.Stop();
                // Setting Idle makes a tick already under way send nothing.
                _TimerOperationParameter.OperationType = TimerOperationType.Idle;
            }
        }

        private static void BackgroundOperationTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (_TimerOperationParameter)
            {
                // Example: on the second Elapsed the counter becomes 2, which is a key in the
                // table, so the interval drops from 500 to 250 ms for the ticks that follow.
                _TimerOperationParameter.Counter++;
                if (_TimerOperationParameter.TimerIntervals.ContainsKey(_TimerOperationParameter.Counter))
                    _TimerOperationParameter.Timer.Interval = _TimerOperationParameter.TimerIntervals[_TimerOperationParameter.Counter];
            }
            // The step runs outside the lock; it marshals synchronously to the dispatcher.
            _TimerOperationParameter.ExecuteCurrentOperation();
        }

        #endregion

        #region precaching
        /// <summary>
        /// Created in Init only when Dragon is installed; the start, stop and Elapsed paths all
        /// lock on it.
        /// </summary>
        private static TimerOperationParameter _TimerOperationParameter;
        #endregion

        #region private members
        /// <summary>
        /// Concrete delegate types for Dispatcher.Invoke and BeginInvoke, which take a Delegate
        /// plus arguments.
        /// </summary>
        private delegate void InitDragonDelagate(bool reInitalize);
        private delegate void ShutDownDelagate(bool fromWindowsShutdown);

        private delegate bool BoolEmptyDelegate();

        /// <summary>
        /// COM objects from DNSTools, used only on the dispatcher thread and released in ShutDown.
        /// </summary>
        private static DNSTools.DgnEngineControlClass DragonEngine;
        private static DNSTools.DgnMicBtnClass DragonMicBtn;
        private static DragonStatus _CurrentDragonStatus;
        private static Version _DragonVersion;
        private delegate DragonOperationResult DragonOperationResultDgnDialogConstantsDelegate(DgnDialogConstants dragonDialog);
        private delegate DragonOperationResult DragonOperationResultEmptyDelegate();
        private delegate DragonOperationResult DragonOperationResultOperationExecutionContextDelegate(OperationExecutionContext context);
        private static Dictionary<DgnLanguageConstants, Dictionary<DragonCommand, List<Hotkey>>> HotkeyDictionary;

        /// <summary>
        /// Raised without waiting through the delegate's BeginInvoke, so handlers run on a
        /// thread-pool thread rather than on the dispatcher.
        /// </summary>
        public static event Action CurrentDragonStatusChanged;
        private static DragonStatus CurrentDragonStatus
        {
            get
            {
                return _CurrentDragonStatus;
            }
            set
            {
                // Nothing is logged and no event is raised when the same status is set again.
                if (_CurrentDragonStatus != value)
                {
                    _CurrentDragonStatus = value;
                    Trace.Log("New Dragon status is " + _CurrentDragonStatus);
                    if (SpeechControlDragonWrapper.CurrentDragonStatusChanged != null)
                        SpeechControlDragonWrapper.CurrentDragonStatusChanged.BeginInvoke(null, null);
                }
            }
        }

        private static Version GetVersion()
        {
            Trace.LogEnter("TimerOperationParameter", "GetVersion");
            // All four parts start at zero and are filled through ref arguments before the Version
            // is built.
            short major = 0, minor = 0, buildNumber = 0, buildVersion = 0;
            DragonEngine.GetEngineVersion(ref major, ref minor, ref buildNumber);
            DragonEngine.GetToolsVersionEx(ref major, ref minor, ref buildNumber, ref buildVersion);
            return new Version(major, minor, buildNumber, buildVersion);
        }

        /// <summary>
        /// The microphone status has changed (e.g. to the recording state)
        /// </summary>
        /// <param name="NewState"></param>
        private static void DragonMicBtn_MicState(ref short NewState)
        {
            try
            {
                // The LED follows the microphone: red when the new state is on, green otherwise.
                var newMicBtnState = (DgnMicStateConstants)NewState;
                bool micOn = newMicBtnState == DgnMicStateConstants.dgnMicOn;
                SetSpeechMikeLED(micOn);
                if (micOn)
                {
                    // Any report that the microphone is on sets Recording, even from Idle, so
                    // turning the microphone on in Dragon itself is tracked too.
                    CurrentDragonStatus = DragonStatus.Recording;
                }
                else
                {
                    // Microphone off only ends record-related states; Playing and Timer are left
                    // as they are.
                    if (CurrentDragonStatus == DragonStatus.Recording || CurrentDragonStatus == DragonStatus.TransitionFromRecord || CurrentDragonStatus == DragonStatus.TransitionToRecord)
                        CurrentDragonStatus = DragonStatus.Idle;
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }

        private static void DragonEngine_DragonBarStatusChanged(ref DragonBarStatusConstants Status)
        {
            Trace.LogEnter("TimerOperationParameter", "DragonEngine_DragonBarStatusChanged");
            // Only the offline status queues a reinitialization, posted without waiting to the
            // dispatcher with reInitalize true.
            if (Status == DragonBarStatusConstants.dgnbarOffline)
                _Dispatcher.BeginInvoke(new InitDragonDelagate(InitDragon), true);
        }

        private static void DragonEngine_SpeakerChanged()
        {
            Trace.LogEnter("TimerOperationParameter", "DragonEngine_SpeakerChanged");
            // A speaker change always queues a reinitialization on the dispatcher.
            _Dispatcher.BeginInvoke(new InitDragonDelagate(InitDragon), true);
        }

        private static void DragonEngine_DragonBarCommandTriggered(ref DragonBarCommandConstants CommandId)
        {
            Trace.LogEnter("TimerOperationParameter", "DragonEngine_DragonBarCommandTriggered");
            if (CommandId == DragonBarCommandConstants.dgnbarcmdPlay)
            {
                // A play command ends the transition to playback only when PlayFromCursor started
                // it; in any other status it is ignored.
                if (CurrentDragonStatus == DragonStatus.TransitionToPlay)
                {
                    CurrentDragonStatus = DragonStatus.Playing;
                }
            }
        }

        private static List<Hotkey> GetDragonHotkeyList(DragonCommand dragonCommand)
        {
            Trace.LogEnter("TimerOperationParameter", "GetDragonHotkeyList");
            Trace.Log("dragonCommand = " + dragonCommand);
            try
            {
                // Always reads the English table; a missing command throws and falls into the
                // catch below.
                return HotkeyDictionary[DgnLanguageConstants.dgnlEnglish][dragonCommand];
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                // A missing entry yields an empty list rather than an exception.
                return new List<Hotkey>();
            }
        }
        #endregion

        #region private microphone/playback commands
        internal static bool IsDragonBarDisplayed
        {
            get
            {
                bool result = false;
                try
                {
                    // Any failure reading the Dragon bar status counts as not displayed.
                    result = DragonEngine.DragonBar.Status == DragonBarStatusConstants.dgnbarVisible;
                }
                catch (Exception)
                {
                    return false;
                }
                return result;
            }
        }

        /// <summary>
        /// User released the microphone; only windows microphone is muted not the Dragon microphone 
        /// </summary>
        /// <returns></returns>
        internal static DragonOperationResult UserMicrophoneOff()
        {
            Trace.LogEnter("TimerOperationParameter", "UserMicrophoneOff");
            if (!_Dispatcher.CheckAccess())
            {
                return (DragonOperationResult)_Dispatcher.Invoke(new DragonOperationResultEmptyDelegate(UserMicrophoneOff));
            }
            try
            {
                if (!IsRunning)
                    return DragonOperationResult.OK;
                if (IsInTransition)
                    return DragonOperationResult.DragonNotAvailableCurrently;

                // While recording, only Windows input is muted and Dragon keeps recording, so the
                // current utterance can finish; the utterance end timer then stops recording about
                // a second later.
                if (CurrentDragonStatus == DragonStatus.Recording)
                {
                    SetSpeechMikeLED(false);
                    MuteWindowsMic();
                }
                else
                {
                    // In any other settled state the full stop runs right away.
                    MicrophoneOffStop();
                }
                return DragonOperationResult.OK;
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                return DragonOperationResult.Failed;
            }

        }

        private static void SetSpeechMikeLED(bool micOn)
        {
            Trace.LogEnter("TimerOperationParameter", "SetSpeechMikeLED", "{0}", micOn);
            try
            {
                // Skipped when no SmAudio object is set; failures are logged at debug level only.
                if (SmAudio != null)
                    SmAudio.LEDState = micOn ? SmXAudioLEDState.smxAudioLEDStateRed : SmXAudioLEDState.smxAudioLEDStateGreen;
            }
            catch (Exception ex)
            {
                Trace.LogDebug("Unable to set speechmike led" + ex.ToString());
            }
        }

        /// <summary>
        /// Records what the mute methods were asked to do; it is set before the device call, so it
        /// changes even when muting fails.
        /// </summary>
        static private bool IsWindowsMicMuted;

        private static void MuteWindowsMic()
        {
            Trace.LogEnter("TimerOperationParameter", "MuteWindowsMic");
            // Set before the device call so the utterance logic sees the muted state even when
            // SmAudio is missing or throws.
            IsWindowsMicMuted = true;
            try
            {
                if (SmAudio != null)
                    SmAudio.GlobalWaveInMute=true;
            }
            catch (Exception ex)
            {
                Trace.LogDebug("Unable to mute mic: " + ex.Message);
            }
        }

        private static void UnMuteWindowsMic()
        {
            Trace.LogEnter("TimerOperationParameter", "UnMuteWindowsMic");
            // Cleared first, which cancels a pending full stop in UtteranceEndWaitTimer_Tick even
            // when the device call fails.
            IsWindowsMicMuted = false;
            try
            {
                if (SmAudio != null)
                    SmAudio.GlobalWaveInMute = false;
            }
            catch (Exception ex)
            {
                Trace.LogDebug("Unable to unmute mic: " + ex.Message);
            }
        }

        /// <summary>
        /// Optional audio device used for the LED and for muting Windows input; every use checks it
        /// for null.
        /// </summary>
        internal static SmAudioClass SmAudio { get; set; }
        #endregion
    }
}

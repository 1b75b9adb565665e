/*
 * Turns dictation-device button events into Dragon commands or hotkeys and runs them off the
 * caller's thread. Initialize starts an STA thread that initializes the Dragon wrapper, creates a
 * hidden window and runs a dispatcher loop, plus a background thread that drains a shared
 * operation queue. ProcessSpeechMikeEvent filters each event, maps it through CreateCommand,
 * enqueues the result under a lock and signals the queue thread; its return value tells the caller
 * whether the event is consumed or passed on. Shutdown sets a stop event, so the queue thread
 * shuts the wrapper down and ends the dispatcher loop, which lets the Dragon thread exit.
 */
namespace Zentevik.GALNENIA.SpeechExec.SpeechControl
{
    using SpExec.Recorder.Types.Audio;
    using global::SpeechExec.Core.WinAPI;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows.Input;
    using Zentevik.GALNENIA.SpeechExec.Core;
    using Zentevik.GALNENIA.SpeechMagic.SmXAudioLib;

    public class SpeechControlEngine
    {
        /// <summary>
        /// Foreground STA thread that hosts the wrapper and the dispatcher loop; it only ends once
        /// its dispatcher is shut down.
        /// </summary>
        private Thread _dragonThread;
        private Thread _queueThread;
        /// <summary>
        /// Shared between callers of ProcessSpeechMikeEvent and the queue thread; every access is
        /// made under a lock on this queue object itself.
        /// </summary>
        private Queue<OperationElementBase> _operationQueue;
        /// <summary>
        /// Set by DragonThread once it starts, and used by the queue thread to end that thread's
        /// dispatcher loop.
        /// </summary>
        private System.Windows.Threading.Dispatcher _dragonThreadDispatcher;
        private bool _isInitialized;
        private ManualResetEvent _stopExecutionThread;
        /// <summary>
        /// Manual-reset, so it stays signalled while items remain; only the queue thread resets it,
        /// and only after finding the queue empty under the lock, so a concurrent enqueue cannot be
        /// missed.
        /// </summary>
        private ManualResetEvent _queuedNotification;
        /// <summary>
        /// Set by StartOrPausePress, FastForwardPress and RecordClick, and cleared by a
        /// push-to-talk StartOrPauseClick, by RecordReleaseAfterClick and on each fresh Initialize;
        /// while set, StartOrPauseRelease and RecordPress yield no command.
        /// </summary>
        private bool _isIgnored;
        /// <summary>
        /// Once set, every later Initialize call returns at once, so detection is not retried for
        /// the life of this object.
        /// </summary>
        private bool _dragonNotInstalled;
        private static SpeechControlEngine _instance;

        #region PROPERTIES

        /// <summary>
        /// Set-only; the value is handed straight to the static wrapper property and is not kept
        /// here.
        /// </summary>
        public SmAudioClass SmAudio
        {
            set
            {
                SpeechControlDragonWrapper.SmAudio = value;
            }
        }

        /// <summary>
        /// Created through ObjectFactory on first access and cached in the static field, so later
        /// reads return that same object.
        /// </summary>
        public static SpeechControlEngine Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = ObjectFactory.GetInstance<SpeechControlEngine>(false);
                }

                return _instance;
            }
        }

        public bool IsInitialized
        {
            get
            {
                return _isInitialized;
            }
        }

        /// <summary>
        /// Read by CreateCommand when each event arrives, so a change affects the next event:
        /// StartOrPausePress then sends MicrophoneOn instead of MicrophoneToggle, and
        /// StartOrPauseClick sends a stop.
        /// </summary>
        public bool IsPushToTalkEnabled { get; set; }

        #endregion

        /// <summary>
        /// Both early exits leave no threads running; the terminal-services exit leaves
        /// _isInitialized as it was, while the not-installed exit clears it.
        /// </summary>
        public virtual void Initialize()
        {
            Trace.LogEnter("SpeechControlEngine", "Initialize");

            if (ObjectFactory.GetInstance<WinApiFunctionality>(true).IsRunningInTerminalServices)
            {
                Trace.LogDebug("Skipping SpeechControl initialization because running in terminal services");
                return;
            }

            if (_dragonNotInstalled)
            {
                Trace.LogDebug("Skipping SpeechControl initialization because Dragon is not installed");
                _isInitialized = false;
                return;
            }

            // initialize only once
            if (!_isInitialized)
            {
                // Resets the press/release suppression so state from an earlier session does not
                // swallow the first release.
                _isIgnored = false;

                // New queue and events on each start, so an Initialize after Shutdown begins with
                // an empty queue and unsignalled events.
                _operationQueue = new Queue<OperationElementBase>();
                _stopExecutionThread = new ManualResetEvent(false);
                _queuedNotification = new ManualResetEvent(false);

                // this thread hosts dragon wrapper
                _dragonThread = new Thread(DragonThread)
                {
                    Name = "SpeechControlDragonThread",
                };
                // The hidden window and dispatcher loop live on this thread, which is given an STA
                // apartment; as a foreground thread it keeps the process alive until its
                // dispatcher is shut down.
                _dragonThread.SetApartmentState(ApartmentState.STA);
                _dragonThread.IsBackground = false;
                _dragonThread.Start();

                // this thread executes high-level commands of DragonWrapper
                _queueThread = new Thread(QueueThread)
                {
                    Name = "SpeechControlQueueThread",
                    IsBackground = true
                };
                // Background, so this thread does not by itself keep the process alive.
                _queueThread.Start();

                Trace.LogDebug("Waiting for Dragon initialization to finish"); // asynchronous initialization of Dragon

                // Waits at most 1000 ms; if the wrapper has not signalled by then, IsInstalled is
                // read in whatever state it has reached.
                SpeechControlDragonWrapper.InitializationFinished.WaitOne(1000);
                if (!SpeechControlDragonWrapper.IsInstalled)
                {
                    Trace.Log("SpeechControl detected that Dragon is not installed");
                    _dragonNotInstalled = true;
                    // Both threads are already running, so they are stopped before giving up.
                    ShutdownThreads();
                    _isInitialized = false;
                    return;
                }

                _isInitialized = true;
            }
        }

        /// <summary>
        /// Does nothing unless Initialize completed, since the threads and events exist only then.
        /// </summary>
        public virtual void Shutdown()
        {
            Trace.LogEnter("SpeechControlEngine", "Shutdown");

            if (_isInitialized)
            {
                ShutdownThreads();
                _isInitialized = false;
            }
        }

        /// <summary>
        /// Returns true when the event is consumed here and false when the caller should pass it on
        /// to SpeechExec; for example, StartOrPauseRelease while _isIgnored is set maps to no
        /// command and returns true, swallowing the event.
        /// </summary>
        public virtual bool ProcessSpeechMikeEvent(AudioControlDeviceEvent controlDeviceEvent)
        {
            Trace.LogEnter("SpeechControlEngine", "ProcessSpeechMikeEvent");

            var skipMessage = "SpeechMikeEvent skipped because: ";

            if (!_isInitialized)
            {
                Trace.LogDebug(skipMessage + "SpeechControl is not initialized");
                return false;
            }

            // Pick-up and lay-down never map to a Dragon command and are always passed on.
            if (controlDeviceEvent == AudioControlDeviceEvent.PickedUp ||
                controlDeviceEvent == AudioControlDeviceEvent.LaidDown)
            {
                Trace.LogDebug(skipMessage + "Picked up / Laid down");
                return false;
            }

            if (!SpeechControlDragonWrapper.IsDragonBarDisplayed)
            {
                Trace.LogDebug(skipMessage + "DragonBar is not open");
                return false;
            }
            
            // Captured at event time and attached to the command, so it runs against the
            // application that had focus when the button was used, not when the queue reaches it.
            var executionContext = Helpers.GetExecutionContext();
            var dragonCommand = CreateCommand(controlDeviceEvent);

            var spexecInFocus = Helpers._ProcessExclusionListHardcoded.ToList().Contains(executionContext.ProcessName);
            Trace.LogDebug($"Context application is {executionContext.ProcessName} (SpeechExec Application in focus: {spexecInFocus.ToString()})");

            // Only a DragonCommand operation carrying MicrophoneOffStop counts as a stop; hotkey
            // operations never do.
            var isStopCommand = dragonCommand != null && dragonCommand is OperationElementDragonCommand && ((OperationElementDragonCommand)dragonCommand).DragonCommand == DragonCommand.MicrophoneOffStop;
            // With SpeechExec in focus, everything but a stop is left to SpeechExec, including
            // events that map to no command.
            if (spexecInFocus && !isStopCommand)
            {
                Trace.LogDebug(skipMessage + "command is not a Dragon stop command");
                return false; // return false bubbles the key events to SpExec (eg MicrophoneOffStop when SpExec recorder uses key events)
            }

            if (dragonCommand == null)
            {
                Trace.LogDebug(skipMessage + "No command available for the given DeviceControlEvent");
                return true;
            }
            
            // Enqueue and Set happen under the same lock the queue thread holds when it resets the
            // event, so the signal cannot be cleared after this item was added.
            lock (_operationQueue)
            {
                dragonCommand.ExecutionContext = executionContext;
                _operationQueue.Enqueue(dragonCommand);
                _queuedNotification.Set();
            }

            // determine whether dragon command should be forwarded further
            if (spexecInFocus && isStopCommand)
            {
                // A stop while SpeechExec has focus is both queued for Dragon and passed on, so
                // both sides stop.
                return false;
            }

            return true;
        }

        /// <summary>
        /// The queue thread is the one that shuts the wrapper down and ends the dispatcher, so it
        /// is joined first (up to 10 s) and the Dragon thread after (up to 1 s); the method returns
        /// even if either has not ended by then.
        /// </summary>
        private void ShutdownThreads()
        {
            Trace.LogEnter("SpeechControlEngine", "ShutdownThreads");
            _stopExecutionThread.Set();
            _queueThread.Join(10000);
            _dragonThread.Join(1000);
        }

        private void DragonThread()
        {
            Trace.LogEnter("SpeechControlEngine", "DragonThread");
            // Stored before Init so the queue thread has a dispatcher to shut down even if Init is
            // slow.
            _dragonThreadDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

            try
            {
                SpeechControlDragonWrapper.Init();

                // create a window that is hosted in a thread with active dispatcher
                var window = new HiddenWindow(_dragonThreadDispatcher);
                window.Create();

                // DragonThread will be waiting until InvokeShutdown is called on this thread's dispatcher
                Trace.LogDebug("Starting DragonThread dispatcher loop");
                // Blocks here, processing this thread's messages, until InvokeShutdown is called
                // from the queue thread.
                System.Windows.Threading.Dispatcher.Run();
            }
            catch (Exception ex)
            {
                // The exception is only logged; the thread then ends without running a dispatcher
                // loop.
                Trace.LogError("Exception occured in engine SpeechControlDragon thread.", ex);
            }
        }

        private void QueueThread()
        {
            Trace.LogEnter("SpeechControlEngine", "QueueThread");
            while (true)
            {
                try
                {
                    // WaitAny reports the lowest signalled index, so queued work wins over stop:
                    // with three items queued and stop set, three passes dequeue, the fourth finds
                    // the queue empty and resets, and the fifth returns 1.
                    if (WaitHandle.WaitAny(new WaitHandle[] { _queuedNotification, _stopExecutionThread }) == 1)
                    {
                        // Shuts the wrapper down first, then ends the Dragon thread's dispatcher
                        // loop, which lets DragonThread return.
                        SpeechControlDragonWrapper.ShutDown(false);
                        _dragonThreadDispatcher.InvokeShutdown();
                        break;
                    }

                    OperationElementBase operation;

                    // dequeue
                    lock (_operationQueue)
                    {
                        if (_operationQueue.Count > 0)
                        {
                            operation = _operationQueue.Dequeue();
                        }
                        else
                        {
                            operation = null;
                            // Reset under the lock, so a producer enqueuing at this moment waits
                            // and sets the event again afterwards.
                            _queuedNotification.Reset();
                        }
                    }

                    if (operation != null)
                    {
                        // execute
                        if (!operation.Execute())
                        {
                            // if error occurs, purge queue
                            lock (_operationQueue)
                            {
                                // A failed command drops every command still waiting, so later
                                // commands never run against a state the failed one left behind.
                                _operationQueue.Clear();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logged and the loop continues, so one failing operation does not stop the
                    // thread.
                    Trace.LogError("Exception occured in engine SpeechControlExecution thread.", ex);
                }
            }
        }

        /// <summary>
        /// Maps one event to an operation, or to null when the event has no mapping, including
        /// every event missing from the switch; it also updates _isIgnored as a side effect, so
        /// results depend on the order in which events arrive.
        /// </summary>
        private OperationElementBase CreateCommand(AudioControlDeviceEvent controlDeviceEvent)
        {
            Trace.LogEnter("SpeechControlEngine", "CreateCommand");

            OperationElementBase command = null;

            switch (controlDeviceEvent)
            {   
                case AudioControlDeviceEvent.StartOrPausePress:
                    _isIgnored = true;
                    command = new OperationElementDragonCommand { DragonCommand = IsPushToTalkEnabled ? DragonCommand.MicrophoneOn : DragonCommand.MicrophoneToggle };
                    break;

                case AudioControlDeviceEvent.StartOrPauseRelease:
                    if (!_isIgnored) command = new OperationElementDragonCommand { DragonCommand = DragonCommand.MicrophoneOffStop };
                    break;

                case AudioControlDeviceEvent.StartOrPauseClick:
                    // Without push-to-talk a click yields no command, since the press already
                    // toggled the microphone.
                    if (IsPushToTalkEnabled)
                    {
                        _isIgnored = false;
                        command = new OperationElementDragonCommand { DragonCommand = DragonCommand.MicrophoneOffStop };
                    }
                    break;

                case AudioControlDeviceEvent.StartOrPauseClickAndHold:
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.PlayFromCursor };
                    break;

                case AudioControlDeviceEvent.StartOrPauseReleaseAfterClickAndHold:
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.Correction };
                    break;

                case AudioControlDeviceEvent.FastRewindPress:
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.SelectWordBackward };
                    break;

                case AudioControlDeviceEvent.FastRewindRelease:
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.MicrophoneOffStop };
                    break;

                case AudioControlDeviceEvent.FastRewindClick:
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.MoveCursorBackward };
                    break;

                case AudioControlDeviceEvent.FastRewindReleaseAfterClick:
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.MicrophoneOffStop };
                    break;

                case AudioControlDeviceEvent.FastForwardPress:
                    _isIgnored = true;
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.MoveCursorForward };
                    break;

                case AudioControlDeviceEvent.FastForwardRelease:
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.MicrophoneOffStop };
                    break;

                case AudioControlDeviceEvent.RecordClickAndHold:
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.PlayFromCursor };
                    break;

                case AudioControlDeviceEvent.RightRecordReleaseAfterClickAndHold:
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.MicrophoneOffStop };
                    break;

                case AudioControlDeviceEvent.RecordPress:
                    if (!_isIgnored) command = new OperationElementDragonCommand { DragonCommand = DragonCommand.MicrophoneOffStop };
                    break;

                case AudioControlDeviceEvent.RecordRelease:
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.PlayFromCursor };
                    break;

                case AudioControlDeviceEvent.RecordClick:
                    _isIgnored = true;
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.MicrophoneOn };
                    break;

                case AudioControlDeviceEvent.RecordReleaseAfterClick:
                    _isIgnored = false;
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.MicrophoneOffStop };
                    break;

                case AudioControlDeviceEvent.RightSpeedPress:
                    // Press and click both send Alt+2 as a keystroke instead of a Dragon command.
                    command = new OperationElementHotkey { Hotkey = new Hotkey(Key.D2, ModifierKeys.Alt) };
                    break;

                case AudioControlDeviceEvent.RightSpeedClick:
                    command = new OperationElementHotkey { Hotkey = new Hotkey(Key.D2, ModifierKeys.Alt) };
                    break;

                case AudioControlDeviceEvent.SpeedRewindPress:
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.SelectWordBackward };
                    break;

                case AudioControlDeviceEvent.SpeedRewindRelease:
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.MicrophoneOffStop };
                    break;

                case AudioControlDeviceEvent.SpeedFastForwardPress:
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.SelectWordForward };
                    break;

                case AudioControlDeviceEvent.SpeedFastForwardRelease:
                    command = new OperationElementDragonCommand { DragonCommand = DragonCommand.MicrophoneOffStop };
                    break;

                // do not handle these controls
                case AudioControlDeviceEvent.StopPress:
                // These yield null, so ProcessSpeechMikeEvent consumes them unless SpeechExec is
                // in focus, in which case they are passed on.
                case AudioControlDeviceEvent.FileEndPress:
                case AudioControlDeviceEvent.RightRecordPress:
                    break;
            }

            return command;
        }
    }
}

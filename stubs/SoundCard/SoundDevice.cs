// Stand-in for the sound card's wave devices (recording from the microphone, playback to the speakers): there is
// no sound hardware here. A started device lets time pass as a real one would; what it "recorded" in that time is
// silence, and what it "played" is that much of the sound. While it runs it ticks, on the thread that started it
// when that thread runs windows (through a control of its own: under Mono the posts of every window thread's
// synchronization context go to the first such thread), else on a pool thread.
using System;
using System.Diagnostics;
using System.Threading;
using Control = System.Windows.Forms.Control;
using WindowsFormsSynchronizationContext = System.Windows.Forms.WindowsFormsSynchronizationContext;

namespace SoundCard
{
    public sealed class SoundDevice
    {
        private const int TickMilliseconds = 50;

        private readonly Stopwatch _clock = new Stopwatch();
        private long _handedOut;
        private Timer _timer;
        private Control _windowThread;

        [ThreadStatic]
        private static Control t_windowThread;

        /// <summary>Raised every few milliseconds while the device runs.</summary>
        public event Action Tick;

        public bool IsRunning
        {
            get { return _clock.IsRunning; }
        }

        public void Start()
        {
            Stop();
            _handedOut = 0;
            _windowThread = WindowThread();
            _clock.Restart();
            _timer = new Timer(OnTimer, null, TickMilliseconds, TickMilliseconds);
        }

        public void Stop()
        {
            _clock.Stop();
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        /// <summary>The milliseconds of sound that went through the device since the last call (or its start).</summary>
        public int TakeElapsedMilliseconds()
        {
            long now = _clock.ElapsedMilliseconds;
            int elapsed = (int)(now - _handedOut);
            _handedOut = now;
            return elapsed;
        }

        private void OnTimer(object state)
        {
            if (_windowThread == null)
                RaiseTick();
            else
                try { _windowThread.BeginInvoke((Action)RaiseTick); } catch (InvalidOperationException) { } // its windows are gone
        }

        /// <summary>A control of the calling thread when the thread runs windows, else null.</summary>
        private static Control WindowThread()
        {
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
                return null;
            if (t_windowThread == null || t_windowThread.IsDisposed)
                t_windowThread = new Control();
            IntPtr created = t_windowThread.Handle;
            return t_windowThread;
        }

        private void RaiseTick()
        {
            if (_clock.IsRunning)
                Tick?.Invoke();
        }
    }
}

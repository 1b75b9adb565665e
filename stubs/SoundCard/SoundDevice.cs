// Stand-in for the sound card's wave devices (recording from the microphone, playback to the speakers): there is
// no sound hardware here. A started device lets time pass as a real one would; what it "recorded" in that time is
// silence, and what it "played" is that much of the sound. While it runs it ticks, on the thread that started it
// when that thread has a synchronization context (a window's message loop), else on a pool thread.
using System;
using System.Diagnostics;
using System.Threading;

namespace SoundCard
{
    public sealed class SoundDevice
    {
        private const int TickMilliseconds = 50;

        private readonly Stopwatch _clock = new Stopwatch();
        private long _handedOut;
        private Timer _timer;
        private SynchronizationContext _context;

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
            _context = SynchronizationContext.Current;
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
            if (_context != null)
                _context.Post(_ => RaiseTick(), null);
            else
                RaiseTick();
        }

        private void RaiseTick()
        {
            if (_clock.IsRunning)
                Tick?.Invoke();
        }
    }
}

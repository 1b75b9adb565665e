using System;

namespace Zentevik.GALNENIA.SpeechExec.Core.EventHandling
{
    /// <summary>Event arguments carrying one value that handlers may read and set.</summary>
    public class EventArg<T> : EventArgs
    {
        public EventArg() { }

        public EventArg(T value)
        {
            Value = value;
        }

        public T Value { get; set; }
    }
}

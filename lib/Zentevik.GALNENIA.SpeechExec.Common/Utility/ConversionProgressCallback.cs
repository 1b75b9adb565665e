using System;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>
    /// The progress callback of a conversion that runs without a window: the steps of the conversion thread
    /// come out as <see cref="ConversionProgress"/> events, which can cancel it, and its end as
    /// <see cref="ConversionFinished"/>.
    /// </summary>
    public class ConversionProgressCallback : IProgressCallback, IBeginEndCallback
    {
        private volatile bool m_isAborting;

        public event ConversionProgressEventHandler ConversionProgress;

        public event EventHandler ConversionFinished;

        public bool IsAborting
        {
            get { return m_isAborting; }
        }

        public void Begin(int minimum, int maximum) { }

        public void Begin() { }

        public void SetProgressLabel(string text) { }

        public void Increment(int val) { }

        public void StepTo(int val)
        {
            ConversionProgressEventHandler handler = ConversionProgress;
            if (handler == null)
                return;
            bool cancel = m_isAborting;
            handler(val, ref cancel);
            m_isAborting = cancel;
        }

        public void StepToMax()
        {
            StepTo(100);
        }

        public void End()
        {
            EventHandler handler = ConversionFinished;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}

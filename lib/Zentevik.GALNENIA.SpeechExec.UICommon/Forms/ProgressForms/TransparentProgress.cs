/*
 * Drives a small progress window from a worker thread through IProgressCallback. The worker calls
 * Begin(min, max) to set the bar's range, then SetProgressLabel, Increment, StepTo or StepToMax.
 * Each of these waits on InitSynchEvent until the window has loaded, then runs on the window's
 * thread through onWindow. Cancel only sets m_abort, which the worker polls through IsAborting.
 * End runs DoEnd on the window's thread, and DoEnd sets DialogResult to OK.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms.ProgressForms
{
    /// <summary>
    /// A small progress window for work done on another thread: a label, an optional bar and an optional cancel button.
    /// The worker reports through <see cref="IProgressCallback"/>; End closes the window.
    /// </summary>
    public class TransparentProgress : FrmBeginEndCallbackBase, IProgressCallback
    {
        private readonly Label m_label = new Label { Dock = DockStyle.Top, Height = 30, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ProgressBar m_bar = new ProgressBar { Dock = DockStyle.Top, Height = 20 };
        private readonly Button m_cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
        /// <summary>
        /// A manual-reset event: once Cancel sets it, it stays set, so IsAborting keeps returning
        /// true for the rest of the window's life.
        /// </summary>
        private readonly ManualResetEvent m_abort = new ManualResetEvent(false);

        public TransparentProgress()
        {
            ClientSize = new Size(320, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            // The button disables itself on the first click, so the abort is signalled once and
            // cannot be clicked again.
            m_cancel.Click += (s, e) => { m_cancel.Enabled = false; m_abort.Set(); };
            Controls.Add(m_cancel);
            Controls.Add(m_bar);
            // The label is added last, so it docks at the very top, above the bar.
            Controls.Add(m_label);
        }

        public bool CancelButtonEnabled
        {
            get { return m_cancel.Enabled; }
            set { m_cancel.Enabled = value; }
        }

        public bool CancelButtonVisible
        {
            get { return m_cancel.Visible; }
            set { m_cancel.Visible = value; }
        }

        public bool ProgressBarVisible
        {
            get { return m_bar.Visible; }
            set { m_bar.Visible = value; }
        }

        public bool IsAborting
        {
            // WaitOne(0) only tests the event and returns at once, so the worker can poll it
            // without blocking.
            get { return m_abort.WaitOne(0); }
        }

        public void Begin(int minimum, int maximum)
        {
            // The base Begin blocks until the window is loaded and runs DoBegin on the window's
            // thread before the range is set.
            Begin();
            // For example, Begin(0, 50) gives a bar from 0 to 50 that starts empty.
            onWindow(() => { m_bar.Minimum = minimum; m_bar.Maximum = maximum; m_bar.Value = minimum; });
        }

        public void SetProgressLabel(string text)
        {
            onWindow(() => m_label.Text = text);
        }

        public void Increment(int val)
        {
            // Only the top is capped. With Maximum 100 and Value 95, Increment(10) gives 100.
            onWindow(() => m_bar.Value = Math.Min(m_bar.Maximum, m_bar.Value + val));
        }

        public void StepTo(int val)
        {
            // Clamped at both ends. With a range of 0 to 100, StepTo(150) gives 100 and StepTo(-5)
            // gives 0.
            onWindow(() => m_bar.Value = Math.Max(m_bar.Minimum, Math.Min(m_bar.Maximum, val)));
        }

        public void StepToMax()
        {
            onWindow(() => m_bar.Value = m_bar.Maximum);
        }

        protected override void DoEnd()
        {
            DialogResult = DialogResult.OK;
        }

        private void onWindow(Action action)
        {
            // Blocks until OnLoad has run. Then it marshals to the window's thread, or runs
            // directly when the caller is already on it.
            InitSynchEvent.WaitOne();
            if (InvokeRequired)
                Invoke(action);
            else
                action();
        }
    }
}

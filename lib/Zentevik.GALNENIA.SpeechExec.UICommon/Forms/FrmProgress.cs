using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>
    /// A small modal window that shows a text and a progress bar while a long task runs. The task is started from
    /// <see cref="SecondPaint"/>, which is raised once the window has been shown and painted, so the window is on screen
    /// while the task blocks its thread; the task closes the window when it is done.
    /// </summary>
    public class FrmProgress : FrmBase
    {
        private readonly Label _lblProgress = new Label();
        private readonly ProgressBar _progressBar = new ProgressBar();
        private readonly Button _btnCancel = new Button();
        private int _paintings;

        /// <summary>Raised on the window's second paint (it forces one after the first), once per <see cref="ResetPaintings"/>.</summary>
        public event EventHandler SecondPaint;

        public FrmProgress()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            RestorePositionInFirstPaint = false;
            RestoreSizeInFirstPaint = false;
            ClientSize = new Size(380, 110);

            _lblProgress.SetBounds(12, 12, 356, 36);
            _progressBar.SetBounds(12, 52, 356, 18);
            _progressBar.Style = ProgressBarStyle.Marquee;
            _btnCancel.SetBounds(293, 78, 75, 25);
            _btnCancel.Text = "Cancel";
            _btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { _lblProgress, _progressBar, _btnCancel });
        }

        public string ProgressText
        {
            get { return _lblProgress.Text; }
            set { _lblProgress.Text = value; }
        }

        /// <summary>A running (marquee) bar for a task of unknown length, else a plain one.</summary>
        public bool IsProgressMarquee
        {
            get { return _progressBar.Style == ProgressBarStyle.Marquee; }
            set { _progressBar.Style = value ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks; }
        }

        public bool IsProgressVisible
        {
            get { return _progressBar.Visible; }
            set { _progressBar.Visible = value; }
        }

        public bool IsCancelVisible
        {
            get { return _btnCancel.Visible; }
            set { _btnCancel.Visible = value; }
        }

        /// <summary>Lets <see cref="SecondPaint"/> be raised again, for the next task shown in this window.</summary>
        public void ResetPaintings()
        {
            _paintings = 0;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            _paintings++;
            if (_paintings == 1)
                Invalidate();
            else if (_paintings == 2)
                SecondPaint?.Invoke(this, EventArgs.Empty);
        }
    }
}

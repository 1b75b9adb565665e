using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Common.Forms
{
    /// <summary>
    /// A small wait window with a running progress bar. SecondPaint fires once the window has been
    /// painted twice, i.e. when it is surely on the screen: the caller does its long work there.
    /// </summary>
    public class FrmProgressForm : Form
    {
        private int m_paintCount;

        public event EventHandler SecondPaint;

        public FrmProgressForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(300, 50);
            Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Bounds = new Rectangle(12, 14, 276, 22) });
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            m_paintCount++;
            if (m_paintCount == 1)
                Invalidate();
            else if (m_paintCount == 2 && SecondPaint != null)
                SecondPaint(this, EventArgs.Empty);
        }
    }
}

/*
 * A modal Yes/No dialog built in code with a fixed layout, and opened only through the static
 * showDialog overloads, which create, show and dispose it. When the timeout is positive,
 * FrmAutoDismissBase is given the default result and the interval, and is started from Shown so
 * that it closes the dialog when time runs out. The dialog's own one-second timer only counts down
 * the text in the status line. Without a timeout, neither timer is started and the dialog waits
 * for a button, Enter or Escape.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.AutoDismiss;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
    /// <summary>
    /// Yes/No question box. With a timeout it counts the seconds down in its status line and
    /// answers with the given default when the time is up.
    /// </summary>
    public class FrmAskQuestion : FrmAutoDismissBase
    {
        private readonly Label lblQuestion = new Label();
        private readonly Label lblCountdown = new Label();
        private readonly PictureBox picIcon = new PictureBox();
        /// <summary>
        /// A WinForms timer, so Tick runs on the dialog's thread and may update the label directly.
        /// It only drives the display; closing is left to the base class timer.
        /// </summary>
        private readonly Timer timCountdown = new Timer();
        private string m_sCountdownFormat;
        /// <summary>
        /// Decremented once per tick. The display clamps it at 0, so a late tick never shows a
        /// negative number.
        /// </summary>
        private int m_iSecondsLeft;

        private FrmAskQuestion(string title, string question, Icon icon, int seconds, DialogResult defaultResult, string countdownFormat)
        {
            Trace.LogEnter("FrmAskQuestion", "FrmAskQuestion");
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 150);

            // A null icon falls back to the question icon.
            picIcon.Image = (icon ?? SystemIcons.Question).ToBitmap();
            picIcon.SetBounds(12, 12, 32, 32);
            lblQuestion.Text = question;
            lblQuestion.SetBounds(56, 12, 352, 70);
            lblCountdown.SetBounds(12, 86, 396, 18);

            Button btnYes = new Button { Text = "&Yes", DialogResult = DialogResult.Yes };
            Button btnNo = new Button { Text = "&No", DialogResult = DialogResult.No };
            btnYes.SetBounds(244, 112, 78, 26);
            btnNo.SetBounds(330, 112, 78, 26);
            Controls.AddRange(new Control[] { picIcon, lblQuestion, lblCountdown, btnYes, btnNo });
            // Enter presses the button of the default answer. Escape or the close box gives No
            // through CancelButton.
            AcceptButton = (defaultResult == DialogResult.No) ? btnNo : btnYes;
            CancelButton = btnNo;

            // A timeout of zero or less leaves both timers off, and the countdown label stays
            // empty.
            if (seconds > 0)
            {
                m_sCountdownFormat = countdownFormat;
                m_iSecondsLeft = seconds;
                AutoDismissDialogResult = defaultResult;
                AutoCloseIntervalSeconds = seconds;
                // Fills the label before the dialog appears; with the format "Closing in {0} s"
                // and 10 seconds it reads "Closing in 10 s".
                updateCountdown();
                timCountdown.Interval = 1000;
                timCountdown.Tick += (s, e) => { m_iSecondsLeft--; updateCountdown(); };
                // Both timers start in Shown, so the time counts from when the dialog is on
                // screen, not from its construction.
                Shown += (s, e) => { SetAutoCloseTimer(true); timCountdown.Start(); };
                // Stops the ticks once the dialog is closed, so the label is no longer updated
                // after that.
                FormClosed += (s, e) => timCountdown.Stop();
            }
        }

        private void updateCountdown()
        {
            // With no format the label stays blank, but the countdown and the automatic close
            // still run.
            if (!string.IsNullOrEmpty(m_sCountdownFormat))
                lblCountdown.Text = string.Format(m_sCountdownFormat, Math.Max(m_iSecondsLeft, 0));
        }

        public static DialogResult showDialog(string question)
        {
            // The plain overload has no timeout and makes Yes the default answer.
            return showDialog(WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, question, SystemIcons.Question, 0, DialogResult.Yes, null);
        }

        public static DialogResult showDialog(string title, string question, Icon icon, int autoDismissSeconds, DialogResult defaultResult, string countdownFormat)
        {
            // The using block disposes the dialog, and through the override below its timer, as
            // soon as the modal call returns.
            using (FrmAskQuestion frm = new FrmAskQuestion(title, question, icon, autoDismissSeconds, defaultResult, countdownFormat))
            {
                return frm.ShowDialog();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The countdown timer is not part of any components container, so it is disposed here.
            if (disposing)
                timCountdown.Dispose();
            base.Dispose(disposing);
        }
    }
}

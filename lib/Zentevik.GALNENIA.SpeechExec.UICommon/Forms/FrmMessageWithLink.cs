/*
 * A fixed dialog laid out by hand: an icon picture, a message label, a link label and a button row
 * that the MessageBoxButtons property rebuilds. Clicking the link raises LinkCallback. The static
 * helper builds an error box whose link runs the given callback, and it disposes the form after
 * the modal run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>A message box with a link under the message; clicking the link calls <see cref="LinkCallback"/>.</summary>
    public class FrmMessageWithLink : FrmBase
    {
        private readonly PictureBox m_icon = new PictureBox { Bounds = new Rectangle(12, 12, 32, 32), SizeMode = PictureBoxSizeMode.StretchImage };
        private readonly Label m_message = new Label { AutoSize = false, Bounds = new Rectangle(56, 12, 300, 60) };
        private readonly LinkLabel m_link = new LinkLabel { AutoSize = true, Location = new Point(56, 78) };
        private readonly FlowLayoutPanel m_buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
        private MessageBoxButtons m_messageBoxButtons;

        public event Action LinkCallback;

        public FrmMessageWithLink()
        {
            ClientSize = new Size(370, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            RestorePositionInFirstPaint = false;
            // A click raises nothing when LinkCallback has no handler.
            m_link.LinkClicked += (s, e) => LinkCallback?.Invoke();
            Controls.AddRange(new Control[] { m_icon, m_message, m_link, m_buttons });
            // Sets up the default single OK button.
            MessageBoxButtons = MessageBoxButtons.OK;
        }

        public new Icon Icon
        {
            get { return base.Icon; }
            // Hides Form.Icon, so setting it also shows the icon as a bitmap in the picture box;
            // null clears the picture.
            set { base.Icon = value; m_icon.Image = value?.ToBitmap(); }
        }

        public string Message
        {
            get { return m_message.Text; }
            set { m_message.Text = value; }
        }

        public string LinkText
        {
            get { return m_link.Text; }
            set { m_link.Text = value; }
        }

        public MessageBoxButtons MessageBoxButtons
        {
            get { return m_messageBoxButtons; }
            set
            {
                m_messageBoxButtons = value;
                m_buttons.Controls.Clear();
                // Buttons are listed in right-to-left order, so OKCancel puts Cancel rightmost
                // with OK beside it. AbortRetryIgnore, RetryCancel and OK all get a single OK
                // button.
                DialogResult[] results = value == MessageBoxButtons.OKCancel ? new[] { DialogResult.Cancel, DialogResult.OK }
                    : value == MessageBoxButtons.YesNo ? new[] { DialogResult.No, DialogResult.Yes }
                    : value == MessageBoxButtons.YesNoCancel ? new[] { DialogResult.Cancel, DialogResult.No, DialogResult.Yes }
                    : new[] { DialogResult.OK };
                // Each button's text is the result's name, e.g. Yes, and a click closes the dialog
                // with that result.
                foreach (DialogResult r in results)
                    m_buttons.Controls.Add(new Button { Text = r.ToString(), DialogResult = r });
            }
        }

        /// <summary>Shows the error with a link to troubleshooting help, which calls the callback (no link without one).</summary>
        public static void ShowErrorWithTroubleshootingLink(string message, IWin32Window owner, VoidDelegate linkClickedCallback)
        {
            using (var form = new FrmMessageWithLink { Message = message, Icon = SystemIcons.Error, Text = Application.ProductName })
            {
                if (linkClickedCallback != null)
                {
                    form.LinkText = UICommonStrings.TEXT_TROUBLESHOOTING;
                    form.LinkCallback += () => linkClickedCallback();
                }
                // The using block disposes the form once the modal dialog returns.
                form.ShowDialog(owner);
            }
        }

        /// <summary>Shows the help topic of the given ID.</summary>
        public void ShowHelp(int helpID)
        {
            HelpID = helpID;
            ShowHelp();
        }
    }
}

/*
 * Builds a message box in code: a message label on top and a show/hide details link under it. The
 * link is visible only when details text is given. Below them sit a details box that starts hidden
 * and a row of buttons along the bottom. Clicking the link toggles the box and sets the client
 * height to 280 when it shows and back to 130 when it hides. Buttons replaces the row with OK, OK
 * and Cancel, or Yes and No; the constructor starts with OK alone.
 */
using System.Drawing;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows
{
    /// <summary>A message box whose details show under the message on demand.</summary>
    public class FrmDetailedMessageBox : FrmBase
    {
        private readonly TextBox m_details = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Visible = false };
        private readonly FlowLayoutPanel m_buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
        private DetailedMsgBoxButtons m_kind;

        public FrmDetailedMessageBox(string title, string message, string details)
        {
            Text = title;
            ClientSize = new Size(420, 130);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            RestorePositionInFirstPaint = RestoreSizeInFirstPaint = false;
            var text = new Label { Text = message, Dock = DockStyle.Top, Height = 60, Padding = new Padding(8) };
            var toggle = new LinkLabel { Text = UICommonStrings.TEXT_SHOW_DETAILS, Dock = DockStyle.Top, Padding = new Padding(8, 0, 0, 0), Visible = !string.IsNullOrEmpty(details) };
            toggle.LinkClicked += (s, e) =>
            {
                m_details.Visible = !m_details.Visible;
                toggle.Text = m_details.Visible ? UICommonStrings.TEXT_HIDE_DETAILS : UICommonStrings.TEXT_SHOW_DETAILS;
                // Only the height changes; the width the user left stays.
                ClientSize = new Size(ClientSize.Width, m_details.Visible ? 280 : 130);
            };
            m_details.Text = details;
            // Order matters for docking: the control added last docks first. The buttons take the
            // bottom, the message label the top, the link sits under the label, and the Fill
            // details box gets what remains.
            Controls.Add(m_details);
            Controls.Add(toggle);
            Controls.Add(text);
            Controls.Add(m_buttons);
            Buttons = DetailedMsgBoxButtons.Ok;
        }

        public DetailedMsgBoxButtons Buttons
        {
            get { return m_kind; }
            set
            {
                m_kind = value;
                // Removes the previous buttons, so setting Buttons again never doubles the row.
                m_buttons.Controls.Clear();
                // With right-to-left flow the first button is rightmost: OkCancel shows Cancel at
                // the right edge and OK left of it. YesNo likewise shows No right and Yes left.
                // Each button's text is the result's enum name.
                DialogResult[] results = value == DetailedMsgBoxButtons.OkCancel ? new[] { DialogResult.Cancel, DialogResult.OK }
                    : value == DetailedMsgBoxButtons.YesNo ? new[] { DialogResult.No, DialogResult.Yes }
                    : new[] { DialogResult.OK };
                foreach (DialogResult r in results)
                    m_buttons.Controls.Add(new Button { Text = r.ToString(), DialogResult = r });
            }
        }
    }
}

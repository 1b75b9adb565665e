/*
 * Builds a new WinForms window with the agreement in a read-only text box for each call, shows it
 * modally and disposes it afterwards. ShowEULAWindow returns true only for the Yes dialog result,
 * which only the Accept button gives. Decline, Escape and the close box give No or Cancel. In
 * view-only mode only Close, which gives Cancel, is offered, so that call always returns false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows.EULA
{
    /// <summary>
    /// Shows the licence agreement. To accept it the user must click Accept; closing the window declines it.
    /// In view-only mode the agreement is shown with a Close button alone.
    /// </summary>
    public class EulaController
    {
        private readonly string m_title;

        public EulaController(string title)
        {
            m_title = title;
        }

        /// <summary>Asks the user to accept the agreement; true when accepted.</summary>
        public bool ShowEULAWindow(IntPtr owner)
        {
            return ShowEULAWindow(owner, false);
        }

        public bool ShowEULAWindow(IntPtr owner, bool viewOnly)
        {
            using (Form form = createWindow(viewOnly))
                return form.ShowDialog(owner == IntPtr.Zero ? null : new OwnerWindow(owner)) == DialogResult.Yes;
        }

        private Form createWindow(bool viewOnly)
        {
            var form = new Form
            {
                Text = m_title,
                ClientSize = new Size(560, 420),
                StartPosition = FormStartPosition.CenterScreen,
                MinimizeBox = false,
                ShowInTaskbar = true
            };
            var text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Text = UICommonStrings.EULA_TEXT };
            // Right-to-left flow puts the first added button at the right edge.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            if (viewOnly)
            {
                var close = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
                buttons.Controls.Add(close);
                form.CancelButton = close;
            }
            else
            {
                var decline = new Button { Text = UICommonStrings.EULA_DECLINE, DialogResult = DialogResult.No, AutoSize = true };
                var accept = new Button { Text = UICommonStrings.EULA_ACCEPT, DialogResult = DialogResult.Yes, AutoSize = true };
                // Decline is added first, so it sits rightmost and Accept sits to its left.
                buttons.Controls.AddRange(new Control[] { decline, accept });
                // Escape clicks Decline, which gives No and so false.
                form.CancelButton = decline;
            }
            // The Fill box is added before the Bottom panel: the control added last is docked
            // first, so the panel takes the bottom strip and the text box fills the rest.
            form.Controls.Add(text);
            form.Controls.Add(buttons);
            return form;
        }

        /// <summary>
        /// Wraps a raw window handle as the owner type ShowDialog takes.
        /// </summary>
        private sealed class OwnerWindow : IWin32Window
        {
            public OwnerWindow(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; }
        }
    }
}

/*
 * Shows the given warning text in a scrollable, unwrapped box. The OK button is docked below it,
 * and both OK and Escape close the dialog with OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>Shows a list of warnings in a text box.</summary>
    public class FrmWarningList : FrmBase
    {
        public readonly TextBox textWarnings = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, WordWrap = false };

        public FrmWarningList(string warnings)
        {
            Size = new Size(520, 360);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            RestorePositionInFirstPaint = false;
            textWarnings.Text = warnings;
            var close = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            CancelButton = close;
            Controls.Add(textWarnings);
            // Docking lays out later-added controls first, so the button claims the bottom strip
            // before the fill box takes the rest.
            Controls.Add(close);
        }
    }
}

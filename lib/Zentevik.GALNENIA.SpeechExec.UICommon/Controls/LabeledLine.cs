/*
 * Draws a thin etched rule across the control's width, starting after the caption text when a
 * caption is set.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>A horizontal separator line with an optional caption at its left.</summary>
    public class LabeledLine : Control
    {
        public LabeledLine()
        {
            SetStyle(ControlStyles.Selectable, false);
            Height = 16;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = 0;
            if (!string.IsNullOrEmpty(Text))
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, new Point(0, 0), ForeColor);
                // The rule begins 4 pixels past the measured width of the caption.
                x = TextRenderer.MeasureText(Text, Font).Width + 4;
            }
            int y = Height / 2;
            // A dark line with a light line one pixel below it gives the etched look, drawn at
            // half the control's height.
            e.Graphics.DrawLine(SystemPens.ControlDark, x, y, Width, y);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, x, y + 1, Width, y + 1);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }
}

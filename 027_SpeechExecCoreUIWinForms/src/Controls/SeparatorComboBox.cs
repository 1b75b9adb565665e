using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SpeechExec.Core.UI.WinForms.Controls
{
    /// <summary>
    /// A combo box that draws a line under the items set with SetSeparator (owner-drawn when DrawMode
    /// is OwnerDrawVariable): the line is SeparatorWidth wide in SeparatorColor and SeparatorStyle, with
    /// SeparatorMargin pixels above and below it.
    /// </summary>
    public class SeparatorComboBox : ComboBox
    {
        private readonly List<int> _separators = new List<int>();

        public Color SeparatorColor { get; set; }

        public int SeparatorMargin { get; set; }

        public DashStyle SeparatorStyle { get; set; }

        public int SeparatorWidth { get; set; }

        /// <summary>Draws a separator below the item at the given index.</summary>
        public void SetSeparator(int index)
        {
            if (!_separators.Contains(index))
            {
                _separators.Add(index);
            }
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            e.ItemHeight = Font.Height + 2;
            if (_separators.Contains(e.Index))
            {
                e.ItemHeight += SeparatorWidth + 2 * SeparatorMargin;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || DrawMode == DrawMode.Normal)
            {
                base.OnDrawItem(e);
                return;
            }
            e.DrawBackground();
            Rectangle textBounds = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, Font.Height + 2);
            TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, textBounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            // The line belongs to the list only, not to the edit part that shows the selection.
            if (_separators.Contains(e.Index) && (e.State & DrawItemState.ComboBoxEdit) == 0)
            {
                int y = textBounds.Bottom + SeparatorMargin + SeparatorWidth / 2;
                using (Pen pen = new Pen(SeparatorColor, SeparatorWidth) { DashStyle = SeparatorStyle })
                {
                    e.Graphics.DrawLine(pen, e.Bounds.Left, y, e.Bounds.Right, y);
                }
            }
            e.DrawFocusRectangle();
        }
    }
}

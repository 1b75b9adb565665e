using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>
    /// The list box of the program's common style. Owner drawn, it shows each <see cref="ExecListBoxItem"/> with the
    /// picture of its image index from <see cref="ImageList"/> in front of its text.
    /// </summary>
    public class ExecListBox : ListBox
    {
        public ExecListBox()
        {
            ImageList = new ImageList();
        }

        public ImageList ImageList { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                var item = Items[e.Index] as ExecListBoxItem;
                int textLeft = e.Bounds.Left;
                if (item != null && item.ImageIndex >= 0 && item.ImageIndex < ImageList.Images.Count)
                {
                    e.Graphics.DrawImage(ImageList.Images[item.ImageIndex], e.Bounds.Left, e.Bounds.Top);
                    textLeft += ImageList.ImageSize.Width + 2;
                }
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font,
                    new Rectangle(textLeft, e.Bounds.Top, e.Bounds.Right - textLeft, e.Bounds.Height), e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}

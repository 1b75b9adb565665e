using System.Drawing;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>Image cutting and overlaying for icons.</summary>
    public static class ImageHelper
    {
        /// <summary>The part of the image from (<paramref name="x"/>, <paramref name="y"/>) to its right and bottom edges.</summary>
        public static Image CutImage(Image image, int x, int y)
        {
            var part = new Bitmap(image.Width - x, image.Height - y);
            using (Graphics g = Graphics.FromImage(part))
                g.DrawImage(image, new Rectangle(0, 0, part.Width, part.Height), new Rectangle(x, y, part.Width, part.Height), GraphicsUnit.Pixel);
            return part;
        }

        /// <summary>The first image with the second drawn over it.</summary>
        public static Image MergeImages(Image background, Image overlay)
        {
            var merged = new Bitmap(background.Width, background.Height);
            using (Graphics g = Graphics.FromImage(merged))
            {
                g.DrawImage(background, 0, 0, background.Width, background.Height);
                g.DrawImage(overlay, 0, 0, overlay.Width, overlay.Height);
            }
            return merged;
        }

        /// <summary>The two images side by side.</summary>
        public static Image CombineImages(Image left, Image right)
        {
            var combined = new Bitmap(left.Width + right.Width, System.Math.Max(left.Height, right.Height));
            using (Graphics g = Graphics.FromImage(combined))
            {
                g.DrawImage(left, 0, 0, left.Width, left.Height);
                g.DrawImage(right, left.Width, 0, right.Width, right.Height);
            }
            return combined;
        }
    }
}

using System.Collections.Generic;
using System.Drawing;

namespace SpExec.Common.Resources.Resources
{
    /// <summary>The small icons of the audio file types (the file-type column and status panels show them):
    /// a 16x16 tile with the type's short name, drawn once per type.</summary>
    public static class MediaTypes
    {
        private static readonly Dictionary<string, Image> s_images = new Dictionary<string, Image>();

        public static Image MediaTypeWav { get { return get("WAV", Color.SteelBlue); } }
        public static Image MediaTypeDs2 { get { return get("DS2", Color.DarkGreen); } }
        public static Image MediaTypeDss { get { return get("DSS", Color.SeaGreen); } }
        public static Image MediaTypeMp3 { get { return get("MP3", Color.DarkOrange); } }
        public static Image MediaTypeDra { get { return get("DRA", Color.Firebrick); } }
        public static Image MediaTypeWma { get { return get("WMA", Color.MediumPurple); } }
        public static Image MediaTypeM4A { get { return get("M4A", Color.Teal); } }

        private static Image get(string name, Color color)
        {
            lock (s_images)
            {
                Image image;
                if (!s_images.TryGetValue(name, out image))
                {
                    Bitmap bitmap = new Bitmap(16, 16);
                    using (Graphics g = Graphics.FromImage(bitmap))
                    using (Brush back = new SolidBrush(color))
                    using (Font font = new Font(FontFamily.GenericSansSerif, 5.5f, FontStyle.Bold, GraphicsUnit.Pixel))
                    {
                        g.FillRectangle(back, 0, 2, 16, 12);
                        g.DrawString(name, font, Brushes.White, 0, 4);
                    }
                    s_images[name] = image = bitmap;
                }
                return image;
            }
        }
    }
}

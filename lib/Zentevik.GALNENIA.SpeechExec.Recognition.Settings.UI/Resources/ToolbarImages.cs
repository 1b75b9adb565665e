// The toolbar pictures are not part of the repository: each is a blank (transparent) placeholder of its size.
using System.Drawing;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Resources
{
    /// <summary>The pictures of the recognition and correction toolbars (…_s small, …_l large).</summary>
    public static class ToolbarImages
    {
        public static Bitmap Cancel_l => new Bitmap(32, 32);
        public static Bitmap FontColor => new Bitmap(16, 16);
        public static Bitmap Volume_s => new Bitmap(16, 16);
        public static Bitmap Speed_s => new Bitmap(16, 16);
        public static Bitmap Tone_s => new Bitmap(16, 16);
    }
}

// The slider pictures are not part of the repository: each is a blank (transparent) placeholder of its size.
using System.Drawing;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources
{
    /// <summary>The pictures of the volume, speed and tone sliders.</summary>
    internal static class Images
    {
        internal static Bitmap slider_volume => new Bitmap(16, 16);
        internal static Bitmap slider_speed => new Bitmap(16, 16);
        internal static Bitmap slider_tone => new Bitmap(16, 16);
    }
}

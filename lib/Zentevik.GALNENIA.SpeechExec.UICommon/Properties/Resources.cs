/*
 * Hands out the shared pictures as fully transparent bitmaps and icons. They are 14 or 16 pixels
 * square, except the 500 by 60 title gradient.
 */
using System.Drawing;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Properties
{
    /// <summary>
    /// The shared pictures. The original pictures are not part of this build: each is a blank (transparent)
    /// placeholder of its size.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Each property builds a new bitmap on every read, so two reads never return the same
        /// instance.
        /// </summary>
        public static Bitmap helpicon_14x14 => blank(14);

        public static Bitmap warning_16x16 => blank(16);

        public static Bitmap SelectAllForDownload => blank(16);

        public static Bitmap DeselectAllForDownload => blank(16);

        public static Bitmap RightsNone => blank(16);

        public static Bitmap RightsNoDelete => blank(16);

        public static Bitmap RightsNoDictPropEdit => blank(16);

        public static Bitmap RightsNoSoundFileEdit => blank(16);

        public static Icon UserNotLocked => blankIcon(16);

        public static Icon AdminNotLocked => blankIcon(16);

        public static Bitmap AdminLocked => blank(16);

        public static Bitmap UserLocked => blank(16);

        public static Bitmap wizard_title_gradient => new Bitmap(500, 60);

        private static Icon blankIcon(int size)
        {
            // GetHicon turns the blank bitmap into an icon handle, which Icon.FromHandle wraps.
            return Icon.FromHandle(blank(size).GetHicon());
        }

        private static Bitmap blank(int size)
        {
            // A new Bitmap is 32-bit ARGB with every pixel zero, which is transparent.
            return new Bitmap(size, size);
        }
    }
}

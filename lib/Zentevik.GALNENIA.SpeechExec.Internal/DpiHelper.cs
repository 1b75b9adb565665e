/*
 * Works out display scaling from the DPI reported by a Graphics made over a new 1×1 bitmap,
 * relative to 96 DPI. Any failure gives 1, meaning no scaling.
 */
using System;
using System.Drawing;

namespace Zentevik.GALNENIA.SpeechExec.Internal
{
    public static class DpiHelper
    {
        private const float DefaultDpi = 96f;

        /// <summary>The screen's scaling against 96 DPI (1.0 = 100 %); vertical when asked.</summary>
        public static float GetScaleFactor(bool vertical = false)
        {
            try
            {
                using (Bitmap bitmap = new Bitmap(1, 1))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // For example, 144 DPI / 96 gives 1.5, which is 150 %.
                    return (vertical ? graphics.DpiY : graphics.DpiX) / DefaultDpi;
                }
            }
            catch (Exception)
            {
                return 1f;
            }
        }
    }
}

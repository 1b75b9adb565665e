using System.Globalization;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>Numbers in the culture-independent form the product stores.</summary>
    public static class NumberHelper
    {
        /// <summary>Parses a stored number; 0 when the text isn't one.</summary>
        public static int innerStringToInt(string s)
        {
            int value;
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static string intToInnerString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}

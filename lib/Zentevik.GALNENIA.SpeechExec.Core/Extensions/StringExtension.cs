namespace Zentevik.GALNENIA.SpeechExec.Core.Extensions
{
    public static class StringExtension
    {
        /// <summary>The text with its first letter in upper case ("müller" gives "Müller").</summary>
        public static string CapitalizeFirstLetter(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return char.ToUpper(text[0]) + text.Substring(1);
        }
    }
}

using System.Globalization;
using System.Text;

namespace Zentevik.GALNENIA.SpeechExec.Core.Extensions
{
    /// <summary>Text changes used through ObjectFactory so that callers can replace them.</summary>
    public class StringManipulator
    {
        /// <summary>The text with the accents taken off its letters ("Bérénice" gives "Berenice"); null stays null.</summary>
        public virtual string RemoveAllAccents(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            StringBuilder result = new StringBuilder(text.Length);
            foreach (char c in text.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    result.Append(c);
            }
            return result.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}

/*
 * Replaces {name} placeholders in a text with values from a dictionary, optionally ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Zentevik.GALNENIA.SpeechExec.Delivery.Templates
{
    /// <summary>Fills the {name} placeholders of a text; unknown placeholders stay as they are.</summary>
    public class StringFormatHelper
    {
        public string Format(string text, Dictionary<string, string> placeHolders, bool bIgnoreCase)
        {
            if (string.IsNullOrEmpty(text) || placeHolders == null)
                return text;
            // Copying the dictionary applies the chosen comparer; keys differing only by case make
            // this copy throw when case is ignored.
            var values = new Dictionary<string, string>(placeHolders, bIgnoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
            // Braces cannot nest: in "{a{b}}" only "{b}" matches, so with b set to 1 the result is
            // "{a1}".
            return Regex.Replace(text, @"\{([^{}]+)\}", m => values.TryGetValue(m.Groups[1].Value, out string value) ? value : m.Value);
        }
    }
}

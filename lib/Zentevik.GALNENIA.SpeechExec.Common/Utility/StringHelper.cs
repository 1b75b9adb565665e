using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>String helpers.</summary>
    public static class StringHelper
    {
        private static readonly Regex s_emailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>Compares two strings, optionally ignoring case; null equals only null.</summary>
        public static bool compare(string a, string b, bool ignoreCase)
        {
            return string.Equals(a, b, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        }

        /// <summary>Appends <paramref name="postfix"/> unless the string is empty.</summary>
        public static void addPostfixIfNotEmpty(ref string s, string postfix)
        {
            if (!string.IsNullOrEmpty(s))
                s += postfix;
        }

        /// <summary>Removes the characters that a file name can't hold.</summary>
        public static string cleanFileNameString(string s)
        {
            return cleanFileNameString(s, "");
        }

        /// <summary>Replaces the characters that a file name can't hold with <paramref name="replacement"/>.</summary>
        public static string cleanFileNameString(string s, string replacement)
        {
            char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            return string.Join(replacement, s.Split(invalid));
        }

        /// <summary>The index of a path in the list, comparing paths as directories; -1 when absent.</summary>
        public static int IndexOfPath(this IList<string> paths, string path)
        {
            for (int i = 0; i < paths.Count; i++)
            {
                if (DirectoryHelper.dirCompareByPath(paths[i], path))
                    return i;
            }
            return -1;
        }

        public static bool IsEmailFormat(string s)
        {
            return !string.IsNullOrEmpty(s) && s_emailRegex.IsMatch(s.Trim());
        }

        /// <summary>The union of two lists (in order, without duplicates).</summary>
        public static List<string> MergeStringLists(string[] list1, string[] list2, bool caseSensitive)
        {
            var comparer = caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
            return list1.Concat(list2).Where(s => !string.IsNullOrEmpty(s)).Distinct(comparer).ToList();
        }

        /// <summary>The union of two lists given as <paramref name="separator"/>-separated strings.</summary>
        public static List<string> MergeStringLists(string list1, string list2, string separator, bool caseSensitive)
        {
            var sep = new[] { separator };
            return MergeStringLists((list1 ?? "").Split(sep, StringSplitOptions.RemoveEmptyEntries), (list2 ?? "").Split(sep, StringSplitOptions.RemoveEmptyEntries), caseSensitive);
        }

        /// <summary>The word after <paramref name="position"/> (skipping the rest of the current word and the blanks).</summary>
        public static void SelectNextWord(string text, int position, out int selectionStart, out int wordLength)
        {
            int i = Math.Max(0, Math.Min(position, text.Length));
            while (i < text.Length && !char.IsWhiteSpace(text[i])) i++;
            while (i < text.Length && char.IsWhiteSpace(text[i])) i++;
            selectionStart = i;
            while (i < text.Length && !char.IsWhiteSpace(text[i])) i++;
            wordLength = i - selectionStart;
        }

        /// <summary>The word before <paramref name="position"/>.</summary>
        public static void SelectPreviousWord(string text, int position, out int selectionStart, out int wordLength)
        {
            int i = Math.Max(0, Math.Min(position, text.Length));
            while (i > 0 && !char.IsWhiteSpace(text[i - 1])) i--;
            while (i > 0 && char.IsWhiteSpace(text[i - 1])) i--;
            int end = i;
            while (i > 0 && !char.IsWhiteSpace(text[i - 1])) i--;
            selectionStart = i;
            wordLength = end - i;
        }
    }
}

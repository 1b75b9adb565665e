using System.Collections.Generic;
using SubSystems.TE;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.WordProcessing
{
    public static class TernPictureExtension
    {
        private static readonly string[] HiddenGroups = { @"\*", @"\fonttbl", @"\colortbl", @"\stylesheet", @"\info", @"\nonshppict" };

        /// <summary>
        /// The pictures of the editor's document, read from its RTF: each takes one position of the text, which its
        /// selected text leaves out. Text positions are counted as the editor counts them (a paragraph or line mark,
        /// a tab or a special character is one position; the font and colour tables and hidden groups are none).
        /// </summary>
        public static IEnumerable<TernPicture> GetPicturesFromText(this Tern tern)
        {
            string rtf = tern.GetTerBuffer();
            var pictures = new List<TernPicture>();
            int position = 0, depth = 0, hiddenFrom = int.MaxValue;
            for (int i = 0; i < rtf.Length; i++)
            {
                char c = rtf[i];
                if (c == '{')
                {
                    depth++;
                    if (depth >= hiddenFrom)
                        continue;
                    if (string.CompareOrdinal(rtf, i + 1, @"\pict", 0, 5) == 0 || string.CompareOrdinal(rtf, i + 1, @"\*\shppict", 0, 10) == 0)
                    {
                        pictures.Add(new TernPicture(position++, 1));
                        hiddenFrom = depth;
                    }
                    else if (System.Array.Exists(HiddenGroups, g => string.CompareOrdinal(rtf, i + 1, g, 0, g.Length) == 0))
                    {
                        hiddenFrom = depth;
                    }
                }
                else if (c == '}')
                {
                    if (depth-- == hiddenFrom)
                        hiddenFrom = int.MaxValue;
                }
                else if (c == '\\')
                {
                    i = ControlWord(rtf, i, depth < hiddenFrom, ref position);
                }
                else if (depth < hiddenFrom && c != '\r' && c != '\n')
                {
                    position++;
                }
            }
            return pictures;
        }

        /// <summary>Reads the control word or symbol at the backslash, counts the text it stands for; returns its last index.</summary>
        private static int ControlWord(string rtf, int i, bool shown, ref int position)
        {
            int start = ++i;
            if (i >= rtf.Length)
                return i;
            if (!char.IsLetter(rtf[i]))
            {
                if (rtf[i] == '\'')
                    i += 2;
                if (shown && rtf[start] != '*' && rtf[start] != '-' && rtf[start] != '\r' && rtf[start] != '\n')
                    position++;
                return i;
            }
            while (i < rtf.Length && char.IsLetter(rtf[i]))
                i++;
            string word = rtf.Substring(start, i - start);
            if (i < rtf.Length && (rtf[i] == '-' || char.IsDigit(rtf[i])))
            {
                i++;
                while (i < rtf.Length && char.IsDigit(rtf[i]))
                    i++;
            }
            if (shown && (word == "par" || word == "line" || word == "tab" || word == "u"))
                position++;
            if (i < rtf.Length && rtf[i] == ' ')
                i++;
            if (word == "u" && i < rtf.Length && rtf[i] != '\\' && rtf[i] != '{' && rtf[i] != '}')
                i++; // the fallback character of \u
            return i - 1;
        }
    }
}

/*
 * Static helpers that move or reshape a text selection. Each takes selText, selStart, selLength
 * and the text by reference, works on local copies, and writes the new selection back into those
 * arguments. Nothing here edits the text; any change happens only where a caller applies the
 * returned selection, replacement text or positions. A word is a maximal run of letters or digits,
 * and any other character separates words. A clipboard helper places RTF and plain text together.
 */
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers
{
  public sealed class RTFManager
  {
    /// <summary>
    /// With a selection, the new selection is its first character, upper-cased in selText, at the
    /// same start. Without one, the first character of the word holding the caret is chosen: for
    /// "hello world" with the caret at 8, the backward loop stops at the space at 5 and yields
    /// selStart 6, selText "W".
    /// </summary>
    public static void Cap(ref string selText, ref int selStart, ref int selLength, ref string text)
    {
      Trace.LogEnter("RTFManager", "Cap");
      string stext = selText;
      int selstart = selStart;
      if (selLength > 0)
      {
        string cword = stext.Substring(0, 1);
        cword = cword.ToUpperInvariant();
        selLength = 1;
        selText = cword;
        return;
      }
      // A caret just after a separator selects the character at the caret itself; a caret at the
      // end of the text changes nothing.
      if (selStart > 0)
      {
        if (!char.IsLetterOrDigit(text[selStart - 1]))
        {
          if (selStart >= text.Length)
            return;
          selLength = 1;
          selText = text.Substring(selStart, 1).ToUpperInvariant();
          return;
        }
      }
      for (int i = selStart; i > -1; i--)
      {
        // A caret at the end of the text starts the scan at the last character, so text[i] stays
        // in range.
        if (text.Length == i)
          i--;
        if (!char.IsLetterOrDigit(text[i]) || i == 0)
        {
          if (selstart != i || i <= 0)
          {
            selStart = i == 0 ? 0 : i + 1;
            selLength = 1;
            selText = text.Substring(selStart, selLength).ToUpperInvariant();
            return;
          }
        }
      }
    }
    
    /// <summary>
    /// Returns the positions of the spaces and tabs in selText, each as selStart plus its index
    /// after the earlier ones were removed, so the list suits deleting one character at a time in
    /// order: "a b c" at 10 gives 11, then 12. The ref values end on the last hit with selText
    /// empty; an empty selText returns an empty list and changes nothing.
    /// </summary>
    public static List<int> Merge(ref string selText, ref int selStart, ref int selLength)
    {
      Trace.LogEnter("RTFManager", "Merge");
      List<int> results = new List<int>();
      int selstart = selStart;
      int selPosInSelection;
      string stext = selText;

      if (String.IsNullOrEmpty(stext))
        return results;

      // Cheking for space and tabs
      if ((selPosInSelection = stext.IndexOfAny(new char[] { ' ', '\t' })) != -1)
      {
        // Replacing spaces and tabs inside the selection
        while (selPosInSelection != -1)
        {
          selStart = selstart + selPosInSelection;
          selLength = 1;
          selText = "";
          results.Add(selStart);
          // Dropping the found character shifts the later indexes down by one, which keeps each
          // recorded position valid after the earlier deletions.
          stext = stext.Substring(0, selPosInSelection) + stext.Substring(selPosInSelection + 1);
          selPosInSelection = stext.IndexOfAny(new char[] { ' ', '\t' });
        }
      }
      return results;
    }

    /// <summary>
    /// Selects the next word after the selection end; if that end sits inside a word, the rest of
    /// that word is skipped first. For "one two three" with the caret at 1, ntext is "ne two
    /// three", the word starts at 3 and is 3 long, giving selStart 4, selLength 3. With no word
    /// found the caret moves to the end of the text; an exception is swallowed and leaves the
    /// arguments unchanged.
    /// </summary>
    public static void MarkNextWord(ref string selText, ref int selStart, ref int selLength, ref string text)
    {
      Trace.LogEnter("RTFManager", "End");
      try
      {
        //Get the selection
        int selEnd = selStart + selLength;
        string ntext;
        if (selEnd < text.Length)
          ntext = text.Substring(selEnd);
        else
          ntext = text.Substring(text.Length);
        int start = 0;
        int len = 0;

        char prevWordChar;
        if (selEnd > 0)
        {
          // A selection end past the text takes the last character as the one before it; ntext is
          // then empty.
          if (selEnd > text.Length)
          {
            prevWordChar = text[text.Length - 1];
          }
          else
            prevWordChar = text[selEnd - 1];
        }
        else
          prevWordChar = '.';
        char nextWordChar = text.Length > selEnd ? text[selEnd] : '.';
        bool again = false;
        bool done = false;

        if (char.IsLetterOrDigit(prevWordChar) && char.IsLetterOrDigit(nextWordChar))
        {
          again = false;
          done = false;
          for (int i = 0; i < ntext.Length; i++)
          {
            if (!again)
            {
              if (!(char.IsLetterOrDigit(ntext[i])))
                again = true;
            }
            else if (!done)
            {
              if ((char.IsLetterOrDigit(ntext[i])))
              {
                start = i;
                done = true;
              }
            }
            else if (!(char.IsLetterOrDigit(ntext[i])))
            {
              len = i - start;
              break;
            }
          }
        }
        else
        {
          done = false;
          for (int i = 0; i < ntext.Length; i++)
          {
            if (!done)
            {
              if (char.IsLetterOrDigit(ntext[i]))
              {
                start = i;
                done = true;
              }
            }
            else if (!(char.IsLetterOrDigit(ntext[i])))
            {
              len = i - start;
              break;
            }
          }
        }

        if (done)
        {
          selStart = start + selEnd;
          // len stays 0 when the word runs to the end of the text, so the rest of ntext is taken.
          selLength = len == 0 ? ntext.Length - start : len;
        }
        else
        {
          selStart = text.Length;
          selLength = 0;
        }
      }
      catch { }
    }

    /// <summary>
    /// Selects the word before the caret, ignoring selLength; from inside a word it skips back over
    /// that word first. For "one two three" with the caret at 9, the scan leaves "t", finds the end
    /// of "two" at 7 and its start at 4. A word reaching index 0 keeps begin 0; with none found
    /// only selLength becomes 0, and a caret past the text throws inside the try and changes
    /// nothing.
    /// </summary>
    public static void MarkPreviousWord(ref string selText, ref int selStart, ref int selLength, ref string text)
    {
      Trace.LogEnter("RTFManager", "Home");   
      try
      {
        int selStart2 = selStart;
        string ntext = text.Substring(0, selStart2);
        int end = 0;
        int begin = 0;
        char prevWordChar = selStart2 > 0 ? text[selStart2 - 1] : '.';
        char nextWordChar = text.Length > selStart2 ? text[selStart2] : '.';
        bool again = false;
        bool done = false;

        if (char.IsLetterOrDigit(prevWordChar) && char.IsLetterOrDigit(nextWordChar))
        {
          again = false;
          done = false;
          for (int i = ntext.Length - 1; i >= 0; i--)
          {
            if (!again)
            {
              if (!(char.IsLetterOrDigit(ntext[i])))
                again = true;
            }
            else if (!done)
            {
              if ((char.IsLetterOrDigit(ntext[i])))
              {
                end = i + 1;
                done = true;
              }
            }
            else if (!(char.IsLetterOrDigit(ntext[i])))
            {
              begin = i + 1;
              break;
            }
          }
        }
        else
        {
          //Keep original code that if cursor is on whitespace it goes backwards
          again = false;
          done = false;
          for (int i = ntext.Length - 1; i >= 0; i--)
          {
            if (!done)
            {
              if ((char.IsLetterOrDigit(ntext[i])))
              {
                end = i + 1;
                done = true;
              }
            }
            else if (!(char.IsLetterOrDigit(ntext[i])))
            {
              begin = i + 1;
              break;
            }
          }
        }

        if (done)
        {
          selStart = begin;
          selLength = end - begin;
        }
        else
          selLength = 0;
      }
      catch { }
    }

    /// <summary>
    /// Both formats go in one data object so a target can take either; passing true keeps the data
    /// on the clipboard after the application exits, and a clipboard failure is ignored.
    /// </summary>
    public static void CopyTextToClipboard(string plainText, string rtfText)
    {
      Trace.LogEnter("RTFManager", "CopyTextToClipboard");
      DataObject dataObject = new DataObject();
      dataObject.SetData(DataFormats.Rtf, true, rtfText);
      dataObject.SetData(DataFormats.Text, true, plainText);
      try
      {
        Clipboard.SetDataObject(dataObject, true);
      }
      catch { }
    }
  }
}

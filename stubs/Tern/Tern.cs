// Stand-in for the TE Edit Control, the third-party rich-text editor of the correction window, on a WinForms
// RichTextBox: only the members its caller uses. A position is a line (a paragraph of the text) and a column in it, or
// an absolute character position (a column of -1 marks the line value as absolute, a line of -1 the end). The RTF's
// bookmarks ({\*\bkmkstart name}) are the tags 1..n; they keep their place in the text while it is edited. A picture
// ({\pict ...}) is kept as it came in the RTF and counts as one character of the text, which is not drawn and not part
// of the selected text. The control's own menus, speed keys, status bar, pagination and licence do not exist here:
// their settings are kept and change nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SubSystems.TE
{
    /// <summary>
    /// Sits on top of the text box. SetTerBuffer replaces each bookmark and picture group of the
    /// RTF with a #~kind index~# token and lets the text box parse the rest. ResolveMarks then
    /// takes the tokens out, storing bookmark offsets in _bookmarks and each picture's RTF in
    /// _pictures behind a placeholder character. After each edit made outside loading,
    /// OnTextChanged compares the new text with the copy in _text by their common start and end,
    /// which moves bookmarks and drops the pictures of the changed span, so _text must be refreshed
    /// at the end of every load. GetTerBuffer runs this path backwards in a separate RichTextBox
    /// loaded with the RTF: it writes tokens at the stored offsets, then swaps them in the written
    /// RTF. Lines and columns are counted by newline characters, and commands go through
    /// TerCommand, which raises Preprocess, checks TerMenuEnable2, runs Execute, then raises Action
    /// and UpdateToolbar.
    /// </summary>
    public class Tern : RichTextBox
    {
        public const int TAG_BOOKMARK = 1;
        /// <summary>Flag of TerPosTagEx: the tag is given by its number, not its name.</summary>
        public const int TTF_BNUMBER = 2;
        /// <summary>Flag of TerSearchReplace2: the case of the letters must match.</summary>
        public const int SRCH_MATCH_CASE = 1;

        // Commands (menu ids) of the editor.
        private const int CmdCut = 628, CmdCopy = 629, CmdPaste = 630, CmdUndo = 638, CmdPrint = 643, CmdBold = 648,
            CmdUnderline = 649, CmdItalic = 650, CmdFont = 655, CmdAlignCenter = 657, CmdAlignRight = 658, CmdSubscript = 729,
            CmdRedo = 747, CmdSuperscript = 748, CmdAlignLeft = 772;
        // Paragraph flags of TerGetParaInfo.
        private const int ParaCenter = 1, ParaRight = 2, ParaLeft = 1024;

        private const char PictureChar = '\u0001';
        private static readonly Regex TokenPattern = new Regex("#~([bpu])([0-9]+)~#");
        private static readonly Regex PictureGroupStart = new Regex(@"\{\\(\*\\shppict|pict|nonshppict)\b");

        public delegate void EventUpdateToolbar(object sender);
        public delegate void EventAction(object sender, int actionType, int actionId);
        public delegate void EventPreprocess(object sender, int actionType, int actionId);

        private sealed class Bookmark
        {
            public string Name;
            public int Position;
        }

        private readonly List<Bookmark> _bookmarks = new List<Bookmark>();
        private readonly List<string> _pictures = new List<string>();
        private readonly List<Font> _fonts = new List<Font>();
        private readonly Dictionary<int, bool> _speedKeys = new Dictionary<int, bool>();
        private readonly Dictionary<int, string> _customMessages = new Dictionary<int, string>();
        private string _text = "";
        private bool _loading;
        private bool _quiet;
        private bool _commandIgnored;
        private int _flags;
        private int _flags5;

        /// <summary>The selection or the formatting at it changed.</summary>
        public event EventUpdateToolbar UpdateToolbar;
        /// <summary>A command was done (type 1, the command's id).</summary>
        public event EventAction Action;
        /// <summary>A command is about to be done; TerIgnoreCommand in a handler cancels it.</summary>
        public event EventPreprocess Preprocess;

        // Options the designer sets.
        public bool BorderMargin { get; set; }
        public int Command { get; set; }
        public string Data { get; set; }
        public string DictPath { get; set; }
        public bool DoClassCleanup { get; set; }
        public object DocX { get; set; }
        public bool FittedView { get; set; }
        public bool HorzScrollBar { get; set; }
        public string HtmlAddOnKey { get; set; }
        public bool InServer { get; set; }
        public bool InWebPage { get; set; }
        public bool PageMode { get; set; }
        public bool PrintViewMode { get; set; }
        public bool RTFOutput { get; set; }
        public bool ShowRuler { get; set; }
        public bool ShowStatusBar { get; set; }
        public bool ShowToolBar { get; set; }
        public bool ShowVertRuler { get; set; }
        public string SpellTimeDllFolder { get; set; }
        public string SpellTimeKey { get; set; }
        public string TernKey { get; set; }
        public bool UseWindow { get; set; }
        public bool VertScrollBar { get; set; }

        public bool ReadOnlyMode
        {
            get { return ReadOnly; }
            set { ReadOnly = value; }
        }

        /// <summary>The control's licence key: the stand-in is not licensed software and keeps none.</summary>
        public static void TerSetLicenseKey(string key)
        {
        }

        #region Document

        /// <summary>Loads an RTF document (or plain text); its bookmarks and pictures are taken apart from the text.</summary>
        public bool SetTerBuffer(string buffer, string title)
        {
            _loading = true;
            try
            {
                _bookmarks.Clear();
                _pictures.Clear();
                buffer = buffer ?? "";
                if (!buffer.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal))
                {
                    Text = buffer;
                }
                else
                {
                    var names = new List<string>();
                    var pictures = new List<string>();
                    buffer = Regex.Replace(buffer, @"\{\\\*\\bkmkend [^}]*\}", "");
                    buffer = Regex.Replace(buffer, @"\{\\\*\\bkmkstart ([^}]*)\}", m =>
                    {
                        names.Add(m.Groups[1].Value.Trim());
                        return Mark('b', names.Count - 1);
                    });
                    Rtf = TakePictures(buffer, pictures);
                    ResolveMarks(names, pictures);
                }
                ClearUndo();
                Modified = false;
                _text = base.Text;
            }
            finally
            {
                _loading = false;
            }
            OnUpdateToolbar();
            return true;
        }

        /// <summary>The document as RTF, with its bookmarks and pictures where they stand in the text.</summary>
        public string GetTerBuffer()
        {
            string text = base.Text;
            var copy = new RichTextBox { Rtf = SpellWideCharacters(Rtf, text) };
            if (copy.TextLength > text.Length)
            {
                copy.Select(text.Length, copy.TextLength - text.Length);
                copy.SelectedText = "";
            }
            // Marks for the pictures, the characters the RTF writer cannot spell and the bookmarks; put in from the end so
            // that the positions before stay valid, the bookmarks of a position before its character.
            var marks = new List<Tuple<int, char, int>>();
            for (int i = 0, picture = 0; i < text.Length; i++)
            {
                if (text[i] == PictureChar)
                    marks.Add(Tuple.Create(i, 'p', picture++));
                else if (text[i] > 0xFF)
                    marks.Add(Tuple.Create(i, 'u', (int)text[i]));
            }
            for (int i = 0; i < _bookmarks.Count; i++)
                marks.Add(Tuple.Create(_bookmarks[i].Position, 'b', i));
            foreach (var mark in marks.OrderByDescending(m => m.Item1).ThenBy(m => m.Item2 == 'b' ? 1 : 0).ThenByDescending(m => m.Item3))
            {
                copy.Select(Math.Min(mark.Item1, copy.TextLength), mark.Item2 == 'b' ? 0 : 1);
                copy.SelectedText = Mark(mark.Item2, mark.Item3);
            }
            // The writer ends the last line with a paragraph mark of its own.
            string rtf = Regex.Replace(copy.Rtf, @"\\par\s*\}\s*$", "}");
            return TokenPattern.Replace(rtf, m =>
            {
                int index = int.Parse(m.Groups[2].Value);
                switch (m.Groups[1].Value)
                {
                    case "p":
                        return index < _pictures.Count ? _pictures[index] : "";
                    case "u":
                        return @"\u" + (short)index + "?";
                    default:
                        string name = _bookmarks[index].Name;
                        return @"{\*\bkmkstart " + name + @"}{\*\bkmkend " + name + "}";
                }
            });
        }

        public bool SaveTerFile(string fileName)
        {
            File.WriteAllText(fileName, GetTerBuffer());
            Modified = false;
            return true;
        }

        public bool TerIsModified()
        {
            return Modified;
        }

        public void TerSetModify(bool modified)
        {
            Modified = modified;
        }

        /// <summary>Lays the document out anew; the text box does so by itself, so only a repaint is left.</summary>
        public bool TerRepaginate(bool repaint)
        {
            if (repaint)
                Invalidate();
            return true;
        }

        /// <summary>The text box writes a character above 0xFF as \' and its hex code, which no reader takes back: each is
        /// spelled as \u instead, in the order of the text.</summary>
        private static string SpellWideCharacters(string rtf, string text)
        {
            int at = 0;
            foreach (char c in text.Where(c => c > 0xFF))
            {
                string written = @"\'" + ((int)c).ToString("X");
                int i = rtf.IndexOf(written, at, StringComparison.Ordinal);
                if (i < 0)
                    continue;
                string spelled = @"\u" + (short)c + "?";
                rtf = rtf.Remove(i, written.Length).Insert(i, spelled);
                at = i + spelled.Length;
            }
            return rtf;
        }

        private static string Mark(char kind, int index)
        {
            return "#~" + kind + index + "~#";
        }

        /// <summary>Puts a mark in place of each picture group of the RTF (the alternative of a picture is dropped).</summary>
        private static string TakePictures(string rtf, List<string> pictures)
        {
            var result = new StringBuilder();
            int at = 0;
            for (Match start = PictureGroupStart.Match(rtf); start.Success; start = PictureGroupStart.Match(rtf, at))
            {
                int end = GroupEnd(rtf, start.Index);
                result.Append(rtf, at, start.Index - at);
                if (start.Groups[1].Value != "nonshppict")
                {
                    result.Append(Mark('p', pictures.Count));
                    pictures.Add(rtf.Substring(start.Index, end - start.Index));
                }
                at = end;
            }
            return result.Append(rtf, at, rtf.Length - at).ToString();
        }

        private static int GroupEnd(string rtf, int start)
        {
            int depth = 0;
            for (int i = start; i < rtf.Length; i++)
            {
                if (rtf[i] == '\\')
                    i++;
                else if (rtf[i] == '{')
                    depth++;
                else if (rtf[i] == '}' && --depth == 0)
                    return i + 1;
            }
            return rtf.Length;
        }

        /// <summary>Takes the marks out of the loaded text: a bookmark keeps the position, a picture becomes its character.</summary>
        private void ResolveMarks(List<string> names, List<string> pictures)
        {
            List<Match> found = TokenPattern.Matches(base.Text).Cast<Match>().ToList();
            int removed = 0;
            foreach (Match mark in found)
            {
                int index = int.Parse(mark.Groups[2].Value);
                if (mark.Groups[1].Value == "p")
                {
                    _pictures.Add(pictures[index]);
                    removed += mark.Length - 1;
                }
                else
                {
                    _bookmarks.Add(new Bookmark { Name = names[index], Position = mark.Index - removed });
                    removed += mark.Length;
                }
            }
            for (int i = found.Count - 1; i >= 0; i--)
            {
                Select(found[i].Index, found[i].Length);
                SelectedText = found[i].Groups[1].Value == "p" ? PictureChar.ToString() : "";
            }
            Select(0, 0);
        }

        /// <summary>After an edit the bookmarks behind it move with the text; those in a removed part go to its start.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            if (!_loading)
                FollowEdit(base.Text);
            base.OnTextChanged(e);
        }

        private void FollowEdit(string text)
        {
            string old = _text;
            int max = Math.Min(old.Length, text.Length), prefix = 0, suffix = 0;
            while (prefix < max && old[prefix] == text[prefix])
                prefix++;
            while (suffix < max - prefix && old[old.Length - 1 - suffix] == text[text.Length - 1 - suffix])
                suffix++;
            int removedEnd = old.Length - suffix;
            int picturesBefore = old.Take(prefix).Count(c => c == PictureChar);
            int picturesRemoved = old.Skip(prefix).Take(removedEnd - prefix).Count(c => c == PictureChar);
            if (picturesBefore < _pictures.Count)
                _pictures.RemoveRange(picturesBefore, Math.Min(picturesRemoved, _pictures.Count - picturesBefore));
            foreach (Bookmark bookmark in _bookmarks)
            {
                if (bookmark.Position > prefix)
                    bookmark.Position = bookmark.Position >= removedEnd ? bookmark.Position + text.Length - old.Length : prefix;
            }
            _text = text;
        }

        #endregion

        #region Positions and selection

        public int TerRowColToAbs(int row, int col)
        {
            string text = base.Text;
            int start = 0;
            for (int line = 0; line < row; line++)
            {
                int end = text.IndexOf('\n', start);
                if (end < 0)
                    return text.Length;
                start = end + 1;
            }
            return Math.Min(start + Math.Max(col, 0), text.Length);
        }

        public bool TerAbsToRowCol(int position, out int row, out int col)
        {
            string text = base.Text;
            position = Math.Max(0, Math.Min(position, text.Length));
            row = 0;
            int start = 0;
            for (int end = text.IndexOf('\n'); end >= 0 && end < position; end = text.IndexOf('\n', end + 1))
            {
                row++;
                start = end + 1;
            }
            col = position - start;
            return true;
        }

        private int ToAbs(int line, int col)
        {
            if (line == -1)
                return TextLength;
            return col == -1 ? Math.Max(0, Math.Min(line, TextLength)) : TerRowColToAbs(line, col);
        }

        public int TerGetCaretPos()
        {
            return SelectionStart;
        }

        /// <summary>The caret: with a column of -1 given, its absolute position; else its line and column.</summary>
        public bool GetTerCursorPos(out int position, ref int col)
        {
            if (col == -1)
            {
                position = SelectionStart;
                return true;
            }
            return TerAbsToRowCol(SelectionStart, out position, out col);
        }

        public bool SetTerCursorPos(int line, int col, bool repaint)
        {
            Select(ToAbs(line, col), 0);
            if (repaint)
                ScrollToCaret();
            return true;
        }

        public bool SelectTerText(int firstLine, int firstCol, int lastLine, int lastCol, bool repaint)
        {
            int first = ToAbs(firstLine, firstCol), last = ToAbs(lastLine, lastCol);
            Select(Math.Min(first, last), Math.Abs(last - first));
            return true;
        }

        public bool DeselectTerText(bool repaint)
        {
            Select(SelectionStart, 0);
            return true;
        }

        /// <summary>The start and end of the selection (the caret twice when none); true when text is selected.</summary>
        public bool TerGetSelection(out int line, out int col, out int endLine, out int endCol)
        {
            TerAbsToRowCol(SelectionStart, out line, out col);
            TerAbsToRowCol(SelectionStart + SelectionLength, out endLine, out endCol);
            return SelectionLength > 0;
        }

        public string TerGetTextSel()
        {
            return SelectedText.Replace(PictureChar.ToString(), "");
        }

        public bool TerGetLine(int line, out string text, out int[] positions)
        {
            string all = base.Text;
            int start = TerRowColToAbs(line, 0);
            int end = all.IndexOf('\n', start);
            if (end < 0)
                end = all.Length;
            text = all.Substring(start, end - start);
            positions = Enumerable.Range(start, end - start).ToArray();
            return true;
        }

        public bool InsertTerText(string text, bool repaint)
        {
            SelectedText = text;
            return true;
        }

        public bool TerInsertText(string text, int line, int col, bool repaint)
        {
            if (line != -1 || col != -1)
                SetTerCursorPos(line, col, false);
            return InsertTerText(text, repaint);
        }

        public bool TerDeleteBlock(bool repaint)
        {
            if (SelectionLength > 0)
                SelectedText = "";
            return true;
        }

        /// <summary>Finds the text from the position on; returns where it starts, or -1. Replacing is not done here.</summary>
        public int TerSearchReplace2(string search, string replace, int flags, int start, int end)
        {
            if (string.IsNullOrEmpty(search))
                return -1;
            string text = base.Text;
            StringComparison comparison = (flags & SRCH_MATCH_CASE) != 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            return start < 0 || start > text.Length ? -1 : text.IndexOf(search, start, comparison);
        }

        #endregion

        #region Tags (bookmarks)

        /// <summary>The name and type of tag <paramref name="index"/> (1..n); with -1 the number of tag slots (n + 1).</summary>
        public int TerGetTagName(int index, out string name, out int type)
        {
            Bookmark bookmark = FindBookmark(index, null);
            name = bookmark == null ? "" : bookmark.Name;
            type = bookmark == null ? 0 : TAG_BOOKMARK;
            return index == -1 ? _bookmarks.Count + 1 : (bookmark == null ? 0 : index);
        }

        public bool TerGetTagPos2(int index, string name, int unit, out int line, out int col)
        {
            Bookmark bookmark = FindBookmark(index, name);
            if (bookmark == null)
            {
                line = col = 0;
                return false;
            }
            return TerAbsToRowCol(bookmark.Position, out line, out col);
        }

        /// <summary>The nearest bookmarks before (or at) and after the position.</summary>
        public bool TerGetTagEx(int line, int col, int type, out string previousName, out string nextName, out int previousPosition, out int nextPosition)
        {
            int position = TerRowColToAbs(line, col);
            Bookmark previous = _bookmarks.Where(b => b.Position <= position).OrderBy(b => b.Position).LastOrDefault();
            Bookmark next = _bookmarks.Where(b => b.Position > position).OrderBy(b => b.Position).FirstOrDefault();
            previousName = previous == null ? "" : previous.Name;
            nextName = next == null ? "" : next.Name;
            previousPosition = previous == null ? -1 : previous.Position;
            nextPosition = next == null ? -1 : next.Position;
            return previous != null || next != null;
        }

        /// <summary>Puts the caret at a tag, given by number (with TTF_BNUMBER) or by name.</summary>
        public bool TerPosTagEx(int tagType, int index, string name, int flags, bool repaint)
        {
            Bookmark bookmark = tagType == TAG_BOOKMARK ? FindBookmark((flags & TTF_BNUMBER) != 0 ? index : -1, name) : null;
            return bookmark != null && SetTerCursorPos(bookmark.Position, -1, repaint);
        }

        public bool TerPosBookmark(string name, bool repaint)
        {
            return TerPosTagEx(TAG_BOOKMARK, -1, name, 0, repaint);
        }

        public bool TerDeleteBookmark(string name)
        {
            Bookmark bookmark = FindBookmark(-1, name);
            return bookmark != null && _bookmarks.Remove(bookmark);
        }

        private Bookmark FindBookmark(int index, string name)
        {
            if (index >= 1)
                return index <= _bookmarks.Count ? _bookmarks[index - 1] : null;
            return string.IsNullOrEmpty(name) ? null : _bookmarks.FirstOrDefault(b => b.Name == name);
        }

        #endregion

        #region Formatting

        public int TerGetEffectiveFont()
        {
            Font font = SelectionFont ?? Font;
            int index = _fonts.IndexOf(font);
            if (index < 0)
            {
                _fonts.Add(font);
                index = _fonts.Count - 1;
            }
            return index;
        }

        public bool GetFontInfo(int font, out string typeFace, out int pointSize, out int color)
        {
            Font info = font >= 0 && font < _fonts.Count ? _fonts[font] : Font;
            typeFace = info.Name;
            pointSize = (int)Math.Round(info.SizeInPoints);
            color = ColorTranslator.ToWin32(SelectionColor);
            return true;
        }

        public bool SetTerFont(string typeFace, bool repaint)
        {
            Font font = SelectionFont ?? Font;
            SelectionFont = new Font(typeFace, font.Size, font.Style);
            return true;
        }

        public bool SetTerPointSize(int pointSize, bool repaint)
        {
            Font font = SelectionFont ?? Font;
            SelectionFont = new Font(font.FontFamily, pointSize, font.Style);
            return true;
        }

        public bool SetTerColor(Color color, bool repaint)
        {
            SelectionColor = color;
            return true;
        }

        /// <summary>The paragraph of the line; of its flags (<paramref name="attr"/>) only the alignment is kept here.</summary>
        public bool TerGetParaInfo(int line, out int para, out int scriptLine, out int header, out int footer, out int indentLeft, out int indentRight,
            out int spaceBefore, out int spaceAfter, out int paraBefore, out int paraAfter, out int cell, out int attr)
        {
            para = line;
            scriptLine = header = footer = indentLeft = indentRight = spaceBefore = spaceAfter = paraBefore = paraAfter = cell = 0;
            HorizontalAlignment alignment = AtPosition(TerRowColToAbs(line, 0), () => SelectionAlignment);
            attr = alignment == HorizontalAlignment.Center ? ParaCenter : alignment == HorizontalAlignment.Right ? ParaRight : ParaLeft;
            return true;
        }

        private T AtPosition<T>(int position, Func<T> read)
        {
            int start = SelectionStart, length = SelectionLength;
            _quiet = true;
            try
            {
                Select(position, 0);
                return read();
            }
            finally
            {
                Select(start, length);
                _quiet = false;
            }
        }

        private void ToggleStyle(FontStyle style)
        {
            Font font = SelectionFont ?? Font;
            SelectionFont = new Font(font, font.Style ^ style);
        }

        #endregion

        #region Commands

        public bool TerMenuEnable2(int id)
        {
            switch (id)
            {
                case CmdCut:
                    return !ReadOnly && SelectionLength > 0;
                case CmdCopy:
                    return SelectionLength > 0;
                case CmdPaste:
                    return !ReadOnly && CanPaste(DataFormats.GetFormat(DataFormats.Text));
                case CmdUndo:
                    return !ReadOnly && CanUndo;
                case CmdRedo:
                    return !ReadOnly && CanRedo;
                case CmdBold:
                case CmdItalic:
                case CmdUnderline:
                case CmdSuperscript:
                case CmdSubscript:
                case CmdAlignLeft:
                case CmdAlignCenter:
                case CmdAlignRight:
                case CmdFont:
                    return !ReadOnly;
                case CmdPrint:
                    try
                    {
                        return PrinterSettings.InstalledPrinters.Count > 0;
                    }
                    catch (Exception)
                    {
                        return false; // no printing system
                    }
                default:
                    return false;
            }
        }

        /// <summary>Whether the command's state (bold, an alignment, ...) is on at the selection.</summary>
        public bool TerMenuSelect2(int id)
        {
            Font font = SelectionFont ?? Font;
            switch (id)
            {
                case CmdBold:
                    return font.Bold;
                case CmdItalic:
                    return font.Italic;
                case CmdUnderline:
                    return font.Underline;
                case CmdSuperscript:
                    return SelectionCharOffset > 0;
                case CmdSubscript:
                    return SelectionCharOffset < 0;
                case CmdAlignLeft:
                    return SelectionAlignment == HorizontalAlignment.Left;
                case CmdAlignCenter:
                    return SelectionAlignment == HorizontalAlignment.Center;
                case CmdAlignRight:
                    return SelectionAlignment == HorizontalAlignment.Right;
                default:
                    return false;
            }
        }

        public bool TerCommand(int id)
        {
            _commandIgnored = false;
            Preprocess?.Invoke(this, 1, id);
            bool done = !_commandIgnored && TerMenuEnable2(id) && Execute(id);
            if (done)
                Action?.Invoke(this, 1, id);
            OnUpdateToolbar();
            return done;
        }

        private bool Execute(int id)
        {
            switch (id)
            {
                case CmdCut:
                    Cut();
                    break;
                case CmdCopy:
                    Copy();
                    break;
                case CmdPaste:
                    Paste();
                    break;
                case CmdUndo:
                    Undo();
                    break;
                case CmdRedo:
                    Redo();
                    break;
                case CmdBold:
                    ToggleStyle(FontStyle.Bold);
                    break;
                case CmdItalic:
                    ToggleStyle(FontStyle.Italic);
                    break;
                case CmdUnderline:
                    ToggleStyle(FontStyle.Underline);
                    break;
                case CmdSuperscript:
                    SelectionCharOffset = SelectionCharOffset > 0 ? 0 : 4;
                    break;
                case CmdSubscript:
                    SelectionCharOffset = SelectionCharOffset < 0 ? 0 : -4;
                    break;
                case CmdAlignLeft:
                    SelectionAlignment = HorizontalAlignment.Left;
                    break;
                case CmdAlignCenter:
                    SelectionAlignment = HorizontalAlignment.Center;
                    break;
                case CmdAlignRight:
                    SelectionAlignment = HorizontalAlignment.Right;
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>Called from a Preprocess handler: the command is not done.</summary>
        public void TerIgnoreCommand()
        {
            _commandIgnored = true;
        }

        public bool TerEnableSpeedKey(int id, bool enable)
        {
            _speedKeys[id] = enable;
            return true;
        }

        public bool TerSetCustomMessage(int id, string message)
        {
            _customMessages[id] = message;
            return true;
        }

        public int TerSetFlags(bool set, int flags)
        {
            _flags = set ? _flags | flags : _flags & ~flags;
            return _flags;
        }

        public int TerSetFlags5(bool set, int flags)
        {
            _flags5 = set ? _flags5 | flags : _flags5 & ~flags;
            return _flags5;
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (!_quiet && !_loading)
                OnUpdateToolbar();
        }

        private void OnUpdateToolbar()
        {
            UpdateToolbar?.Invoke(this);
        }

        #endregion

        #region Printing

        /// <summary>Prints the text, after the print dialog when asked; false when the dialog is cancelled.</summary>
        public bool TerPrint(bool showDialog)
        {
            using (PrintDocument document = CreatePrintDocument())
            {
                if (showDialog)
                {
                    using (var dialog = new PrintDialog { Document = document })
                    {
                        if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                            return false;
                    }
                }
                document.Print();
            }
            return true;
        }

        public PrintPreviewDialog TerPrintPreviewDlg()
        {
            return new PrintPreviewDialog { Document = CreatePrintDocument() };
        }

        /// <summary>
        /// Each page measures and draws the unformatted text in the control's Font with black ink,
        /// dropping the picture characters, so bold, colours, alignment and pictures are not
        /// printed; the TE Edit Control prints the document with its formatting.
        /// </summary>
        private PrintDocument CreatePrintDocument()
        {
            var document = new PrintDocument();
            string rest = null;
            document.BeginPrint += (s, e) => rest = base.Text.Replace(PictureChar.ToString(), "");
            document.PrintPage += (s, e) =>
            {
                int chars, lines;
                e.Graphics.MeasureString(rest, Font, e.MarginBounds.Size, StringFormat.GenericTypographic, out chars, out lines);
                e.Graphics.DrawString(rest.Substring(0, chars), Font, Brushes.Black, e.MarginBounds, StringFormat.GenericTypographic);
                rest = rest.Substring(chars);
                e.HasMorePages = chars > 0 && rest.Length > 0;
            };
            return document;
        }

        #endregion
    }
}

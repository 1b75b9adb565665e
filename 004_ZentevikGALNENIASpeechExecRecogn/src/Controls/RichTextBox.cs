/*
 * The ActiveX-style members are thin wrappers that read and write the base selection properties
 * directly. Each formatting method takes the selection font, or the control font when the
 * selection mixes fonts, pushes a snapshot, then assigns the new font or alignment, so one Undo
 * returns to the state before that change. Undo and Redo move snapshots of RTF and selection
 * between two stacks; a new snapshot empties the redo stack, and Reset, Initialize and
 * Deinitialize empty both plus the base undo buffer. OnKeyDown runs and consumes the Ctrl
 * shortcuts, then snapshots before plain keys that change text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RichTextLib;
using SpeechExec.Recognition.Settings.UI.Toolbar;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls
{
    /// <summary>
    /// The recognition window's text editor: a managed rich text box with the selection and formatting members of the
    /// rich-text ActiveX control the window was written for, the fixed Ctrl formatting shortcuts, and a multi-level
    /// undo/redo of whole-document snapshots that edits made by code (e.g. the speech engine's) push with <see cref="AddToUndoStack"/>.
    /// </summary>
    public class RichTextBox : System.Windows.Forms.RichTextBox, ISupportInitialize
    {
        /// <summary>
        /// Newest state on top; each entry is the state before one recorded change.
        /// </summary>
        private readonly Stack<Snapshot> _undo = new Stack<Snapshot>();
        /// <summary>
        /// Filled only by Undo and emptied by every AddToUndoStack, so a redo is possible only
        /// until the next change is recorded.
        /// </summary>
        private readonly Stack<Snapshot> _redo = new Stack<Snapshot>();

        /// <summary>Undo and redo go through this control's own snapshot stacks; else through the text box's single-level undo.</summary>
        public static bool UseCustomMultiLevelUndoRedo { get; set; } = true;

        public event EventHandler SelChange;

        /// <summary>Raised on every key press; the flag is true when the key was a formatting shortcut this control ran.</summary>
        public event Action<object, KeyEventArgs, bool> CustomKeyDown;

        public event EventHandler DblClick
        {
            add { DoubleClick += value; }
            remove { DoubleClick -= value; }
        }

        /// <summary>The ActiveX control's saved state; a managed text box has none to restore.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// HideSelection off keeps the selection drawn while another window has the focus.
        /// </summary>
        public void Initialize()
        {
            HideSelection = false;
            ClearUndoRedo();
        }

        public void Deinitialize()
        {
            ClearUndoRedo();
        }

        /// <summary>Loads a new document; what was done to the previous one can no longer be undone.</summary>
        public void Reset(string rtfText)
        {
            // The stacks and the base undo buffer are cleared after the load, so no Undo step
            // leads back to the previous document.
            TextRTF = rtfText;
            ClearUndoRedo();
        }

        /// <summary>
        /// Locked and IsReadOnly both stand for ReadOnly; while it is set, OnKeyDown runs no
        /// shortcut and records no undo step.
        /// </summary>
        public bool Locked { get { return ReadOnly; } set { ReadOnly = value; } }

        public bool IsReadOnly { get { return ReadOnly; } set { ReadOnly = value; } }

        public string TextRTF { get { return Rtf; } set { Rtf = value; } }

        public int SelStart { get { return SelectionStart; } set { SelectionStart = value; } }

        public int SelLength { get { return SelectionLength; } set { SelectionLength = value; } }

        /// <summary>
        /// Replacing the selected text records no undo step; code that wants it undoable calls
        /// AddToUndoStack first.
        /// </summary>
        public string SelText { get { return SelectedText; } set { SelectedText = value; } }

        /// <summary>
        /// SelectionFont is null when the selection holds more than one font, and HasStyle then
        /// gives false, so a mixed selection reads as not bold.
        /// </summary>
        public bool SelBold => HasStyle(FontStyle.Bold);

        public bool SelItalic => HasStyle(FontStyle.Italic);

        public bool SelUnderline => HasStyle(FontStyle.Underline);

        public bool SelStrikeThru => HasStyle(FontStyle.Strikeout);

        public bool SelBullet => SelectionBullet;

        public string SelFontName => SelectionFont?.Name ?? string.Empty;

        public float SelFontSize => SelectionFont?.SizeInPoints ?? 0;

        public Color SelColor { get { return SelectionColor; } set { AddToUndoStack(); SelectionColor = value; } }

        public SelAlignmentConstants SelAlignment
        {
            get
            {
                switch (SelectionAlignment)
                {
                    case HorizontalAlignment.Right: return SelAlignmentConstants.rtfRight;
                    case HorizontalAlignment.Center: return SelAlignmentConstants.rtfCenter;
                    default: return SelAlignmentConstants.rtfLeft;
                }
            }
        }

        /// <summary>
        /// The toggles read the current state first; a mixed selection reads as off, so the toggle
        /// turns the style on for all of it.
        /// </summary>
        public void ChangeSelectionBold() => MakeSelectionStyled(FontStyle.Bold, !SelBold);

        public void ChangeSelectionItalic() => MakeSelectionStyled(FontStyle.Italic, !SelItalic);

        public void ChangeSelectionUnderline() => MakeSelectionStyled(FontStyle.Underline, !SelUnderline);

        public void ChangeSelectionStrikeout() => MakeSelectionStyled(FontStyle.Strikeout, !SelStrikeThru);

        public void MakeSelectionBolded(bool on) => MakeSelectionStyled(FontStyle.Bold, on);

        public void MakeSelectionItalicized(bool on) => MakeSelectionStyled(FontStyle.Italic, on);

        public void MakeSelectionUnderlined(bool on) => MakeSelectionStyled(FontStyle.Underline, on);

        public void ChangeSelectionBullet()
        {
            AddToUndoStack();
            SelectionBullet = !SelectionBullet;
        }

        public void ChangeSelectionAlignment(SelAlignmentConstants alignment)
        {
            AddToUndoStack();
            SelectionAlignment = alignment == SelAlignmentConstants.rtfRight ? HorizontalAlignment.Right
                : alignment == SelAlignmentConstants.rtfCenter ? HorizontalAlignment.Center : HorizontalAlignment.Left;
        }

        /// <summary>
        /// Keeps the size and style of CurrentFont; for a mixed selection those are the control
        /// font's, and the whole selection gets that one font.
        /// </summary>
        public void ChangeSelectionFontName(string fontName)
        {
            Font font = CurrentFont;
            AddToUndoStack();
            SelectionFont = new Font(fontName, font.SizeInPoints, font.Style);
        }

        /// <summary>Sets the size (in points) the font size tool shows; a text that is no number changes nothing.</summary>
        public void ChangeSelectionFontSize(string size)
        {
            float points;
            // Parsed with the current culture: "12" gives 12 points, while "abc", "0" or "-3"
            // return before any undo step is recorded.
            if (!float.TryParse(size, out points) || points <= 0)
                return;
            Font font = CurrentFont;
            AddToUndoStack();
            SelectionFont = new Font(font.FontFamily, points, font.Style);
        }

        /// <summary>Keeps the document as it is now, so that the next change can be undone.</summary>
        public void AddToUndoStack()
        {
            // With the custom undo off nothing is stored and the base box's own undo applies.
            if (!UseCustomMultiLevelUndoRedo)
                return;
            _undo.Push(new Snapshot(this));
            _redo.Clear();
        }

        /// <summary>
        /// These hide rather than override the base members, so code holding this box as a
        /// System.Windows.Forms.RichTextBox gets the base behaviour.
        /// </summary>
        public new bool CanUndo => UseCustomMultiLevelUndoRedo ? _undo.Count > 0 : base.CanUndo;

        public new bool CanRedo => UseCustomMultiLevelUndoRedo ? _redo.Count > 0 : base.CanRedo;

        /// <summary>
        /// With A saved and B shown: B goes onto _redo and A is restored; Redo then pushes A back
        /// onto _undo and restores B.
        /// </summary>
        public new void Undo()
        {
            if (!UseCustomMultiLevelUndoRedo)
                base.Undo();
            else if (_undo.Count > 0)
            {
                _redo.Push(new Snapshot(this));
                _undo.Pop().Restore(this);
            }
        }

        public new void Redo()
        {
            if (!UseCustomMultiLevelUndoRedo)
                base.Redo();
            else if (_redo.Count > 0)
            {
                _undo.Push(new Snapshot(this));
                _redo.Pop().Restore(this);
            }
        }

        /// <summary>
        /// Only calls through these methods record a step; OnKeyDown records none for Ctrl
        /// combinations that are not its shortcuts.
        /// </summary>
        public new void Cut()
        {
            AddToUndoStack();
            base.Cut();
        }

        public new void Paste()
        {
            AddToUndoStack();
            base.Paste();
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            SelChange?.Invoke(this, e);
        }

        /// <summary>Ctrl with a formatting key formats the selection; Ctrl+Z/Y undo and redo. Any other key that changes the text can be undone.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            bool isFormattingShortCut = false;
            // Alt is excluded, so AltGr keys, which report Ctrl and Alt together, are never taken
            // as shortcuts.
            if (e.Control && !e.Alt && !ReadOnly)
            {
                isFormattingShortCut = true;
                switch (RtfHotkeyManager.GetHotkey(e.KeyCode))
                {
                    case RtfHotkeys.Bold: ChangeSelectionBold(); break;
                    case RtfHotkeys.Italic: ChangeSelectionItalic(); break;
                    case RtfHotkeys.Underline: ChangeSelectionUnderline(); break;
                    case RtfHotkeys.AlignLeft: ChangeSelectionAlignment(SelAlignmentConstants.rtfLeft); break;
                    case RtfHotkeys.AlignCenter: ChangeSelectionAlignment(SelAlignmentConstants.rtfCenter); break;
                    case RtfHotkeys.AlignRight: ChangeSelectionAlignment(SelAlignmentConstants.rtfRight); break;
                    case RtfHotkeys.Undo: Undo(); break;
                    case RtfHotkeys.Redo: Redo(); break;
                    default: isFormattingShortCut = false; break;
                }
                // A shortcut is marked handled and its key press suppressed, so the base box does
                // not act on it as well.
                e.Handled = e.SuppressKeyPress = isFormattingShortCut;
            }
            // The snapshot is taken while the key has not yet changed the text, so it holds the
            // state before the key; each typed key becomes its own undo step.
            if (!isFormattingShortCut && !ReadOnly && !e.Control && !e.Alt && IsEditingKey(e.KeyCode))
                AddToUndoStack();
            base.OnKeyDown(e);
            CustomKeyDown?.Invoke(this, e, isFormattingShortCut);
        }

        private static bool IsEditingKey(Keys key)
        {
            // Backspace, Delete, Enter, Space, digits and letters, the numeric keypad keys up to
            // Divide and the OEM punctuation keys; arrows, Home, End and function keys are not in
            // this set.
            return key == Keys.Back || key == Keys.Delete || key == Keys.Enter || key == Keys.Space
                || key >= Keys.D0 && key <= Keys.Z || key >= Keys.NumPad0 && key <= Keys.Divide || key >= Keys.Oem1 && key <= Keys.Oem102;
        }

        private Font CurrentFont => SelectionFont ?? Font;

        private bool HasStyle(FontStyle style)
        {
            return SelectionFont != null && (SelectionFont.Style & style) == style;
        }

        private void MakeSelectionStyled(FontStyle style, bool on)
        {
            Font font = CurrentFont;
            AddToUndoStack();
            // Only the one flag changes: Bold|Italic with Italic off gives Bold; family and size
            // come from the font passed in.
            SelectionFont = new Font(font, on ? font.Style | style : font.Style & ~style);
        }

        private void ClearUndoRedo()
        {
            _undo.Clear();
            _redo.Clear();
            ClearUndo();
        }

        /// <summary>The document and its selection at one moment.</summary>
        private sealed class Snapshot
        {
            /// <summary>
            /// A whole copy of the document per step, so the stacks grow by one document copy per
            /// recorded change.
            /// </summary>
            private readonly string _rtf;
            private readonly int _start;
            private readonly int _length;

            public Snapshot(RichTextBox box)
            {
                _rtf = box.Rtf;
                _start = box.SelectionStart;
                _length = box.SelectionLength;
            }

            public void Restore(RichTextBox box)
            {
                box.Rtf = _rtf;
                box.Select(_start, _length);
            }
        }
    }
}

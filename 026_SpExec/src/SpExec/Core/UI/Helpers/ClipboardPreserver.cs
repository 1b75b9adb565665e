/*
 * Takes a snapshot of the clipboard when constructed and restores it on Dispose, so code inside a
 * using block can use the clipboard without losing what was there before. Plain text is kept as a
 * string, and any other content is copied format by format into a new DataObject. Every clipboard
 * failure is swallowed, so a save or restore can silently leave the clipboard unchanged or empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SpExec.Core.UI.Helpers
{
    public class ClipboardPreserver : IDisposable
    {
        private static readonly HashSet<TextDataFormat> PlainTextFormats = new HashSet<TextDataFormat>
        {
            TextDataFormat.Text,
            TextDataFormat.UnicodeText
        };

        /// <summary>
        /// Holds a string for plain text, a DataObject copy for other content, or null if nothing
        /// was saved; restore chooses its path by this runtime type.
        /// </summary>
        private object _preservedDataObject;

        public ClipboardPreserver()
        {
            TrySaveClipboardDataObject();
        }

        public void Dispose()
        {
            TryRestoreClipboardDataObject();
        }

        private void TrySaveClipboardDataObject()
        {
            try
            {
                if (IsOnlyPlainTextInClipboard())
                {
                    _preservedDataObject = Clipboard.GetText();
                }
                else
                {
                    _preservedDataObject = CopyDataObject(Clipboard.GetDataObject());
                }
            }
            catch
            {
            }
        }

        private static DataObject CopyDataObject(IDataObject source)
        {
            if (source == null)
            {
                return null;
            }

            var copy = new DataObject();
            // Passing false skips auto-converted formats, so only formats the source really holds
            // are copied; a format that throws or yields null is dropped instead of failing the
            // whole copy.
            foreach (var format in source.GetFormats(false))
            {
                try
                {
                    var data = source.GetData(format, false);
                    if (data != null)
                    {
                        copy.SetData(format, false, data);
                    }
                }
                catch
                {
                }
            }

            return copy;
        }

        private bool IsOnlyPlainTextInClipboard()
        {
            // Any text format other than Text and UnicodeText, such as Rtf or Html, means richer
            // content, so the full data object has to be copied.
            foreach (var textFormat in (TextDataFormat[])Enum.GetValues(typeof(TextDataFormat)))
            {
                if (Clipboard.ContainsText(textFormat) && !PlainTextFormats.Contains(textFormat))
                {
                    return false;
                }
            }

            // No rich text format is present at this point, but an empty or non-text clipboard
            // still returns false and takes the DataObject path.
            return Clipboard.ContainsText();
        }

        private void TryRestoreClipboardDataObject()
        {
            try
            {
                // Clear runs first, so if nothing was saved the clipboard ends up empty rather
                // than keeping what the block copied.
                Clipboard.Clear();
                var preservedText = _preservedDataObject as string;

                if (preservedText != null)
                {
                    Clipboard.SetText(preservedText);
                }
                else if (_preservedDataObject != null)
                {
                    Clipboard.SetDataObject(_preservedDataObject);
                }
            }
            catch
            {
            }
        }
    }
}

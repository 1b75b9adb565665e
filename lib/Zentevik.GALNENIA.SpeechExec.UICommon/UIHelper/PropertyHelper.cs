/*
 * Shows warnings about missing or problematic properties under the generic error title, and turns
 * a property collection into clipboard text.
 */
using System.Text;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;
using Strings = SpExec.Core.UI.Resources.Strings;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper
{
    /// <summary>Messages about invalid properties, and properties as clipboard text (a row per property, name and value separated by a tab).</summary>
    public static class PropertyHelper
    {
        public const string CLIPBOARD_ROW_DELIMITER = "\r\n";
        public const string CLIPBOARD_FIELD_DELIMITER = "\t";

        public static void showMissingRequiredPropertiesDialog(IWin32Window owner)
        {
            MessageBox.Show(owner, UICommonStrings.MESSAGE_REQUIRED_PROPERTIES_MISSING, Strings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void showProblematicDirectoryAndFilePropertiesDialog(IWin32Window owner)
        {
            // Uses the standard message; the overload below takes the caller's own text.
            showProblematicDirectoryAndFilePropertiesDialog(owner, UICommonStrings.MESSAGE_PROBLEMATIC_DIRECTORY_AND_FILE_PROPERTIES);
        }

        public static void showProblematicDirectoryAndFilePropertiesDialog(IWin32Window owner, string message)
        {
            MessageBox.Show(owner, message, Strings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static string createClipboardStringFromPropertyCollection(PropertyColl properties)
        {
            var sb = new StringBuilder();
            foreach (Property p in properties)
            {
                // The row delimiter goes before every row but the first, so the text has no
                // trailing line break, and an empty collection gives an empty string.
                if (sb.Length > 0)
                    sb.Append(CLIPBOARD_ROW_DELIMITER);
                // The name falls back to UniqueID, a null value becomes empty, and each \r\n in a
                // value becomes a space so the value stays on one row. For example, A = "x" and B
                // with no value give "A\tx\r\nB\t".
                sb.Append(p.Name ?? p.UniqueID).Append(CLIPBOARD_FIELD_DELIMITER).Append((p.Value ?? "").Replace(CLIPBOARD_ROW_DELIMITER, " "));
            }
            return sb.ToString();
        }
    }
}

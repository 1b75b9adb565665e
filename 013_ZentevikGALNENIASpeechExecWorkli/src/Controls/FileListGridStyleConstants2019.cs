/*
 * Exposes two static colors taken from shared style constants, so grid code can use them under
 * file-list-specific names.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls
{
  using System.Drawing;
  using global::SpeechExec.Core.UI.WinForms.Styling;

  internal sealed class FileListGridStyleConstants2019
  {
    public static readonly Color Queued_Enabled_BackColor = StyleConstants2019.ProgressCompleteGreenColor;
    public static readonly Color SelectedCell_Enabled_BackColor = CommonFileListGridStyleConstants2019.PrioMidForeColor;
  }
}

/*
 * Represents one grid column as a checkmark menu button whose checked state follows the column's
 * visibility, with its own key prefix and its caption as its text form.
 */
using System;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.ToolbarTools
{
  internal class VisibleColumnStateButtonTool : ColumnStateButtonToolBase
  {
		internal VisibleColumnStateButtonTool(UltraGridColumn gridColumn)
      : base(gridColumn)
    {
      Trace.LogEnter();
    }

    protected override void determineChecked()
    {
      Trace.LogEnter();

      // Visibility is shown as the checked state, while the sort button shows its state through an
      // image instead.
      this.Checked = ! m_gridCol.Hidden;
    }

    protected override String KeyPrefix { get { return KeyPrefixString; } }


    public override String ToString()
    {
      return this.SharedProps.Caption;
    }

    internal static String KeyPrefixString = "MNU_VIEW_COLUMNS_TEMP_";

  }
}

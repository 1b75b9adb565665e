/*
 * Represents one grid column as a menu state button for sorting. It reads the column's sort
 * indicator to report whether the column is sorted and to pick an ascending or descending menu
 * image. It is disabled while the column is hidden.
 */
using System;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.ToolbarTools
{
  internal class SortedColumnStateButtonTool : ColumnStateButtonToolBase
  {
    internal SortedColumnStateButtonTool(UltraGridColumn gridColumn)
      : base(gridColumn)
    {
      Trace.LogEnter();

      this.SharedProps.Enabled = ! m_gridCol.Hidden;

      this.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
    }

    /// <summary>
    /// Builds a key by putting KeyPrefixString in front of the given key, so "Name" becomes
    /// "MNU_VIEW_SORT_TEMP_Name".
    /// </summary>
    internal static string createTempKey(string sOrigKey)
    {
      Trace.LogEnter("{0}", sOrigKey);

      return KeyPrefixString + sOrigKey;
    }

    internal static System.Drawing.Image ASCENDING_IMAGE = WLResources.ToolbarColumnSortAscending;
    internal static System.Drawing.Image DESCENDING_IMAGE = WLResources.ToolbarColumnSortDescending;
    internal static String KeyPrefixString = "MNU_VIEW_SORT_TEMP_";

    internal SortIndicator SortIndicator
    {
      get
      {
        return m_gridCol.SortIndicator;
      }
    }

    internal bool Sorted
    {
      get
      {
        SortIndicator sortIndicator = this.SortIndicator;
        // Any other indicator value, such as None, counts as not sorted.
        return ((sortIndicator == SortIndicator.Ascending) || (sortIndicator == SortIndicator.Descending));
      }
    }
    
    protected override void determineChecked()
    {
      Trace.LogEnter();

      // The sort direction is shown through the menu image rather than the checked state, and an
      // unsorted column gets no image.
      this.SharedProps.AppearancesSmall.AppearanceOnMenu.Image = (m_gridCol.SortIndicator == SortIndicator.Ascending ? ASCENDING_IMAGE : (m_gridCol.SortIndicator == SortIndicator.Descending ? DESCENDING_IMAGE : null));
    }

    protected override String KeyPrefix { get { return KeyPrefixString; } }

  }
}

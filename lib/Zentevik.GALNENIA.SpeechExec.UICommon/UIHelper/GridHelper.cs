using System.Linq;
using System.Resources;
using Infragistics.Win.UltraWinGrid;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper
{
    /// <summary>Grid helpers: column captions from resources (key "DBCOL_NAME_" + column key) and fast deselection.</summary>
    public static class GridHelper
    {
        private const string CAPTION_PREFIX = "DBCOL_NAME_";

        /// <summary>The caption of a column, or the column key when the resources have none.</summary>
        public static string getGridDBColumnCaption(ResourceManager resources, string columnKey)
        {
            return resources.GetString(CAPTION_PREFIX + columnKey) ?? columnKey;
        }

        /// <summary>Sets the captions of the grid's columns that the resources name.</summary>
        public static void setGridDBColumnCaptions(UltraGrid grid, ResourceManager resources)
        {
            foreach (UltraGridBand band in grid.DisplayLayout.Bands)
                foreach (UltraGridColumn column in band.Columns)
                {
                    string caption = resources.GetString(CAPTION_PREFIX + column.Key);
                    if (caption != null)
                        column.Header.Caption = caption;
                }
        }

        /// <summary>Selects and activates the row at the index, or the last row when fewer rows are left (nothing when the grid is empty).</summary>
        public static void setRowSelectedByIndexOrLastRow(UltraGrid grid, int index)
        {
            if (grid.Rows.Count == 0 || index < 0)
                return;
            UltraGridRow row = grid.Rows[System.Math.Min(index, grid.Rows.Count - 1)];
            clearSelectionRowsFast(grid);
            grid.Selected.Rows.Add(row);
            grid.ActiveRow = row;
        }

        public static void clearSelectionRowsFast(UltraGrid grid)
        {
            grid.BeginUpdate();
            try
            {
                grid.Selected.Rows.Clear();
            }
            finally
            {
                grid.EndUpdate();
            }
        }
    }
}

using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>
    /// The program's grid: rows bound to a DataSet table, with the data rows of the selection at hand,
    /// a left/right mouse-down split and a double click that counts only on a row.
    /// </summary>
    public class ExecUltraGrid : UltraGrid
    {
        public event MouseEventHandler RightMouseDown;

        public event EventHandler ValidDoubleClick;

        /// <summary>Whether a sort change should be applied to the bound data at once (see <see cref="reapplySorting"/>).</summary>
        public bool AutoApplySorting { get; set; }

        /// <summary>Whether the cells are drawn with lines between them.</summary>
        public bool GridLinesVisible
        {
            get { return CellBorderStyle != DataGridViewCellBorderStyle.None; }
            set { CellBorderStyle = value ? DataGridViewCellBorderStyle.Single : DataGridViewCellBorderStyle.None; }
        }

        /// <summary>Whether the last double click hit a row.</summary>
        public bool IsValidDoubleClick { get; private set; }

        /// <summary>The selected rows (the grid's selection, not the underlying list's).</summary>
        public new SelectedRowsCollection SelectedRows
        {
            get { return Selected.Rows; }
        }

        /// <summary>The columns of the grid's only band.</summary>
        public new ColumnsCollection Columns
        {
            get { return DisplayLayout.Bands[0].Columns; }
        }

        /// <summary>The first selected row, else the active row.</summary>
        public UltraGridRow SelectedRow
        {
            get { return Selected.Rows.FirstOrDefault() ?? ActiveRow; }
        }

        public UltraGridCell SelectedCell
        {
            get { return Selected.Cells.FirstOrDefault(); }
        }

        public DataRow SelectedCellsDataRow
        {
            get { return SelectedCell == null ? null : getDataRowOfGridRow(SelectedCell.Row); }
        }

        public DataRow SelectedDataRow
        {
            get { return SelectedRow == null ? null : getDataRowOfGridRow(SelectedRow); }
        }

        public DataRow[] SelectedDataRows
        {
            get { return Selected.Rows.Select(getDataRowOfGridRow).Where(r => r != null).ToArray(); }
        }

        public DataRow getDataRowOfGridRow(UltraGridRow row)
        {
            return (row?.ListObject as DataRowView)?.Row;
        }

        public UltraGridRow getGridRowOfDataRow(DataRow dataRow)
        {
            return Rows.FirstOrDefault(r => getDataRowOfGridRow(r) == dataRow);
        }

        /// <summary>The cell under the mouse, or null.</summary>
        public CellUIElement getCellUIElementFromPoint(MouseEventArgs e)
        {
            return DisplayLayout.UIElement?.ElementFromPoint(new Point(e.X, e.Y)) as CellUIElement;
        }

        /// <summary>Sorts the bound view by the band's sorted columns again.</summary>
        public virtual void reapplySorting(UltraGridBand band)
        {
            var view = (BindingContext?[base.DataSource ?? new object(), DataMember] as CurrencyManager)?.List as DataView;
            if (view == null || band == null)
                return;
            view.Sort = string.Join(", ", band.SortedColumns
                .Where(c => view.Table.Columns.Contains(c.Key) && (c.SortIndicator == SortIndicator.Ascending || c.SortIndicator == SortIndicator.Descending))
                .Select(c => "[" + c.Key + "]" + (c.SortIndicator == SortIndicator.Descending ? " DESC" : " ASC")));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                OnLeftMouseDown(e);
            else
            {
                base.OnMouseDown(e);
                if (e.Button == MouseButtons.Right)
                    RightMouseDown?.Invoke(this, e);
            }
        }

        protected virtual void OnLeftMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            HitTestInfo hit = HitTest(e.X, e.Y);
            IsValidDoubleClick = hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0;
            base.OnMouseDoubleClick(e);
            if (IsValidDoubleClick)
                ValidDoubleClick?.Invoke(this, EventArgs.Empty);
        }
    }
}

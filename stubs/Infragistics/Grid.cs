// Stand-in for the control suite's data grid (namespace Infragistics.Win.UltraWinGrid), built on
// System.Windows.Forms.DataGridView: it binds the DataSet/DataTable/DataView it is given (first
// table of a DataSet), keeps band and column settings (hidden, width, caption, position, sort,
// value lists, appearances), wraps the rows and cells, filters and sorts rows, and raises the
// layout, row, selection, cell and sort events. Written from the callers in this tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public enum SelectType { Default, None, Single, SingleAutoDrag, Extended, ExtendedAutoDrag }
    public enum CellClickAction { Default, Edit, RowSelect, CellSelect, EditAndSelectText }
    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti, ExternalSortSingle, ExternalSortMulti }
    public enum AllowAddNew { Default, No, Yes, TabRepeat, FixedAddRowOnTop, FixedAddRowOnBottom }
    public enum RowSizing { Default, Fixed, Free, Sychronized, AutoFixed, AutoFree }
    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }
    public enum ScrollStyle { Default, Deferred, Immediate }
    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
    public enum TipStyle { Default, Show, Hide }
    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
    public enum ViewStyle { SingleBand, MultiBand }
    public enum ColumnStyle { Default, Edit, EditButton, Button, CheckBox, DropDownList }
    public enum SortIndicator { None, Ascending, Descending, Disabled }
    public enum AllowColSizing { Default, None, Free, Synchronized }
    public enum AllowColMoving { Default, NotAllowed, WithinBand, WithinGroup }
    public enum AllowColSwapping { Default, NotAllowed, WithinBand, WithinGroup }
    public enum ColumnAutoSizeMode { Default, None, VisibleRows, SiblingRowsOnly, AllRowsInBand }
    public enum PerformAutoSizeType { None, VisibleRows, AllRowsInBand }
    public enum RowLayoutStyle { None, ColumnLayout, GroupLayout }
    public enum HeaderPlacement { Default, RepeatOnBreak, FixedOnTop, OncePerRowIsland, OncePerGroupedRowIsland }
    public enum SupportDataErrorInfo { Default, None, RowsOnly, CellsOnly, RowsAndCells }
    public enum UpdateMode { OnRowChangeOrLostFocus, OnRowChange, OnCellChangeOrLostFocus, OnCellChange, OnUpdate }
    public enum TabNavigation { NextCell, NextControl, NextControlOnLastCell }
    public enum FilterLogicalOperator { And, Or }
    public enum FilterComparisionOperator { Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like, NotLike, Contains, DoesNotContain, StartsWith, EndsWith }

    /// <summary>
    /// Most of these settings are only stored in this stub. ApplyLayout reads RowSelectors,
    /// SelectTypeRow, CellClickAction, AllowUpdate, AllowDelete, AllowColSizing, AllowColMoving and
    /// RowSizing. OnCellFormatting reads the three appearances. The rest, such as HotTracking, the
    /// tip styles, border styles, CellPadding and HeaderPlacement, change nothing on screen, unlike
    /// the suite's grid, which applies them.
    /// </summary>
    public class UltraGridOverride
    {
        public SelectType SelectTypeRow { get; set; }
        public SelectType SelectTypeCell { get; set; }
        public SelectType SelectTypeCol { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        /// <summary>
        /// AllowAddNew is never read: ApplyLayout always sets AllowUserToAddRows to false, so this
        /// stub never shows an add-new row, unlike the suite's grid, which shows one for Yes and
        /// the fixed add-row styles.
        /// </summary>
        public AllowAddNew AllowAddNew { get; set; }
        public DefaultableBoolean AllowDelete { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public AllowColSizing AllowColSizing { get; set; }
        public AllowColMoving AllowColMoving { get; set; }
        public AllowColSwapping AllowColSwapping { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public RowSizing RowSizing { get; set; }
        public int RowSizingAutoMaxLines { get; set; }
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
        public DefaultableBoolean CellMultiLine { get; set; }
        public DefaultableBoolean HotTracking { get; set; }
        public DefaultableBoolean ActiveAppearancesEnabled { get; set; }
        public TipStyle TipStyleCell { get; set; }
        public TipStyle TipStyleHeader { get; set; }
        public TipStyle TipStyleScroll { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public HeaderPlacement HeaderPlacement { get; set; }
        public SupportDataErrorInfo SupportDataErrorInfo { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public int CellPadding { get; set; }
        public Appearance RowAppearance { get; set; } = new Appearance();
        public Appearance RowAlternateAppearance { get; set; } = new Appearance();
        public Appearance CellAppearance { get; set; } = new Appearance();
    }

    /// <summary>
    /// This stub only stores these values and never draws a group-by area, even when Hidden is
    /// false, unlike the suite's grid, which shows the box and lets rows be grouped by dragging
    /// headers into it.
    /// </summary>
    public class GroupByBox
    {
        public bool Hidden { get; set; } = true;
        public UIElementBorderStyle BorderStyle { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance BandLabelAppearance { get; set; } = new Appearance();
        public Appearance PromptAppearance { get; set; } = new Appearance();
    }

    public class UltraGridLayout
    {
        internal UltraGrid Grid;
        public UltraGridLayout() { Bands = new BandsCollection(this); }
        public BandsCollection Bands { get; }
        /// <summary>The bands the designer code hands over before the data source is bound.</summary>
        public BandsCollection BandsSerializer => Bands;
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public GroupByBox GroupByBox { get; } = new GroupByBox();
        public ValueListsCollection ValueLists { get; } = new ValueListsCollection();
        public UIElementBorderStyle BorderStyle { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public TabNavigation TabNavigation { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        /// <summary>
        /// ViewStyle is only stored. MultiBand shows no child bands here, because the grid binds a
        /// single table and every row belongs to band 0.
        /// </summary>
        public ViewStyle ViewStyle { get; set; }
        AutoFitStyle m_autoFit;
        public AutoFitStyle AutoFitStyle
        {
            get => m_autoFit;
            set { m_autoFit = value; Grid?.ApplyLayout(); }
        }
        public List<RowScrollRegion> RowScrollRegions => new List<RowScrollRegion> { new RowScrollRegion(Grid) };
        public UIElement UIElement => Grid == null ? null : new GridUIElement(Grid);
    }

    public class ValueListsCollection : List<ValueList>
    {
        public ValueList Add(string key) { var v = new ValueList { Key = key }; Add(v); return v; }
        public bool Exists(string key) => this.Any(v => v.Key == key);
        public ValueList this[string key] => this.FirstOrDefault(v => v.Key == key);
    }

    public class RowScrollRegion
    {
        readonly UltraGrid m_grid;
        internal RowScrollRegion(UltraGrid grid) { m_grid = grid; }
        public UltraGridRow FirstRow
        {
            get { int i = m_grid.FirstDisplayedScrollingRowIndex; return i < 0 ? null : m_grid.Rows[i]; }
            set { if (value != null && value.GridRow.Visible) m_grid.FirstDisplayedScrollingRowIndex = value.Index; }
        }
        public List<VisibleRow> VisibleRows
        {
            get
            {
                var list = new List<VisibleRow>();
                int first = Math.Max(0, m_grid.FirstDisplayedScrollingRowIndex), n = m_grid.DisplayedRowCount(true);
                for (int i = first; i < m_grid.RowCount && list.Count < n; i++)
                    if (m_grid.BaseRows[i].Visible) list.Add(new VisibleRow(m_grid.Rows[i]));
                return list;
            }
        }
    }
    public class VisibleRow
    {
        internal VisibleRow(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
    }

    public class BandsCollection : List<UltraGridBand>
    {
        readonly UltraGridLayout m_layout;
        internal BandsCollection(UltraGridLayout layout) { m_layout = layout; }
        /// <summary>A band the designer adds takes the place of the one of that key that the grid made of its data (set before it), so its columns' settings hold; the data's other columns stay.</summary>
        public new void Add(UltraGridBand band)
        {
            band.Layout = m_layout;
            int made = FindIndex(b => b.MadeOfData && string.Equals(b.Key, band.Key, StringComparison.OrdinalIgnoreCase));
            if (made < 0) { base.Add(band); return; }
            foreach (UltraGridColumn column in this[made].Columns.Where(c => !band.Columns.Exists(c.Key)).ToList()) band.Columns.Add(column);
            this[made] = band;
        }
        public UltraGridBand this[string key] => this.FirstOrDefault(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase));
        public bool Exists(string key) => this[key] != null;
        public bool Contains(string key) => Exists(key);
    }

    public class UltraGridBand
    {
        internal UltraGridLayout Layout;
        /// <summary>
        /// parentIndex is ignored, so a band made here has no parent band and no child rows, unlike
        /// the suite's grid, where the index links the band under its parent band.
        /// </summary>
        public UltraGridBand(string key, int parentIndex) { Key = key; Columns = new ColumnsCollection(this); SortedColumns = new SortedColumnsCollection(this); ColumnFilters = new ColumnFiltersCollection(this); }
        public string Key { get; internal set; }
        internal bool MadeOfData;
        public int Index => Layout == null ? 0 : Layout.Bands.IndexOf(this);
        public ColumnsCollection Columns { get; }
        public SortedColumnsCollection SortedColumns { get; }
        public ColumnFiltersCollection ColumnFilters { get; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public RowLayoutStyle RowLayoutStyle { get; set; }
        bool m_colHeaders = true;
        public bool ColHeadersVisible
        {
            get => m_colHeaders;
            set { m_colHeaders = value; if (Grid != null) Grid.ColumnHeadersVisible = value; }
        }
        internal UltraGrid Grid => Layout?.Grid;
    }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        readonly List<UltraGridColumn> m_cols = new List<UltraGridColumn>();
        readonly UltraGridBand m_band;
        internal ColumnsCollection(UltraGridBand band) { m_band = band; }
        public int Count => m_cols.Count;
        public UltraGridColumn this[int i] => m_cols[i];
        public UltraGridColumn this[string key] => m_cols.FirstOrDefault(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase))
            ?? throw new ArgumentException("Key not found: " + key);
        public UltraGridColumn this[UltraGridColumn col] => col;
        public bool Exists(string key) => m_cols.Any(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        public bool Contains(UltraGridColumn col) => m_cols.Contains(col);
        public bool Contains(string key) => Exists(key);
        public int IndexOf(string key) => m_cols.FindIndex(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        public UltraGridColumn Add(string key) => Add(key, key);
        public UltraGridColumn Add(string key, string caption)
        {
            var c = new UltraGridColumn(key);
            c.Header.Caption = caption;
            Add(c);
            m_band.Grid?.BindColumns();
            return c;
        }
        internal void Add(UltraGridColumn c) { c.Band = m_band; m_cols.Add(c); }
        public void AddRange(object[] cols) { foreach (UltraGridColumn c in cols) Add(c); }
        public void Clear() => m_cols.Clear();
        public IEnumerator<UltraGridColumn> GetEnumerator() => m_cols.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => m_cols.GetEnumerator();
    }

    public class SortedColumnsCollection : IEnumerable<UltraGridColumn>
    {
        readonly List<UltraGridColumn> m_cols = new List<UltraGridColumn>();
        readonly UltraGridBand m_band;
        internal SortedColumnsCollection(UltraGridBand band) { m_band = band; }
        public int Count => m_cols.Count;
        public UltraGridColumn this[int i] => m_cols[i];
        public void Add(UltraGridColumn col, bool descending)
        {
            m_cols.Remove(col);
            m_cols.Add(col);
            col.SetSort(descending ? SortIndicator.Descending : SortIndicator.Ascending);
            m_band.Grid?.ApplySort();
        }
        public void Clear()
        {
            foreach (var c in m_cols.ToList()) c.SetSort(SortIndicator.None);
            m_cols.Clear();
            m_band.Grid?.ApplySort();
        }
        internal void Set(UltraGridColumn col, SortIndicator s)
        {
            if (s == SortIndicator.Ascending || s == SortIndicator.Descending) { if (!m_cols.Contains(col)) m_cols.Add(col); }
            else m_cols.Remove(col);
        }
        public IEnumerator<UltraGridColumn> GetEnumerator() => m_cols.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => m_cols.GetEnumerator();
    }

    public class ColumnHeader
    {
        readonly UltraGridColumn m_col;
        internal ColumnHeader(UltraGridColumn col) { m_col = col; }
        string m_caption;
        int m_pos = -1;
        public string Caption { get => m_caption ?? m_col.Key; set { m_caption = value; m_col.Apply(); } }
        public int VisiblePosition { get => m_col.GridColumn?.DisplayIndex ?? m_pos; set { m_pos = value; m_col.Apply(); } }
        internal int StoredPosition => m_pos;
        public string ToolTipText { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public UltraGridColumn Column => m_col;
    }

    public class RowLayoutColumnInfo
    {
        public int OriginX { get; set; }
        public int OriginY { get; set; }
        public int SpanX { get; set; }
        public int SpanY { get; set; }
        public Size PreferredCellSize { get; set; }
        public Size MinimumCellSize { get; set; }
    }

    public class UltraGridColumn
    {
        internal DataGridViewColumn GridColumn;
        public UltraGridColumn(string key) { Key = key; Header = new ColumnHeader(this); }
        public string Key { get; }
        public UltraGridBand Band { get; internal set; }
        public int Index => Band == null ? -1 : Band.Columns.IndexOf(Key);
        public ColumnHeader Header { get; }
        public RowLayoutColumnInfo RowLayoutColumnInfo { get; } = new RowLayoutColumnInfo();
        bool m_hidden;
        int m_width, m_minWidth, m_maxWidth;
        public bool Hidden { get => m_hidden; set { m_hidden = value; Apply(); } }
        public int Width { get => GridColumn?.Width ?? m_width; set { m_width = value; Apply(); } }
        public int MinWidth { get => m_minWidth; set { m_minWidth = value; Apply(); } }
        /// <summary>
        /// MaxWidth is stored, but Apply never pushes it to the grid column, so the user can drag a
        /// column wider than it. LockedWidth is likewise only stored. The suite's grid enforces
        /// both.
        /// </summary>
        public int MaxWidth { get => m_maxWidth; set { m_maxWidth = value; Apply(); } }
        public bool LockedWidth { get; set; }
        SortIndicator m_sort;
        public SortIndicator SortIndicator
        {
            get => m_sort;
            set { SetSort(value); Band?.Grid?.ApplySort(); }
        }
        internal void SetSort(SortIndicator value) { m_sort = value; Band?.SortedColumns.Set(this, value); Apply(); }
        /// <summary>
        /// In this stub a value list only maps stored values to display text and images, in
        /// OnCellFormatting, OnCellPainting and DisplayText. Editing the cell offers no drop-down
        /// of the list's items, unlike the suite's grid.
        /// </summary>
        public ValueList ValueList { get; set; }
        public Activation CellActivation { get; set; }
        public ButtonDisplayStyle ButtonDisplayStyle { get; set; }
        /// <summary>
        /// A column's Style only decides whether a click raises ClickCellButton. CheckBox and
        /// DropDownList leave a plain text cell here, unlike the suite's grid, which shows a check
        /// box or drop-down editor.
        /// </summary>
        public ColumnStyle Style { get; set; }
        public string Format { get; set; }
        public Type DataType => GridColumn?.ValueType ?? typeof(object);
        public ColumnAutoSizeMode AutoSizeMode { get; set; }
        public DefaultableBoolean CellMultiLine { get; set; }
        public object EditorComponent { get; set; }
        public Appearance CellAppearance { get; set; } = new Appearance();
        public Appearance CellButtonAppearance { get; set; } = new Appearance();
        /// <summary>
        /// The size type is ignored: DataGridView.AutoResizeColumn(int) sizes over all cells,
        /// header included. VisibleRows therefore measures every row here, unlike the suite's grid.
        /// </summary>
        public void PerformAutoResize(PerformAutoSizeType type) => GridColumn?.DataGridView?.AutoResizeColumn(GridColumn.Index);
        /// <summary>
        /// The size type is ignored here too. Only includeHeader picks AllCells or
        /// AllCellsExceptHeader, so every row is measured whatever type is passed.
        /// </summary>
        public void PerformAutoResize(PerformAutoSizeType type, bool includeHeader) => GridColumn?.DataGridView?.AutoResizeColumn(GridColumn.Index,
            includeHeader ? DataGridViewAutoSizeColumnMode.AllCells : DataGridViewAutoSizeColumnMode.AllCellsExceptHeader);

        /// <summary>Pushes the stored settings to the grid column that shows this column.</summary>
        internal void Apply()
        {
            var c = GridColumn;
            if (c == null || c.DataGridView == null) return;
            c.Visible = !m_hidden;
            c.HeaderText = Header.Caption;
            c.ToolTipText = Header.ToolTipText ?? "";
            if (m_minWidth > 0) c.MinimumWidth = Math.Max(2, m_minWidth);
            if (m_width > 0 && ((UltraGrid)c.DataGridView).DisplayLayout.AutoFitStyle == AutoFitStyle.None) c.Width = m_width;
            if (m_width > 0) c.FillWeight = m_width;
            if (Header.StoredPosition >= 0 && Header.StoredPosition < c.DataGridView.ColumnCount)
            {
                // a position the code sets is no move of the user's: the grid tells of none
                var grid = (UltraGrid)c.DataGridView;
                grid.m_positioning++;
                try { c.DisplayIndex = Header.StoredPosition; }
                finally { grid.m_positioning--; }
            }
            c.SortMode = DataGridViewColumnSortMode.Programmatic;
            c.HeaderCell.SortGlyphDirection = m_sort == SortIndicator.Ascending ? SortOrder.Ascending : m_sort == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
            if (!string.IsNullOrEmpty(Format)) c.DefaultCellStyle.Format = Format;
            if (CellMultiLine == DefaultableBoolean.True) c.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            c.ReadOnly = CellActivation != Activation.AllowEdit;
        }
    }

    public class UltraGridRow
    {
        internal readonly DataGridViewRow GridRow;
        readonly UltraGrid m_grid;
        internal UltraGridRow(UltraGrid grid, DataGridViewRow row) { m_grid = grid; GridRow = row; Cells = new CellsCollection(this); }
        internal UltraGrid Grid => m_grid;
        public CellsCollection Cells { get; }
        public UltraGridBand Band => m_grid.DisplayLayout.Bands.Count > 0 ? m_grid.DisplayLayout.Bands[0] : null;
        public int Index => GridRow.Index;
        public int VisibleIndex
        {
            get { int n = 0; for (int i = 0; i < GridRow.Index; i++) if (m_grid.BaseRows[i].Visible) n++; return GridRow.Visible ? n : -1; }
        }
        public object ListObject => GridRow.DataBoundItem;
        public bool Selected
        {
            get => GridRow.Selected;
            set => GridRow.Selected = value;
        }
        public bool Hidden { get => !GridRow.Visible; set => m_grid.SetRowVisible(GridRow, !value); }
        public int Height { get => GridRow.Height; set => GridRow.Height = Math.Max(value, GridRow.MinimumHeight); }
        public string ToolTipText { get; set; }
        /// <summary>
        /// Row Activation is stored but never read, so NoEdit or Disabled on a row still lets its
        /// cells be edited here, unlike the suite's grid. Only the column's CellActivation makes
        /// cells read-only, through Apply.
        /// </summary>
        public Activation Activation { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public bool IsDeleted => GridRow.DataBoundItem is DataRowView v && (v.Row.RowState == DataRowState.Deleted || v.Row.RowState == DataRowState.Detached);
        public bool Disposed => GridRow.DataGridView == null;
        public void PerformAutoSize() => m_grid.AutoResizeRow(GridRow.Index);
        public void Activate() => m_grid.ActiveRow = this;
        public void Refresh() => m_grid.InvalidateRow(GridRow.Index);
        public UIElement GetUIElement() => new RowUIElement(new GridUIElement(m_grid), this);
        /// <summary>Whether the row's values pass the conditions of the given column filters.</summary>
        public bool MeetsCriteria(ColumnFilter[] filters, FilterLogicalOperator op)
        {
            var active = filters.Where(f => f.FilterConditions.Count > 0).ToList();
            if (active.Count == 0) return true;
            return op == FilterLogicalOperator.And ? active.All(f => f.MeetsCriteria(this)) : active.Any(f => f.MeetsCriteria(this));
        }
    }

    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        readonly UltraGridRow m_row;
        readonly Dictionary<string, UltraGridCell> m_cells = new Dictionary<string, UltraGridCell>(StringComparer.OrdinalIgnoreCase);
        internal CellsCollection(UltraGridRow row) { m_row = row; }
        public int Count => m_row.GridRow.Cells.Count;
        public UltraGridCell this[string key]
        {
            get
            {
                if (!m_cells.TryGetValue(key, out var c))
                {
                    var col = m_row.Band?.Columns[key];
                    m_cells[key] = c = new UltraGridCell(m_row, col);
                }
                return c;
            }
        }
        public UltraGridCell this[UltraGridColumn col] => this[col.Key];
        public UltraGridCell this[int index] => this[m_row.Band.Columns[index].Key];
        public int IndexOf(string key) => m_row.Band?.Columns.IndexOf(key) ?? -1;
        public IEnumerator<UltraGridCell> GetEnumerator() => m_row.Band.Columns.Select(c => this[c.Key]).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraGridCell
    {
        internal UltraGridCell(UltraGridRow row, UltraGridColumn col) { Row = row; Column = col; }
        public UltraGridRow Row { get; }
        public UltraGridColumn Column { get; }
        internal DataGridViewCell GridCell => Column.GridColumn == null ? null : Row.GridRow.Cells[Column.GridColumn.Index];
        public object Value
        {
            get
            {
                if (Row.ListObject is DataRowView v && v.Row.Table.Columns.Contains(Column.Key)) return v[Column.Key];
                return GridCell?.Value;
            }
            set
            {
                if (Row.ListObject is DataRowView v && v.Row.Table.Columns.Contains(Column.Key)) v[Column.Key] = value ?? DBNull.Value;
                else if (GridCell != null) GridCell.Value = value;
                Row.Grid.InvalidateRow(Row.Index);
            }
        }
        public string Text => Row.Grid.DisplayText(this);
        public string ToolTipText { get => GridCell?.ToolTipText; set { if (GridCell != null) GridCell.ToolTipText = value ?? ""; } }
        ColumnStyle m_style;
        /// <summary>Button styles turn the cell into a clickable button cell.</summary>
        public ColumnStyle Style
        {
            get => m_style;
            set
            {
                m_style = value;
                var gc = GridCell;
                if (gc == null) return;
                bool button = value == ColumnStyle.Button || value == ColumnStyle.EditButton;
                if (button == gc is DataGridViewButtonCell) return;
                object v = gc.Value;
                DataGridViewCell cell = button ? new DataGridViewButtonCell() : (DataGridViewCell)new DataGridViewTextBoxCell();
                Row.GridRow.Cells[gc.ColumnIndex] = cell;
                cell.Value = v;
            }
        }
        /// <summary>
        /// Cell Activation is stored but never read. A cell set to NoEdit or Disabled stays
        /// editable unless its column's CellActivation is something other than AllowEdit.
        /// </summary>
        public Activation Activation { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance ButtonAppearance { get; set; } = new Appearance();
        public Appearance SelectedAppearance { get; set; } = new Appearance();
        public bool Selected { get => GridCell?.Selected ?? false; set { if (GridCell != null) GridCell.Selected = value; } }
        public void Activate() { if (GridCell != null && GridCell.Visible) Row.Grid.CurrentCell = GridCell; }
    }

    public class FilterCondition
    {
        public FilterCondition(UltraGridColumn column, FilterComparisionOperator comparisionOperator, object compareValue)
        { Column = column; ComparisionOperator = comparisionOperator; CompareValue = compareValue; }
        public UltraGridColumn Column { get; }
        public FilterComparisionOperator ComparisionOperator { get; }
        public object CompareValue { get; }
        public bool MeetsCriteria(UltraGridRow row)
        {
            object v = row.Cells[Column.Key].Value;
            string s = v == null || v is DBNull ? "" : Convert.ToString(v), t = Convert.ToString(CompareValue) ?? "";
            int cmp = v is IComparable c && CompareValue != null && !(v is DBNull)
                ? (TryCompare(c, CompareValue, out int r) ? r : string.Compare(s, t, StringComparison.CurrentCultureIgnoreCase))
                : string.Compare(s, t, StringComparison.CurrentCultureIgnoreCase);
            switch (ComparisionOperator)
            {
                case FilterComparisionOperator.Equals: return cmp == 0;
                case FilterComparisionOperator.NotEquals: return cmp != 0;
                case FilterComparisionOperator.LessThan: return cmp < 0;
                case FilterComparisionOperator.LessThanOrEqualTo: return cmp <= 0;
                case FilterComparisionOperator.GreaterThan: return cmp > 0;
                case FilterComparisionOperator.GreaterThanOrEqualTo: return cmp >= 0;
                case FilterComparisionOperator.Contains: return s.IndexOf(t, StringComparison.CurrentCultureIgnoreCase) >= 0;
                case FilterComparisionOperator.DoesNotContain: return s.IndexOf(t, StringComparison.CurrentCultureIgnoreCase) < 0;
                case FilterComparisionOperator.StartsWith: return s.StartsWith(t, StringComparison.CurrentCultureIgnoreCase);
                case FilterComparisionOperator.EndsWith: return s.EndsWith(t, StringComparison.CurrentCultureIgnoreCase);
                default:
                    bool like = new DataTable().Compute("'" + s.Replace("'", "''") + "' LIKE '" + t.Replace("'", "''") + "'", "") is bool b && b;
                    return ComparisionOperator == FilterComparisionOperator.Like ? like : !like;
            }
        }
        static bool TryCompare(IComparable a, object b, out int r)
        {
            try { r = a.CompareTo(Convert.ChangeType(b, a.GetType())); return true; } catch { r = 0; return false; }
        }
    }
    public class FilterConditionsCollection : List<FilterCondition>
    {
        readonly ColumnFilter m_filter;
        internal FilterConditionsCollection(ColumnFilter filter) { m_filter = filter; }
        public new void Add(FilterCondition c) { base.Add(c); m_filter.Band.Grid?.ApplyFilters(); }
    }
    public class ColumnFilter
    {
        internal ColumnFilter(UltraGridBand band, string key) { Band = band; Key = key; FilterConditions = new FilterConditionsCollection(this); }
        internal UltraGridBand Band { get; }
        public string Key { get; }
        public FilterConditionsCollection FilterConditions { get; }
        public FilterLogicalOperator LogicalOperator { get; set; }
        internal bool MeetsCriteria(UltraGridRow row) => LogicalOperator == FilterLogicalOperator.And
            ? FilterConditions.All(c => c.MeetsCriteria(row)) : FilterConditions.Any(c => c.MeetsCriteria(row));
    }
    public class ColumnFiltersCollection : IEnumerable<ColumnFilter>
    {
        readonly UltraGridBand m_band;
        readonly Dictionary<string, ColumnFilter> m_filters = new Dictionary<string, ColumnFilter>(StringComparer.OrdinalIgnoreCase);
        internal ColumnFiltersCollection(UltraGridBand band) { m_band = band; }
        public ColumnFilter this[string key] => m_filters.TryGetValue(key, out var f) ? f : (m_filters[key] = new ColumnFilter(m_band, key));
        public void ClearAllFilters() { m_filters.Clear(); m_band.Grid?.ApplyFilters(); }
        public IEnumerator<ColumnFilter> GetEnumerator() => m_filters.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        readonly UltraGrid m_grid;
        internal RowsCollection(UltraGrid grid) { m_grid = grid; }
        public int Count => m_grid.BindIfPlaced().RowCount;
        public UltraGridRow this[int index] => m_grid.Wrap(m_grid.BindIfPlaced().BaseRows[index]);
        public int FilteredInRowCount => m_grid.BaseRows.GetRowCount(DataGridViewElementStates.Visible);
        public IEnumerator<UltraGridRow> GetEnumerator() { for (int i = 0; i < m_grid.BindIfPlaced().RowCount; i++) yield return this[i]; }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectedRowsCollection : IEnumerable<UltraGridRow>
    {
        readonly UltraGrid m_grid;
        internal SelectedRowsCollection(UltraGrid grid) { m_grid = grid; }
        List<UltraGridRow> Items => m_grid.SelectedGridRows.Select(m_grid.Wrap).OrderBy(r => r.Index).ToList();
        public int Count => m_grid.SelectedGridRows.Count();
        public UltraGridRow this[int index] => Items[index];
        public void Add(UltraGridRow row) => row.Selected = true;
        public void AddRange(UltraGridRow[] rows) { foreach (var r in rows) r.Selected = true; }
        public void Clear() => m_grid.ClearSelection();
        public void Remove(UltraGridRow row) => row.Selected = false;
        public object[] All
        {
            get => Items.ToArray();
            set { m_grid.ClearSelection(); foreach (UltraGridRow r in value) r.Selected = true; }
        }
        public IEnumerator<UltraGridRow> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public class SelectedCellsCollection : IEnumerable<UltraGridCell>
    {
        readonly UltraGrid m_grid;
        internal SelectedCellsCollection(UltraGrid grid) { m_grid = grid; }
        List<UltraGridCell> Items => m_grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect ? new List<UltraGridCell>()
            : m_grid.SelectedCells.Cast<DataGridViewCell>().Select(m_grid.WrapCell).Where(c => c != null).ToList();
        public int Count => Items.Count;
        public UltraGridCell this[int index] => Items[index];
        public IEnumerator<UltraGridCell> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    /// <summary>
    /// Nothing ever adds to this list: header clicks under HeaderClickAction.Select return early.
    /// Selected.Columns therefore stays empty unless a caller fills it, unlike the suite's grid,
    /// which puts the selected column headers here.
    /// </summary>
    public class SelectedColsCollection : List<UltraGridColumn> { }

    /// <summary>The selected rows, cells and columns of a grid, or a pending new selection.</summary>
    public class Selected
    {
        internal Selected(UltraGrid grid) { Rows = new SelectedRowsCollection(grid); Cells = new SelectedCellsCollection(grid); }
        public SelectedRowsCollection Rows { get; }
        public SelectedCellsCollection Cells { get; }
        public SelectedColsCollection Columns { get; } = new SelectedColsCollection();
    }

    public class GridUIElement : UIElement
    {
        readonly UltraGrid m_grid;
        internal GridUIElement(UltraGrid grid) : base(grid, grid.ClientRectangle) { m_grid = grid; }
        /// <summary>The cell (inside its row) or the column header under a point in grid coordinates.</summary>
        public override UIElement ElementFromPoint(Point p)
        {
            var hit = m_grid.HitTest(p.X, p.Y);
            if (hit.Type == DataGridViewHitTestType.ColumnHeader)
                return new HeaderUIElement(this, m_grid.Columns[hit.ColumnIndex].Tag as UltraGridColumn);
            if (hit.RowIndex < 0) return this;
            var row = new RowUIElement(this, m_grid.Rows[hit.RowIndex]);
            if (hit.ColumnIndex < 0 || !(m_grid.Columns[hit.ColumnIndex].Tag is UltraGridColumn col)) return row;
            var cell = new CellUIElement(row, row.Row.Cells[col], m_grid.GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false));
            row.ChildElements.Add(cell);
            return cell;
        }
    }
    public class RowUIElement : UIElement
    {
        internal RowUIElement(UIElement parent, UltraGridRow row) : base(parent, Rectangle.Empty) { Row = row; }
        public UltraGridRow Row { get; }
        public override object GetContext(Type type) => type == null || type.IsInstanceOfType(Row) ? Row : null;
    }
    public class CellUIElement : UIElement
    {
        internal CellUIElement(RowUIElement parent, UltraGridCell cell, Rectangle rect) : base(parent, rect) { Cell = cell; }
        public UltraGridCell Cell { get; }
        public UltraGridRow Row => Cell.Row;
        public UltraGridColumn Column => Cell.Column;
        public override object GetContext(Type type) => type == typeof(UltraGridRow) ? (object)Row : type == typeof(UltraGridColumn) ? (object)Column : Cell;
    }
    public class HeaderUIElement : UIElement
    {
        readonly UltraGridColumn m_col;
        internal HeaderUIElement(UIElement parent, UltraGridColumn col) : base(parent, Rectangle.Empty) { m_col = col; }
        public override object GetContext(Type type) => type == typeof(ColumnHeader) ? (object)m_col?.Header : m_col;
    }
    /// <summary>
    /// The grid never creates this element. ElementFromPoint returns only grid, row, cell and
    /// header elements, so IsPressed is only what a caller sets.
    /// </summary>
    public class EditButtonUIElement : UIElement
    {
        public EditButtonUIElement(UIElement parent) : base(parent, Rectangle.Empty) { }
        public bool IsPressed { get; set; }
    }

    public class InitializeLayoutEventArgs : EventArgs
    {
        public InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }
        public UltraGridLayout Layout { get; }
    }
    public class InitializeRowEventArgs : EventArgs
    {
        public InitializeRowEventArgs(UltraGridRow row, bool reInitialize) { Row = row; ReInitialize = reInitialize; }
        public UltraGridRow Row { get; }
        public bool ReInitialize { get; }
    }
    public class AfterSelectChangeEventArgs : EventArgs
    {
        public AfterSelectChangeEventArgs(Type type) { Type = type; }
        public Type Type { get; }
    }
    public class BeforeSelectChangeEventArgs : CancelEventArgs
    {
        public BeforeSelectChangeEventArgs(Type type, Selected newSelections) { Type = type; NewSelections = newSelections; }
        public Type Type { get; }
        public Selected NewSelections { get; }
    }
    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }
    public class BeforeCellUpdateEventArgs : CancelEventArgs
    {
        public BeforeCellUpdateEventArgs(UltraGridCell cell, object newValue) { Cell = cell; NewValue = newValue; }
        public UltraGridCell Cell { get; }
        public object NewValue { get; }
    }
    public class BeforeRowsDeletedEventArgs : CancelEventArgs
    {
        public BeforeRowsDeletedEventArgs(UltraGridRow[] rows) { Rows = rows; }
        public UltraGridRow[] Rows { get; }
        public bool DisplayPromptMsg { get; set; } = true;
    }
    public class AfterColPosChangedEventArgs : EventArgs
    {
        public AfterColPosChangedEventArgs(UltraGridColumn column) { Column = column; }
        public UltraGridColumn Column { get; }
    }
    public class BandEventArgs : EventArgs
    {
        public BandEventArgs(UltraGridBand band) { Band = band; }
        public UltraGridBand Band { get; }
    }
    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
    }
    public class CancelableRowEventArgs : CancelEventArgs
    {
        public CancelableRowEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
    }
    public class DoubleClickRowEventArgs : RowEventArgs
    {
        public DoubleClickRowEventArgs(UltraGridRow row) : base(row) { }
    }
    public class FilterRowEventArgs : EventArgs
    {
        public FilterRowEventArgs(UltraGridRow row, bool filteredOut) { Row = row; RowFilteredOut = filteredOut; }
        public UltraGridRow Row { get; }
        public bool RowFilteredOut { get; set; }
    }
    public class ColScrollRegionEventArgs : EventArgs { }
    public class RowScrollRegionEventArgs : EventArgs { }

    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);
    public delegate void BeforeSelectChangeEventHandler(object sender, BeforeSelectChangeEventArgs e);
    public delegate void CellEventHandler(object sender, CellEventArgs e);
    public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);
    public delegate void BeforeRowsDeletedEventHandler(object sender, BeforeRowsDeletedEventArgs e);
    public delegate void AfterColPosChangedEventHandler(object sender, AfterColPosChangedEventArgs e);
    public delegate void BandEventHandler(object sender, BandEventArgs e);
    public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);
    public delegate void FilterRowEventHandler(object sender, FilterRowEventArgs e);

    /// <summary>The grid: a DataGridView bound to the first table of the data source it gets.</summary>
    public class UltraGrid : DataGridView, ISupportStyling
    {
        object m_dataSource;
        CurrencyManager m_listManager;
        List<DataRow> m_keptSelection = new List<DataRow>();
        bool m_bound;
        int m_updateLevel;
        bool m_inSelectChange;

        public UltraGrid()
        {
            DisplayLayout = new UltraGridLayout { Grid = this };
            Rows = new RowsCollection(this);
            Selected = new Selected(this);
            AllowUserToAddRows = AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AutoGenerateColumns = true;
            BackgroundColor = SystemColors.Window;
            BorderStyle = System.Windows.Forms.BorderStyle.None;
        }

        public UltraGridLayout DisplayLayout { get; }
        public new RowsCollection Rows { get; }
        internal DataGridViewRowCollection BaseRows => base.Rows;
        public Selected Selected { get; }
        /// <summary>Further layouts handed to the grid; the shown one is DisplayLayout.</summary>
        public List<UltraGridLayout> Layouts { get; } = new List<UltraGridLayout>();
        /// <summary>
        /// UpdateMode is only stored. Edits reach the bound row by DataGridView's own rules, or
        /// through UpdateData, rather than at the moment the suite's grid would commit them for the
        /// chosen mode.
        /// </summary>
        public UpdateMode UpdateMode { get; set; }
        /// <summary>
        /// The draw filter is stored but never called during painting, so it changes nothing on
        /// screen, unlike the suite's grid, which hands its drawing phases to it.
        /// </summary>
        public object DrawFilter { get; set; }
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }

        public event InitializeLayoutEventHandler InitializeLayout;
        public event InitializeRowEventHandler InitializeRow;
        public event AfterSelectChangeEventHandler AfterSelectChange;
        public event BeforeSelectChangeEventHandler BeforeSelectChange;
        public event CellEventHandler AfterCellUpdate;
        public event BeforeCellUpdateEventHandler BeforeCellUpdate;
        public event CellEventHandler ClickCellButton;
        public event BeforeRowsDeletedEventHandler BeforeRowsDeleted;
        public event AfterColPosChangedEventHandler AfterColPosChanged;
        public event BandEventHandler AfterSortChange;
        public event DoubleClickRowEventHandler DoubleClickRow;
        public event FilterRowEventHandler FilterRow;
        public event UIElementEventHandler MouseEnterElement;
        public event UIElementEventHandler MouseLeaveElement;

        /// <summary>A DataSet binds its first table, like the bands of the suite's grid do.</summary>
        public new object DataSource
        {
            get => m_dataSource;
            set
            {
                m_dataSource = value;
                m_bound = false;
                if (value is DataSet ds && ds.Tables.Count > 0)
                {
                    base.DataSource = ds; // first: a new source clears the member once the grid has its window
                    base.DataMember = ds.Tables[0].TableName;
                }
                else
                {
                    base.DataMember = "";
                    base.DataSource = value;
                }
                if (value == null) base.Columns.Clear();
                AddDataColumnsToBand(value);
            }
        }

        /// <summary>The band gets a column for each column of the data at once (bound to the grid once it shows the data), as the suite's grid has them before it is shown.</summary>
        void AddDataColumnsToBand(object value)
        {
            DataTable table = value as DataTable ?? (value as DataView)?.Table ?? (value as DataSet)?.Tables.Cast<DataTable>().FirstOrDefault();
            if (table == null) return;
            var bands = DisplayLayout.Bands;
            UltraGridBand band = bands[table.TableName] ?? (bands.Count > 0 ? bands[0] : null);
            if (band == null) { band = new UltraGridBand(table.TableName, -1) { MadeOfData = true }; bands.Add(band); }
            else if (string.IsNullOrEmpty(band.Key)) band.Key = table.TableName; // the band made before any data takes the data's name
            foreach (DataColumn column in table.Columns)
                if (!band.Columns.Exists(column.ColumnName)) band.Columns.AddRange(new object[] { new UltraGridColumn(column.ColumnName) });
        }

        public UltraGridRow ActiveRow
        {
            get => CurrentRow == null ? null : Wrap(CurrentRow);
            set
            {
                if (value == null) { CurrentCell = null; return; }
                var cell = value.GridRow.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                if (cell != null && value.GridRow.Visible) CurrentCell = cell;
            }
        }
        public UltraGridCell ActiveCell
        {
            get => CurrentCell == null ? null : WrapCell(CurrentCell);
            set { if (value?.GridCell != null) CurrentCell = value.GridCell; }
        }

        public void BeginUpdate() { m_updateLevel++; SuspendLayout(); }
        public void EndUpdate() { if (m_updateLevel > 0) m_updateLevel--; ResumeLayout(); if (m_updateLevel == 0) Invalidate(); }
        public void UpdateData() { EndEdit(); BindingContext?[base.DataSource ?? new object(), DataMember]?.EndCurrentEdit(); }

        internal IEnumerable<DataGridViewRow> SelectedGridRows =>
            SelectionMode == DataGridViewSelectionMode.FullRowSelect ? base.SelectedRows.Cast<DataGridViewRow>()
            : base.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct();

        internal UltraGridRow Wrap(DataGridViewRow row)
        {
            if (row.Index >= 0 && row.Tag == null && row.DataBoundItem != null)
                row = base.Rows[row.Index];
            if (row.Tag is UltraGridRow r && r.GridRow == row) return r;
            r = new UltraGridRow(this, row);
            if (row.Index >= 0) row.Tag = r;
            return r;
        }
        internal UltraGridCell WrapCell(DataGridViewCell cell) =>
            cell.OwningColumn?.Tag is UltraGridColumn col && cell.RowIndex >= 0 ? Wrap(base.Rows[cell.RowIndex]).Cells[col] : null;

        internal string DisplayText(UltraGridCell cell)
        {
            object v = cell.Value;
            var item = cell.Column.ValueList?.Find(v);
            if (item != null && item.DisplayText != null) return item.DisplayText;
            if (v == null || v is DBNull) return "";
            return v is IFormattable f && !string.IsNullOrEmpty(cell.Column.Format) ? f.ToString(cell.Column.Format, null) : v.ToString();
        }

        internal void SetRowVisible(DataGridViewRow row, bool visible)
        {
            if (row.Visible == visible) return;
            try
            {
                if (!visible && CurrentRow == row) CurrentCell = null;
                // the row at the binding's position can't be hidden: the position moves to another shown row first
                if (!visible && base.DataSource != null && BindingContext?[base.DataSource, DataMember] is CurrencyManager cm && cm.Position == row.Index
                    && base.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Visible && r != row) is DataGridViewRow shown) cm.Position = shown.Index;
                row.Visible = visible;
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>Links the grid columns to the band's columns (adding those the data has) and applies their settings.</summary>
        internal void BindColumns()
        {
            var bands = DisplayLayout.Bands;
            string table = DataMember;
            if (string.IsNullOrEmpty(table) && (base.DataSource as DataTable ?? (base.DataSource as DataView)?.Table) is DataTable t) table = t.TableName;
            UltraGridBand band = bands[table ?? ""] ?? (bands.Count > 0 ? bands[0] : null);
            if (band == null) { band = new UltraGridBand(table, -1); bands.Add(band); }
            else if (bands.IndexOf(band) != 0) { bands.Remove(band); bands.Insert(0, band); }
            foreach (DataGridViewColumn gc in base.Columns)
            {
                string key = string.IsNullOrEmpty(gc.DataPropertyName) ? gc.Name : gc.DataPropertyName;
                UltraGridColumn col = band.Columns.Exists(key) ? band.Columns[key] : null;
                if (col == null) { col = new UltraGridColumn(key); band.Columns.Add(col); }
                col.GridColumn = gc;
                gc.Tag = col;
            }
            foreach (var col in band.Columns.Where(c => c.GridColumn == null || c.GridColumn.DataGridView != this).ToList())
            {
                var gc = new DataGridViewTextBoxColumn { Name = col.Key, Tag = col };
                base.Columns.Add(gc);
                col.GridColumn = gc;
            }
            ColumnHeadersVisible = band.ColHeadersVisible;
            foreach (var col in band.Columns.OrderBy(c => c.Header.StoredPosition < 0 ? int.MaxValue : c.Header.StoredPosition)) col.Apply();
            ApplyLayout();
        }

        internal void ApplyLayout()
        {
            var o = DisplayLayout.Override;
            AutoSizeColumnsMode = DisplayLayout.AutoFitStyle == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            RowHeadersVisible = o.RowSelectors == DefaultableBoolean.True;
            MultiSelect = o.SelectTypeRow != SelectType.Single && o.SelectTypeRow != SelectType.SingleAutoDrag;
            SelectionMode = o.CellClickAction == CellClickAction.CellSelect || o.CellClickAction == CellClickAction.Edit || o.CellClickAction == CellClickAction.EditAndSelectText
                ? DataGridViewSelectionMode.RowHeaderSelect : DataGridViewSelectionMode.FullRowSelect;
            ReadOnly = o.AllowUpdate == DefaultableBoolean.False;
            AllowUserToDeleteRows = o.AllowDelete == DefaultableBoolean.True;
            AllowUserToAddRows = false;
            AllowUserToResizeColumns = o.AllowColSizing != AllowColSizing.None;
            AllowUserToOrderColumns = o.AllowColMoving != AllowColMoving.NotAllowed && o.AllowColMoving != AllowColMoving.Default;
            if (o.RowSizing == RowSizing.AutoFixed || o.RowSizing == RowSizing.AutoFree) AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        }

        /// <summary>Sorts the bound view by the band's sorted columns.</summary>
        internal void ApplySort()
        {
            var band = DisplayLayout.Bands.Count > 0 ? DisplayLayout.Bands[0] : null;
            if (band == null || base.DataSource == null || BindingContext == null) return;
            var view = (BindingContext[base.DataSource, DataMember] as CurrencyManager)?.List as DataView;
            if (view == null) return;
            string sort = string.Join(", ", band.SortedColumns.Where(c => view.Table.Columns.Contains(c.Key))
                .Select(c => "[" + c.Key + "]" + (c.SortIndicator == SortIndicator.Descending ? " DESC" : " ASC")));
            if (view.Sort != sort) view.Sort = sort;
        }

        /// <summary>Hides the rows that the band's column filters (and FilterRow handlers) filter out.</summary>
        internal void ApplyFilters()
        {
            var band = DisplayLayout.Bands.Count > 0 ? DisplayLayout.Bands[0] : null;
            if (band == null) return;
            var filters = band.ColumnFilters.ToArray();
            foreach (DataGridViewRow gr in base.Rows)
            {
                var row = Wrap(gr);
                var e = new FilterRowEventArgs(row, !row.MeetsCriteria(filters, FilterLogicalOperator.And));
                OnFilterRow(e);
                SetRowVisible(gr, !e.RowFilteredOut);
            }
        }

        /// <summary>
        /// Binds the data once the grid is placed in a window, before it is shown: the suite's grid has its rows then
        /// (this grid's base binds only when it gets its own window).
        /// </summary>
        internal UltraGrid BindIfPlaced()
        {
            if (!m_bound && base.DataSource != null && BindingContext != null)
                OnBindingContextChanged(EventArgs.Empty);
            return this;
        }

        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            m_bound = true;
            KeepSelectionOnListChanges();
            base.OnDataBindingComplete(e);
            if (e.ListChangedType == ListChangedType.Reset || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
            {
                BindColumns();
                OnInitializeLayout(new InitializeLayoutEventArgs(DisplayLayout));
                ApplySort();
            }
            foreach (DataGridViewRow gr in base.Rows)
            {
                bool known = gr.Tag is UltraGridRow;
                OnInitializeRow(new InitializeRowEventArgs(Wrap(gr), known));
            }
            ApplyFilters();
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);
            if (e.RowIndex < 0) return;
            var cell = WrapCell(base.Rows[e.RowIndex].Cells[e.ColumnIndex]);
            if (cell != null) OnAfterCellUpdate(new CellEventArgs(cell));
            OnInitializeRow(new InitializeRowEventArgs(Wrap(base.Rows[e.RowIndex]), true));
        }

        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            base.OnCellValidating(e);
            if (e.RowIndex < 0 || !IsCurrentCellDirty) return;
            var cell = WrapCell(base.Rows[e.RowIndex].Cells[e.ColumnIndex]);
            if (cell == null) return;
            var be = new BeforeCellUpdateEventArgs(cell, e.FormattedValue);
            OnBeforeCellUpdate(be);
            if (be.Cancel) { CancelEdit(); e.Cancel = true; }
        }

        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            var cell = WrapCell(base.Rows[e.RowIndex].Cells[e.ColumnIndex]);
            if (cell != null && (cell.GridCell is DataGridViewButtonCell || cell.Column.Style == ColumnStyle.Button || cell.Column.Style == ColumnStyle.EditButton))
                OnClickCellButton(new CellEventArgs(cell));
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (e.RowIndex < 0 || !(base.Columns[e.ColumnIndex].Tag is UltraGridColumn col)) return;
            var row = Wrap(base.Rows[e.RowIndex]);
            var o = DisplayLayout.Override;
            ApplyStyle(e.CellStyle, o.RowAppearance);
            if (e.RowIndex % 2 == 1) ApplyStyle(e.CellStyle, o.RowAlternateAppearance);
            ApplyStyle(e.CellStyle, o.CellAppearance);
            ApplyStyle(e.CellStyle, col.CellAppearance);
            ApplyStyle(e.CellStyle, row.Appearance);
            ApplyStyle(e.CellStyle, row.Cells[col].Appearance);
            var selected = row.Cells[col].SelectedAppearance;
            if (!selected.ForeColor.IsEmpty) e.CellStyle.SelectionForeColor = selected.ForeColor;
            if (!selected.BackColor.IsEmpty) e.CellStyle.SelectionBackColor = selected.BackColor;
            var item = col.ValueList?.Find(e.Value);
            if (item != null)
            {
                bool text = col.ValueList.DisplayStyle != ValueListDisplayStyle.Picture;
                e.Value = text ? (object)(item.DisplayText ?? Convert.ToString(item.DataValue)) : "";
                e.FormattingApplied = true;
                base.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = item.DisplayText ?? "";
            }
            if (!string.IsNullOrEmpty(row.ToolTipText)) base.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = row.ToolTipText;
        }

        static void ApplyStyle(DataGridViewCellStyle s, AppearanceBase a)
        {
            if (a == null) return;
            if (!a.BackColor.IsEmpty) s.BackColor = a.BackColor;
            if (!a.ForeColor.IsEmpty) s.ForeColor = a.ForeColor;
            if (a.FontData.Bold != DefaultableBoolean.Default || a.FontData.Italic != DefaultableBoolean.Default || a.FontData.Underline != DefaultableBoolean.Default)
                s.Font = a.FontData.Apply(s.Font);
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !(base.Columns[e.ColumnIndex].Tag is UltraGridColumn col)) return;
            if ((col.EditorComponent as UltraWinEditors.UltraControlContainerEditor)?.RenderingControl is ProgressBar pb)
            {
                e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
                var r = Rectangle.Inflate(e.CellBounds, -3, -3);
                int span = Math.Max(1, pb.Maximum - pb.Minimum), v = e.Value is IConvertible c && !(e.Value is DBNull) ? Convert.ToInt32(c) : pb.Minimum;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, r.X, r.Y, r.Width * Math.Max(0, Math.Min(span, v - pb.Minimum)) / span, r.Height);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
                e.Handled = true;
                return;
            }
            var item = col.ValueList?.Find(e.Value ?? base.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
            var img = (item?.Appearance.Image ?? Wrap(base.Rows[e.RowIndex]).Cells[col].Appearance.Image) as Image;
            if (img == null || col.ValueList?.DisplayStyle == ValueListDisplayStyle.DisplayText) return;
            e.Paint(e.CellBounds, DataGridViewPaintParts.All);
            int h = Math.Min(img.Height, e.CellBounds.Height - 2), w = img.Height == 0 ? 0 : img.Width * h / img.Height;
            e.Graphics.DrawImage(img, e.CellBounds.X + 2, e.CellBounds.Y + (e.CellBounds.Height - h) / 2, w, h);
            e.Handled = true;
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            var action = DisplayLayout.Override.HeaderClickAction;
            if (e.Button != MouseButtons.Left || !(base.Columns[e.ColumnIndex].Tag is UltraGridColumn col)
                || action == HeaderClickAction.Select || action == HeaderClickAction.Default && DisplayLayout.Bands[0].Override.HeaderClickAction == HeaderClickAction.Default) return;
            var band = col.Band;
            var next = col.SortIndicator == SortIndicator.Ascending ? SortIndicator.Descending : SortIndicator.Ascending;
            // Only SortMulti keeps the other sorted columns when Ctrl is held. Under
            // ExternalSortMulti, each click clears the other columns' sort, so this stub gives
            // that mode single-column sorting.
            if (!(action == HeaderClickAction.SortMulti && (ModifierKeys & Keys.Control) != 0))
                foreach (var c in band.SortedColumns.ToList()) if (c != col) c.SetSort(SortIndicator.None);
            col.SetSort(next);
            ApplySort();
            OnAfterSortChange(new BandEventArgs(band));
        }

        internal int m_positioning;

        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDisplayIndexChanged(e);
            if (e.Column.Tag is UltraGridColumn col && m_updateLevel == 0 && m_positioning == 0) OnAfterColPosChanged(new AfterColPosChangedEventArgs(col));
        }

        /// <summary>
        /// The rows of the list keep their selection when the list tells of a change, as in the suite's grid (this grid's
        /// base selects its first row anew): once the grid has taken the change, the rows selected before that are still there are selected again.
        /// </summary>
        void KeepSelectionOnListChanges()
        {
            // after the base's own handler, which it adds again at each binding
            if (m_listManager != null) m_listManager.ListChanged -= OnListManagerChanged;
            m_listManager = base.DataSource == null ? null : BindingContext?[base.DataSource, DataMember] as CurrencyManager;
            if (m_listManager != null) m_listManager.ListChanged += OnListManagerChanged;
        }

        void OnListManagerChanged(object sender, ListChangedEventArgs e)
        {
            // the base tells of a reset of the list alone by DataBindingComplete: the rows that another change adds or makes anew are filtered here
            ApplyFilters();
            if (IsHandleCreated) BeginInvoke((Action)SelectKeptRows);
        }

        void SelectKeptRows()
        {
            var rows = base.Rows.Cast<DataGridViewRow>().Where(r => (r.DataBoundItem as DataRowView)?.Row is DataRow d
                && (d.RowState & (DataRowState.Deleted | DataRowState.Detached)) == 0 && m_keptSelection.Contains(d)).ToList();
            if (SelectionMode != DataGridViewSelectionMode.FullRowSelect || rows.Count == 0 || rows.SequenceEqual(SelectedGridRows.OrderBy(r => r.Index))) return;
            ClearSelection();
            foreach (DataGridViewRow row in rows) row.Selected = true;
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            // the first row that a change of the list selects (through the list's manager) is not kept
            if (!new System.Diagnostics.StackTrace().GetFrames().Any(f => f.GetMethod()?.DeclaringType == typeof(CurrencyManager)))
                m_keptSelection = SelectedGridRows.Select(r => (r.DataBoundItem as DataRowView)?.Row).Where(r => r != null).ToList();
            base.OnSelectionChanged(e);
            if (m_inSelectChange) return;
            m_inSelectChange = true;
            try
            {
                // The Type is always UltraGridRow here, even when cells change selection.
                // NewSelections is the selection already made, not a proposed one. Cancel only
                // stops AfterSelectChange and never restores the former selection, unlike the
                // suite's grid, where cancelling keeps the old selection.
                var be = new BeforeSelectChangeEventArgs(typeof(UltraGridRow), Selected);
                OnBeforeSelectChange(be);
                if (!be.Cancel) OnAfterSelectChange(new AfterSelectChangeEventArgs(typeof(UltraGridRow)));
            }
            finally { m_inSelectChange = false; }
        }

        protected override void OnRowEnter(DataGridViewCellEventArgs e)
        {
            base.OnRowEnter(e);
            if (e.RowIndex >= 0) OnBeforeRowActivate(new RowEventArgs(Wrap(base.Rows[e.RowIndex])));
        }
        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (CurrentRow != null) OnAfterRowActivate();
        }

        protected override void OnUserDeletingRow(DataGridViewRowCancelEventArgs e)
        {
            var be = new BeforeRowsDeletedEventArgs(SelectedGridRows.Select(Wrap).ToArray());
            OnBeforeRowsDeleted(be);
            e.Cancel = be.Cancel || be.DisplayPromptMsg && MessageBox.Show(this, "Delete the selected rows?", "", MessageBoxButtons.YesNo) != DialogResult.Yes;
            base.OnUserDeletingRow(e);
        }

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            base.OnCellDoubleClick(e);
            if (e.RowIndex >= 0) DoubleClickRow?.Invoke(this, new DoubleClickRowEventArgs(Wrap(base.Rows[e.RowIndex])));
        }

        protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
        {
            base.OnCellMouseEnter(e);
            // Enter and leave events come only for data cells here, with a freshly built element
            // each time. Headers, row selectors and the empty grid area raise none, unlike the
            // suite's grid, which raises them for every UI element under the mouse.
            if (e.RowIndex >= 0 && base.Columns[e.ColumnIndex].Tag is UltraGridColumn col)
                MouseEnterElement?.Invoke(this, new UIElementEventArgs(new CellUIElement(new RowUIElement(new GridUIElement(this), Wrap(base.Rows[e.RowIndex])), Wrap(base.Rows[e.RowIndex]).Cells[col], GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false))));
        }
        protected override void OnCellMouseLeave(DataGridViewCellEventArgs e)
        {
            base.OnCellMouseLeave(e);
            if (e.RowIndex >= 0 && base.Columns[e.ColumnIndex].Tag is UltraGridColumn col)
                MouseLeaveElement?.Invoke(this, new UIElementEventArgs(new CellUIElement(new RowUIElement(new GridUIElement(this), Wrap(base.Rows[e.RowIndex])), Wrap(base.Rows[e.RowIndex]).Cells[col], GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false))));
        }

        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e) => base.OnDataError(false, e);

        protected virtual void OnInitializeLayout(InitializeLayoutEventArgs e) => InitializeLayout?.Invoke(this, e);
        protected virtual void OnInitializeRow(InitializeRowEventArgs e) => InitializeRow?.Invoke(this, e);
        protected virtual void OnAfterSelectChange(AfterSelectChangeEventArgs e) => AfterSelectChange?.Invoke(this, e);
        protected virtual void OnBeforeSelectChange(BeforeSelectChangeEventArgs e) => BeforeSelectChange?.Invoke(this, e);
        protected virtual void OnAfterCellUpdate(CellEventArgs e) => AfterCellUpdate?.Invoke(this, e);
        protected virtual void OnBeforeCellUpdate(BeforeCellUpdateEventArgs e) => BeforeCellUpdate?.Invoke(this, e);
        protected virtual void OnClickCellButton(CellEventArgs e) => ClickCellButton?.Invoke(this, e);
        protected virtual void OnBeforeRowsDeleted(BeforeRowsDeletedEventArgs e) => BeforeRowsDeleted?.Invoke(this, e);
        protected virtual void OnAfterColPosChanged(AfterColPosChangedEventArgs e) => AfterColPosChanged?.Invoke(this, e);
        protected virtual void OnAfterSortChange(BandEventArgs e) => AfterSortChange?.Invoke(this, e);
        protected virtual void OnFilterRow(FilterRowEventArgs e) => FilterRow?.Invoke(this, e);
        /// <summary>
        /// Both hooks are empty and the class declares no BeforeRowActivate or AfterRowActivate
        /// event. Handlers a caller expects on row activation never run, unlike the suite's grid,
        /// which raises both events.
        /// </summary>
        protected virtual void OnBeforeRowActivate(RowEventArgs e) { }
        protected virtual void OnAfterRowActivate() { }
        /// <summary>
        /// Nothing calls these empty hooks and no matching events exist. Scroll regions are not
        /// resized here, so AfterColRegionSize and AfterRowRegionSize never happen.
        /// </summary>
        protected virtual void OnAfterColRegionSize(ColScrollRegionEventArgs e) { }
        protected virtual void OnAfterRowRegionSize(RowScrollRegionEventArgs e) { }
    }
}

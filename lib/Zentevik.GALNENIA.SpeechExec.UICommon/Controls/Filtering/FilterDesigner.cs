/*
 * Builds the Filters settings page in code from three flow rows and keeps a working FilterList
 * that show loads from Base64 text. The user collects conditions in a pending list, and save then
 * adds them as one new filter; remove and set-as-default act on the filter picked in the first
 * drop-down. Each of these three edits re-encodes the whole list and raises FiltersChanged with
 * the result, so storing it is left to the handler. Call show before the buttons are used: it
 * fills the drop-downs and presets the selections that addCondition and save cast to enum values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Filtering
{
    /// <summary>
    /// The Filters page of the settings: the user's filters (the default one named), a new filter made of a name and its
    /// conditions (a column of the list, a comparison and a value; all or any of them to hold), removing a filter and
    /// choosing the default one. Each change hands on the filter list as the Base64 text its setting stores.
    /// </summary>
    public class FilterDesigner : UserControl
    {
        private readonly ComboBox m_filters = dropDown("Filters", 220);
        private readonly Label m_default = new Label { AutoSize = true };
        private readonly TextBox m_name = new TextBox { Name = "FilterName", Width = 160 };
        private readonly ComboBox m_logicalOperator = dropDown("LogicalOperator", 60);
        private readonly ComboBox m_column = dropDown("Column", 160);
        private readonly ComboBox m_operator = dropDown("Operator", 150);
        private readonly TextBox m_value = new TextBox { Name = "Value", Width = 120 };
        private readonly Label m_conditions = new Label { AutoSize = true };
        /// <summary>
        /// Holds the conditions added since the last show; save copies them into the new filter as
        /// an array.
        /// </summary>
        private readonly List<GridFilterItem> m_items = new List<GridFilterItem>();
        /// <summary>
        /// Replaced rather than cleared by show. The entries of m_filters line up with its Filters
        /// list by index.
        /// </summary>
        private FilterList m_list = new FilterList();

        /// <summary>The filter list changed; its new Base64 text.</summary>
        public event Action<string> FiltersChanged;

        public FilterDesigner()
        {
            Height = 130;
            m_column.DisplayMember = "Text";
            // Enum values go in as boxed objects, so SelectedItem casts straight back to the enum
            // type.
            m_logicalOperator.Items.AddRange(Enum.GetValues(typeof(FilterLogicalOperatorEnum)).Cast<object>().ToArray());
            m_operator.Items.AddRange(Enum.GetValues(typeof(FilterComparisionOperator)).Cast<object>().ToArray());
            var rows = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            rows.Controls.Add(row(new Label { Text = "Filters", AutoSize = true }, m_filters, button("Set as default", setDefault), button("Remove filter", remove), m_default));
            rows.Controls.Add(row(new Label { Text = "New filter", AutoSize = true }, m_name, new Label { Text = "Match", AutoSize = true }, m_logicalOperator, m_conditions));
            rows.Controls.Add(row(m_column, m_operator, m_value, button("Add condition", addCondition), button("Save filter", save)));
            Controls.Add(rows);
        }

        /// <summary>Shows the filters of the Base64 text over the columns a condition may name.</summary>
        public void show(string filtersBase64, GridColumnCollection columns)
        {
            m_list = new FilterList();
            if (!string.IsNullOrEmpty(filtersBase64))
                m_list.FromBase64(filtersBase64);
            m_filters.Items.Clear();
            m_filters.Items.AddRange(m_list.Filters.Select(f => f.Name).ToArray());
            // Only a default GUID that resolves to one of the saved filters is named. A GUID that
            // resolves to the quick filter, or to nothing, reads "none".
            m_default.Text = "Default filter: " + (m_list.Filters.Contains(m_list.DefaultFilter) ? m_list.DefaultFilter.Name : "none");
            m_column.Items.Clear();
            // A null column collection gives an empty column list instead of failing.
            m_column.Items.AddRange((columns ?? new GridColumnCollection()).ToArray());
            m_name.Text = m_value.Text = "";
            m_logicalOperator.SelectedItem = FilterLogicalOperatorEnum.And;
            m_operator.SelectedItem = FilterComparisionOperator.Equals;
            m_items.Clear();
            m_conditions.Text = "";
        }

        private GridFilter Selected
        {
            // Relies on show having filled the drop-down from Filters in order, so index n is
            // Filters[n]. An index of -1 (nothing picked) gives null.
            get { return m_filters.SelectedIndex < 0 ? null : m_list.Filters[m_filters.SelectedIndex]; }
        }

        private void addCondition()
        {
            var column = m_column.SelectedItem as GridColumn;
            // Without a chosen column nothing is added. The value, however, may be empty.
            if (column == null)
                return;
            m_items.Add(new GridFilterItem { UniqueID = column.UniqueID, Operator = (FilterComparisionOperator)m_operator.SelectedItem, Value = m_value.Text });
            // Rebuilds the summary from every pending condition; for example, two conditions read
            // "A Equals 1; B Equals 2".
            m_conditions.Text = string.Join("; ", m_items.Select(i => i.UniqueID + " " + i.Operator + " " + i.Value));
            m_value.Text = "";
        }

        private void save()
        {
            // A name that is blank after trimming, or no pending conditions, means nothing is
            // saved and no event is raised.
            if (m_name.Text.Trim().Length == 0 || m_items.Count == 0)
                return;
            m_list.Filters.Add(new GridFilter { Name = m_name.Text.Trim(), LogicalOperator = (FilterLogicalOperatorEnum)m_logicalOperator.SelectedItem, FilterItems = m_items.ToArray() });
            FiltersChanged?.Invoke(m_list.ToBase64());
        }

        private void remove()
        {
            if (Selected == null)
                return;
            m_list.Filters.Remove(Selected);
            FiltersChanged?.Invoke(m_list.ToBase64());
        }

        private void setDefault()
        {
            if (Selected == null)
                return;
            m_list.DefaultFilterGuid = Selected.Guid;
            FiltersChanged?.Invoke(m_list.ToBase64());
        }

        private static ComboBox dropDown(string name, int width)
        {
            // DropDownList lets the user pick only listed entries, so SelectedItem is always one
            // of them or null.
            return new ComboBox { Name = name, Width = width, DropDownStyle = ComboBoxStyle.DropDownList };
        }

        private static Button button(string text, Action action)
        {
            var button = new Button { Text = text, AutoSize = true };
            // The handler ignores the sender and the arguments and just runs the action.
            button.Click += (s, e) => action();
            return button;
        }

        private static FlowLayoutPanel row(params Control[] controls)
        {
            var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            row.Controls.AddRange(controls);
            return row;
        }
    }
}

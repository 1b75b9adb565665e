using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.Classes;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>
    /// Edits a list of properties, one row each (name, value; a choice of the property's values where it has them). On OK
    /// the edits go to a copy of the properties, which <see cref="OKButtonClick"/> checks; if it cancels, the dialog stays
    /// open. The properties that changed are listed.
    /// </summary>
    public class FrmPropertyList : FrmBase
    {
        private readonly DataGridView m_grid = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.CellSelect
        };
        private PropertyColl m_properties = new PropertyColl();
        private readonly Button m_ok = new Button { Text = "OK" };

        public event PropertyListCancelEventHandler OKButtonClick;

        public FrmPropertyList()
        {
            Size = new Size(480, 360);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            RestorePositionInFirstPaint = false;
            m_grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Property", ReadOnly = true });
            m_grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Value" });
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            m_ok.Click += (s, e) => CloseWithOK();
            buttons.Controls.AddRange(new Control[] { cancel, m_ok });
            CancelButton = cancel;
            Controls.Add(m_grid);
            Controls.Add(buttons);
        }

        public PropertyColl Properties
        {
            get { return m_properties; }
            set
            {
                m_properties = value ?? new PropertyColl();
                m_grid.Rows.Clear();
                foreach (Property p in m_properties)
                {
                    int i = m_grid.Rows.Add(p.Name ?? p.UniqueID, p.Value);
                    m_grid.Rows[i].Tag = p;
                    if (p.EnumValues != null)
                    {
                        var choice = new DataGridViewComboBoxCell();
                        choice.Items.AddRange(p.EnumValues.Select(v => (object)v.ToString()).ToArray());
                        m_grid.Rows[i].Cells[1] = choice;
                        choice.Value = p.EnumValues.FirstOrDefault(v => v.Value.Id.ToString() == p.Value)?.ToString();
                    }
                    m_grid.Rows[i].Cells[1].ReadOnly = !p.Editable;
                }
            }
        }

        public StringCollection ChangedPropertyIDs { get; } = new StringCollection();

        /// <summary>The OK button, for a caller that names or hides it.</summary>
        public Button OKButton
        {
            get { return m_ok; }
        }

        /// <summary>Plain rows, or a line between the name and the value column.</summary>
        public Zentevik.GALNENIA.SpeechExec.PropertyControls.AdvPropCtlViewStyleEnum ViewStyle
        {
            get { return m_grid.CellBorderStyle == DataGridViewCellBorderStyle.SingleVertical ? PropertyControls.AdvPropCtlViewStyleEnum.ColumnSeperator : PropertyControls.AdvPropCtlViewStyleEnum.Normal; }
            set { m_grid.CellBorderStyle = value == PropertyControls.AdvPropCtlViewStyleEnum.ColumnSeperator ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.Single; }
        }

        /// <summary>Puts the cursor into the value of the given property.</summary>
        public void editProperty(string propertyID)
        {
            DataGridViewRow row = m_grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => ((Property)r.Tag).UniqueID == propertyID);
            if (row != null)
                m_grid.CurrentCell = row.Cells[1];
        }

        /// <summary>Takes the edits as if OK was clicked.</summary>
        public void CloseWithOK()
        {
            PropertyColl edited = EditedProperties();
            var args = new PropertyListCancelEventArgs(edited);
            OKButtonClick?.Invoke(args);
            if (args.Cancel)
                return;
            ChangedPropertyIDs.Clear();
            for (int i = 0; i < edited.Count; i++)
                if (edited[i].Value != (m_properties[i].Value ?? ""))
                    ChangedPropertyIDs.Add(edited[i].UniqueID);
            m_properties = edited;
            DialogResult = DialogResult.OK;
        }

        /// <summary>The properties with the values as they stand in the list; a choice gives the id of the chosen value.</summary>
        public PropertyColl EditedProperties()
        {
            m_grid.EndEdit();
            var edited = new PropertyColl();
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                Property p = (Property)row.Tag;
                string text = row.Cells[1].Value as string ?? "";
                edited.Add(new Property(p.UniqueID)
                {
                    Name = p.Name, Type = p.Type, Editable = p.Editable, Required = p.Required, EnumValues = p.EnumValues,
                    Value = p.EnumValues == null ? text : p.EnumValues.FirstOrDefault(v => v.ToString() == text)?.Value.Id.ToString() ?? ""
                });
            }
            return edited;
        }
    }
}

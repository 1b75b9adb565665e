/*
 * Shows the handler's settings in a two-column grid, with buttons for PIN, PUK, encryption,
 * keyword transfer, OK and Cancel. The host handles PIN, PUK and encryption through the handler's
 * events; the form only tracks whether an encryption choice is still unapplied. Grid edits reach
 * the handler's settings only through applyGrid, which runs on keyword transfer and on OK, and OK
 * also sends them to a connected DPM4 device.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.DPM.Enums;
using Zentevik.GALNENIA.SpeechExec.DPM.Helpers;
using Zentevik.GALNENIA.SpeechExec.DPM.Resources;

namespace Zentevik.GALNENIA.SpeechExec.DPM.Forms
{
    /// <summary>The device settings dialog (and wizard): the settings as name/value rows, PIN, PUK, encryption and keyword transfer.</summary>
    internal class FrmDpmSettings : Form
    {
        private readonly DpmHandler m_handler;
        /// <summary>
        /// Supplies the device type that is written back as DeviceType and the author passed on for
        /// encryption.
        /// </summary>
        private readonly DpmSettingsDialogArgs m_args;
        private readonly DataGridView m_grid = new DataGridView();
        private readonly ComboBox m_cboEncryption = new ComboBox();
        /// <summary>
        /// True while the host has not accepted an encryption choice; checked on OK.
        /// </summary>
        private bool m_encryptionChanged;

        public FrmDpmSettings(DpmHandler handler, DpmSettingsDialogArgs args, bool wizard)
        {
            m_handler = handler;
            m_args = args;
            Text = string.Format(wizard ? DPMStrings.WizardTitle : DPMStrings.SettingsTitle, DPMDeviceTypeEnum.getItemText(args.DeviceType));
            Width = 520;
            Height = 420;
            StartPosition = FormStartPosition.CenterParent;

            m_grid.Dock = DockStyle.Fill;
            // The blank last row lets the user add a setting; applyGrid skips it.
            m_grid.AllowUserToAddRows = true;
            m_grid.ReadOnly = handler.SettingsReadOnly;
            m_grid.Columns.Add("Name", DPMStrings.ColumnSetting);
            m_grid.Columns.Add("Value", DPMStrings.ColumnValue);
            // DeviceType is hidden because applyGrid always writes it from the dialog's args.
            foreach (var pair in handler.DeviceSettings.Values.Where(p => !string.Equals(p.Key, "DeviceType", StringComparison.OrdinalIgnoreCase)))
            {
                m_grid.Rows.Add(pair.Key, pair.Value);
            }

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 64, FlowDirection = FlowDirection.LeftToRight };
            // The host handles PIN and PUK; the form passes itself as sender.
            Button btnPin = addButton(buttons, DPMStrings.ButtonPin, (s, e) => handler.onConfigurePINCode(this));
            Button btnPuk = addButton(buttons, DPMStrings.ButtonPuk, (s, e) => handler.onConfigurePUKCode(this));
            buttons.Controls.Add(new Label { Text = DPMStrings.LabelEncryption, AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            m_cboEncryption.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cboEncryption.DataSource = Enum.GetValues(typeof(enEncryptionType));
            // Any selection change counts as unapplied, even a change back to the first value.
            m_cboEncryption.SelectedIndexChanged += (s, e) => m_encryptionChanged = true;
            buttons.Controls.Add(m_cboEncryption);
            Button btnEncryption = addButton(buttons, DPMStrings.ButtonApplyEncryption, onApplyEncryption);
            // The grid is applied first so the transfer sends what is shown.
            addButton(buttons, DPMStrings.ButtonTransferKeywords, (s, e) => { applyGrid(); handler.onTransferKeywords(); });
            Button btnOK = addButton(buttons, DPMStrings.ButtonOK, onOK);
            Button btnCancel = addButton(buttons, DPMStrings.ButtonCancel, null);
            // Closes the modal form with Cancel, without applying any settings.
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            // Read-only settings disable every control that would change the device's security.
            btnPin.Enabled = btnPuk.Enabled = btnEncryption.Enabled = m_cboEncryption.Enabled = !handler.SettingsReadOnly;

            Controls.Add(m_grid);
            Controls.Add(buttons);
            // Filling the combo box can select an item before the form is shown, so clearing the
            // flag here makes only later selections count.
            Load += (s, e) => m_encryptionChanged = false;
        }

        private static Button addButton(Control parent, string text, EventHandler onClick)
        {
            var button = new Button { Text = text, AutoSize = true };
            if (onClick != null)
            {
                button.Click += onClick;
            }
            parent.Controls.Add(button);
            return button;
        }

        private void onApplyEncryption(object sender, EventArgs e)
        {
            // Stays marked as changed when the host declines, so OK asks again.
            if (m_handler.onAcceptEncryption((enEncryptionType)m_cboEncryption.SelectedItem, m_args.ActiveAuthorProfileName))
            {
                m_encryptionChanged = false;
            }
        }

        private void onOK(object sender, EventArgs e)
        {
            // The host returns true to keep the changes, which keeps the dialog open.
            if (m_encryptionChanged && m_handler.onDiscardEncryptionChanges())
            {
                return;
            }
            if (!m_handler.SettingsReadOnly)
            {
                applyGrid();
                // a connected DPM4 device gets its settings from the dialog directly (its host transfers none afterwards)
                if (m_args.DeviceType.IsDpm4() && m_handler.IsReady && !m_handler.TransferSettingsToDevice())
                {
                    // A refused transfer after a type mismatch keeps the dialog open, with the
                    // grid already applied to the settings.
                    return;
                }
            }
            // Setting DialogResult closes the modal form.
            DialogResult = DialogResult.OK;
        }

        /// <summary>Puts the grid's rows into the handler's settings (the device type stays).</summary>
        private void applyGrid()
        {
            string deviceType = ((int)m_args.DeviceType).ToString();
            // Cleared first, so rows deleted from the grid are also deleted from the settings.
            m_handler.DeviceSettings.Clear();
            m_handler.DeviceSettings["DeviceType"] = deviceType;
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                string name = row.Cells[0].Value as string;
                // Rows with a blank name or a non-text name cell are dropped; a repeated name
                // keeps its last row.
                if (!row.IsNewRow && !string.IsNullOrWhiteSpace(name))
                {
                    // A missing value becomes an empty string rather than removing the setting; a
                    // control character throws from the settings.
                    m_handler.DeviceSettings[name.Trim()] = (row.Cells[1].Value as string) ?? "";
                }
            }
        }
    }
}

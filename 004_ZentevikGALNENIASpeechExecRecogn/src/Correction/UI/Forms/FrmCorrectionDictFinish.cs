/*
 * The constructor builds the form in code and binds the combo box to the view model's export
 * options; changing the selection or the check box writes straight into the view model, before OK
 * is pressed. OK asks for a target file only for the RTF and DOC choices, and it closes the form
 * with OK only once a file has been chosen; cancelling the file dialog leaves this form open and
 * the export path unchanged. Cancel and Escape close with DialogResult.Cancel, but what the
 * controls already wrote to the view model stays there.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Forms
{
    /// <summary>
    /// Asks, when a correction is finished, what is done with the document (nothing, clipboard, an RTF or DOC file) and
    /// whether to ask again. For a file it asks for the file, beside the document; OK keeps the choice in the view model.
    /// </summary>
    public class FrmCorrectionDictFinish : FrmBase
    {
        private readonly CorrectionFinishDialogViewModel _vm;
        private readonly Label lblTitle = new Label();
        private readonly Label lblExport = new Label();
        private readonly ComboBox cmbExportOptions = new ComboBox();
        private readonly CheckBox chkDoNotShowAgain = new CheckBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();

        public FrmCorrectionDictFinish(CorrectionFinishDialogViewModel correctionFinishDialogViewModel)
        {
            Trace.LogEnter();
            _vm = correctionFinishDialogViewModel;

            Text = SRUIStrings.TITLE_CORRECTION_FINISH;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            // Without a control box the window has no close button; Cancel and OK close it.
            ControlBox = false;
            StartPosition = FormStartPosition.CenterParent;
            RestorePositionInFirstPaint = false;
            RestoreSizeInFirstPaint = false;
            ClientSize = new Size(360, 150);

            lblTitle.Text = SRUIStrings.TEXT_CORRECTION_FINISHED;
            lblTitle.SetBounds(12, 12, 336, 20);
            lblExport.Text = SRUIStrings.TEXT_EXPORT_DOCUMENT;
            lblExport.SetBounds(12, 42, 130, 20);
            cmbExportOptions.Name = "cmbExportOptions";
            cmbExportOptions.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbExportOptions.SetBounds(145, 39, 203, 21);
            // Each item shows its Name; SelectedItem is the ExportOption itself.
            cmbExportOptions.DisplayMember = "Name";
            cmbExportOptions.DataSource = _vm.ExportOptionList;
            cmbExportOptions.SelectedIndexChanged += (s, e) => _vm.SelectedExportOption = cmbExportOptions.SelectedItem as ExportOption;
            chkDoNotShowAgain.Name = "chkDoNotShowAgain";
            chkDoNotShowAgain.Text = SRUIStrings.TEXT_DO_NOT_SHOW_AGAIN;
            chkDoNotShowAgain.SetBounds(12, 74, 336, 24);
            chkDoNotShowAgain.CheckedChanged += (s, e) => _vm.DoNotShowAgain = chkDoNotShowAgain.Checked;
            btnOK.Name = "btnOK";
            btnOK.Text = SRUIStrings.BUTTON_OK;
            btnOK.SetBounds(192, 113, 75, 25);
            btnOK.Click += btnOK_Click;
            btnCancel.Text = SRUIStrings.BUTTON_CANCEL;
            btnCancel.SetBounds(273, 113, 75, 25);
            // Cancel closes through its DialogResult alone, with no handler.
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lblTitle, lblExport, cmbExportOptions, chkDoNotShowAgain, btnOK, btnCancel });
            // Enter runs the same OK handler, file dialog included.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Trace.LogEnter();
            SRFinishExportMode choice = _vm.SelectedExportOption.ID;
            if (choice == SRFinishExportMode.RtfFile || choice == SRFinishExportMode.DocFile)
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    // Description and pattern are one string, so the list reads *.rtf or *.doc.
                    sfd.Filter = choice == SRFinishExportMode.DocFile ? "*.doc|*.doc" : "*.rtf|*.rtf";
                    sfd.OverwritePrompt = true;
                    // The dialog opens beside the current export path: C:\Docs\letter.rtf gives
                    // the folder C:\Docs and the name letter.
                    sfd.InitialDirectory = Path.GetDirectoryName(_vm.ExportPath);
                    sfd.FileName = Path.GetFileNameWithoutExtension(_vm.ExportPath);
                    // Cancelling here returns without a DialogResult, so this form stays open for
                    // another choice.
                    if (sfd.ShowDialog(this) != DialogResult.OK)
                        return;
                    _vm.ExportPath = sfd.FileName;
                }
            }
            // For no export or the clipboard the path is left as it was.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}

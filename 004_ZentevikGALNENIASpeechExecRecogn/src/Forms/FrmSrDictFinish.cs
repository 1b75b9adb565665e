/*
 * Modal end-of-dictation dialog that lets the user pick an export option and tick a
 * do-not-show-again box, writing both back into a view model. After the dialog closes, the two
 * read-only properties expose those values to the caller. For file exports, OK first runs a save
 * dialog to settle the target path. It closes with DialogResult.OK only if that dialog is
 * confirmed. Other export options close at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Infragistics.Win.UltraWinToolbars;

using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Properties;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Forms
{
    public class FrmSrDictFinish : Zentevik.GALNENIA.SpeechExec.UICommon.Forms.FrmBase
    {
        /// <summary>
        /// Holds every value the dialog edits, and the public properties read through to it, so the
        /// caller sees the same state the controls wrote.
        /// </summary>
        private FinishDialogViewModel _vm;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pbIcon;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblExport;
        private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraComboEditor cmbExportOptions;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkDoNotShowAgain;

        public FrmSrDictFinish(FinishDialogViewModel finishDialogViewModel)
        {
            Trace.LogEnter();
            InitializeComponent();
            _vm = finishDialogViewModel;
            BindVM();
        }

        private void BindVM()
        {
            Trace.LogEnter();
            this.cmbExportOptions.DisplayMember = "Name";
            this.cmbExportOptions.DataSource = _vm.ExportOptionList;
            // Subscribed before SelectedIndex is set below, so the initial selection at index 0
            // can pass through the same handler that copies the chosen ExportOption into the view
            // model.
            this.cmbExportOptions.SelectionChanged += (a, b) => { _vm.SelectedExportOption = this.cmbExportOptions.SelectedItem.ListObject as ExportOption; };
            this.cmbExportOptions.SelectedIndex = 0;
            // With OnValidation, the view model's flag is updated when the checkbox validates, not
            // on every click.
            this.chkDoNotShowAgain.DataBindings.Add("Checked", _vm, "DoNotShowAgain", false, DataSourceUpdateMode.OnValidation);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Trace.LogEnter();
            if (_vm.SelectedExportOption.ID == global::Zentevik.GALNENIA.SpeechExec.Recognition.Enums.SRFinishExportMode.DocFile
                || _vm.SelectedExportOption.ID == global::Zentevik.GALNENIA.SpeechExec.Recognition.Enums.SRFinishExportMode.RtfFile)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = (_vm.SelectedExportOption.ID == global::Zentevik.GALNENIA.SpeechExec.Recognition.Enums.SRFinishExportMode.DocFile) ? "*.doc|*.doc" : "*.rtf|*.rtf";
                sfd.OverwritePrompt = true; // to ask the user while overwriting existing files
                // Two extension strips give the suggested base name, e.g. "letter.dict.rtf"
                // becomes "letter"; the chosen filter then supplies .doc or .rtf.
                sfd.FileName = Path.ChangeExtension(Path.ChangeExtension(Path.GetFileName(_vm.ExportPath), null), null);
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // After confirmation FileName is a full path, and Path.Combine returns a
                    // rooted second argument unchanged, so the folder picked in the dialog wins
                    // over the old directory.
                    _vm.ExportPath = Path.Combine(Path.GetDirectoryName(_vm.ExportPath), sfd.FileName);
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
                // Reached on both outcomes; if the save dialog was cancelled, this form stays open
                // for another choice.
                sfd.Dispose();
            }
            else
            {
                // NoExport and ClipBoard need no path, so the dialog closes directly.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Trace.LogEnter();
            // DialogResult is already Cancel from the designer, and ControlBox is off, so the two
            // buttons are the only way to close.
            this.Close();
        }

        public ExportOption SelectedExportOption
        {
            get
            {
                return _vm.SelectedExportOption;
            }
        }

        public bool DoNotShowAgain
        {
            get
            {
                return _vm.DoNotShowAgain;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSrDictFinish));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblExport = new System.Windows.Forms.Label();
            this.cmbExportOptions = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraComboEditor();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkDoNotShowAgain = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbExportOptions)).BeginInit();
            this.SuspendLayout();
            // 
            // pbIcon
            // 
            this.pbIcon.Image = global::Zentevik.GALNENIA.SpeechExec.Recognition.UI.Properties.Resources.notepad;
            resources.ApplyResources(this.pbIcon, "pbIcon");
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.TabStop = false;
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // lblExport
            // 
            resources.ApplyResources(this.lblExport, "lblExport");
            this.lblExport.Name = "lblExport";
            // 
            // cmbExportOptions
            // 
            resources.ApplyResources(this.cmbExportOptions, "cmbExportOptions");
            appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.cmbExportOptions.Appearance = appearance1;
            this.cmbExportOptions.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cmbExportOptions.Name = "cmbExportOptions";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkDoNotShowAgain
            // 
            resources.ApplyResources(this.chkDoNotShowAgain, "chkDoNotShowAgain");
            this.chkDoNotShowAgain.Name = "chkDoNotShowAgain";
            this.chkDoNotShowAgain.UseVisualStyleBackColor = true;
            // 
            // FrmSrDictFinish
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.chkDoNotShowAgain);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cmbExportOptions);
            this.Controls.Add(this.lblExport);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pbIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "FrmSrDictFinish";
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbExportOptions)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

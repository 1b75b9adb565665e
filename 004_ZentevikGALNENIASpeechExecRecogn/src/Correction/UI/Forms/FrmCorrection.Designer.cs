namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Forms
{
    partial class FrmCorrection
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCorrection));
            this._correctionViewModel = new Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.ViewModels.CorrectionViewModel();
            this._correctionControl = new Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Controls.CorrectionControl();
            this._statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.SuspendLayout();
            // 
            // _correctionViewModel
            // 
            this._correctionViewModel.IsAutoSaveEnabled = true;
            this._correctionViewModel.IsDictationPropertiesPanelVisible = false;
            this._correctionViewModel.IsReadOnly = false;
            this._correctionViewModel.IsRTFReadOnly = false;
            // 
            // _correctionControl
            // 
            this._correctionControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._correctionControl.BackColor = System.Drawing.Color.White;
            this._correctionControl.CorrectionPosition = 0;
            this._correctionControl.IsDictationPropertiesPanelVisible = true;
            this._correctionControl.IsReadOnly = false;
            this._correctionControl.IsRTFModified = false;
            this._correctionControl.IsRTFReadOnly = false;
            this._correctionControl.Location = new System.Drawing.Point(0, 0);
            this._correctionControl.Name = "_correctionControl";
            this._correctionControl.RTFText = resources.GetString("_correctionControl.RTFText");
            this._correctionControl.Size = new System.Drawing.Size(695, 377);
            this._correctionControl.TabIndex = 0;
            // 
            // _statusBar
            // 
            this._statusBar.Location = new System.Drawing.Point(0, 377);
            this._statusBar.Name = "_statusBar";
            this._statusBar.Size = new System.Drawing.Size(695, 23);
            this._statusBar.TabIndex = 1;
            this._statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
            // 
            // FrmCorrection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(695, 400);
            this.Controls.Add(this._statusBar);
            this.Controls.Add(this._correctionControl);
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.MinimumSize = new System.Drawing.Size(695, 400);
            this.Name = "FrmCorrection";
            this.Text = "FrmCorrection";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmCorrection_FormClosing);
            this.Shown += new System.EventHandler(this.FrmCorrection_Shown);
            this.ResumeLayout(false);
        }

        #endregion

        private Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.ViewModels.CorrectionViewModel _correctionViewModel;
        private Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Controls.CorrectionControl _correctionControl;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar _statusBar;
    }
}

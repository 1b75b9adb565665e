using Infragistics.Win.UltraWinStatusBar;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel;
using SpExec.Common.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Forms
{
  partial class FrmRecognition
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel.OnlineViewModel _onlineVM;
    private Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls.RecognitionControl _recControl;
    private Infragistics.Win.UltraWinStatusBar.UltraStatusBar _statusBar;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._onlineVM = new Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel.OnlineViewModel();
      this._recControl = new Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls.RecognitionControl();
      this._statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
      Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusPanelStatus = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
      Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusPanelPlaceHolder = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
      Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusPanelAuthor = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
      this.SuspendLayout();
      // 
      // _onlineVM
      // 
      this._onlineVM.RecognitionControl = this._recControl;
      // 
      // _recControl
      // 
      this._recControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._recControl.BackColor = System.Drawing.Color.White;
      this._recControl.Location = new System.Drawing.Point(0, 0);
      this._recControl.Name = "_recControl";
      this._recControl.Size = new System.Drawing.Size(695, 377);
      this._recControl.TabIndex = 2;
      // 
      // _statusBar
      // 
      this._statusBar.Location = new System.Drawing.Point(0, 377);
      this._statusBar.Name = "_statusBar";
      this._statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            statusPanelStatus,
            statusPanelPlaceHolder,
            statusPanelAuthor});
      this._statusBar.Size = new System.Drawing.Size(695, 23);
      this._statusBar.TabIndex = 3;
      this._statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
      // 
      // statusPanelStatus
      // 
      statusPanelStatus.Key = "Status";
      statusPanelStatus.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
      statusPanelStatus.Text = "Status";
      statusPanelStatus.WrapText = Infragistics.Win.DefaultableBoolean.False;
      // 
      // statusPanelPlaceHolder
      // 
      statusPanelPlaceHolder.Key = "Placeholder";
      statusPanelPlaceHolder.MinWidth = 20;
      statusPanelPlaceHolder.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
      // 
      // statusPanelAuthor
      // 
      statusPanelAuthor.Appearance.Image = global::SpExec.Common.Resources.Resources.MediaTypes.MediaTypeDra;
      statusPanelAuthor.Key = "Author";
      statusPanelAuthor.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
      statusPanelAuthor.Text = "Profile: Text";
      statusPanelAuthor.WrapText = Infragistics.Win.DefaultableBoolean.False;
      // 
      // FrmRecognition
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.ClientSize = new System.Drawing.Size(695, 400);
      this.Controls.Add(this._statusBar);
      this.Controls.Add(this._recControl);
      this.MaximizeBox = true;
      this.MinimizeBox = true;
      this.MinimumSize = new System.Drawing.Size(695, 400);
      this.Name = "FrmRecognition";
      this.Text = "FrmRecognition";
      this.ResumeLayout(false);

    }
  }
}

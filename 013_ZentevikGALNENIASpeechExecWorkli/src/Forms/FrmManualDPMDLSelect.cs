/*
 * Implements a small dialog that asks whether a download should use a manual path or the radDPM
 * option. The caller sets ManualPath before showing it and reads UseManualPathForDownload
 * afterwards. Download closes the dialog with OK and Cancel closes it with Cancel.
 */
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
  public class FrmManualDPMDLSelect : FrmBase
  {
    private System.Windows.Forms.Button btnDownload;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnHelp;
    private System.Windows.Forms.Label lblExplanation;
    private System.Windows.Forms.RadioButton radManual;
    private System.Windows.Forms.RadioButton radDPM;
    private Infragistics.Win.Misc.UltraLabel lblManualPath;
    private System.ComponentModel.IContainer components;

    #region Constructor / Destructor

    public FrmManualDPMDLSelect()
    {
      Trace.LogEnter(nameof(FrmManualDPMDLSelect), nameof(FrmManualDPMDLSelect));
      InitializeComponent();

      HelpID = 24;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion Constructor / Destructor

    #region Properties

    [Browsable(false)]
    internal string ManualPath
    {
      set
      {
        // Write-only. It wraps the value in parentheses, so "C:\Files" is shown as "(C:\Files)".
        lblManualPath.Text = string.Format("({0})", value);
      }
    }

    [Browsable(false)]
    internal bool UseManualPathForDownload
    {
      get
      {
        // This is true by default because InitializeComponent checks radManual. It becomes false
        // once radDPM is selected.
        return radManual.Checked;
      }
    }

    #endregion Properties

    #region InitializeComponent

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmManualDPMDLSelect));
      this.btnDownload = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnHelp = new System.Windows.Forms.Button();
      this.lblExplanation = new System.Windows.Forms.Label();
      this.radManual = new System.Windows.Forms.RadioButton();
      this.radDPM = new System.Windows.Forms.RadioButton();
      this.lblManualPath = new Infragistics.Win.Misc.UltraLabel();
      this.SuspendLayout();
      // 
      // btnDownload
      // 
      resources.ApplyResources(this.btnDownload, "btnDownload");
      this.btnDownload.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnDownload.Name = "btnDownload";
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      // 
      // btnHelp
      // 
      resources.ApplyResources(this.btnHelp, "btnHelp");
      this.btnHelp.Name = "btnHelp";
      // 
      // lblExplanation
      // 
      resources.ApplyResources(this.lblExplanation, "lblExplanation");
      this.lblExplanation.Name = "lblExplanation";
      // 
      // radManual
      // 
      resources.ApplyResources(this.radManual, "radManual");
      this.radManual.Checked = true;
      this.radManual.Name = "radManual";
      this.radManual.TabStop = true;
      // 
      // radDPM
      // 
      resources.ApplyResources(this.radDPM, "radDPM");
      this.radDPM.Name = "radDPM";
      // 
      // lblManualPath
      // 
      resources.ApplyResources(this.lblManualPath, "lblManualPath");
      this.lblManualPath.Name = "lblManualPath";
      // 
      // FrmManualDPMDLSelect
      // 
      this.AcceptButton = this.btnDownload;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.lblManualPath);
      this.Controls.Add(this.radDPM);
      this.Controls.Add(this.radManual);
      this.Controls.Add(this.lblExplanation);
      this.Controls.Add(this.btnDownload);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnHelp);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "FrmManualDPMDLSelect";
      this.ResumeLayout(false);
    }

    #endregion InitializeComponent


  }
}

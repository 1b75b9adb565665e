namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
  using System;
  using System.Windows.Forms;

  using Zentevik.GALNENIA.SpeechExec.Internal;
  using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
  using Zentevik.GALNENIA.SpeechExec.UICommon.Properties;
  using Zentevik.GALNENIA.SpeechExec.Worklist.Dictation;
  using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
  using Zentevik.GALNENIA.SpeechExec.Worklist.ViewModel;


  /// <summary>
  /// Implements the form with radio buttons to change dictation states.
  /// </summary>
  public class FrmDictationStates : FrmBase
  {
    private Button btnCancel;
    private Button btnHelp;
    private Button btnOK;
    private Label lblText;
    private GroupBox grpNewDictState;
    private Panel panRadioButtons;
    private CheckBox chkSetDictPos;
    private System.ComponentModel.IContainer components;
    private Label lblWarning;
    private PictureBox picWarning;

    /// <summary>
    /// Initializes a new instance of the <see cref="FrmDictationStates"/> class.
    /// </summary>
    public FrmDictationStates()
    {
      Trace.LogEnter(ClassName, "FrmDictationStates");
      InitializeComponent();
      HelpID = 54;
      this.chkSetDictPos.Checked = false;
      this.picWarning.Image = Resources.warning_16x16;

      RestoreSizeInFirstPaint = false;

      AddRadioButtons();
    }

    /// <summary>
    /// Sets a value indicating whether dictation position must be automatically reset to the start.
    /// </summary>
    public bool AutomaticallyResetDictationPositions
    {
      set
      {
        if (value)
        {
          this.chkSetDictPos.Checked = true;
          this.chkSetDictPos.Enabled = false;
        }
        else
        {
          this.chkSetDictPos.Enabled = true;
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether to reset dictation position.
    /// </summary>
    internal bool ResetDictationPosition
    {
      get { return this.chkSetDictPos.Checked; }
    }

    /// <summary>
    /// Worker method for confirming the acceptance.
    /// </summary>
    /// <param name="sender">A reference to the object that invokes the method.</param>
    /// <param name="e">EventArgs data.</param>
    private void btnOK_Click(object sender, EventArgs e)
    {
      Trace.LogEnter(ClassName, "btnOK_Click");
      DialogResult result = MessageBox.Show(this,
                                   WLStrings.MESSAGE_CONFIRM_CHANGE_DICT_STATE,
                                   this.Text,
                                   MessageBoxButtons.OKCancel,
                                   MessageBoxIcon.Question);

      this.DialogResult = result == DialogResult.OK ? DialogResult.OK : DialogResult.None;
    }

    /// <summary>
    /// A generic checked changed event handler for the radio buttons
    /// </summary>
    /// <param name="sender">typed as RadioButton</param>
    /// <param name="e"></param>
    private void genericOnRadioButtonCheckedChanged(object sender, EventArgs e)
    {
      Trace.LogEnter(ClassName, "genericOnRadioButtonCheckedChanged");
      RadioButton button = sender as RadioButton;

      if (button != null)
      {
        this.btnOK.Enabled = button.Checked;
      }
    }

    /// <summary>
    /// Worker method to add the radio buttons to the form
    /// </summary>
    private void AddRadioButtons()
    {
      Trace.LogEnter(ClassName, "AddRadioButtons");
      DictationStateOption option;

      float scaleFactor = DpiHelper.GetScaleFactor(true);

      // Add the available radio buttons to the form
      foreach (DictationStateOption item in ChangeDictationStateVM.I.StateOptions)
      {
        option = (DictationStateOption)item;
        RadioButton button = new RadioButton();
        button.Text = option.Name;
        button.Tag = option;
        button.Dock = DockStyle.Bottom;
        button.CheckedChanged += new EventHandler(this.radioButton_CheckedChanged);

        button.Height = (int)(button.Height * scaleFactor);

        this.panRadioButtons.Controls.Add(button);

        // adjust form height
        this.Height += button.Height;
      }
    }

    /// <summary>
    /// Handles the CheckChanged event of the radio buttons
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void radioButton_CheckedChanged(object sender, EventArgs e)
    {
      Trace.LogEnter(ClassName, "radioButton_CheckedChanged");
      DictationStateOption option = (DictationStateOption)((Control) sender).Tag;
      ChangeDictationStateVM.I.SelectedStateOption = option;

      this.lblWarning.Text = option.WarningMessage;
      this.btnOK.Enabled = true;

      this.lblWarning.Visible = this.lblWarning.Text.Length > 0;
      this.picWarning.Visible = this.lblWarning.Visible;
    }

    #region overrides

    /// <summary>
    /// Releases the components of the form.
    /// </summary>
    /// <param name="disposing">Boolean value determining whether component should be disposed or not.</param>
    protected override void Dispose(bool disposing)
    {
      Trace.LogEnter(ClassName, "Dispose", "{0}", disposing);
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDictationStates));
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnHelp = new System.Windows.Forms.Button();
      this.lblText = new System.Windows.Forms.Label();
      this.grpNewDictState = new System.Windows.Forms.GroupBox();
      this.panRadioButtons = new System.Windows.Forms.Panel();
      this.chkSetDictPos = new System.Windows.Forms.CheckBox();
      this.lblWarning = new System.Windows.Forms.Label();
      this.picWarning = new System.Windows.Forms.PictureBox();
      this.grpNewDictState.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picWarning)).BeginInit();
      this.SuspendLayout();
      // 
      // btnOK
      // 
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.Name = "btnOK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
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
      // lblText
      // 
      resources.ApplyResources(this.lblText, "lblText");
      this.lblText.Name = "lblText";
      // 
      // grpNewDictState
      // 
      resources.ApplyResources(this.grpNewDictState, "grpNewDictState");
      this.grpNewDictState.Controls.Add(this.panRadioButtons);
      this.grpNewDictState.Name = "grpNewDictState";
      this.grpNewDictState.TabStop = false;
      // 
      // panRadioButtons
      // 
      resources.ApplyResources(this.panRadioButtons, "panRadioButtons");
      this.panRadioButtons.Name = "panRadioButtons";
      // 
      // chkSetDictPos
      // 
      resources.ApplyResources(this.chkSetDictPos, "chkSetDictPos");
      this.chkSetDictPos.Checked = true;
      this.chkSetDictPos.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkSetDictPos.Name = "chkSetDictPos";
      // 
      // lblWarning
      // 
      resources.ApplyResources(this.lblWarning, "lblWarning");
      this.lblWarning.Name = "lblWarning";
      // 
      // picWarning
      // 
      resources.ApplyResources(this.picWarning, "picWarning");
      this.picWarning.Name = "picWarning";
      this.picWarning.TabStop = false;
      // 
      // FrmDictationStates
      // 
      this.AcceptButton = this.btnOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.picWarning);
      this.Controls.Add(this.lblWarning);
      this.Controls.Add(this.chkSetDictPos);
      this.Controls.Add(this.grpNewDictState);
      this.Controls.Add(this.lblText);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnHelp);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "FrmDictationStates";
      this.grpNewDictState.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.picWarning)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

  }
}

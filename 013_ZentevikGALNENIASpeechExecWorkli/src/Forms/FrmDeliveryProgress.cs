/*
 * Shows per-step progress in a read-only grid, with Stop and Hide buttons. A caller runs reinit
 * first, then addProgressItem and updateProgItem as steps start and change. Each item is keyed by
 * ItemKey, both in a hashtable and as PRG_ID in the dataset row. Most members re-dispatch
 * themselves to the UI thread with Invoke, so a background worker can drive the form. Closing the
 * window or pressing Escape only hides it. Clicking Stop disables the button and raises StopClick.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;


namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
  public class FrmDeliveryProgress : FrmBase
  {
    /// <summary>
    /// Created and cleared only in reinit, so reinit must run before the first addProgressItem.
    /// </summary>
    private Hashtable m_hshProgressItems;
    /// <summary>
    /// Replaced on every reinit, so rows taken from an earlier dataset no longer belong to the
    /// grid's table.
    /// </summary>
    private DSDELPRG m_ds;

    private Button btnHide;
    private Button btnStop;
    private ExecUltraGrid gri;
    private System.ComponentModel.IContainer components;
    private PictureBox pic;
    private Label lblExplanation;

    #region Constructor

    public FrmDeliveryProgress()
    {
      Trace.LogEnter(ClassName, "FrmDeliveryProgress");
      InitializeComponent();

      pic.Image = WLResourcesHelper.GetLargeImage(FunctionalityID.ICON_FILE_SEND_RECEIVE_NOW.LocalizationID);

      HelpWrapperObject = Help.I;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Declared with new, so it only marshals when called through this type; a base-typed reference
    /// sets Enabled directly.
    /// </summary>
    public new Boolean Enabled
    {
      get { return base.Enabled; }
      set { setEnabled(value); }
    }

    internal String StopButtonText
    {
      get { return this.btnStop.Text; }
      set { SetStopButtonText(value); }
    }

    internal String HeaderText
    {
      get { return this.lblExplanation.Text; }
      set { this.lblExplanation.Text = value; }
    }

    internal System.Drawing.Image Image
    {
      get { return this.pic.Image; }
      set { this.pic.Image = value; }
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// The order matters: the grid is unbound before the old dataset is disposed, then bound to the
    /// new PROGRESS table before initGrid reads Bands[0]. Stop stays disabled until the caller
    /// re-enables it.
    /// </summary>
    internal void reinit()
    {
      Trace.LogEnter(ClassName, "reinit");
      this.btnStop.Enabled = false;
      gri.DataBindings.Clear();
      gri.DataSource = null;
      reinitDS();
      gri.DataSource = m_ds.PROGRESS;
      initGrid();
      if (this.m_hshProgressItems == null)
      {
        this.m_hshProgressItems = new Hashtable(5);
      }
      this.m_hshProgressItems.Clear();
    }

    internal void addProgressItem(DeliveryProgressItem progItem)
    {
      Trace.LogEnter(ClassName, "addProgressItem");
      // Invoke blocks the calling thread until the UI thread has run the same method with the same
      // item.
      if (this.InvokeRequired)
      {
        Action<DeliveryProgressItem> invokeMe = addProgressItem;
        this.Invoke(invokeMe, progItem);
        return;
      }

      // Hashtable.Add throws on a duplicate key, so each ItemKey can be added once per reinit. A
      // duplicate also never reaches the grid.
      this.m_hshProgressItems.Add(progItem.ItemKey, progItem);

      addProgItemToGrid(progItem);
    }

    internal void updateProgItem(DeliveryProgressItem progItem)
    {
      Trace.LogEnter(ClassName, "updateProgItem");
      if (this.InvokeRequired)
      {
        Action<DeliveryProgressItem> invokeMe = updateProgItem;
        this.Invoke(invokeMe, progItem);
        return;
      }

      DSDELPRG.PROGRESSRow row;
      // A lookup by primary key; an unknown key changes nothing, but the grid is still refreshed.
      row = this.m_ds.PROGRESS.FindByPRG_ID(progItem.ItemKey);
      if (row != null)
      {
        updateRowFromProgItem(row, progItem);
        row.AcceptChanges();
      }
      gri.Refresh();
    }

    /// <summary>
    /// There is no thread check here, so call it on the UI thread. It marks only the last row: with
    /// 3 rows, index 2 gets the canceling text. An empty table is left alone.
    /// </summary>
    internal void CancelingAction()
    {
      if (m_ds.PROGRESS.Count > 0)
      {
        m_ds.PROGRESS[m_ds.PROGRESS.Count - 1].PRG_STATUS = UICommonStrings.TEXT_CANCELING;
        m_ds.PROGRESS[m_ds.PROGRESS.Count - 1].AcceptChanges();
        gri.Refresh();
      }
    }

    internal void MoveStopButtonOverHideButton()
    {
      Trace.LogEnter(ClassName, "MoveStopButtonOverHideButton");
      // Puts Stop exactly where Hide sits; pair it with HideButtonVisible = false so the buttons
      // don't overlap.
      btnStop.Location = btnHide.Location;
    }

    internal Boolean StopButtonEnabled
    {
      set
      {
        SetStopButtonEnabled(value);
      }
    }

    internal Boolean HideButtonVisible
    {
      set { SetHideButtonVisible(value); }
    }

    internal Boolean StopButtonVisible
    {
      set { SetStopButtonVisible(value); }
    }

    #endregion

    #region Private method


    private void OnStopClick(Object sender, EventArgs e)
    {
      Trace.LogEnter(ClassName, "OnStopClick");
      SetStopButtonEnabled(false); // stop might take some time, avoid double click
      // With no subscribers, a click only disables the button.
      if (this.StopClick != null)
      {
        this.StopClick(sender, e);
      }
    }


    private void SetStopButtonEnabled(Boolean bEnabled)
    {
      Trace.LogEnter(ClassName, "SetStopButtonEnabled", "{0}", bEnabled);
      if (this.InvokeRequired)
      {
        Action<Boolean> invokeMe = SetStopButtonEnabled;
        this.Invoke(invokeMe, bEnabled);
        return;
      }
      this.btnStop.Enabled = bEnabled;
    }


    private void SetStopButtonText(String text)
    {
      Trace.LogEnter(ClassName, "SetStopButtonText", "{0}", text);
      if (this.InvokeRequired)
      {
        Action<String> invokeMe = SetStopButtonText;
        this.Invoke(invokeMe, text);
        return;
      }
      this.btnStop.Text = text;
    }


    private void SetHideButtonVisible(Boolean visible)
    {
      Trace.LogEnter(ClassName, "SetHideButtonVisible", "{0}", visible);
      if (this.InvokeRequired)
      {
        Action<Boolean> invokeMe = SetHideButtonVisible;
        this.Invoke(invokeMe, visible);
        return;
      }
      this.btnHide.Visible = visible;
    }


    private void SetStopButtonVisible(Boolean visible)
    {
      Trace.LogEnter(ClassName, "SetStopButtonVisible", "{0}", visible);
      if (this.InvokeRequired)
      {
        Action<Boolean> invokeMe = SetStopButtonVisible;
        this.Invoke(invokeMe, visible);
        return;
      }
      this.btnStop.Visible = visible;
    }


    private void setEnabled(Boolean bNewEnabled)
    {
      Trace.LogEnter(ClassName, "setEnabled", "{0}", bNewEnabled);
      if (this.InvokeRequired)
      {
        Action<Boolean> invokeMe = setEnabled;
        this.Invoke(invokeMe, bNewEnabled);
        return;
      }
      base.Enabled = bNewEnabled;
    }


    private void initGrid()
    {
      Trace.LogEnter(ClassName, "initGrid");

      UltraGridLayout layout = gri.DisplayLayout;

      // AutoFree with multi-line cells lets rows grow to fit wrapped text, replacing the
      // designer's AutoFixed.
      layout.Override.RowSizing = RowSizing.AutoFree;
      layout.Override.CellMultiLine = DefaultableBoolean.True;

      UltraGridBand nodeBand = layout.Bands[0];
      // Hides the first column of the bound PROGRESS table.
      nodeBand.Columns[0].Hidden = true;

      nodeBand.Override.RowAppearance.BackColor = Color.FromKnownColor(KnownColor.Window);
      nodeBand.Override.RowAlternateAppearance.BackColor = Color.AliceBlue;
      // This band-level setting overrides the designer's SortMulti header click.
      nodeBand.Override.HeaderClickAction = HeaderClickAction.Default;
      nodeBand.Override.AllowColSwapping = AllowColSwapping.NotAllowed;

      gri.GridLinesVisible = false;

      GridHelper.setGridDBColumnCaptions(gri, WLStrings.ResourceManager);
    }

    private void reinitDS()
    {
      Trace.LogEnter(ClassName, "reinitDS");

      if (this.m_ds != null)
      {
        // The old dataset is reset and disposed only after reinit has already unbound it from the
        // grid.
        this.m_ds.Reset();
        this.m_ds.Dispose();
        this.m_ds = null;
      }
      this.m_ds = new DSDELPRG();
    }

    private void addProgItemToGrid(DeliveryProgressItem progItem)
    {
      Trace.LogEnter(ClassName, "addProgItemToGrid");

      DSDELPRG.PROGRESSRow row;

      // The row is filled before AddPROGRESSRow, so it enters the bound table complete and the
      // grid shows it through the binding.
      row = this.m_ds.PROGRESS.NewPROGRESSRow();
      row.PRG_ID = progItem.ItemKey;
      updateRowFromProgItem(row,progItem);

      this.m_ds.PROGRESS.AddPROGRESSRow(row);
    }

    private void updateRowFromProgItem(DSDELPRG.PROGRESSRow row, DeliveryProgressItem progItem)
    {
      Trace.LogEnter(ClassName, "updateRowFromProgItem");


      row.PRG_STEPNAME = progItem.ItemName;
      row.PRG_STATUS = progItem.StatusText;
      row.PRG_DESC = progItem.Description;

    }

    private void hide()
    {
      Trace.LogEnter(ClassName, "hide");
      if (InvokeRequired)
      {
        Action invokeMe = hide;
        Invoke(invokeMe);
        return;
      }
      Hide();
    }

    internal void CloseForm()
    {
      Trace.LogEnter(ClassName, "CloseForm");
      if (InvokeRequired)
      {
        Action invokeMe = CloseForm;
        Invoke(invokeMe, null);
        return;
      }
      this.DialogResult = DialogResult.Cancel;
    }

    internal void ShowFinalSuccessMessage(String message, String caption)
    {
      Trace.LogEnter(ClassName, "ShowFinalSuccessMessage", "{0}, {1}", message, caption);
      if (InvokeRequired)
      {
        Action<String,String> invokeMe = ShowFinalSuccessMessage;
        Invoke(invokeMe, message, caption);
        return;
      }
      // The message box is modal, so DialogResult is set only after the user dismisses it.
      FormManager.MsgBox(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      this.DialogResult = DialogResult.Cancel;
    }

    private void FrmDeliveryProgress_Closing(object sender, CancelEventArgs e)
    {
      Trace.LogEnter(ClassName, "FrmDeliveryProgress_Closing");
      // Cancelling turns every close request into a hide, which keeps the instance and its grid
      // reusable.
      e.Cancel = true;
      hide();
    }

    #endregion

    #region Control event handlers
    private void btnHide_Click(object sender, EventArgs e)
    {
      Trace.LogEnter(ClassName, "btnHide_Click");
      hide();
    }

    private void btnStop_Click(object sender, EventArgs e)
    {
      Trace.LogEnter(ClassName, "btnStop_Click");
      OnStopClick(sender, e);
    }

    #endregion

    #region Grid event handlers

    private void gri_InitializeRow(object sender, InitializeRowEventArgs e)
    {
      Trace.LogEnter(ClassName, "gri_InitializeRow");

      // Runs for each row the grid initializes; the description column is left with CellMultiLine
      // set to True.
      gri.DisplayLayout.Bands[0].Columns[m_ds.PROGRESS.PRG_DESCColumn.ColumnName].CellMultiLine = DefaultableBoolean.False;
      gri.DisplayLayout.Bands[0].Columns[m_ds.PROGRESS.PRG_DESCColumn.ColumnName].CellMultiLine = DefaultableBoolean.True;
    }

    #endregion

    protected override Boolean ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
    {
      Trace.LogEnter(ClassName, "ProcessCmdKey");
      // 0x100 is WM_KEYDOWN. Escape on key-down hides the form, and returning true consumes the
      // key.
      if ((msg.Msg == 0x100) && (keyData == Keys.Escape))
      {
        hide();
        return true;
      }
      return base.ProcessCmdKey(ref msg, keyData);
    }


    protected override void Dispose(Boolean disposing)
    {
      Trace.LogEnter(ClassName, "Dispose", "{0}", disposing);
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Designer generated code

    /// <summary>
    /// initGrid later overrides several of these settings: RowSizing, the band's HeaderClickAction
    /// and GridLinesVisible.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDeliveryProgress));
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      this.btnHide = new System.Windows.Forms.Button();
      this.btnStop = new System.Windows.Forms.Button();
      this.gri = new ExecUltraGrid();
      this.pic = new System.Windows.Forms.PictureBox();
      this.lblExplanation = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.gri)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
      this.SuspendLayout();
      // 
      // btnHide
      // 
      resources.ApplyResources(this.btnHide, "btnHide");
      this.btnHide.Name = "btnHide";
      this.btnHide.Click += new System.EventHandler(this.btnHide_Click);
      // 
      // btnStop
      // 
      resources.ApplyResources(this.btnStop, "btnStop");
      this.btnStop.Name = "btnStop";
      this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
      // 
      // gri
      // 
      resources.ApplyResources(this.gri, "gri");
      this.gri.AutoApplySorting = true;
      this.gri.Cursor = System.Windows.Forms.Cursors.Default;
      appearance1.BackColor = System.Drawing.SystemColors.ScrollBar;
      appearance2.BackColor = System.Drawing.SystemColors.Window;
      appearance2.BorderColor = System.Drawing.SystemColors.Control;
      this.gri.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
      this.gri.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
      this.gri.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
      this.gri.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
      this.gri.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
      this.gri.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
      this.gri.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
      this.gri.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
      this.gri.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
      this.gri.DisplayLayout.Override.RowAlternateAppearance = appearance1;
      this.gri.DisplayLayout.Override.RowAppearance = appearance2;
      this.gri.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
      this.gri.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
      this.gri.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
      this.gri.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
      this.gri.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
      this.gri.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
      this.gri.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
      this.gri.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
      this.gri.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
      this.gri.GridLinesVisible = true;
      this.gri.Name = "gri";
      this.gri.TabStop = false;
      this.gri.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.gri_InitializeRow);
      // 
      // pic
      // 
      resources.ApplyResources(this.pic, "pic");
      this.pic.Name = "pic";
      this.pic.TabStop = false;
      // 
      // lblExplanation
      // 
      resources.ApplyResources(this.lblExplanation, "lblExplanation");
      this.lblExplanation.Name = "lblExplanation";
      // 
      // FrmDeliveryProgress
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.lblExplanation);
      this.Controls.Add(this.pic);
      this.Controls.Add(this.gri);
      this.Controls.Add(this.btnStop);
      this.Controls.Add(this.btnHide);
      this.Name = "FrmDeliveryProgress";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmDeliveryProgress_Closing);
      ((System.ComponentModel.ISupportInitialize)(this.gri)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    /// <summary>
    /// Raised only from OnStopClick, after Stop is disabled; a subscriber re-enables it through
    /// StopButtonEnabled.
    /// </summary>
    internal event EventHandler StopClick;
  }
}

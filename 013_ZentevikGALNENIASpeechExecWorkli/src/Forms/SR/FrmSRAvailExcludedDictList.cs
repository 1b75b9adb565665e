/*
 * Shows two read-only grids: files that are available, and files that were excluded with a reason.
 * The caller fills them through addAvailableFiles and addExcludedFiles before showing the form,
 * and each call appends rows to one of two separate instances of the same typed dataset. On load,
 * the queue button, which closes the dialog with OK, is enabled only if the available list has
 * rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using UIH = Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper.GridHelper;
using Res = Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.SR
{
    public class FrmSRAvailExcludedDictList : Zentevik.GALNENIA.SpeechExec.UICommon.Forms.FrmBase
    {
        /// <summary>
        /// Backs griAvail through its SRDICTS table.
        /// </summary>
        DSSRAVAILLIST m_dsAvail;
        /// <summary>
        /// Backs griExcl; it is a second instance of the same dataset type, so available and
        /// excluded rows stay apart.
        /// </summary>
        DSSRAVAILLIST m_dsExcl;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnQueueAvailable;
        private System.Windows.Forms.GroupBox grpAvail;
        private System.Windows.Forms.GroupBox grpExcluded;
        private Infragistics.Win.UltraWinGrid.UltraGrid griAvail;
        private Infragistics.Win.UltraWinGrid.UltraGrid griExcl;
        private System.ComponentModel.IContainer components;

        public FrmSRAvailExcludedDictList()
        {
            Trace.LogEnter(GetType().Name, "FrmSRAvailExcludedDictList");
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            HelpID = 67;
            // Must run after InitializeComponent, which creates the grids these captions go on.
            UIH.setGridDBColumnCaptions(griAvail, Res.ResourceManager);
            UIH.setGridDBColumnCaptions(griExcl, Res.ResourceManager);
        }

        internal void addExcludedFiles(System.Collections.Specialized.StringCollection coll, string sExcludingReason)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}", sExcludingReason);
            // Every file in the collection gets the same reason, and each goes through the virtual
            // addExcludedFile so an override sees every entry.
            foreach (string sFileSpec in coll)
            {
                addExcludedFile(sFileSpec, sExcludingReason);
            }
        }

        protected virtual void addExcludedFile(string sFileSpec, string sExcludingReason)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}, {1}", sFileSpec, sExcludingReason);
            m_dsExcl.SRDICTS.AddSRDICTSRow(false, sFileSpec, sExcludingReason);
        }


        internal void addAvailableFiles(System.Collections.Specialized.StringCollection coll)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            foreach (string sFileSpec in coll)
            {
                // Selected flag true and an empty reason; the available grid hides both of these
                // columns.
                m_dsAvail.SRDICTS.AddSRDICTSRow(true, sFileSpec, "");
            }
        }

        private void FrmSRAvailExcludedDictList_Load(object sender, System.EventArgs e)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            // Checked only once, on load: rows added later do not enable the button, and an empty
            // list leaves only Cancel.
            btnQueueAvailable.Enabled = (m_dsAvail.SRDICTS.Rows.Count > 0);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                clearChildBindings(this);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSRAvailExcludedDictList));
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("SRDICTS", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SRD_SELECTED");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SRD_FILESPEC");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SRD_REJECTINFO");
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("SRDICTS", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SRD_SELECTED");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SRD_FILESPEC");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SRD_REJECTINFO");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.grpAvail = new System.Windows.Forms.GroupBox();
            this.griAvail = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.m_dsAvail = new Zentevik.GALNENIA.SpeechExec.Worklist.Forms.SR.DSSRAVAILLIST();
            this.grpExcluded = new System.Windows.Forms.GroupBox();
            this.griExcl = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.m_dsExcl = new Zentevik.GALNENIA.SpeechExec.Worklist.Forms.SR.DSSRAVAILLIST();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnQueueAvailable = new System.Windows.Forms.Button();
            this.grpAvail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.griAvail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dsAvail)).BeginInit();
            this.grpExcluded.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.griExcl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dsExcl)).BeginInit();
            this.SuspendLayout();
            // 
            // grpAvail
            // 
            this.grpAvail.Controls.Add(this.griAvail);
            resources.ApplyResources(this.grpAvail, "grpAvail");
            this.grpAvail.Name = "grpAvail";
            this.grpAvail.TabStop = false;
            // 
            // griAvail
            // 
            resources.ApplyResources(this.griAvail, "griAvail");
            this.griAvail.Cursor = System.Windows.Forms.Cursors.Default;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn2.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            ultraGridColumn2.CellAppearance = appearance1;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 520;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Hidden = true;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3});
            ultraGridBand1.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            resources.ApplyResources(ultraGridBand1, "ultraGridBand1");
            this.griAvail.DataSource = this.m_dsAvail.SRDICTS;
            this.griAvail.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.griAvail.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.griAvail.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.griAvail.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.griAvail.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.griAvail.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.griAvail.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            this.griAvail.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.griAvail.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.griAvail.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.griAvail.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.griAvail.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.griAvail.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.griAvail.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.griAvail.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.griAvail.Name = "griAvail";
            // 
            // m_dsAvail
            // 
            this.m_dsAvail.DataSetName = "DSSRAVAILLIST";
            this.m_dsAvail.Locale = new System.Globalization.CultureInfo("en-US");
            this.m_dsAvail.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // grpExcluded
            // 
            this.grpExcluded.Controls.Add(this.griExcl);
            resources.ApplyResources(this.grpExcluded, "grpExcluded");
            this.grpExcluded.Name = "grpExcluded";
            this.grpExcluded.TabStop = false;
            // 
            // griExcl
            // 
            resources.ApplyResources(this.griExcl, "griExcl");
            this.griExcl.Cursor = System.Windows.Forms.Cursors.Default;
            ultraGridColumn7.Header.VisiblePosition = 0;
            ultraGridColumn7.Hidden = true;
            appearance2.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            ultraGridColumn8.CellAppearance = appearance2;
            ultraGridColumn8.Header.VisiblePosition = 1;
            ultraGridColumn8.Width = 241;
            appearance3.TextTrimming = Infragistics.Win.TextTrimming.EllipsisWord;
            ultraGridColumn9.CellAppearance = appearance3;
            ultraGridColumn9.Header.VisiblePosition = 2;
            ultraGridColumn9.Width = 279;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn7,
            ultraGridColumn8,
            ultraGridColumn9});
            ultraGridBand2.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            resources.ApplyResources(ultraGridBand2, "ultraGridBand2");
            this.griExcl.DataSource = this.m_dsExcl;
            this.griExcl.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.griExcl.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.griExcl.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.griExcl.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.griExcl.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.griExcl.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.griExcl.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            this.griExcl.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.griExcl.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.griExcl.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.griExcl.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.griExcl.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.griExcl.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.griExcl.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.griExcl.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.griExcl.Name = "griExcl";
            // 
            // m_dsExcl
            // 
            this.m_dsExcl.DataSetName = "DSSRAVAILLIST";
            this.m_dsExcl.Locale = new System.Globalization.CultureInfo("en-US");
            this.m_dsExcl.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnQueueAvailable
            // 
            resources.ApplyResources(this.btnQueueAvailable, "btnQueueAvailable");
            this.btnQueueAvailable.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnQueueAvailable.Name = "btnQueueAvailable";
            // 
            // FrmSRAvailExcludedDictList
            // 
            this.AcceptButton = this.btnQueueAvailable;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnQueueAvailable);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpExcluded);
            this.Controls.Add(this.grpAvail);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmSRAvailExcludedDictList";
            this.Load += new System.EventHandler(this.FrmSRAvailExcludedDictList_Load);
            this.grpAvail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.griAvail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dsAvail)).EndInit();
            this.grpExcluded.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.griExcl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dsExcl)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

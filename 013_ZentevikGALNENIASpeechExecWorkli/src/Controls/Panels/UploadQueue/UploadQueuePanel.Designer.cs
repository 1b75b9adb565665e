#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Resources;

using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Panels.UploadQueue;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinProgressBar;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;

using SpeechExec.Core.UI.WinForms.Styling;

#endregion

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Panels.UploadQueue
{
    partial class UploadQueuePanel
    {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("UploadQueue", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DictationId");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Filename");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("QueuedTime");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("State");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Priority");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("UploadQueue", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DictationId");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Filename");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("QueuedTime");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("State");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Priority");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            this.dSUploadQueue = new Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue.DSUploadQueue();
            this.lblExplanationText = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraLabelCommonStyle2019();
            this.bindingSourceFirst = new System.Windows.Forms.BindingSource(this.components);
            this.bindingSourceUploadQueue = new System.Windows.Forms.BindingSource(this.components);
            this.progressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.progressBarContainer = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.panGrid = new System.Windows.Forms.Panel();
            this.griUploadQueue = new Zentevik.GALNENIA.SpeechExec.Worklist.Controls.WorklistGrid();
            this.griFirstUploadItem = new Zentevik.GALNENIA.SpeechExec.Worklist.Controls.WorklistGrid();
            ((System.ComponentModel.ISupportInitialize)(this.dSUploadQueue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceFirst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceUploadQueue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarContainer)).BeginInit();
            this.panGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.griUploadQueue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.griFirstUploadItem)).BeginInit();
            this.SuspendLayout();
            // 
            // dSUploadQueue
            // 
            this.dSUploadQueue.DataSetName = "DSUploadQueue";
            this.dSUploadQueue.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // lblExplanationText
            // 
            this.lblExplanationText.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblExplanationText.Location = new System.Drawing.Point(0, 0);
            this.lblExplanationText.Name = "lblExplanationText";
            this.lblExplanationText.Padding = new System.Drawing.Size(0, 5);
            this.lblExplanationText.Size = new System.Drawing.Size(575, 23);
            this.lblExplanationText.TabIndex = 2;
            // 
            // bindingSourceFirst
            // 
            this.bindingSourceFirst.AllowNew = false;
            this.bindingSourceFirst.DataMember = "UploadQueue";
            this.bindingSourceFirst.DataSource = this.dSUploadQueue;
            // 
            // bindingSourceUploadQueue
            // 
            this.bindingSourceUploadQueue.AllowNew = false;
            this.bindingSourceUploadQueue.DataMember = "UploadQueue";
            this.bindingSourceUploadQueue.DataSource = this.dSUploadQueue;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(0, 0);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(75, 16);
            this.progressBar.TabIndex = 4;
            this.progressBar.Text = "[Formatted]";
            this.progressBar.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.progressBar.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.progressBar.Visible = false;
            // 
            // progressBarContainer
            // 
            this.progressBarContainer.ContainingControl = this;
            this.progressBarContainer.Name = "progressBarContainer";
            this.progressBarContainer.RenderingControl = this.progressBar;
            // 
            // panGrid
            // 
            this.panGrid.Controls.Add(this.griUploadQueue);
            this.panGrid.Controls.Add(this.griFirstUploadItem);
            this.panGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panGrid.Location = new System.Drawing.Point(0, 23);
            this.panGrid.Name = "panGrid";
            this.panGrid.Size = new System.Drawing.Size(575, 201);
            this.panGrid.TabIndex = 5;
            // 
            // griUploadQueue
            // 
            this.griUploadQueue.AutoApplySorting = true;
            this.griUploadQueue.DataSource = this.bindingSourceUploadQueue;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5});
            this.griUploadQueue.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.griUploadQueue.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.griUploadQueue.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance1.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance1.BorderColor = System.Drawing.SystemColors.Window;
            this.griUploadQueue.DisplayLayout.GroupByBox.Appearance = appearance1;
            appearance2.ForeColor = System.Drawing.SystemColors.GrayText;
            this.griUploadQueue.DisplayLayout.GroupByBox.BandLabelAppearance = appearance2;
            this.griUploadQueue.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.griUploadQueue.DisplayLayout.GroupByBox.Hidden = true;
            appearance3.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance3.BackColor2 = System.Drawing.SystemColors.Control;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.griUploadQueue.DisplayLayout.GroupByBox.PromptAppearance = appearance3;
            this.griUploadQueue.DisplayLayout.MaxColScrollRegions = 1;
            this.griUploadQueue.DisplayLayout.MaxRowScrollRegions = 1;
            this.griUploadQueue.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            appearance4.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            this.griUploadQueue.DisplayLayout.Override.CellAppearance = appearance4;
            appearance5.BorderColor = System.Drawing.SystemColors.Window;
            this.griUploadQueue.DisplayLayout.Override.RowAppearance = appearance5;
            this.griUploadQueue.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.griUploadQueue.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.griUploadQueue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.griUploadQueue.GridLinesVisible = false;
            this.griUploadQueue.Location = new System.Drawing.Point(0, 60);
            this.griUploadQueue.Name = "griUploadQueue";
            this.griUploadQueue.Size = new System.Drawing.Size(575, 141);
            this.griUploadQueue.TabIndex = 4;
            this.griUploadQueue.TabStop = false;
            // 
            // griFirstUploadItem
            // 
            this.griFirstUploadItem.AutoApplySorting = true;
            this.griFirstUploadItem.DataSource = this.bindingSourceFirst;
            ultraGridColumn6.Header.VisiblePosition = 0;
            ultraGridColumn6.Hidden = true;
            ultraGridColumn7.Header.VisiblePosition = 1;
            ultraGridColumn8.Header.VisiblePosition = 2;
            ultraGridColumn9.Header.VisiblePosition = 3;
            ultraGridColumn10.Header.VisiblePosition = 4;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn10});
            this.griFirstUploadItem.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.griFirstUploadItem.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.griFirstUploadItem.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance6.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance6.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance6.BorderColor = System.Drawing.SystemColors.Window;
            this.griFirstUploadItem.DisplayLayout.GroupByBox.Appearance = appearance6;
            appearance7.ForeColor = System.Drawing.SystemColors.GrayText;
            this.griFirstUploadItem.DisplayLayout.GroupByBox.BandLabelAppearance = appearance7;
            this.griFirstUploadItem.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.griFirstUploadItem.DisplayLayout.GroupByBox.Hidden = true;
            appearance8.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance8.BackColor2 = System.Drawing.SystemColors.Control;
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance8.ForeColor = System.Drawing.SystemColors.GrayText;
            this.griFirstUploadItem.DisplayLayout.GroupByBox.PromptAppearance = appearance8;
            this.griFirstUploadItem.DisplayLayout.MaxColScrollRegions = 1;
            this.griFirstUploadItem.DisplayLayout.MaxRowScrollRegions = 1;
            this.griFirstUploadItem.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.griFirstUploadItem.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance9.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            this.griFirstUploadItem.DisplayLayout.Override.CellAppearance = appearance9;
            this.griFirstUploadItem.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.griFirstUploadItem.DisplayLayout.Override.CellPadding = 0;
            this.griFirstUploadItem.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.griFirstUploadItem.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance10.BorderColor = System.Drawing.SystemColors.Window;
            this.griFirstUploadItem.DisplayLayout.Override.RowAppearance = appearance10;
            this.griFirstUploadItem.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.griFirstUploadItem.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.griFirstUploadItem.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.griFirstUploadItem.Dock = System.Windows.Forms.DockStyle.Top;
            this.griFirstUploadItem.GridLinesVisible = false;
            this.griFirstUploadItem.Location = new System.Drawing.Point(0, 0);
            this.griFirstUploadItem.Name = "griFirstUploadItem";
            this.griFirstUploadItem.Size = new System.Drawing.Size(575, 60);
            this.griFirstUploadItem.TabIndex = 5;
            this.griFirstUploadItem.TabStop = false;
            this.griFirstUploadItem.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.griFirstUploadItem_InitializeRow);
            this.griFirstUploadItem.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.griFirstUploadItem_ClickCellButton);
            // 
            // UploadQueuePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panGrid);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblExplanationText);
            this.Name = "UploadQueuePanel";
            this.Size = new System.Drawing.Size(575, 224);
            this.SizeChanged += new System.EventHandler(this.UploadQueuePanel_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.dSUploadQueue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceFirst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceUploadQueue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarContainer)).EndInit();
            this.panGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.griUploadQueue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.griFirstUploadItem)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private DSUploadQueue dSUploadQueue;
        private ExecUltraLabelCommonStyle2019 lblExplanationText;
        private BindingSource bindingSourceUploadQueue;
        private BindingSource bindingSourceFirst;
        private UltraProgressBar progressBar;
        private UltraControlContainerEditor progressBarContainer;
        private System.Windows.Forms.Panel panGrid;
        private WorklistGrid griUploadQueue;
        private WorklistGrid griFirstUploadItem;
    }
}

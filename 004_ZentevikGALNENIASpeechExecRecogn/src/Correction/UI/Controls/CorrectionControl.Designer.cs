using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Controls
{
    partial class CorrectionControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CorrectionControl));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.panFinishAndSaveAsDraft = new Infragistics.Win.Misc.UltraPanel();
            this.btnSaveAsDraft = new Infragistics.Win.Misc.UltraButton();
            this.btnFinish = new Infragistics.Win.Misc.UltraButton();
            this.correctionToolbar = new Zentevik.GALNENIA.SpeechExec.Correction.UI.Toolbar.CorrectionToolbar();
            this.dictationPropertiesElementHost = SRControlHelper.CreateDictationPropertiesHost();
            this._tern = new SubSystems.TE.Tern();
            this.upanCommonMenuAndToolbarContainer = new Infragistics.Win.Misc.UltraPanel();
            this.upanMenu = new Infragistics.Win.Misc.UltraPanel();
            this.lblBottomSeparator = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopSeparator = new Infragistics.Win.Misc.UltraLabel();
            this.upanRTFOuterBorder = new Infragistics.Win.Misc.UltraPanel();
            this.upanRTFInnerBorder = new Infragistics.Win.Misc.UltraPanel();
            this.upanClientArea = new Infragistics.Win.Misc.UltraPanel();
            this.toolTipManager = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecToolTipManager(this.components);
            this.panFinishAndSaveAsDraft.ClientArea.SuspendLayout();
            this.panFinishAndSaveAsDraft.SuspendLayout();
            this.upanCommonMenuAndToolbarContainer.ClientArea.SuspendLayout();
            this.upanCommonMenuAndToolbarContainer.SuspendLayout();
            this.upanMenu.ClientArea.SuspendLayout();
            this.upanMenu.SuspendLayout();
            this.upanRTFOuterBorder.ClientArea.SuspendLayout();
            this.upanRTFOuterBorder.SuspendLayout();
            this.upanRTFInnerBorder.ClientArea.SuspendLayout();
            this.upanRTFInnerBorder.SuspendLayout();
            this.upanClientArea.ClientArea.SuspendLayout();
            this.upanClientArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // panFinishAndSaveAsDraft
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.panFinishAndSaveAsDraft.Appearance = appearance1;
            // 
            // panFinishAndSaveAsDraft.ClientArea
            // 
            this.panFinishAndSaveAsDraft.ClientArea.Controls.Add(this.btnSaveAsDraft);
            this.panFinishAndSaveAsDraft.ClientArea.Controls.Add(this.btnFinish);
            resources.ApplyResources(this.panFinishAndSaveAsDraft, "panFinishAndSaveAsDraft");
            this.panFinishAndSaveAsDraft.Name = "panFinishAndSaveAsDraft";
            // 
            // btnSaveAsDraft
            // 
            resources.ApplyResources(this.btnSaveAsDraft, "btnSaveAsDraft");
            this.btnSaveAsDraft.Name = "btnSaveAsDraft";
            this.btnSaveAsDraft.Click += new System.EventHandler(this.btnSaveAsDraft_Click);
            // 
            // btnFinish
            // 
            resources.ApplyResources(this.btnFinish, "btnFinish");
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // correctionToolbar
            // 
            resources.ApplyResources(this.correctionToolbar, "correctionToolbar");
            this.correctionToolbar.Name = "correctionToolbar";
            // 
            // dictationPropertiesElementHost
            // 
            resources.ApplyResources(this.dictationPropertiesElementHost, "dictationPropertiesElementHost");
            this.dictationPropertiesElementHost.Name = "dictationPropertiesElementHost";
            // 
            // _tern
            // 
            this._tern.BorderMargin = true;
            this._tern.Command = 0;
            this._tern.Data = "";
            this._tern.DictPath = "";
            resources.ApplyResources(this._tern, "_tern");
            this._tern.DoClassCleanup = false;
            this._tern.DocX = null;
            this._tern.FittedView = true;
            this._tern.HorzScrollBar = true;
            this._tern.HtmlAddOnKey = "";
            this._tern.InServer = false;
            this._tern.InWebPage = false;
            this._tern.Name = "_tern";
            this._tern.PageMode = true;
            this._tern.PrintViewMode = true;
            this._tern.ReadOnlyMode = false;
            this._tern.RTFOutput = true;
            this._tern.ShowRuler = false;
            this._tern.ShowStatusBar = false;
            this._tern.ShowToolBar = false;
            this._tern.ShowVertRuler = false;
            this._tern.SpellTimeDllFolder = "";
            this._tern.SpellTimeKey = "";
            this._tern.TernKey = "";
            this._tern.UseWindow = true;
            this._tern.VertScrollBar = true;
            this._tern.WordWrap = true;
            // 
            // upanCommonMenuAndToolbarContainer
            // 
            resources.ApplyResources(this.upanCommonMenuAndToolbarContainer, "upanCommonMenuAndToolbarContainer");
            this.upanCommonMenuAndToolbarContainer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            // 
            // upanCommonMenuAndToolbarContainer.ClientArea
            // 
            this.upanCommonMenuAndToolbarContainer.ClientArea.Controls.Add(this.upanMenu);
            this.upanCommonMenuAndToolbarContainer.ClientArea.Controls.Add(this.panFinishAndSaveAsDraft);
            this.upanCommonMenuAndToolbarContainer.Name = "upanCommonMenuAndToolbarContainer";
            // 
            // upanMenu
            // 
            appearance2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            this.upanMenu.Appearance = appearance2;
            resources.ApplyResources(this.upanMenu, "upanMenu");
            this.upanMenu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            // 
            // upanMenu.ClientArea
            // 
            this.upanMenu.ClientArea.Controls.Add(this.correctionToolbar);
            this.upanMenu.Name = "upanMenu";
            // 
            // lblBottomSeparator
            // 
            this.lblBottomSeparator.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
            resources.ApplyResources(this.lblBottomSeparator, "lblBottomSeparator");
            this.lblBottomSeparator.Name = "lblBottomSeparator";
            // 
            // lblTopSeparator
            // 
            this.lblTopSeparator.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
            resources.ApplyResources(this.lblTopSeparator, "lblTopSeparator");
            this.lblTopSeparator.Name = "lblTopSeparator";
            // 
            // upanRTFOuterBorder
            // 
            resources.ApplyResources(this.upanRTFOuterBorder, "upanRTFOuterBorder");
            // 
            // upanRTFOuterBorder.ClientArea
            // 
            this.upanRTFOuterBorder.ClientArea.Controls.Add(this.upanRTFInnerBorder);
            this.upanRTFOuterBorder.Name = "upanRTFOuterBorder";
            // 
            // upanRTFInnerBorder
            // 
            resources.ApplyResources(this.upanRTFInnerBorder, "upanRTFInnerBorder");
            // 
            // upanRTFInnerBorder.ClientArea
            // 
            this.upanRTFInnerBorder.ClientArea.Controls.Add(this._tern);
            this.upanRTFInnerBorder.Name = "upanRTFInnerBorder";
            // 
            // upanClientArea
            // 
            // 
            // upanClientArea.ClientArea
            // 
            this.upanClientArea.ClientArea.Controls.Add(this.upanRTFOuterBorder);
            resources.ApplyResources(this.upanClientArea, "upanClientArea");
            this.upanClientArea.Name = "upanClientArea";
            // 
            // toolTipManager
            // 
            this.toolTipManager.AutoPopDelay = 15000;
            this.toolTipManager.ContainingControl = this;
            this.toolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007;
            // 
            // CorrectionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.upanClientArea);
            this.Controls.Add(this.lblBottomSeparator);
            this.Controls.Add(this.dictationPropertiesElementHost);
            this.Controls.Add(this.lblTopSeparator);
            this.Controls.Add(this.upanCommonMenuAndToolbarContainer);
            this.Name = "CorrectionControl";
            this.panFinishAndSaveAsDraft.ClientArea.ResumeLayout(false);
            this.panFinishAndSaveAsDraft.ResumeLayout(false);
            this.upanCommonMenuAndToolbarContainer.ClientArea.ResumeLayout(false);
            this.upanCommonMenuAndToolbarContainer.ClientArea.PerformLayout();
            this.upanCommonMenuAndToolbarContainer.ResumeLayout(false);
            this.upanCommonMenuAndToolbarContainer.PerformLayout();
            this.upanMenu.ClientArea.ResumeLayout(false);
            this.upanMenu.ClientArea.PerformLayout();
            this.upanMenu.ResumeLayout(false);
            this.upanMenu.PerformLayout();
            this.upanRTFOuterBorder.ClientArea.ResumeLayout(false);
            this.upanRTFOuterBorder.ResumeLayout(false);
            this.upanRTFInnerBorder.ClientArea.ResumeLayout(false);
            this.upanRTFInnerBorder.ResumeLayout(false);
            this.upanClientArea.ClientArea.ResumeLayout(false);
            this.upanClientArea.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Zentevik.GALNENIA.SpeechExec.Correction.UI.Toolbar.CorrectionToolbar correctionToolbar;
        private Infragistics.Win.Misc.UltraPanel panFinishAndSaveAsDraft;
        private Infragistics.Win.Misc.UltraButton btnSaveAsDraft;
        private Infragistics.Win.Misc.UltraButton btnFinish;
        // The WPF dictation properties panel in its ElementHost (see SRControlHelper: Mono has no WPF).
        private System.Windows.Forms.Control dictationPropertiesElementHost;
        private SubSystems.TE.Tern _tern;
        private Infragistics.Win.Misc.UltraPanel upanCommonMenuAndToolbarContainer;
        private Infragistics.Win.Misc.UltraPanel upanMenu;
        private Infragistics.Win.Misc.UltraLabel lblBottomSeparator;
        private Infragistics.Win.Misc.UltraLabel lblTopSeparator;
        private Infragistics.Win.Misc.UltraPanel upanRTFOuterBorder;
        private Infragistics.Win.Misc.UltraPanel upanRTFInnerBorder;
        private Infragistics.Win.Misc.UltraPanel upanClientArea;
        private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecToolTipManager toolTipManager;
    }
}

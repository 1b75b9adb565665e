using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls
{
    partial class RecognitionControl
    {
        private System.ComponentModel.IContainer components;
        private Zentevik.GALNENIA.SpeechExec.Recognition.UI.Toolbar.RecognitionToolbar recognitionToolbar;
        // The WPF dictation properties panel in its ElementHost (see SRControlHelper: Mono has no WPF).
        private System.Windows.Forms.Control dictationPropertiesElementHost;
        private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.RoundedPanel pnlRtfContainer;
        private Infragistics.Win.Misc.UltraPanel panFinishAndSaveAsDraft;
        private Infragistics.Win.Misc.UltraButton btnSendForCorrection;
        private Infragistics.Win.Misc.UltraButton btnFinishAndArchive;
        private RichTextBox _rtf;
        private Infragistics.Win.Misc.UltraPanel upanCommonMenuAndToolbarContainer;
        private Infragistics.Win.Misc.UltraPanel upanMenu;
        private System.Windows.Forms.Panel upanRTFOuterContainer;
        private Infragistics.Win.Misc.UltraLabel lblBottomSeparator;
        private Infragistics.Win.Misc.UltraLabel lblTopSeparator;
        private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecToolTipManager toolTipManager;
        private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.RoundedPanel panCommandsContainer;
        private Infragistics.Win.Misc.UltraSplitter splQuickCommands;
        private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraLabel lblQuickCommands;
        private System.Windows.Forms.Panel panQuickCommands;
        private Infragistics.Win.UltraWinTree.UltraTree utrQuickCommands;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecognitionControl));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            this.recognitionToolbar = new Zentevik.GALNENIA.SpeechExec.Recognition.UI.Toolbar.RecognitionToolbar();
            this.dictationPropertiesElementHost = SRControlHelper.CreateDictationPropertiesHost();
            this.pnlRtfContainer = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.RoundedPanel();
            this._rtf = new RichTextBox();
            this.panFinishAndSaveAsDraft = new Infragistics.Win.Misc.UltraPanel();
            this.btnSendForCorrection = new Infragistics.Win.Misc.UltraButton();
            this.btnFinishAndArchive = new Infragistics.Win.Misc.UltraButton();
            this.upanCommonMenuAndToolbarContainer = new Infragistics.Win.Misc.UltraPanel();
            this.upanMenu = new Infragistics.Win.Misc.UltraPanel();
            this.upanRTFOuterContainer = new System.Windows.Forms.Panel();
            this.splQuickCommands = new Infragistics.Win.Misc.UltraSplitter();
            this.panCommandsContainer = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.RoundedPanel();
            this.lblQuickCommands = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraLabel();
            this.lblBottomSeparator = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopSeparator = new Infragistics.Win.Misc.UltraLabel();
            this.toolTipManager = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecToolTipManager(this.components);
            this.panQuickCommands = new System.Windows.Forms.Panel();
            this.utrQuickCommands = new Infragistics.Win.UltraWinTree.UltraTree();
            this.pnlRtfContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._rtf)).BeginInit();
            this.panFinishAndSaveAsDraft.ClientArea.SuspendLayout();
            this.panFinishAndSaveAsDraft.SuspendLayout();
            this.upanCommonMenuAndToolbarContainer.ClientArea.SuspendLayout();
            this.upanCommonMenuAndToolbarContainer.SuspendLayout();
            this.upanMenu.ClientArea.SuspendLayout();
            this.upanMenu.SuspendLayout();
            this.upanRTFOuterContainer.SuspendLayout();
            this.panCommandsContainer.SuspendLayout();
            this.panQuickCommands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utrQuickCommands)).BeginInit();
            this.SuspendLayout();
            // 
            // recognitionToolbar
            // 
            resources.ApplyResources(this.recognitionToolbar, "recognitionToolbar");
            this.recognitionToolbar.BackColor = System.Drawing.Color.Transparent;
            this.recognitionToolbar.Name = "recognitionToolbar";
            // 
            // dictationPropertiesElementHost
            // 
            resources.ApplyResources(this.dictationPropertiesElementHost, "dictationPropertiesElementHost");
            this.dictationPropertiesElementHost.Name = "dictationPropertiesElementHost";
            // 
            // pnlRtfContainer
            // 
            this.pnlRtfContainer.Controls.Add(this._rtf);
            this.pnlRtfContainer.Curvature = 2;
            resources.ApplyResources(this.pnlRtfContainer, "pnlRtfContainer");
            this.pnlRtfContainer.Name = "pnlRtfContainer";
            // 
            // _rtf
            // 
            resources.ApplyResources(this._rtf, "_rtf");
            this._rtf.Name = "_rtf";
            this._rtf.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("_rtf.OcxState")));
            // 
            // panFinishAndSaveAsDraft
            // 
            appearance2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            this.panFinishAndSaveAsDraft.Appearance = appearance2;
            // 
            // panFinishAndSaveAsDraft.ClientArea
            // 
            this.panFinishAndSaveAsDraft.ClientArea.Controls.Add(this.btnSendForCorrection);
            this.panFinishAndSaveAsDraft.ClientArea.Controls.Add(this.btnFinishAndArchive);
            resources.ApplyResources(this.panFinishAndSaveAsDraft, "panFinishAndSaveAsDraft");
            this.panFinishAndSaveAsDraft.Name = "panFinishAndSaveAsDraft";
            // 
            // btnSendForCorrection
            // 
            resources.ApplyResources(this.btnSendForCorrection, "btnSendForCorrection");
            this.btnSendForCorrection.Name = "btnSendForCorrection";
            this.btnSendForCorrection.Click += new System.EventHandler(this.btnSendForCorrection_Click);
            // 
            // btnFinishAndArchive
            // 
            resources.ApplyResources(this.btnFinishAndArchive, "btnFinishAndArchive");
            this.btnFinishAndArchive.Name = "btnFinishAndArchive";
            this.btnFinishAndArchive.Click += new System.EventHandler(this.btnFinishAndArchive_Click);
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
            appearance3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            this.upanMenu.Appearance = appearance3;
            resources.ApplyResources(this.upanMenu, "upanMenu");
            this.upanMenu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            // 
            // upanMenu.ClientArea
            // 
            this.upanMenu.ClientArea.Controls.Add(this.recognitionToolbar);
            this.upanMenu.Name = "upanMenu";
            // 
            // upanRTFOuterContainer
            // 
            this.upanRTFOuterContainer.Controls.Add(this.pnlRtfContainer);
            this.upanRTFOuterContainer.Controls.Add(this.splQuickCommands);
            this.upanRTFOuterContainer.Controls.Add(this.panCommandsContainer);
            resources.ApplyResources(this.upanRTFOuterContainer, "upanRTFOuterContainer");
            this.upanRTFOuterContainer.Name = "upanRTFOuterContainer";
            // 
            // splQuickCommands
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            appearance1.BackColor2 = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.splQuickCommands.Appearance = appearance1;
            this.splQuickCommands.BackColor = System.Drawing.Color.Transparent;
            this.splQuickCommands.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.splQuickCommands.Cursor = System.Windows.Forms.Cursors.VSplit;
            resources.ApplyResources(this.splQuickCommands, "splQuickCommands");
            this.splQuickCommands.Name = "splQuickCommands";
            this.splQuickCommands.RestoreExtent = 0;
            this.splQuickCommands.StyleLibraryName = "NEWSTYLESET";
            this.splQuickCommands.StyleSetName = "ULTRASPLITTER";
            // 
            // panCommandsContainer
            // 
            this.panCommandsContainer.Controls.Add(this.panQuickCommands);
            this.panCommandsContainer.Controls.Add(this.lblQuickCommands);
            this.panCommandsContainer.Curvature = 2;
            resources.ApplyResources(this.panCommandsContainer, "panCommandsContainer");
            this.panCommandsContainer.Name = "panCommandsContainer";
            // 
            // lblQuickCommands
            // 
            this.lblQuickCommands.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
            resources.ApplyResources(this.lblQuickCommands, "lblQuickCommands");
            this.lblQuickCommands.Name = "lblQuickCommands";
            this.lblQuickCommands.Padding = new System.Drawing.Size(3, 3);
            this.lblQuickCommands.StyleLibraryName = "NEWSTYLESET";
            this.lblQuickCommands.StyleSetName = "ULTRALABEL_SRQUICKCOMMANDS";
            // 
            // lblBottomSeparator
            // 
            appearance26.BorderAlpha = Infragistics.Win.Alpha.Opaque;
            appearance26.BorderColor = System.Drawing.Color.FromArgb(42, 90, 125);
            this.lblBottomSeparator.Appearance = appearance26;
            this.lblBottomSeparator.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
            resources.ApplyResources(this.lblBottomSeparator, "lblBottomSeparator");
            this.lblBottomSeparator.Name = "lblBottomSeparator";
            // 
            // lblTopSeparator
            // 
            appearance27.BorderAlpha = Infragistics.Win.Alpha.Opaque;
            appearance27.BorderColor = System.Drawing.Color.FromArgb(42, 90, 125);
            resources.ApplyResources(appearance27, "appearance27");
            appearance27.ForceApplyResources = "";
            this.lblTopSeparator.Appearance = appearance27;
            this.lblTopSeparator.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
            resources.ApplyResources(this.lblTopSeparator, "lblTopSeparator");
            this.lblTopSeparator.Name = "lblTopSeparator";
            // 
            // toolTipManager
            // 
            this.toolTipManager.AutoPopDelay = 15000;
            this.toolTipManager.ContainingControl = this;
            this.toolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007;
            this.toolTipManager.MaxLength = 100;
            // 
            // panQuickCommands
            // 
            this.panQuickCommands.Controls.Add(this.utrQuickCommands);
            resources.ApplyResources(this.panQuickCommands, "panQuickCommands");
            this.panQuickCommands.Name = "panQuickCommands";
            // 
            // utrQuickCommands
            // 
            this.utrQuickCommands.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            resources.ApplyResources(this.utrQuickCommands, "utrQuickCommands");
            this.utrQuickCommands.Name = "utrQuickCommands";
            this.utrQuickCommands.NodeConnectorStyle = Infragistics.Win.UltraWinTree.NodeConnectorStyle.None;
            _override1.NodeDoubleClickAction = Infragistics.Win.UltraWinTree.NodeDoubleClickAction.ToggleExpansion;
            _override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.ExtendedAutoDrag;
            this.utrQuickCommands.Override = _override1;
            this.utrQuickCommands.ShowRootLines = false;
            // 
            // RecognitionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.upanRTFOuterContainer);
            this.Controls.Add(this.lblBottomSeparator);
            this.Controls.Add(this.dictationPropertiesElementHost);
            this.Controls.Add(this.lblTopSeparator);
            this.Controls.Add(this.upanCommonMenuAndToolbarContainer);
            this.Name = "RecognitionControl";
            this.pnlRtfContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._rtf)).EndInit();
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
            this.upanRTFOuterContainer.ResumeLayout(false);
            this.panCommandsContainer.ResumeLayout(false);
            this.panQuickCommands.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utrQuickCommands)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

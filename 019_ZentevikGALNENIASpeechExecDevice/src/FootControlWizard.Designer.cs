namespace Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard
{
    using System;
    using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
    using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
    using System.Windows.Forms;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinTabControl;
    using System.Drawing;



    partial class FootControlWizard
    {
        private System.ComponentModel.IContainer components;
       
        private UltraGroupBox grpFrame;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tcWizardPages;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tpWelcome;
        private ExecUltraLabelCommonStyle lblWelcome;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tpPedalStyle4Button;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tpCompleted;
        private ExecRadioButtonCommonStyle radPedalAdvanced;
        private ExecRadioButtonCommonStyle radPedalInternational;
        private ExecRadioButtonCommonStyle radPedalClassic;
        private ExecUltraLabelCommonStyle lblCompleted;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tpPedalStyle3Button;
        private ExecRadioButtonCommonStyle radPedalTranscriptionHandsFreeMode;
        private ExecRadioButtonCommonStyle radPedalCustom3Button;
        private ExecRadioButtonCommonStyle radPedalInternationalWithoutEOL;
        private ExecUltraLabelCommonStyle lblWithFinishPedal;
        private ExecUltraLabelCommonStyle lblWithoutFinishPedal;
        private ExecRadioButtonCommonStyle radPedalAdvanced2;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FootControlWizard));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.tpWelcome = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.lblClickNext = new ExecUltraLabelCommonStyle();
            this.lblWelcomeTitle = new ExecUltraLabelCommonStyle();
            this.lblWelcome = new ExecUltraLabelCommonStyle();
            this.tpPedalStyle4Button = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panPlayPedalBehavior = new System.Windows.Forms.Panel();
            this.cmbPlayPedalBehavior = new ExecComboBoxCommonStyle();
            this.lblPlayPedalBehavior = new ExecUltraLabelCommonStyle();
            this.cmbPedal2 = new ExecComboBoxCommonStyle();
            this.cmbPedal4 = new ExecComboBoxCommonStyle();
            this.cmbPedal1 = new ExecComboBoxCommonStyle();
            this.cmbPedal3 = new ExecComboBoxCommonStyle();
            this.radPedalCustom4Button = new ExecRadioButtonCommonStyle();
            this.panPedalStyle = new UltraPanel();
            this.radPedalAdvanced2 = new ExecRadioButtonCommonStyle();
            this.lblWithoutFinishPedal = new ExecUltraLabelCommonStyle();
            this.lblWithFinishPedal = new ExecUltraLabelCommonStyle();
            this.radPedalInternationalWithoutEOL = new ExecRadioButtonCommonStyle();
            this.radPedalAdvanced = new ExecRadioButtonCommonStyle();
            this.radPedalInternational = new ExecRadioButtonCommonStyle();
            this.radPedalClassic = new ExecRadioButtonCommonStyle();
            this.tpPedalStyle3Button = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.radPedalNormalModeWORec = new ExecRadioButtonCommonStyle();
            this.lbl3PedalSwitchNote = new ExecUltraLabelCommonStyle();
            this.lblPedal3 = new ExecUltraLabelCommonStyle();
            this.lblPedal2 = new ExecUltraLabelCommonStyle();
            this.lblPedal1 = new ExecUltraLabelCommonStyle();
            this.cmb3ButtonPedal3 = new ExecComboBoxCommonStyle();
            this.cmb3ButtonPedal2 = new ExecComboBoxCommonStyle();
            this.cmb3ButtonPedal1 = new ExecComboBoxCommonStyle();
            this.lbl2310 = new ExecUltraLabelCommonStyle();
            this.lbl2320 = new ExecUltraLabelCommonStyle();
            this.panPedalStyle2320 = new UltraPanel();
            this.panPedalStyle2310 = new UltraPanel();
            this.radPedalCustom3Button = new ExecRadioButtonCommonStyle();
            this.radPedalTranscriptionHandsFreeMode = new ExecRadioButtonCommonStyle();
            this.tpCompleted = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.lblCompleted = new ExecUltraLabelCommonStyle();
            this.grpFrame = new UltraGroupBox();
            this.tcWizardPages = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.panAll.SuspendLayout();
            this.tpWelcome.SuspendLayout();
            this.tpPedalStyle4Button.SuspendLayout();
            this.panPlayPedalBehavior.SuspendLayout();
            this.panPedalStyle.SuspendLayout();
            this.tpPedalStyle3Button.SuspendLayout();
            this.panPedalStyle2320.SuspendLayout();
            this.panPedalStyle2310.SuspendLayout();
            this.tpCompleted.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpFrame)).BeginInit();
            this.grpFrame.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tcWizardPages)).BeginInit();
            this.tcWizardPages.SuspendLayout();
            this.SuspendLayout();
            // 
            // panAll
            // 
            resources.ApplyResources(this.panAll, "panAll");
            
            // 
            // tpWelcome
            // 
            this.tpWelcome.Controls.Add(this.lblClickNext);
            this.tpWelcome.Controls.Add(this.lblWelcomeTitle);
            this.tpWelcome.Controls.Add(this.lblWelcome);
            resources.ApplyResources(this.tpWelcome, "tpWelcome");
            this.tpWelcome.Name = "tpWelcome";
            // 
            // lblClickNext
            // 
            resources.ApplyResources(this.lblClickNext, "lblClickNext");
            this.lblClickNext.Name = "lblClickNext";
            this.lblClickNext.StyleLibraryName = "NEWSTYLESET";
            this.lblClickNext.StyleSetName = "ULTRALABEL";
            // 
            // lblWelcomeTitle
            // 
 
            resources.ApplyResources(this.lblWelcomeTitle, "lblWelcomeTitle");
            this.lblWelcomeTitle.Name = "lblWelcomeTitle";
            this.lblWelcomeTitle.StyleLibraryName = "NEWSTYLESET";
            this.lblWelcomeTitle.StyleSetName = "ULTRALABEL";
            // 
            // lblWelcome
            // 
 
            resources.ApplyResources(this.lblWelcome, "lblWelcome");
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.StyleLibraryName = "NEWSTYLESET";
            this.lblWelcome.StyleSetName = "ULTRALABEL";
            // 
            // tpPedalStyle4Button
            // 
            this.tpPedalStyle4Button.Controls.Add(this.panPlayPedalBehavior);
            this.tpPedalStyle4Button.Controls.Add(this.cmbPedal2);
            this.tpPedalStyle4Button.Controls.Add(this.cmbPedal4);
            this.tpPedalStyle4Button.Controls.Add(this.cmbPedal1);
            this.tpPedalStyle4Button.Controls.Add(this.cmbPedal3);
            this.tpPedalStyle4Button.Controls.Add(this.radPedalCustom4Button);
            this.tpPedalStyle4Button.Controls.Add(this.panPedalStyle);
            this.tpPedalStyle4Button.Controls.Add(this.radPedalAdvanced2);
            this.tpPedalStyle4Button.Controls.Add(this.lblWithoutFinishPedal);
            this.tpPedalStyle4Button.Controls.Add(this.lblWithFinishPedal);
            this.tpPedalStyle4Button.Controls.Add(this.radPedalInternationalWithoutEOL);
            this.tpPedalStyle4Button.Controls.Add(this.radPedalAdvanced);
            this.tpPedalStyle4Button.Controls.Add(this.radPedalInternational);
            this.tpPedalStyle4Button.Controls.Add(this.radPedalClassic);
            resources.ApplyResources(this.tpPedalStyle4Button, "tpPedalStyle4Button");
            this.tpPedalStyle4Button.Name = "tpPedalStyle4Button";

            // 
            // panPlayPedalBehavior
            // 
            this.panPlayPedalBehavior.Controls.Add(this.cmbPlayPedalBehavior);

            this.panPlayPedalBehavior.Controls.Add(this.lblPlayPedalBehavior);
            resources.ApplyResources(this.panPlayPedalBehavior, "panPlayPedalBehavior");
            this.panPlayPedalBehavior.Name = "panPlayPedalBehavior";
            // 
            // cmbPlayPedalBehavior
            // 
            this.cmbPlayPedalBehavior.BackColor = System.Drawing.Color.White;
            this.cmbPlayPedalBehavior.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPlayPedalBehavior.ForeColor = Color.FromArgb(42, 90, 125);
            this.cmbPlayPedalBehavior.FormattingEnabled = true;
            
            resources.ApplyResources(this.cmbPlayPedalBehavior, "cmbPlayPedalBehavior");
            this.cmbPlayPedalBehavior.Name = "cmbPlayPedalBehavior";
            this.cmbPlayPedalBehavior.DropDown += new System.EventHandler(this.cmbPedalAny_DropDown);
            // 
            // lblPlayPedalBehavior
            // 
            resources.ApplyResources(this.lblPlayPedalBehavior, "lblPlayPedalBehavior");
            this.lblPlayPedalBehavior.Name = "lblPlayPedalBehavior";
            this.lblPlayPedalBehavior.StyleLibraryName = "NEWSTYLESET";
            this.lblPlayPedalBehavior.StyleSetName = "ULTRALABEL";


            // 
            // cmbPedal2
            // 
            this.cmbPedal2.BackColor = System.Drawing.Color.White;
            this.cmbPedal2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPedal2.ForeColor = Color.FromArgb(42, 90, 125);
            this.cmbPedal2.FormattingEnabled = true;
            
            resources.ApplyResources(this.cmbPedal2, "cmbPedal2");
            this.cmbPedal2.Name = "cmbPedal2";
            this.cmbPedal2.DropDown += new System.EventHandler(this.cmbPedalAny_DropDown);
            // 
            // cmbPedal4 
            // 
            this.cmbPedal4.BackColor = System.Drawing.Color.White;
            this.cmbPedal4.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPedal4.ForeColor = Color.FromArgb(42, 90, 125);
            this.cmbPedal4.FormattingEnabled = true;
            
            resources.ApplyResources(this.cmbPedal4, "cmbPedal4");
            this.cmbPedal4.Name = "cmbPedal4";
            this.cmbPedal4.DropDown += new System.EventHandler(this.cmbPedalAny_DropDown);
            // 
            // cmbPedal1
            // 
            this.cmbPedal1.BackColor = System.Drawing.Color.White;
            this.cmbPedal1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPedal1.ForeColor = Color.FromArgb(42, 90, 125);
            this.cmbPedal1.FormattingEnabled = true;
            
            resources.ApplyResources(this.cmbPedal1, "cmbPedal1");
            this.cmbPedal1.Name = "cmbPedal1";
            this.cmbPedal1.DropDown += new System.EventHandler(this.cmbPedalAny_DropDown);
            // 
            // cmbPedal3
            // 
            this.cmbPedal3.BackColor = System.Drawing.Color.White;
            this.cmbPedal3.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPedal3.ForeColor = Color.FromArgb(42, 90, 125);
            this.cmbPedal3.FormattingEnabled = true;
            
            resources.ApplyResources(this.cmbPedal3, "cmbPedal3");
            this.cmbPedal3.Name = "cmbPedal3";
            this.cmbPedal3.DropDown += new System.EventHandler(this.cmbPedalAny_DropDown);
            // 
            // radPedalCustom4Button 
            // 
            this.radPedalCustom4Button.BackColor = System.Drawing.Color.Transparent;
            this.radPedalCustom4Button.ForeColor = System.Drawing.Color.FromArgb(42, 90, 125);
            resources.ApplyResources(this.radPedalCustom4Button, "radPedalCustom4Button");
            this.radPedalCustom4Button.Name = "radPedalCustom4Button";
            this.radPedalCustom4Button.TabStop = true;
            this.radPedalCustom4Button.UseVisualStyleBackColor = false;
            this.radPedalCustom4Button.CheckedChanged += new System.EventHandler(this.radPedal4Button_CheckedChanged);
            // 
            // panPedalStyle
            // 
            resources.ApplyResources(this.panPedalStyle, "panPedalStyle");
            
            this.panPedalStyle.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.panPedalStyle.Name = "panPedalStyle";
            // 
            // radPedalAdvanced2 
            // 
            this.radPedalAdvanced2.BackColor = System.Drawing.Color.Transparent;
            this.radPedalAdvanced2.ForeColor = System.Drawing.Color.FromArgb(42, 90, 125);
            resources.ApplyResources(this.radPedalAdvanced2, "radPedalAdvanced2");
            this.radPedalAdvanced2.Name = "radPedalAdvanced2";
            this.radPedalAdvanced2.TabStop = true;
            this.radPedalAdvanced2.UseVisualStyleBackColor = false;
            this.radPedalAdvanced2.CheckedChanged += new System.EventHandler(this.radPedal4Button_CheckedChanged);
            // 
            // lblWithoutFinishPedal
            // 
            this.lblWithoutFinishPedal.ForeColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.lblWithoutFinishPedal, "lblWithoutFinishPedal");
            this.lblWithoutFinishPedal.Name = "lblWithoutFinishPedal";
            this.lblWithoutFinishPedal.StyleLibraryName = "NEWSTYLESET";
            this.lblWithoutFinishPedal.StyleSetName = "ULTRALABEL";
            // 
            // lblWithFinishPedal
            // 
            this.lblWithFinishPedal.ForeColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.lblWithFinishPedal, "lblWithFinishPedal");
            this.lblWithFinishPedal.Name = "lblWithFinishPedal";
            this.lblWithFinishPedal.StyleLibraryName = "NEWSTYLESET";
            this.lblWithFinishPedal.StyleSetName = "ULTRALABEL";
            // 
            // radPedalInternationalWithoutEOL 
            // 
            this.radPedalInternationalWithoutEOL.BackColor = System.Drawing.Color.Transparent;
            this.radPedalInternationalWithoutEOL.ForeColor = System.Drawing.Color.FromArgb(42, 90, 125);
            resources.ApplyResources(this.radPedalInternationalWithoutEOL, "radPedalInternationalWithoutEOL");
            this.radPedalInternationalWithoutEOL.Name = "radPedalInternationalWithoutEOL";
            this.radPedalInternationalWithoutEOL.TabStop = true;
            this.radPedalInternationalWithoutEOL.UseVisualStyleBackColor = false;
            this.radPedalInternationalWithoutEOL.CheckedChanged += new System.EventHandler(this.radPedal4Button_CheckedChanged);
            // 
            // radPedalAdvanced 
            // 
            this.radPedalAdvanced.BackColor = System.Drawing.Color.Transparent;
            this.radPedalAdvanced.ForeColor = System.Drawing.Color.FromArgb(42, 90, 125);
            resources.ApplyResources(this.radPedalAdvanced, "radPedalAdvanced");
            this.radPedalAdvanced.Name = "radPedalAdvanced";
            this.radPedalAdvanced.TabStop = true;
            this.radPedalAdvanced.UseVisualStyleBackColor = false;
            this.radPedalAdvanced.CheckedChanged += new System.EventHandler(this.radPedal4Button_CheckedChanged);
            // 
            // radPedalInternational 
            // 
            this.radPedalInternational.BackColor = System.Drawing.Color.Transparent;
            this.radPedalInternational.ForeColor = System.Drawing.Color.FromArgb(42, 90, 125);
            resources.ApplyResources(this.radPedalInternational, "radPedalInternational");
            this.radPedalInternational.Name = "radPedalInternational";
            this.radPedalInternational.TabStop = true;
            this.radPedalInternational.UseVisualStyleBackColor = false;
            this.radPedalInternational.CheckedChanged += new System.EventHandler(this.radPedal4Button_CheckedChanged);
            // 
            // radPedalClassic 
            // 
            this.radPedalClassic.BackColor = System.Drawing.Color.Transparent;
            this.radPedalClassic.ForeColor = System.Drawing.Color.FromArgb(42, 90, 125);
            resources.ApplyResources(this.radPedalClassic, "radPedalClassic");
            this.radPedalClassic.Name = "radPedalClassic";
            this.radPedalClassic.TabStop = true;
            this.radPedalClassic.UseVisualStyleBackColor = false;
            this.radPedalClassic.CheckedChanged += new System.EventHandler(this.radPedal4Button_CheckedChanged);
            // 
            // tpPedalStyle3Button
            // 
            this.tpPedalStyle3Button.Controls.Add(this.radPedalNormalModeWORec);
            this.tpPedalStyle3Button.Controls.Add(this.lbl3PedalSwitchNote);
            this.tpPedalStyle3Button.Controls.Add(this.lblPedal3);
            this.tpPedalStyle3Button.Controls.Add(this.lblPedal2);
            this.tpPedalStyle3Button.Controls.Add(this.lblPedal1);
            this.tpPedalStyle3Button.Controls.Add(this.cmb3ButtonPedal3);
            this.tpPedalStyle3Button.Controls.Add(this.cmb3ButtonPedal2);
            this.tpPedalStyle3Button.Controls.Add(this.cmb3ButtonPedal1);
            this.tpPedalStyle3Button.Controls.Add(this.lbl2310);
            this.tpPedalStyle3Button.Controls.Add(this.lbl2320);
            this.tpPedalStyle3Button.Controls.Add(this.panPedalStyle2320);
            this.tpPedalStyle3Button.Controls.Add(this.panPedalStyle2310);
            this.tpPedalStyle3Button.Controls.Add(this.radPedalCustom3Button);
            this.tpPedalStyle3Button.Controls.Add(this.radPedalTranscriptionHandsFreeMode);
            resources.ApplyResources(this.tpPedalStyle3Button, "tpPedalStyle3Button");
            this.tpPedalStyle3Button.Name = "tpPedalStyle3Button";
            // 
            // radPedalNormalModeWORec 
            // 
            this.radPedalNormalModeWORec.BackColor = System.Drawing.Color.Transparent;
            this.radPedalNormalModeWORec.ForeColor = System.Drawing.Color.FromArgb(42, 90, 125);
            resources.ApplyResources(this.radPedalNormalModeWORec, "radPedalNormalModeWORec");
            this.radPedalNormalModeWORec.Name = "radPedalNormalModeWORec";
            this.radPedalNormalModeWORec.TabStop = true;
            this.radPedalNormalModeWORec.UseVisualStyleBackColor = false;
            this.radPedalNormalModeWORec.CheckedChanged += new System.EventHandler(this.radPedal3Button_CheckedChanged);
            // 
            // lbl3PedalSwitchNote
            // 
            resources.ApplyResources(this.lbl3PedalSwitchNote, "lbl3PedalSwitchNote");
            this.lbl3PedalSwitchNote.Name = "lbl3PedalSwitchNote";
            this.lbl3PedalSwitchNote.StyleLibraryName = "NEWSTYLESET";
            this.lbl3PedalSwitchNote.StyleSetName = "ULTRALABEL";
            // 
            // lblPedal3
            // 
            resources.ApplyResources(this.lblPedal3, "lblPedal3");
            this.lblPedal3.Name = "lblPedal3";
            this.lblPedal3.StyleLibraryName = "NEWSTYLESET";
            this.lblPedal3.StyleSetName = "ULTRALABEL";
            // 
            // lblPedal2
            // 
            resources.ApplyResources(this.lblPedal2, "lblPedal2");
            this.lblPedal2.Name = "lblPedal2";
            this.lblPedal2.StyleLibraryName = "NEWSTYLESET";
            this.lblPedal2.StyleSetName = "ULTRALABEL";
            // 
            //  lblPedal1
            // 
            resources.ApplyResources(this.lblPedal1, "lblPedal1");
            this.lblPedal1.Name = "lblPedal1";
            this.lblPedal1.StyleLibraryName = "NEWSTYLESET";
            this.lblPedal1.StyleSetName = "ULTRALABEL";
            // 
            // cmb3ButtonPedal3 
            // 
            this.cmb3ButtonPedal3.BackColor = System.Drawing.Color.White;
            this.cmb3ButtonPedal3.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmb3ButtonPedal3.ForeColor = Color.FromArgb(42, 90, 125);
            this.cmb3ButtonPedal3.FormattingEnabled = true;
            
            resources.ApplyResources(this.cmb3ButtonPedal3, "cmb3ButtonPedal3");
            this.cmb3ButtonPedal3.Name = "cmb3ButtonPedal3";
            this.cmb3ButtonPedal3.DropDown += new System.EventHandler(this.cmbPedalAny_DropDown);
            // 
            // cmb3ButtonPedal2
            // 
            this.cmb3ButtonPedal2.BackColor = System.Drawing.Color.White;
            this.cmb3ButtonPedal2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmb3ButtonPedal2.ForeColor = Color.FromArgb(42, 90, 125);
            this.cmb3ButtonPedal2.FormattingEnabled = true;
            
            resources.ApplyResources(this.cmb3ButtonPedal2, "cmb3ButtonPedal2");
            this.cmb3ButtonPedal2.Name = "cmb3ButtonPedal2";
            this.cmb3ButtonPedal2.DropDown += new System.EventHandler(this.cmbPedalAny_DropDown);
            // 
            // cmb3ButtonPedal1
            // 
            this.cmb3ButtonPedal1.BackColor = System.Drawing.Color.White;
            this.cmb3ButtonPedal1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmb3ButtonPedal1.ForeColor = Color.FromArgb(42, 90, 125);
            this.cmb3ButtonPedal1.FormattingEnabled = true;
            
            resources.ApplyResources(this.cmb3ButtonPedal1, "cmb3ButtonPedal1");
            this.cmb3ButtonPedal1.Name = "cmb3ButtonPedal1";
            this.cmb3ButtonPedal1.DropDown += new System.EventHandler(this.cmbPedalAny_DropDown);
            // 
            // lbl2310
            // 
            resources.ApplyResources(this.lbl2310, "lbl2310");
            this.lbl2310.Name = "lbl2310";
            this.lbl2310.StyleLibraryName = "NEWSTYLESET";
            this.lbl2310.StyleSetName = "ULTRALABEL";
            // 
            // lbl2320
            // 
            resources.ApplyResources(this.lbl2320, "lbl2320");
            this.lbl2320.Name = "lbl2320";
            this.lbl2320.StyleLibraryName = "NEWSTYLESET";
            this.lbl2320.StyleSetName = "ULTRALABEL";
            // 
            // panPedalStyle2320
            // 
            resources.ApplyResources(this.panPedalStyle2320, "panPedalStyle2320");
            
            this.panPedalStyle2320.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.panPedalStyle2320.Name = "panPedalStyle2320";
            // 
            // panPedalStyle2310
            // 
            resources.ApplyResources(this.panPedalStyle2310, "panPedalStyle2310");
            
            this.panPedalStyle2310.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.panPedalStyle2310.Name = "panPedalStyle2310";
            // 
            // radPedalCustom3Button 
            // 
            this.radPedalCustom3Button.BackColor = System.Drawing.Color.Transparent;
            this.radPedalCustom3Button.ForeColor = System.Drawing.Color.FromArgb(42, 90, 125);
            resources.ApplyResources(this.radPedalCustom3Button, "radPedalCustom3Button");
            this.radPedalCustom3Button.Name = "radPedalCustom3Button";
            this.radPedalCustom3Button.TabStop = true;
            this.radPedalCustom3Button.UseVisualStyleBackColor = false;
            this.radPedalCustom3Button.CheckedChanged += new System.EventHandler(this.radPedal3Button_CheckedChanged);
            // 
            // radPedalTranscriptionHandsFreeMode 
            // 
            this.radPedalTranscriptionHandsFreeMode.BackColor = System.Drawing.Color.Transparent;
            this.radPedalTranscriptionHandsFreeMode.ForeColor = System.Drawing.Color.FromArgb(42, 90, 125);
            resources.ApplyResources(this.radPedalTranscriptionHandsFreeMode, "radPedalTranscriptionHandsFreeMode");
            this.radPedalTranscriptionHandsFreeMode.Name = "radPedalTranscriptionHandsFreeMode";
            this.radPedalTranscriptionHandsFreeMode.TabStop = true;
            this.radPedalTranscriptionHandsFreeMode.UseVisualStyleBackColor = false;
            this.radPedalTranscriptionHandsFreeMode.CheckedChanged += new System.EventHandler(this.radPedal3Button_CheckedChanged);
            // 
            // tpCompleted
            // 
            this.tpCompleted.Controls.Add(this.lblCompleted);
            resources.ApplyResources(this.tpCompleted, "tpCompleted");
            this.tpCompleted.Name = "tpCompleted";

            // 
            // lblCompleted
            // 
            resources.ApplyResources(this.lblCompleted, "lblCompleted");
            this.lblCompleted.Name = "lblCompleted";
            this.lblCompleted.StyleLibraryName = "NEWSTYLESET";
            this.lblCompleted.StyleSetName = "ULTRALABEL";
            // 
            // grpFrame
            // 
            resources.ApplyResources(this.grpFrame, "grpFrame");
            this.grpFrame.Controls.Add(this.tcWizardPages);
            this.grpFrame.Name = "grpFrame";
            this.grpFrame.StyleLibraryName = "NEWSTYLESET";
            this.grpFrame.StyleSetName = "ULTRAGRPBOX_SQUARE";

            // 
            // tcWizardPages
            // 
            this.tcWizardPages.Controls.Add(this.tpPedalStyle3Button);
            this.tcWizardPages.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tcWizardPages.Controls.Add(this.tpWelcome);
            this.tcWizardPages.Controls.Add(this.tpPedalStyle4Button);
            this.tcWizardPages.Controls.Add(this.tpCompleted);
            resources.ApplyResources(this.tcWizardPages, "tcWizardPages");
            
            this.tcWizardPages.Name = "tcWizardPages";
            this.tcWizardPages.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tcWizardPages.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Wizard;


            ultraTab1.Key = "tpWelcome";
            ultraTab1.TabPage = this.tpWelcome;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            ultraTab2.Key = "tpPedalStyle4Button";
            ultraTab2.TabPage = this.tpPedalStyle4Button;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.ForceApplyResources = "";
            ultraTab4.Key = "tpPedalStyle3Button";
            ultraTab4.TabPage = this.tpPedalStyle3Button;
            resources.ApplyResources(ultraTab4, "ultraTab4");
            ultraTab4.ForceApplyResources = "";
            ultraTab5.Key = "tpCompleted";
            ultraTab5.TabPage = this.tpCompleted;
            resources.ApplyResources(ultraTab5, "ultraTab5");
            ultraTab5.ForceApplyResources = "";
            this.tcWizardPages.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab4,
            ultraTab5});
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // FootControlWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            
            this.Controls.Add(this.grpFrame);
            this.Name = "FootControlWizard";
            this.Controls.SetChildIndex(this.panAll, 0);
            this.Controls.SetChildIndex(this.grpFrame, 0);
            this.panAll.ResumeLayout(false);
            this.tpWelcome.ResumeLayout(false);
            this.tpWelcome.PerformLayout();
            this.tpPedalStyle4Button.ResumeLayout(false);
            this.panPlayPedalBehavior.ResumeLayout(false);
            this.panPlayPedalBehavior.PerformLayout();
            this.panPedalStyle.ResumeLayout(false);
            this.tpPedalStyle3Button.ResumeLayout(false);
            this.tpPedalStyle3Button.PerformLayout();
            this.panPedalStyle2320.ResumeLayout(false);
            this.panPedalStyle2310.ResumeLayout(false);
            this.tpCompleted.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpFrame)).EndInit();
            this.grpFrame.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tcWizardPages)).EndInit();
            this.tcWizardPages.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code

        private System.Windows.Forms.Panel panPlayPedalBehavior;
        private ExecComboBoxCommonStyle cmbPlayPedalBehavior;
        private ExecUltraLabelCommonStyle lblPlayPedalBehavior;
        private UltraPanel panPedalStyle;
        private ExecUltraLabelCommonStyle lblClickNext;
        private ExecUltraLabelCommonStyle lblWelcomeTitle;
        private ExecRadioButtonCommonStyle radPedalCustom4Button;
        // custom pedal comboboxes of the 4 buttons version
        private ExecComboBoxCommonStyle cmbPedal2;
        private ExecComboBoxCommonStyle cmbPedal4;
        private ExecComboBoxCommonStyle cmbPedal1;
        private ExecComboBoxCommonStyle cmbPedal3;
        // 3 button version
        private UltraPanel panPedalStyle2320;
        private UltraPanel panPedalStyle2310;
        private ExecUltraLabelCommonStyle lbl3PedalSwitchNote;
        private ExecUltraLabelCommonStyle lblPedal3;
        private ExecUltraLabelCommonStyle lblPedal2;
        private ExecUltraLabelCommonStyle lblPedal1;
        private ExecComboBoxCommonStyle cmb3ButtonPedal3;
        private ExecComboBoxCommonStyle cmb3ButtonPedal2;
        private ExecComboBoxCommonStyle cmb3ButtonPedal1;
        private ExecUltraLabelCommonStyle lbl2310;
        private ExecUltraLabelCommonStyle lbl2320;
    
        private ExecRadioButtonCommonStyle radPedalNormalModeWORec;
    }
}

/*
 * Lets an administrator edit one role of a user or system settings file, step by step, and save it
 * again. The pages are Infragistics tabs whose content is moved in from a hidden classic tab
 * control. Navigation skips hidden tabs and sends every forward step through onBeforeGotoNextTab,
 * which applies single-user or system-admin rules that either load the file into the settings
 * panel or validate it. The edited path, current role and original folder list carry state from
 * those steps to btnFinish_Click, which backs up the file and rewrites it.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.TemplateForms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings.Datasets;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using SettingItems = Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.Enums;
using Zentevik.GALNENIA.SpeechExec.SR.Implementation;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;
using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.VisibilityAndOrder;
using CoreStrings = SpExec.Core.UI.Resources.Strings;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using Zentevik.GALNENIA.SpeechExec.Common.API;
using SpExec.Controls.Wpf.Toolbar.ViewModels;
using SpExec.Common.Environment;
using SpExec.Common.Tools;
using SpExec.Functionality.Main.ToolbarXml;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Admin
{
    public class FrmAdminWizard : FrmBase
    {

        #region Members
        /// <summary>
        /// Chooses which rule set drives navigation and saving, and defaults to single-user. Set it
        /// through WizardType so that the caption text is updated too.
        /// </summary>
        protected SettingsWorkingStyleEnum m_WizardType = Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsWorkingStyleEnum.SingleUser;
        /// <summary>
        /// Base of every window caption and title of some message boxes. Only the WizardType setter
        /// fills it, so it stays empty when only the parameterless constructor is used.
        /// </summary>
        private string m_sMessageBoxCaption = "";
        /// <summary>
        /// Login name of the first user made by createNewUsers; changeFolderPath puts it in place
        /// of the old user name in folder paths. It is empty until a user has been created.
        /// </summary>
        private string m_newXmlFileName = "";
        /// <summary>
        /// Settings file that the wizard loads and saves. The second constructor sets it, and
        /// createNewUsers replaces it with the first new user's file.
        /// </summary>
        private string m_editedXmlFilePath = "";
        /// <summary>
        /// Caption that the designer gave the form, kept at construction.
        /// </summary>
        private string m_mainFormCaption;
        /// <summary>
        /// Folder items of the user file as first loaded, before the panel can edit them.
        /// btnFinish_Click compares the saved folders against this list to find the ones that were
        /// removed.
        /// </summary>
        private SettingItems.FolderItem[] m_originalUserFolderList;
        /// <summary>
        /// Toolbar view model whose groups are stored as Base64 XML at finish when it is not null.
        /// The constructor sets it to null.
        /// </summary>
        private MainToolbarVM _mainToolbarVM;
        /// <summary>
        /// Name shown for the edited user or group in the lock-all confirmation. It is also passed
        /// to the existence check when system settings are saved.
        /// </summary>
        private string _userOrGroupDisplayedName;
        /// <summary>
        /// Role chosen when the settings page was entered; the lock-all message reads it.
        /// </summary>
        private enWorklistUserRoleEnum _currentRole;
        #endregion //Members

        #region Controls
        private System.Windows.Forms.Button btnCopyUserFile;
        private System.Windows.Forms.Button btnUserConfigFilesPathBrowse;
        private System.Windows.Forms.Label lblUserConfigFilesPath;
        private System.Windows.Forms.ContextMenuStrip menuChooseCreationType;
        private System.Windows.Forms.ToolStripMenuItem miCreateNewUser;
        private System.Windows.Forms.ToolStripMenuItem miUseExistingADUser;
        private System.Windows.Forms.LinkLabel llRefreshUserList;
        private System.Windows.Forms.TextBox txtSystemDefaultSettingsFilePath;
        private System.Windows.Forms.Label lblSystemDefaultSettingsFilePath;
        private System.Windows.Forms.Button btnDeleteUser;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tcUserCategories;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tpUserRoleAll;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tpUserRoleAuthors;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tpUserRoleTypists;
        private System.Windows.Forms.ComboBox cmbUserConfigFilesPath;
        private System.Windows.Forms.GroupBox grpRootPath;
        private System.Windows.Forms.RadioButton radUseSECentralDictRoot;
        private System.Windows.Forms.RadioButton radUseSELocalDictRoot;
        private System.Windows.Forms.RadioButton radUseCustomPath;
        private System.Windows.Forms.TextBox txtGroupDefinitionFilePath;
        private System.Windows.Forms.Label lblGroupDefinitionFilePath;
        private System.Windows.Forms.Label lblCustomFolderPathExplanation;
        /// <summary>
        /// Wizard page control. Its tab keys equal the page names, which createUltraTabsFromDummies
        /// and restartWizard rely on for lookups, and its tab order is the order of the steps.
        /// </summary>
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tab;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnNext;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tpUserSel;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tpSettings;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage tpSharedControls;
        private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraGrid griUsers;
        private System.Windows.Forms.Button btnBrowseUser;
        private System.Windows.Forms.Label sharedlbStepName;
        private System.Windows.Forms.Panel panSharedTop;
        private System.Windows.Forms.Label sharedlbStepDesc;
        private System.Windows.Forms.ErrorProvider errDescription;
        private System.Windows.Forms.Label lblErrDesc;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tpUserRole;
        private System.Windows.Forms.RadioButton radTransRole;
        private System.Windows.Forms.RadioButton radAuthorRole;
        private System.Windows.Forms.Label lblRoles;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tpCompletion;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Label lblSelGlobalSettFile;
        private System.Windows.Forms.Button btnBrowseSystemFile;
        private System.Windows.Forms.TextBox txtSelGlobalSettFile;
        private System.Windows.Forms.Label lblCompletionText;
        private System.Windows.Forms.Button btnFinish;
        private System.Windows.Forms.GroupBox grpUserSelection;
        private System.Windows.Forms.Button btnNewUser;
        private System.Windows.Forms.Panel panRoleRadioButtons;
        private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsPanel sett;
        private System.Windows.Forms.Label lblSelectFromDefaultLocation;
        private System.Windows.Forms.Label lblBrowseUserSettings;
        private System.Windows.Forms.TextBox txtSelectedUserSettingsFile;
        private System.Windows.Forms.Label lblSelectedUserSettingsFile;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tpSysSettFileSel;
        /// <summary>
        /// Classic TabControl that holds each page's content panel at design time.
        /// createUltraTabsFromDummies moves those panels into the matching tabs of tab.
        /// </summary>
        private System.Windows.Forms.TabControl tabDummy;
        private System.Windows.Forms.TabPage tpSettingsDummy;
        private System.Windows.Forms.TabPage tpSysSettFileSelDummy;
        private System.Windows.Forms.TabPage tpUserRoleDummy;
        private System.Windows.Forms.TabPage tpUserSelDummy;
        private System.Windows.Forms.TabPage tpCompletionDummy;
        private System.Windows.Forms.Panel panDummy01;
        private System.Windows.Forms.Panel panDummy02;
        private System.Windows.Forms.Panel panDummy03;
        private System.Windows.Forms.Panel panDummy04;
        private System.Windows.Forms.Panel panDummy05;
        private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.LabeledLine llTop;
        private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.LabeledLine llBottom;
        private System.Windows.Forms.CheckBox chkIsCustomFolderPathUsed;
        private System.Windows.Forms.TextBox txtCustomRootFolderPath;
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraButton btnLockAllSettings;
        #endregion //Controls

        #region Constructors
        /// <summary>
        /// Builds the form and prepares the pages. hideAllTabs and createUltraTabsFromDummies need
        /// the tabs created by InitializeComponent, and restartWizard later decides on Load which
        /// pages are shown.
        /// </summary>
        public FrmAdminWizard()
        {
            Trace.LogEnter("FrmAdminWizard", "FrmAdminWizard");

            _mainToolbarVM = null;

            InitializeComponent();

            // In the designer only the layout is built, and the runtime setup below is skipped.
            if (DesignMode)
                return;

            // Hides the root folder choice and clears its check box, so the custom path branches
            // in the settings loaders stay off unless these controls are enabled again.
            enableCustomRootFolderControls(false);

            this.Icon = AppSpecificResources.AppIcon;

            hideAllTabs();
            createUltraTabsFromDummies();

            // Finish and Next share one spot; resetNavigationButtonStates shows only one of them
            // at a time.
            btnFinish.Location = btnNext.Location;

            this.HelpWrapperObject = Help.I;
            TemplateFormWrapper.I.InitLinkButtonAppearance(btnLockAllSettings);
            // The lock-all button is shown only after a settings file has been loaded into the
            // panel.
            btnLockAllSettings.Visible = false;

            m_mainFormCaption = this.Text;

        }

        /// <summary>
        /// Sets the wizard type first, so the caption text is ready when Load runs restartWizard,
        /// and then the file to edit.
        /// </summary>
        public FrmAdminWizard(SettingsWorkingStyleEnum wizardType, string editedXmlFilePath, string userOrGroupDisplayedName) : this()
        {
            Trace.LogEnter("FrmAdminWizard", "FrmAdminWizard", "{0}", editedXmlFilePath);
            WizardType = wizardType;
            _userOrGroupDisplayedName = userOrGroupDisplayedName;

            // The error icon differs between user mode and admin mode.
            errDescription.Icon = (wizardType == SettingsWorkingStyleEnum.SingleUser) ? Zentevik.GALNENIA.SpeechExec.UICommon.Properties.Resources.UserNotLocked : Zentevik.GALNENIA.SpeechExec.UICommon.Properties.Resources.AdminNotLocked;

            this.HelpWrapperObject = Help.I;

            m_editedXmlFilePath = editedXmlFilePath;
        }

        #endregion //Constructors
        
        #region Events

        /// <summary>
        /// Raised to callers by sett_EditDictationPropertiesVisibilityAndOrder.
        /// </summary>
        public event EditDictationPropertiesVisibilityAndOrderEventHandler EditDictationPropertiesVisibilityAndOrder;
        /// <summary>
        /// Called at finish with a user or group name and the settings type. When a handler returns
        /// false the file is not saved; when there is no handler the save goes ahead.
        /// </summary>
        public event Func<string, SettingsType, bool> CheckTargetGroupOrUserExistence;
        #endregion //Events

        #region Accessors

        /// <summary>
        /// Setting the type also picks the caption text: the user admin title for SingleUser and
        /// the system admin title for any other value.
        /// </summary>
        internal SettingsWorkingStyleEnum WizardType
        {
            get
            {
                return m_WizardType;
            }
            set
            {
                m_WizardType = value;
                m_sMessageBoxCaption = (value == SettingsWorkingStyleEnum.SingleUser) ? WLStrings.FORM_TITLE_USER_ADMIN : WLStrings.FORM_TITLE_SYSTEM_ADMIN;
            }
        }

        /// <summary>
        /// Always false; it is passed to the directory user selector.
        /// </summary>
        protected bool IsInTranscribe
        {
            get
            {
                return false;
            }
        }

        private enOperatingMode m_operatingMode = enOperatingMode.Undefined;
        /// <summary>
        /// Kept here and pushed straight into the settings panel.
        /// </summary>
        public enOperatingMode OperatingMode
        {
            get
            {
                return m_operatingMode;
            }
            set
            {
                m_operatingMode = value;
                sett.OperatingMode = value;
            }
        }

        private enWorklistUserRoleEnum _preSelectedRole = enWorklistUserRoleEnum.Undefined;
        /// <summary>
        /// Setting Author or Transcriptioninst hides the role page, but only when
        /// ShowRolesSelectorPage is false; any other role shows the page again. Because the
        /// ShowRolesSelectorPage setter applies the same rule, the result does not depend on which
        /// property is set first.
        /// </summary>
        public enWorklistUserRoleEnum PreSelectedRole
        {
            get
            {
                return _preSelectedRole;
            }
            set
            {
                _preSelectedRole = value;
                if ((PreSelectedRole != enWorklistUserRoleEnum.Author) && (PreSelectedRole != enWorklistUserRoleEnum.Transcriptioninst) && (!tpUserRole.Tab.Visible))
                {
                    tpUserRole.Tab.Visible = true;
                }
                else if ((PreSelectedRole == enWorklistUserRoleEnum.Author) || (PreSelectedRole == enWorklistUserRoleEnum.Transcriptioninst))
                {
                    if (!ShowRolesSelectorPage && tpUserRole.Tab.Visible)
                    {
                        tpUserRole.Tab.Visible = false;
                    }
                }
            }
        }
        /// <summary>
        /// Collection of IDs of the available BTClient relationship folders.
        /// </summary>
        public System.Collections.Specialized.StringCollection RelationshipFolderIDs
        {
            // Write-only; the value is passed straight to the settings panel.
            set
            {
                sett.RelationshipFolderIDs = value;
            }
        }

        private bool _showRolesSelectorPage = true;
        /// <summary>
        /// true always shows the role page. false hides it only when PreSelectedRole is Author or
        /// Transcriptioninst, because without a preset role the admin still has to pick one.
        /// restartWizard applies the same rule when the wizard starts.
        /// </summary>
        public bool ShowRolesSelectorPage
        {
            get
            {
                return _showRolesSelectorPage;
            }
            set
            {
                _showRolesSelectorPage = value;
                if (value && !tpUserRole.Tab.Visible)
                {
                    tpUserRole.Tab.Visible = true;
                }
                else if (!value)
                {
                    if ((PreSelectedRole == enWorklistUserRoleEnum.Author) || (PreSelectedRole == enWorklistUserRoleEnum.Transcriptioninst))
                    {
                        if (tpUserRole.Tab.Visible)
                        {
                            tpUserRole.Tab.Visible = false;
                        }
                    }
                }
            }
        }
        #endregion //Accessors

        #region Control Events
        /// <summary>
        /// Shows a wait cursor while gotoNext runs, since it may load and parse a settings file.
        /// The finally block restores the cursor even if loading throws.
        /// </summary>
        private void btnNext_Click(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmAdminWizard", "btnNext_Click");
            try
            {
                this.Cursor = Cursors.WaitCursor;
                gotoNext();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void btnBack_Click(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmAdminWizard", "btnBack_Click");
            gotoPrevious();
        }
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmAdminWizard", "btnCancel_Click");
            Close();
        }

        /// <summary>
        /// The wizard starts on Load, so a preset role, the role page flag or a wizard type set
        /// between construction and showing all take effect.
        /// </summary>
        private void FrmAdminWizard_Load(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmAdminWizard", "FrmAdminWizard_Load");
            restartWizard();
        }
        /// <summary>
        /// The three root choices apply only while the check box is set. The text box also needs
        /// the custom-path radio to be checked.
        /// </summary>
        private void chkIsCustomFolderPathUsed_CheckedChanged(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmAdminWizard", "chkIsCustomFolderPathUsed_CheckedChanged");
            txtCustomRootFolderPath.Enabled = chkIsCustomFolderPathUsed.Checked && radUseCustomPath.Checked;
            radUseSELocalDictRoot.Enabled = chkIsCustomFolderPathUsed.Checked;
            radUseSECentralDictRoot.Enabled = chkIsCustomFolderPathUsed.Checked;
            radUseCustomPath.Enabled = chkIsCustomFolderPathUsed.Checked;
            SetNextButtonEnabledState();
        }
        /// <summary>
        /// A role change resets what the panel showed for the previous role. The next step reloads
        /// the panel.
        /// </summary>
        private void radRole_CheckedChanged(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmAdminWizard", "radRole_CheckedChanged");
            sett.ResetInAdminMode();
            SetNextButtonEnabledState();
        }
        /// <summary>
        /// Next needs a role and, if a custom root is in use, a non-empty path. Example: with the
        /// box checked, the custom radio checked and empty text the result is false; with the
        /// local-root radio checked it is true.
        /// </summary>
        private void SetNextButtonEnabledState()
        {
            Trace.LogEnter("FrmAdminWizard", "SetNextButtonEnabledState");
            btnNext.Enabled = (radAuthorRole.Checked || radTransRole.Checked) &&
                  (!chkIsCustomFolderPathUsed.Checked || (!radUseCustomPath.Checked || !string.IsNullOrEmpty(txtCustomRootFolderPath.Text)));
        }

        private void txtCustomRootFolderPath_TextChanged(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmAdminWizard", "txtCustomRootFolderPath_TextChanged");
            SetNextButtonEnabledState();
        }

		
        /// <summary>
        /// Forwards the panel's event to this form's subscribers; with no subscribers nothing
        /// happens.
        /// </summary>
        private void sett_EditDictationPropertiesVisibilityAndOrder(EditDictationPropertiesVisibilityAndOrderEventArgs e)
        {
            Trace.LogEnter("FrmAdminWizard", "sett_EditDictationPropertiesVisibilityAndOrder");
            EditDictationPropertiesVisibilityAndOrder?.Invoke(e);
		}
        #endregion //Control Events

        #region Methods


        /// <summary>
        /// The splash screen stays until the wizard paints for the first time.
        /// </summary>
        protected override void OnFirstPaint(PaintEventArgs e)
        {
            Trace.LogEnter("FrmAdminWizard", "OnFirstPaint");
            WorklistMainClass.I.hideSplashScreen();
            base.OnFirstPaint(e);
        }

        /// <summary>
        /// Maps the active page to a help id for each wizard type; the role, settings and
        /// completion pages have one in each mode. Other pages and other wizard types return
        /// without showing help.
        /// </summary>
        public override void ShowHelp()
        {
            Trace.LogEnter("FrmAdminWizard", "ShowHelp");
            UltraTabPageControl tabPage = tab.ActiveTab.TabPage;
            int helpId = 0;

            if (WizardType == SettingsWorkingStyleEnum.SingleUser)
            {
                if (tabPage == tpUserRole)
                {
                    helpId = 5;
                }
                else if (tabPage == tpSettings)
                {
                    helpId = 6;
                }
                else if (tabPage == tpCompletion)
                {
                    helpId = 7;
                }
                else
                {
                    return;
                }
            }
            else if (WizardType == SettingsWorkingStyleEnum.SystemAdmin)
            {
                if (tabPage == tpUserRole)
                {
                    helpId = 1;
                }
                else if (tabPage == tpSettings)
                {
                    helpId = 2;
                }
                else if (tabPage == tpCompletion)
                {
                    helpId = 3;
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }

            this.HelpID = helpId;

            base.ShowHelp();
        }

        /// <summary>
		/// Creates UltraTabControl with Dummy content from the "classic" TabControl control.
		/// </summary>
		protected void createUltraTabsFromDummies()
		{
			Trace.LogEnter("FrmAdminWizard", "createUltraTabsFromDummies");

			Panel panContent = null;

			// For each classic page, takes the first Panel whose name contains panDummy and moves
			// it into the Infragistics tab keyed by the page name without Dummy. For example, the
			// panel of tpSettingsDummy goes to tab tpSettings. Pages without such a panel are
			// skipped.
			for (int actTabIndex=0; actTabIndex<tabDummy.TabPages.Count; actTabIndex++)
			{
				panContent = null;

				for (int actControlIndex=0; actControlIndex<tabDummy.TabPages[actTabIndex].Controls.Count; actControlIndex++)
				{
					panContent = tabDummy.TabPages[actTabIndex].Controls[actControlIndex] as Panel;
					if ((panContent!=null) && (panContent.Name.IndexOf("panDummy")>-1))
					{
						break;
					}
					panContent = null;
				}

				if (panContent!=null)
				{
					var ultraTab = tab.Tabs[tabDummy.TabPages[actTabIndex].Name.Replace("Dummy", "")];
					// The tab takes the form's back color so the moved panel matches it, and Fill
					// makes the panel follow the tab's size.
					ultraTab.Appearance.BackColor = this.BackColor;
					panContent.Parent = ultraTab.TabPage;

					panContent.Dock = DockStyle.Fill;
				}
			}

		}
		protected void restartWizard()
		{
			Trace.LogEnter("FrmAdminWizard", "restartWizard");
			// Shows only the role, settings and completion pages; the user and system file
			// selection pages stay hidden. The author role is preselected and the transcriptionist
			// choice is hidden, so Next is enabled at once. Checking the radio also raises
			// radRole_CheckedChanged, which resets the panel.
			sett.WorkingStyle = m_WizardType;
			hideAllTabs();
			tab.Tabs[tpUserRole.Name].Visible = true;
			lblRoles.Visible = false;
			radAuthorRole.Checked = true;
			radTransRole.Visible = false;
			radTransRole.Enabled = false;
			tab.Tabs[tpSettings.Name].Visible = true;
			tab.Tabs[tpCompletion.Name].Visible = true;

			resetNavigationButtonStates();
			this.Text = m_sMessageBoxCaption;
			// With the role page turned off and a preset role, the radios take the preset and the
			// role page is hidden, so settings becomes the first visible page. In system-admin
			// mode gotoFirst then loads the file at once.
			if (!ShowRolesSelectorPage)
			{
				if ((PreSelectedRole == enWorklistUserRoleEnum.Author) || (PreSelectedRole == enWorklistUserRoleEnum.Transcriptioninst))
				{
					radAuthorRole.Checked = (PreSelectedRole == enWorklistUserRoleEnum.Author);
					radTransRole.Checked = (PreSelectedRole == enWorklistUserRoleEnum.Transcriptioninst);
					tab.Tabs[tpUserRole.Name].Visible = false;
				}
			}
			// Entering the first page goes through onBeforeGotoNextTab, so it follows the same
			// rules as pressing Next.
			gotoFirst();
		}

		#region Tab Navigation


		protected UltraTab getFirstTab()
		{
			Trace.LogEnter("FrmAdminWizard", "getFirstTab");

			UltraTab actTab = null;

			// Scans in designer order and returns null when every tab is hidden.
			for (int actTabIndex=0; actTabIndex<tab.Tabs.Count; actTabIndex++)
			{
				actTab = tab.Tabs[actTabIndex];
				if (actTab.Visible)
				{
					return actTab;
				}
			}
			return null;
		}

		protected UltraTab getLastTab()
		{
			Trace.LogEnter("FrmAdminWizard", "getLastTab");

			UltraTab actTab = null;

			// Same scan from the end; the result decides whether Finish replaces Next.
			for (int actTabIndex = tab.Tabs.Count - 1; actTabIndex >= 0; actTabIndex--)
			{
				actTab = tab.Tabs[actTabIndex];
				if (actTab.Visible)
				{
					return actTab;
				}
			}
			return null;

		}

		protected UltraTab getPreviousTab(UltraTab tabPage)
		{
			Trace.LogEnter("FrmAdminWizard", "getPreviousTab");

			if (tabPage == null)
			{
				return null;
			}

			UltraTab previousTab = null;

			// Walks left from the given tab to the nearest visible one. Example with only role,
			// settings and completion visible (indices 2, 3 and 4): from settings it returns role;
			// from role it returns null, because indices 1 and 0 are hidden, and Back is then
			// disabled.
			for (int actTabIndex = tabPage.Index; actTabIndex > 0; actTabIndex--)
			{
				previousTab = tab.Tabs[actTabIndex - 1];
				if (previousTab.Visible)
				{
					break;
				}
				previousTab = null;
			}

			return previousTab;
		}

		protected UltraTab getNextTab(UltraTab tabPage)
		{
			Trace.LogEnter("FrmAdminWizard", "getNextTab");

			if (tabPage == null)
			{
				return null;
			}

			UltraTab nextTab = null;

			// Walks right to the nearest visible tab. The loop stops before the last index, so
			// from the last tab, such as completion at 4, the result is null. From role (2) with
			// settings visible the result is settings (3).
			for (int actTabIndex = tabPage.Index; actTabIndex < tab.Tabs.Count - 1; actTabIndex++)
			{
				if (actTabIndex != tab.Tabs.Count - 1)
				{
					nextTab = tab.Tabs[actTabIndex + 1];
					if (nextTab.Visible)
					{
						break;
					}
					nextTab = null;
				}
			}

			return nextTab;
		}

		protected void setActiveTab(UltraTab newSelected)
		{
			Trace.LogEnter("FrmAdminWizard", "setActiveTab");

			if (newSelected != null)
			{
				// Selection is tried twice, exceptions are ignored, and the result is checked
				// between the tries. The refresh below runs even if both tries fail.
				try
				{
					tab.SelectedTab = newSelected;
				}
				catch
				{ }
				if (tab.SelectedTab != newSelected)
				{
					// Second try
					try
					{
						tab.SelectedTab = newSelected;
					}
					catch
					{ }
				}

				// Refreshes the buttons, step texts and focus for whichever tab is active now.
				onAfterTabNavigation();
			}
		}
		#endregion //Tab Navigation

		#region Business Rules for Tab Navigation

        protected void onBeforeGotoNextTab(UltraTab activeTab, UltraTab nextTab, ref bool bCancel)
        {
            Trace.LogEnter("FrmAdminWizard", "onBeforeGotoNextTab", "{0}", bCancel);
            // Starts as canceled, so only the rules below can allow the move. From role to
            // settings with neither role radio checked it returns still canceled. Settings to
            // completion is allowed here, although the mode-specific checks may cancel it again.
            bCancel = true;
            if (activeTab == tpUserRole.Tab && nextTab == tpSettings.Tab)
            {
                if (radAuthorRole.Checked == false && radTransRole.Checked == false)
                {
                    return;
                }
            }
            if (activeTab == tpSettings.Tab && nextTab == tpCompletion.Tab)
            {
                bCancel = false;
            }
            // Mode-specific rules load the settings file or validate the panel. An unknown type
            // shows an error and leaves the flag unchanged.
            if (WizardType == SettingsWorkingStyleEnum.SystemAdmin)
            {
                onSysAdmBeforeGotoNextTab(activeTab, nextTab, ref bCancel);
            }
            else if (WizardType == SettingsWorkingStyleEnum.SingleUser)
            {
                onSingleUserAdmBeforeGotoNextTab(activeTab, nextTab, ref bCancel);
            }
            else
            {
                MessageBox.Show(
                    this,
                    "Invalid working style (FrmAdminWizard.onBeforeGotoNextTab): " + WizardType.ToString(),
                    m_sMessageBoxCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            // Buttons and step texts are refreshed here while the old tab is still active;
            // setActiveTab refreshes them again after switching.
            if (!bCancel)
            {
                onAfterTabNavigation();
            }
        }

		
		protected void onBeforeGotoPreviousTab(UltraTab activeTab, UltraTab prevTab, ref bool bCancel)
		{
			Trace.LogEnter("FrmAdminWizard", "onBeforeGotoPreviousTab", "{0}", bCancel);

			// Going back is allowed except when leaving the settings page, where the admin must
			// confirm with OK because the edits would be lost.
			bCancel = false;

			if (activeTab == tpSettings.Tab)
			{
                DialogResult confirmRes =
                    FormManager.MsgBox(
                        WLStrings.MESSAGE_ADMINWIZ_CONFIRM_NAVIGATE_BACK_FROM_SETTINGS,
                        WLResourcesHelper.FORM_TITLE_ADMIN_TYPE_SPECIFIC,
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Warning);
                if (confirmRes == DialogResult.Cancel)
				{
					bCancel = true;
				}
			}

			// Lock-all belongs to the settings page, so it is hidden whenever the move goes ahead.
			// The caption updates below run even after a cancel: the role page shows the user file
			// name in single-user mode and no name for system admin, settings shows the lock
			// button again, and system file selection drops the suffix.
			if (!bCancel)
			{
				btnLockAllSettings.Visible = false;
			}

			// updating form caption
			if (prevTab == tpUserRole.Tab)
			{
				string userName = "";
				if (m_WizardType == SettingsWorkingStyleEnum.SingleUser)
				{
					userName = DirectoryHelper.getFileNameWithoutExtension(m_editedXmlFilePath);
				}
				updateFormCaption(userName);
			}
			else if (prevTab == tpSettings.Tab)
			{
				btnLockAllSettings.Visible = true;
			}
			else if (prevTab == tpSysSettFileSel.Tab)
			{
				updateFormCaption("");
			}
		}

		#endregion //Business Rules for Tab Navigation

		#region Navigation control

		protected void gotoNext()
		{
			Trace.LogEnter("FrmAdminWizard", "gotoNext");

			bool bCanceled = true;
			// The target is computed before the rules run so they can match on both tabs.
			// setActiveTab is reached only when the rules clear the cancel flag.
			UltraTab activeTab = tab.ActiveTab, nextTab = getNextTab(tab.ActiveTab);

			onBeforeGotoNextTab(activeTab, nextTab, ref bCanceled);

			if (!bCanceled) 
			{
				setActiveTab(nextTab);
			}
		}

		protected void gotoPrevious()
		{
			Trace.LogEnter("FrmAdminWizard", "gotoPrevious");

			bool bCanceled = true;
			// Same pattern in the other direction, using the confirmation rules of
			// onBeforeGotoPreviousTab.
			UltraTab activeTab = tab.ActiveTab, prevTab = getPreviousTab(tab.ActiveTab);

			onBeforeGotoPreviousTab(activeTab, prevTab, ref bCanceled);

			if (!bCanceled) 
			{
				setActiveTab(prevTab);
			}
		}

		protected void gotoFirst()
		{
			Trace.LogEnter("FrmAdminWizard", "gotoFirst");

			bool bCanceled = true;
			// Entering the first visible page is treated as a forward step from the active tab. In
			// system-admin mode this allows role to role and, with the role page hidden, loads
			// settings straight away.
			UltraTab activeTab = tab.ActiveTab, defaultTab = getFirstTab();
			onBeforeGotoNextTab(activeTab, defaultTab, ref bCanceled);

			if (!bCanceled)
			{
				setActiveTab(defaultTab);
			}
		}
		
		#endregion //Navigation control

		#region Navigation UI states

		protected void hideAllTabs()
		{
			Trace.LogEnter("FrmAdminWizard", "hideAllTabs");

			// Every page except the shared controls page is hidden; restartWizard then shows the
			// needed ones again.
			foreach (UltraTab actTab in tab.Tabs)
			{
				if (actTab.TabPage != tpSharedControls)
				{
					actTab.Visible = false;
				}
			}
		}

		protected void onAfterTabNavigation()
		{
			Trace.LogEnter("FrmAdminWizard", "onAfterTabNavigation");

			resetNavigationButtonStates();
			setTabInfoTexts();
			try
			{
				// A failure to set focus is ignored.
				tab.ActiveTab.TabPage.Focus();
			}
			catch
			{}
		}

		protected void setTabInfoTexts()
		{
			Trace.LogEnter("FrmAdminWizard", "setTabInfoTexts");

			UltraTabPageControl activeTabPage = tab.ActiveTab.TabPage;
			string sTabID = "";
			
			// Maps the page to a resource key suffix; for example, settings reads
			// ADMIN_WIZ_STEP_NAME_SETT and ADMIN_WIZ_STEP_DESC_SETT. An unknown page clears both
			// labels.
			if (activeTabPage == tpUserSel)
			{
				sTabID = "USER_SEL";
			}
			else if (activeTabPage == tpSysSettFileSel)
			{
				sTabID = "SYSFILE_SEL";
			}
			else if (activeTabPage == tpUserRole)
			{
				sTabID = "ROLE_SEL";
			}
			else if (activeTabPage == tpSettings)
			{
				sTabID = "SETT";
			}
			else if (activeTabPage == tpCompletion)
			{
				sTabID = "FINISH";
			}

			if (sTabID!="")
			{
				sharedlbStepName.Text = Resources.WLStrings.ResourceManager.GetString("ADMIN_WIZ_STEP_NAME_" + sTabID);
				sharedlbStepDesc.Text = Resources.WLStrings.ResourceManager.GetString("ADMIN_WIZ_STEP_DESC_" + sTabID);
			}
			else 
			{				
				sharedlbStepName.Text = "";
				sharedlbStepDesc.Text = "";
			}

		}

		protected void resetNavigationButtonStates()
		{
			Trace.LogEnter("FrmAdminWizard", "resetNavigationButtonStates");

			// Back is disabled on the first visible tab. On the last one Finish replaces Next and
			// becomes the Enter button. On the role page Next also needs a checked role.
			this.AcceptButton = btnNext;
			btnBack.Enabled = tab.ActiveTab!=getFirstTab();
			bool isInLastTab = tab.ActiveTab == getLastTab();
			btnFinish.Visible = btnFinish.Enabled = isInLastTab;
			btnNext.Enabled = btnNext.Visible = !isInLastTab;

			if (tab.ActiveTab == tpUserRole.Tab)
			{
				btnNext.Enabled = radAuthorRole.Checked || radTransRole.Checked;
			}

			if (isInLastTab)
			{
				this.AcceptButton = btnFinish;
			}
		}
		#endregion //Navigation UI states

		private void closeWizard()
		{
			Trace.LogEnter("FrmAdminWizard", "closeWizard");
			Close();
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			Trace.LogEnter("FrmAdminWizard", "btnExit_Click");
			closeWizard();
		}

		private void updateFormCaption(string userName)
		{
			Trace.LogEnter("FrmAdminWizard", "updateFormCaption", "{0}", userName);
			updateFormCaption(userName, null);
		}

		private void updateFormCaption(string userName, string roleName)
		{
			Trace.LogEnter("FrmAdminWizard", "updateFormCaption", "{0}, {1}", userName, roleName);
			// Rebuilt from the base caption each time so suffixes never pile up, with the role
			// placed before the user. Example: base Admin, role Author and user u1 give Admin -
			// Author - u1; empty parts are left out.
			this.Text = m_sMessageBoxCaption;

			if (!string.IsNullOrEmpty(roleName))
			{
				this.Text += " - " + roleName;
			}

			if (!string.IsNullOrEmpty(userName))
			{
				this.Text += " - " + userName;
			}
		}

		private void btnLockAllSettings_Click(object sender, System.EventArgs e)
		{
			Trace.LogEnter("FrmAdminWizard", "btnLockAllSettings_Click");

			// Picks user or group wording and fills in the displayed name and the role name; any
			// role other than Author is shown as transcriptionist. Only Yes locks every lockable
			// control.
			string sLockSettingsMsg = (WizardType == SettingsWorkingStyleEnum.SingleUser) ? UICommonStrings.MESSAGE_CONFIRM_LOCK_ALL_SETTINGS_FOR_USER : UICommonStrings.MESSAGE_CONFIRM_LOCK_ALL_SETTINGS_FOR_GROUP;
			
			string role = (_currentRole == enWorklistUserRoleEnum.Author) ? UICommonStrings.ROLE_NAME_AUTHOR : UICommonStrings.ROLE_NAME_TRANS;
			string sMessage = string.Format(sLockSettingsMsg, _userOrGroupDisplayedName, role);

			if (MessageBox.Show(this, sMessage, (WizardType == SettingsWorkingStyleEnum.SingleUser ? WLStrings.FORM_TITLE_USER_ADMIN : WLStrings.FORM_TITLE_SYSTEM_ADMIN), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				sett.LockAllLockableControls();
			}

		}

		private void btnFinish_Click(object sender, System.EventArgs e)
		{
			Trace.LogEnter("FrmAdminWizard", "btnFinish_Click");
			try
			{
				this.Cursor = Cursors.WaitCursor;
				// Control values are copied into the settings object first; everything below edits
				// and saves that object.
				sett.transferSettingsFromControls();

				// The role id comes from the radio buttons: Author if checked, otherwise
				// Transcriptioninst.
				int iRoleID = radAuthorRole.Checked ? (int)enWorklistUserRoleEnum.Author : (int)enWorklistUserRoleEnum.Transcriptioninst;
				if (_mainToolbarVM != null)
				{
					sett.SettingsObject.setItem(
						Zentevik.GALNENIA.SpeechExec.Common.Constants.SettingIDs.WL_ToolbarItemsVisibilityEnterprise,
						Zentevik.GALNENIA.SpeechExec.Common.Utility.Base64Helper.ToBase64WithXmlSerializer(new ToolbarXml().GetXml(_mainToolbarVM.Groups)),
						iRoleID);
				}

				// In system-admin mode each non-null folder item of the chosen role is flagged as
				// created by the admin and written back one item at a time.
				if (m_WizardType == SettingsWorkingStyleEnum.SystemAdmin)
				{
					SysSettings sysSetts = sett.SettingsObject as SysSettings;
					if (sysSetts !=null)
					{
						SettingItems.FolderItem[] folderItems = sysSetts.getFolderItems(iRoleID);
						if(folderItems != null)
						{
							foreach(SettingItems.FolderItem folderItem in folderItems)
							{
								if (folderItem != null)
								{
									folderItem.CreatedByAdmin = enFolderCreatedByAdmin.Yes;
									sysSetts.setFolderItem(folderItem, iRoleID);
								}
							}
						}
					}
				}

				// Single-user files record that roles were created. The IDs of folders that
				// existed when the file was loaded but are missing now are then added to the
				// deleted-folder list.
				if (m_WizardType == SettingsWorkingStyleEnum.SingleUser)
				{
					UserSettings userSetts = sett.SettingsObject as UserSettings;
					if (userSetts !=null)
					{
						userSetts.setItem(Zentevik.GALNENIA.SpeechExec.Common.Constants.SettingIDs.User_RolesCreated, "true", userSetts.RoleID);

						SettingItems.FolderItem[] m_originalForSendingDeletionIds = userSetts.getFolderItems();
						List<string> deletedIds = GetDeletedFolderIDs(m_originalUserFolderList, m_originalForSendingDeletionIds);
						userSetts.AddNewDeletedFolderIDs(deletedIds);
					}
				}

				// An existing file is first copied to name.bkp; a failed copy is only logged and
				// the save continues. The file is then deleted and written again.
				string sFileName = sett.SettingsObject.FileName;

				if (DirectoryHelper.CommonFastFileExists(sFileName))
				{
					try
					{
						DirectoryHelper.copyFile(sFileName, sFileName + ".bkp");
					}
					catch(Exception ex)
					{
						Trace.LogError(ex);
					}
				}

				DirectoryHelper.deleteFileSafe(sFileName);

                if (OnCheckTargetGroupOrUserExistence(sett.SettingsObject.SettingsType == SettingsType.System ? _userOrGroupDisplayedName : Path.GetFileNameWithoutExtension(sFileName), sett.SettingsObject.SettingsType))
                {
                    sett.SettingsObject.saveToFile();
                }
				this.DialogResult = DialogResult.OK;
				closeWizard();
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

        private bool OnCheckTargetGroupOrUserExistence(string groupOrUserName, SettingsType editType)
        {
            Trace.LogEnter("FrmAdminWizard", "OnCheckTargetGroupOrUserExistence");
            // Without subscribers the answer is true, so the save proceeds.
            if (CheckTargetGroupOrUserExistence != null)
            {
                return CheckTargetGroupOrUserExistence.Invoke(groupOrUserName, editType);
            }
            return true;
        }


        private void onSingleUserAdmBeforeGotoNextTabForDictateAndTranscribe(
			UltraTab activeTab,
			UltraTab nextTab,
			ref bool bCancel)
		{
			Trace.LogEnter("FrmAdminWizard", "onSingleUserAdmBeforeGotoNextTabForDictateAndTranscribe", "{0}", bCancel);

			// Acts only on the step from role to settings: it reads the user file typed on the
			// selection page, checks it and loads it for the chosen role.
			if (activeTab == tpUserRole.Tab && nextTab == tpSettings.Tab)
			{
				enWorklistUserRoleEnum role = radAuthorRole.Checked ? enWorklistUserRoleEnum.Author : enWorklistUserRoleEnum.Transcriptioninst;

				string roleName;
				switch (role)
				{
					case enWorklistUserRoleEnum.Author:
						roleName = WLStrings.ROLE_NAME_AUTHOR;
						break;
					case enWorklistUserRoleEnum.Transcriptioninst:
						roleName = WLStrings.ROLE_NAME_TRANSCRIPTIONIST;
						break;
					default:
						roleName = "";
						break;
				}

				updateFormCaption(txtSelectedUserSettingsFile.Text, roleName);

				// An empty path shows a warning and returns, leaving the cancel flag as the caller
				// set it.
				string sUserSettFile = txtSelectedUserSettingsFile.Text.Trim();
				if (sUserSettFile == "")
				{
					MessageBox.Show(
						this,
						WLStrings.MESSAGE_ADMINWIZ_SELECT_USER_SETT_FILE,
						CoreStrings.ERROR_GENERIC_TITLE,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
					return;
				}

				bool bOk = false;

				// A file passes only if the validator accepts it and it parses as a user settings
				// file. The probe object with the author role is used only to read the file's
				// type.
				if (SettingsValidator.validateFile(sUserSettFile))
				{
                    bool sslVerificationEnabled = false;
					UserSettings inFileContentTest = new UserSettings(false, enWorklistUserRoleEnum.Author, false, sslVerificationEnabled);
					inFileContentTest.initFromFile(sUserSettFile);

					bOk = inFileContentTest.SettingsType == SettingsType.User;
				}

				if (!bOk)
				{
					MessageBox.Show(
						this,
						WLStrings.MESSAGE_ADMINWIZ_INVALID_USER_SETT_FILE,
						CoreStrings.ERROR_GENERIC_TITLE,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				}
				else
				{
					txtSelectedUserSettingsFile.Text = sUserSettFile;
					bCancel = false;
				}

				if (!bOk)
				{
					return;
				}

				try
				{
                    bool sslVerificationEnabled = false;
					// The file is read a second time, now for the chosen role, to fill the panel.
					UserSettings fileContent = new UserSettings(true, role, false, sslVerificationEnabled);
					fileContent.initFromFile(txtSelectedUserSettingsFile.Text);

					// With a custom root, the folder paths of both roles are rewritten, not just
					// those of the chosen role.
					if (chkIsCustomFolderPathUsed.Checked)
					{
                        foreach (enWorklistUserRoleEnum r in new enWorklistUserRoleEnum[] { enWorklistUserRoleEnum.Author, enWorklistUserRoleEnum.Transcriptioninst })
                        {
                            string newRootPath = txtCustomRootFolderPath.Text.Trim();

                            SettingItems.FolderItem[] arFolderItems = fileContent.getFolderItems((int)r);

                            fileContent.setAllFolderItems(
                                    changeFolderItemRootPaths(arFolderItems, r, newRootPath),
                                    true,
                                    (int)r);
                        }
					}

					refillSettControl(role, fileContent);
					bCancel = false;
				}
				catch (Exception ex)
				{
					// Loading errors are logged and shown, and the step is canceled so the wizard
					// stays on the current page.
					Trace.LogError(ex);
					ErrorHelper.ShowErrorMessage(ex);
					bCancel = true;
				}
			}
		}
		private void enableCustomRootFolderControls(bool bEnabled)
		{
			Trace.LogEnter("FrmAdminWizard", "enableCustomRootFolderControls", "{0}", bEnabled);

			// Always clears the check box and disables the text box; the flag only decides whether
			// the group is usable and visible.
			chkIsCustomFolderPathUsed.Enabled = bEnabled;
			chkIsCustomFolderPathUsed.Checked = false;
			txtCustomRootFolderPath.Enabled = false;

			grpRootPath.Visible = bEnabled;
			chkIsCustomFolderPathUsed.Visible = bEnabled;
			txtCustomRootFolderPath.Visible = bEnabled;
			lblCustomFolderPathExplanation.Visible = bEnabled;
			radUseCustomPath.Visible = bEnabled;
			radUseSECentralDictRoot.Visible = bEnabled;
			radUseSELocalDictRoot.Visible = bEnabled;
		}

        /// <summary>
        /// This will be called before goint to next Tab from UI
        /// </summary>
        private void onSingleUserAdmBeforeGotoNextTab(
            UltraTab activeTab,
            UltraTab nextTab,
            ref bool isCanceled)
        {
            Trace.LogEnter("FrmAdminWizard", "onSingleUserAdmBeforeGotoNextTab", "{0}", isCanceled);

            // Entering settings loads the user file. The helper returns true on failure, which
            // cancels the step. Other steps go through the file-selection rules.
            if (activeTab == tpUserRole.Tab && nextTab == tpSettings.Tab)
            {
                isCanceled = CreateAndSetUserSettingsObject();
            }
            else
            {
                onSingleUserAdmBeforeGotoNextTabForDictateAndTranscribe(
                    activeTab,
                    nextTab,
                    ref isCanceled);
            }

            // going to finish/closing the wizard
            if (activeTab == tpSettings.Tab && nextTab == tpCompletion.Tab)
            {
                // Finishing is blocked by, in this order, missing folder names, invalid folder
                // settings shown in a list, and adaptation schedules without a day. The first
                // failure cancels the step.
                if (!sett.ValidateFolderNames())
                {
                    MessageBox.Show(this, UICommonStrings.ERROR_ONE_REQUIRED_ATTRIBUTE_IS_MISSING, CoreStrings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    isCanceled = true;
                    return;
                }
                else
                {
                    isCanceled = !validateFolderSettings();
                    if (!isCanceled)
                    {
                        if (!sett.ValidateAdaptationSchedules())
                        {
                            MessageBox.Show(ParentForm,
                                UICommonStrings.MESSAGE_SELECT_AT_LEAST_A_DAY_FOR_ADAPTATION_SCHEDULE,
                                CoreStrings.ERROR_GENERIC_TITLE,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            isCanceled = true;
                        }
                    }
                }
                // The lock button is hidden even when validation cancels the step.
                btnLockAllSettings.Visible = false;
            }
        }

        private bool CreateAndSetUserSettingsObject()
        {
            Trace.LogEnter("FrmAdminWizard", "CreateAndSetUserSettingsObject");
            // Returns true to cancel navigation. The role chosen here stays in _currentRole for
            // the lock-all message.
            _currentRole = radAuthorRole.Checked ? enWorklistUserRoleEnum.Author : enWorklistUserRoleEnum.Transcriptioninst;

            updateFormCaption(DirectoryHelper.getFileNameWithoutExtension(m_editedXmlFilePath),
                (_currentRole == enWorklistUserRoleEnum.Author ? WLStrings.ROLE_NAME_AUTHOR :
                    (_currentRole == enWorklistUserRoleEnum.Transcriptioninst ? WLStrings.ROLE_NAME_TRANSCRIPTIONIST : "")));

            try
            {
                bool sslVerificationEnabled = false;
                UserSettings fileContent = new UserSettings(true, _currentRole, false, sslVerificationEnabled);
                // Loads only the chosen role's view of the edited file.
                fileContent.initFromFile(m_editedXmlFilePath, false, false);

                // Folder paths change only when a custom root is requested and the system settings
                // do not override folder settings for this role. With no override item the change
                // is allowed.
                if (chkIsCustomFolderPathUsed.Checked)
                {
                    SysSettings sysSettings = SysSettingsController.SystemSettings;
                    if (sysSettings != null)
                    {
                        SettingItems.SettingItemBase settItemOverride =
                            sysSettings.getItem(
                                Zentevik.GALNENIA.SpeechExec.Common.Constants.SettingIDs.Folder_OverrideSettingsItem,
                                    (int)_currentRole);

                        if (settItemOverride == null || !settItemOverride.SysOverride)
                        {
                            // The custom path option rewrites each folder root; otherwise the
                            // paths get the local or central placeholder. If neither of those
                            // radios is checked, an empty substitute is passed.
                            if (radUseCustomPath.Checked)
                            {
                                string newRootPath = txtCustomRootFolderPath.Text.Trim();

                                SettingItems.FolderItem[] arFolderItems =
                                    fileContent.getFolderItems((int)_currentRole);

                                if (arFolderItems != null)
                                {
                                    SettingItems.FolderItem[] newFolderItems =
                                        changeFolderItemRootPaths(arFolderItems, _currentRole, newRootPath);

                                    fileContent.setAllFolderItems(newFolderItems, true, (int)_currentRole);
                                }
                            }
                            else
                            {
                                string pathSubstitute = "";
                                if (radUseSELocalDictRoot.Checked)
                                {
                                    pathSubstitute = "%SE_LOCAL_DICT_ROOT%";
                                }
                                else if (radUseSECentralDictRoot.Checked)
                                {
                                    pathSubstitute = "%SE_CENTRAL_DICT_ROOT%";
                                }

                                fileContent.PutPlaceholderPathsInFolderItemsPaths(SysSettingsController.SystemSettings, pathSubstitute, _currentRole, true);
                            }
                        }
                    }
                }

                // The snapshot is taken after any root change but before the panel can edit the
                // folders; btnFinish_Click compares the final folders against it.
                m_originalUserFolderList = fileContent.getFolderItems();
                refillSettControl(_currentRole, fileContent);
                btnLockAllSettings.Visible = true;
                return false;
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                ErrorHelper.ShowErrorMessage(ex);
                return true;
            }
        }
		private SettingItems.FolderItem[] changeFolderItemRootPaths(SettingItems.FolderItem[] arFolderItems,
																	    enWorklistUserRoleEnum role,
																	    string newRootPath)
		{
			Trace.LogEnter("FrmAdminWizard", "changeFolderItemRootPaths", "{0}", newRootPath);

			// Changes the items in place and returns the same array. Null items, local work
			// folders and folders locked for new or existing users keep their path. Paths are
			// compared in lower case, using the long form when the API returns one, and an error
			// on one item is logged while the rest continue.
			foreach (SettingItems.FolderItem item in arFolderItems)
			{
				try
				{
					if ((item != null) && 
						(item.Type != FolderType.LOCAL_WORK_FOLDER && item.LockedByAdminForNewUser == false && item.LockedByAdminForExistingUser == false))
					{
						string folderPath = APIHelper.GetLongPathName(item.Path).ToLower();
						if (folderPath == "")
						{
							folderPath = item.Path.ToLower();
						}

						if (folderPath != "")
						{
							// The old user name is the current login, so changeFolderPath looks
							// for this machine's profile paths.
							string newPath = changeFolderPath(item.Type, role, folderPath, newRootPath, Environment.UserName);
							
							if (newPath != folderPath)
							{
								item.Path = newPath;
							}
						}
					}
				}
				catch(Exception ex)
				{
					Trace.LogError(ex);
				}

			}
			return arFolderItems;
		}

		private string changeFolderPath(FolderType folderType, enWorklistUserRoleEnum role,
			string oldPath, string newRootPath, string oldUserName)
		{
			Trace.LogEnter("FrmAdminWizard", "changeFolderPath", "{0}, {1}, {2}", oldPath, newRootPath, oldUserName);

			// Paths without placeholders come back in lower case. Placeholder-based paths are
			// rebuilt from role-specific names instead.
			oldUserName = oldUserName.ToLower();
			// new: root path without the old users name
			// old: the new path with the users name reverted
			//      from the backup of sef

            if (VariableList.pathContainsPlaceholders(oldPath) == null)
            {
                string oldRootPath = DirectoryHelper.addMissingBackslash(Environment.GetFolderPath(Environment.SpecialFolder.Personal).ToLower().Replace(Environment.UserName.ToLower(), oldUserName)).ToLower();
                string result = APIHelper.GetLongPathName(oldPath.ToLower()).ToLower().Replace(oldRootPath, DirectoryHelper.addMissingBackslash(newRootPath).ToLower()).ToLower();
                if (result == "")
                    result = oldPath.ToLower().Replace(oldRootPath, DirectoryHelper.addMissingBackslash(newRootPath).ToLower()).ToLower();

                if (!string.IsNullOrEmpty(result) && oldPath != result)
                    return result;

                if (result == oldPath) // the path was another
                {
                    string strOldTempPath = APIHelper.GetLongPathName(Path.GetTempPath()).ToLower();
                    if (strOldTempPath == "")
                        strOldTempPath = Path.GetTempPath().ToLower();
                    strOldTempPath = strOldTempPath.Replace(Environment.UserName.ToLower(), oldUserName.ToLower());


                    string strOldPath = APIHelper.GetLongPathName(oldPath).ToLower();
                    if (strOldPath == "")
                        strOldPath = oldPath.ToLower();

                    result = strOldPath.Replace(
                                                strOldTempPath,
                                                DirectoryHelper.addMissingBackslash(strOldTempPath.Replace(oldUserName.ToLower(),
                                                                                        m_newXmlFileName.ToLower())).ToLower()
                                                );
                    if (!string.IsNullOrEmpty(result) && result != oldPath)
                        return result;

                    // If the path is still unchanged, only its last directory name is kept under
                    // the new root; if that name is inbox, e:\other\inbox\ becomes
                    // d:\share\inbox\.
                    string lastDir = DirectoryHelper.getLastDirectoryName(oldPath);
                    if (!string.IsNullOrEmpty(lastDir))
                        return DirectoryHelper.addMissingBackslash(DirectoryHelper.addMissingBackslash(newRootPath) + lastDir);
                }
                // Reached when no earlier rule returned; the old login is replaced by the new file
                // name wherever it appears in the path.
                return oldPath.Replace(oldUserName, m_newXmlFileName.ToLower());
            }
            else
            {
                // Local work and temp folders get fixed names with a_ for authors and t_ for any
                // other role, for example %SE_LOCAL_DICT_ROOT%a_LocalWork plus a trailing
                // backslash, or %SE_LOCAL_TEMP%SpeechExec\t_Temp plus a trailing backslash.
                if (folderType == FolderType.LOCAL_WORK_FOLDER)
                {
                    string roleprefix = (role == enWorklistUserRoleEnum.Author) ? "a_" : "t_";
                    return DirectoryHelper.addMissingBackslash("%SE_LOCAL_DICT_ROOT%" + roleprefix + "LocalWork");
                }
                else if (folderType == FolderType.TEMP_FOLDER)
                {
                    string roleprefix = (role == enWorklistUserRoleEnum.Author) ? "a_" : "t_";
                    return DirectoryHelper.addMissingBackslash("%SE_LOCAL_TEMP%" + DirectoryHelper.addMissingBackslash("SpeechExec") + roleprefix + "Temp");
                }
                else
                {
                    // Other folders keep the last directory name left after the placeholders are
                    // removed, under the new root. If there is no such name, the default name for
                    // the folder type and role is used.
                    string result = VariableList.removeAllPlaceholdersFromPath(oldPath.ToLower().Trim());
                    result = DirectoryHelper.getLastDirectoryName(result);
                    if (!string.IsNullOrEmpty(result))
                        return DirectoryHelper.addMissingBackslash(DirectoryHelper.addMissingBackslash(newRootPath) + result);
                    else
                        return DirectoryHelper.addMissingBackslash(DirectoryHelper.addMissingBackslash(newRootPath) + DirectoryHelper.getDefaultDirectoryNameForFolderTypeAndRole(folderType, role));
                }
            }
		}

        /// <summary>
        /// This will be called before goint to next Tab from UI
        /// </summary>
        private void onSysAdmBeforeGotoNextTab(
            UltraTab activeTab,
            UltraTab nextTab,
            ref bool isCanceled)
        {
            Trace.LogEnter("FrmAdminWizard", "onSysAdmBeforeGotoNextTab", "{0}", isCanceled);

            // The file-selection rules run first, and the cases below may override their result.
            onSysAdmBeforeGotoNextTabForDictateAndTranscribe(
                activeTab,
                nextTab,
                ref isCanceled);

            // Role to role happens when the active tab and the first tab are both the role page,
            // as in gotoFirst; the step is simply allowed.
            if (activeTab == tpUserRole.Tab && nextTab == tpUserRole.Tab)
            {
                btnLockAllSettings.Visible = false;
                isCanceled = false;
                return;

            }
            else if (
                    (activeTab == tpUserRole.Tab ||
                    !ShowRolesSelectorPage) //I.  starting-wizard case || II.  starting-wizard case when role was chosen already
                    && nextTab == tpSettings.Tab)
            {
                // Settings are loaded when leaving the role page or, with the role page turned
                // off, when settings is entered directly. A failure cancels the step.
                isCanceled = CreateAndSetSystemSettingsObject();
            }
            // going to finish/closing the wizard
            else if (activeTab == tpSettings.Tab && nextTab == tpCompletion.Tab)
            {
                // The same three finishing checks as in single-user mode, in the same order.
                if (!sett.ValidateFolderNames())
                {
                    MessageBox.Show(this, UICommonStrings.ERROR_ONE_REQUIRED_ATTRIBUTE_IS_MISSING, CoreStrings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    isCanceled = true;
                    return;
                }
                else
                {
                    isCanceled = !validateFolderSettings();
                    if (!isCanceled)
                    {
                        if (!sett.ValidateAdaptationSchedules())
                        {
                            MessageBox.Show(ParentForm,
                                UICommonStrings.MESSAGE_SELECT_AT_LEAST_A_DAY_FOR_ADAPTATION_SCHEDULE,
                                CoreStrings.ERROR_GENERIC_TITLE,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            isCanceled = true;
                        }
                    }
                }
                btnLockAllSettings.Visible = false;
            }
        }

        private bool CreateAndSetSystemSettingsObject()
        {
            Trace.LogEnter("FrmAdminWizard", "CreateAndSetSystemSettingsObject");

            // Returns true to cancel. System settings are read for the chosen role only, and the
            // caption shows the role without a user name.
            SysSettings fileContent = new SysSettings();
            _currentRole = radAuthorRole.Checked ? enWorklistUserRoleEnum.Author : enWorklistUserRoleEnum.Transcriptioninst;

            updateFormCaption("", (_currentRole == enWorklistUserRoleEnum.Author ? WLStrings.ROLE_NAME_AUTHOR : (_currentRole == enWorklistUserRoleEnum.Transcriptioninst ? WLStrings.ROLE_NAME_TRANSCRIPTIONIST : "")));

            try
            {
                fileContent.initFromFile(m_editedXmlFilePath, _currentRole);

                refillSettControl(_currentRole, fileContent);
                btnLockAllSettings.Visible = true;
                return false;
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                ErrorHelper.ShowErrorMessage(ex);
                return true;
            }
        }

		private void onSysAdmBeforeGotoNextTabForDictateAndTranscribe(
			UltraTab activeTab,
			UltraTab nextTab,
			ref bool bCancel)
		{
			Trace.LogEnter("FrmAdminWizard", "onSysAdmBeforeGotoNextTabForDictateAndTranscribe", "{0}", bCancel);

			// Acts only on the step from system file selection to settings. The chosen file is
			// loaded for the checked role, and any error cancels the step.
			if (activeTab == tpSysSettFileSel.Tab && nextTab == tpSettings.Tab)
			{
				bCancel = true;
				string sSettFile = txtSelGlobalSettFile.Text.Trim();
				bCancel = false;
				SysSettings settFileContent = new SysSettings();
				enWorklistUserRoleEnum role = radAuthorRole.Checked ? enWorklistUserRoleEnum.Author : enWorklistUserRoleEnum.Transcriptioninst;
				
				try
				{

					settFileContent.initFromFile(sSettFile, role);

					refillSettControl(role, settFileContent);
					bCancel = false;
				}
				catch(Exception ex)
				{
					Trace.LogError(ex);
					ErrorHelper.ShowErrorMessage(ex);
					bCancel = true;
				}

				return;
			}
		}

		private bool validateFolderSettings()
		{
			Trace.LogEnter("FrmAdminWizard", "validateFolderSettings");

			// Collects invalid folder entries from the panel before they are transferred. Each is
			// listed by display name and path in a modal dialog that offers only OK, and the check
			// then fails.
			var errors = sett.ValidateNotTransferredFolderSettings();

			if (errors.Length > 0)
			{
				using (FrmNameValueList frm = new FrmNameValueList(
								errors,
								UICommonStrings.DBCOL_NAME_FLDR_DISPLAY_NAME,
								UICommonStrings.DBCOL_NAME_FLDR_PATH))
				{
					frm.Text = UICommonStrings.TitleInvalidFolderPaths;
					frm.IsCancelVisible =
					frm.IsDoNotShowAgainVisible = false;
					frm.Description = UICommonStrings.INVALID_FOLDER_SETTINGS;

					frm.ShowDialog(this);
				}
				return false;
			}
			return true;
		}

		///<summary>
		/// Returns the IDs of the original folders that are missing from the new folders.
		///</summary>
		private List<string> GetDeletedFolderIDs(SettingItems.FolderItem[] originalFolders, SettingItems.FolderItem[] newFolders)
		{
			// Returns null if either list is null. Items are compared by ID with null items
			// skipped, and each original item is checked against every new one. Example: original
			// A, B, C and new A, C give [B]; an ID listed twice in the original and missing now is
			// returned twice.
			Trace.LogEnter("FrmAdminWizard", "GetDeletedFolderIDs");

			if (originalFolders == null || newFolders == null)
			{
				return null;
			}
			List<string> deletedIDs = new List<string>();
			bool found = false;
			foreach (SettingItems.FolderItem itemA in originalFolders)
			{
				if (itemA != null)
				{
					found = false;
					foreach (SettingItems.FolderItem itemB in newFolders)
					{
						if (itemB != null && itemA.ID == itemB.ID)
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						deletedIDs.Add(itemA.ID);
					}
				}
			}
			return deletedIDs;
		}

		private void SetGridColumnEnumInformation(GridColumn gridColumn, IDictationPropertyInformation dictPropInfo)
		{
			Trace.LogEnter("FrmAdminWizard", "SetGridColumnEnumInformation");
			// For columns without a dictation property, bool columns get Yes/No and WL_EXTENSION
			// lists each MediaExtension value with its name. WL_RESTRICTION becomes byte flags
			// offering the five restriction tooltips, each with its flag value. Other columns stay
			// unchanged.
			if (dictPropInfo == null)
			{
				if (gridColumn.Datatype == enGridColumnDataTypes.Bool)
				{
					gridColumn.EnumValues = EnumHelper.YesNoEnumValues;
				}
				else if (gridColumn.UniqueID == "WL_EXTENSION")
				{
					gridColumn.Datatype = enGridColumnDataTypes.String;
					EnumValueCollection wlExtensions = new EnumValueCollection();
					foreach (MediaExtension extension in Enum.GetValues(typeof(MediaExtension)))
					{
						wlExtensions.Add(new EnumValue((int)extension, extension.ToString()));
					}
					gridColumn.EnumValues = wlExtensions;
				}
				else if (gridColumn.UniqueID == "WL_RESTRICTION")
				{
					gridColumn.Datatype = enGridColumnDataTypes.ByteFlags;
					EnumValueCollection wlRestrictions = new EnumValueCollection();
					wlRestrictions.Add(new EnumValue(16, WLStrings.TOOLTIP_RESTRICTION_ALL));
					wlRestrictions.Add(new EnumValue(1, WLStrings.TOOLTIP_RESTRICTION_NONE));
					wlRestrictions.Add(new EnumValue(4, WLStrings.TOOLTIP_RESTRICTION_NO_DICT_PROP_EDIT));
					wlRestrictions.Add(new EnumValue(2, WLStrings.TOOLTIP_RESTRICTION_NO_SOUND_EDIT));
					wlRestrictions.Add(new EnumValue(8, WLStrings.TOOLTIP_RESTRICTION_NO_DELETE));
					gridColumn.EnumValues = wlRestrictions;
				}
				return;
			}

			// The property type sets the filter data type, and booleans get Yes/No and return at
			// once. For other types, the property's enum descriptions replace any earlier list,
			// mapping value to identifier.
			switch(dictPropInfo.Type)
			{
				case enBasicTypes.BOOLEAN:
					gridColumn.EnumValues = EnumHelper.YesNoEnumValues;
					return;
				case enBasicTypes.ENUM:
					gridColumn.Datatype = enGridColumnDataTypes.String;
					break;
				case enBasicTypes.Strings1024:
					gridColumn.Datatype = enGridColumnDataTypes.ByteFlags;
					break;
				case enBasicTypes.DATE:
					gridColumn.Datatype = enGridColumnDataTypes.DateTime;
					break;
			}

			if (dictPropInfo.EnumValues != null)
			{
				EnumValueCollection enumValues = new EnumValueCollection();
				foreach (IEnumDescription enumDesc in dictPropInfo.EnumValues)
				{
					enumValues.Add(new EnumValue(enumDesc.Value, enumDesc.Identifier));
				}
				gridColumn.EnumValues = enumValues;
			}

		}

		private GridColumnCollection getFilterableGridColumns(string dictListColumnOrder, string dictListColumnHiddens, out GridColumnCollection gridListColumns)
		{
			Trace.LogEnter("FrmAdminWizard", "getFilterableGridColumns", "{0}, {1}", dictListColumnOrder, dictListColumnHiddens);

			// Builds a grid over a one-row data set whose row holds a value of the right type for
			// each dictation property, such as false for booleans, 0 for integers and enums, and
			// today for dates.
			WorklistGrid dgw = new WorklistGrid();
			DSFILELIST ds = FileListController.Instance.getEmptyDS();
			var emptyRow = ds.DICTATION.NewDICTATIONRow("", "");
			emptyRow.BeginEdit();
			emptyRow.DICTLENGTHSECONDS = 0;
			emptyRow.HASSPECINSTR = false;
			foreach (string dictPropId in DictContWrapper.AllDictPropIDs)
			{
				var dictPropInfo = DictContWrapper.getDictationPropertyInfoObject(dictPropId);
				switch (dictPropInfo.Type)
				{
					case enBasicTypes.BOOLEAN:
						emptyRow[dictPropId] = false;
						break;
					case enBasicTypes.DATETIME:
						emptyRow[dictPropId] = DateTime.Now;
						break;
					case enBasicTypes.DATE:
						emptyRow[dictPropId] = DateTime.Now.Date;
						break;
					case enBasicTypes.PATH:
						emptyRow[dictPropId] = @"c:\";
						break;
					case enBasicTypes.ENUM:
						emptyRow[dictPropId] = 0;
						break;
					case enBasicTypes.File:
						emptyRow[dictPropId] = @"c:\x";
						break;
					case enBasicTypes.INTEGER:
						emptyRow[dictPropId] = 0;
						break;
					case enBasicTypes.Restrictions:
						emptyRow[dictPropId] = 0;
						break;
					case enBasicTypes.Strings1024:
						emptyRow[dictPropId] = DBNull.Value;
						break;
					case enBasicTypes.Strings128:
						emptyRow[dictPropId] = "";
						break;

				}
			}
			emptyRow.LOCKED_BY_STATE = false;
			ds.DICTATION.Rows.Add(emptyRow);
			dgw.setDS(ds);
			GridColumnCollection gridColumns = new GridColumnCollection();
			gridListColumns = new GridColumnCollection();
			if (dgw != null)
			{
				// Columns come from a data set of all dictation properties, and always-hidden ones
				// are skipped. Each column goes into the out list; only non-TimeSpan columns go
				// into the returned filter list.
				DSFILELIST allPropsDS = new DSFILELIST(DictContWrapper.AllDictPropInfos);
				DataTable dictationTable = allPropsDS.Tables[0];
				foreach (DataColumn dataGridColumn in dictationTable.Columns)
				{
					if (!FileListController.Instance.AlwaysHiddenColumnIDs.Contains(dataGridColumn.ColumnName))
					{
						GridColumn gridColumn = new GridColumn(dataGridColumn.ColumnName, dataGridColumn.Caption);
						gridColumn.Datatype = FilteringHelper.getFilterDataTypeByColumnType(dataGridColumn);
						SetGridColumnEnumInformation(gridColumn, DictContWrapper.getDictationPropertyInfoObject(dataGridColumn.ColumnName));
						gridListColumns.Add(gridColumn);
						if (dataGridColumn.DataType != typeof(TimeSpan))
						{
							gridColumns.Add(gridColumn);
						}
					}
				}
			}
			return gridColumns;
		}

        private void refillSettControl(enWorklistUserRoleEnum userRole, SettingsBase settObj)
        {
            Trace.LogEnter("FrmAdminWizard", "refillSettControl");
            // Role and application context are set first. The settings object is handed over last,
            // after the selectable columns and property lists, and transferSettingsToControls then
            // fills the controls.
            sett.AppType = WorklistAppType.Enterprise;
            sett.UserRole = userRole;
            Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.AppType.I.SetRole(userRole == enWorklistUserRoleEnum.Author);
            SpExec.Common.Environment.ApplicationInfo.I.Initialize(userRole == enWorklistUserRoleEnum.Author ? Role.Author : Role.Transcriptionist, AppId.EnterpriseManager, ApplicationLevel.Enterprise, true);

            // A fixed list of property ids offered to the panel's criteria selection.
            sett.EnabledCriteriaPropIdsForDpmSr = new List<string> { "Author", "Worktype", "Comments", "Transcriptionist" };

            sett.resetAdminDefaultableControls();

			sett.DialupProfiles = DeliveryUIHelper.I.SystemDialupProfiles;

            List<string> wlMediaPropIDs = new List<string>();
            List<VisPropCheckItem> visPropsItems = new List<VisPropCheckItem>();
            GridColumnCollection dictListColumns;
            // Reads the column order and hidden column settings stored for this role.
            sett.SelectableColumns = getFilterableGridColumns(
                                        settObj.getItem(Zentevik.GALNENIA.SpeechExec.Common.Constants.SettingIDs.WL_DictationListColumnsOrder, (int)userRole).Value,
                                        settObj.getItem(Zentevik.GALNENIA.SpeechExec.Common.Constants.SettingIDs.WL_HiddenDictationListColumnIDs, (int)userRole).Value,
                                        out dictListColumns);
            sett.SelectableDictListColumns = dictListColumns;

            // Every dictation property is offered for visibility, and Delivery also adds
            // WL_HASDELIVERYINFO with the same display name. Properties allowed on the command
            // line and of type Restrictions or Strings128 are offered for the command line.
            foreach (IDictationPropertyInformation dictProp in DictContWrapper.AllDictPropInfos)
            {
                visPropsItems.Add(new VisPropCheckItem(dictProp.PropertyIdentifier, dictProp.DisplayName));
                if (dictProp.PropertyIdentifier == "Delivery")
                {
                    visPropsItems.Add(new VisPropCheckItem("WL_HASDELIVERYINFO", dictProp.DisplayName));
                }
                if (WorkflowManager.NotSupportedDictPropsForCommandLine.Contains(dictProp.PropertyIdentifier) == false)
                {
                    if (dictProp.Type == enBasicTypes.Restrictions || dictProp.Type == enBasicTypes.Strings128)
                    {
                        wlMediaPropIDs.Add(dictProp.PropertyIdentifier);
                    }
                }
            }
            // Fixed worklist columns are added after the dictation properties, with captions from
            // the resources.
            visPropsItems.Add(new VisPropCheckItem("WL_LOCKED", GridHelper.getGridDBColumnCaption(WLStrings.ResourceManager, "WL_LOCKED")));

            visPropsItems.Add(new VisPropCheckItem("WL_HASSPECINSTR", GridHelper.getGridDBColumnCaption(WLStrings.ResourceManager, "WL_HASSPECINSTR")));
            visPropsItems.Add(new VisPropCheckItem("WL_EXTENSION", GridHelper.getGridDBColumnCaption(WLStrings.ResourceManager, "WL_EXTENSION")));
            visPropsItems.Add(new VisPropCheckItem("WL_FILENAME", GridHelper.getGridDBColumnCaption(WLStrings.ResourceManager, "WL_FILENAME")));
            visPropsItems.Add(new VisPropCheckItem("WL_FILEPATH", GridHelper.getGridDBColumnCaption(WLStrings.ResourceManager, "WL_FILEPATH")));
            visPropsItems.Add(new VisPropCheckItem("WL_DICTLENGTHSECONDS", GridHelper.getGridDBColumnCaption(WLStrings.ResourceManager, "WL_DICTLENGTHSECONDS")));
            visPropsItems.Add(new VisPropCheckItem("WL_MAIN_DOCUMENT_EXTENSION", GridHelper.getGridDBColumnCaption(WLStrings.ResourceManager, "WL_MAIN_DOCUMENT_EXTENSION")));
            visPropsItems.Add(new VisPropCheckItem("WL_RESTRICTION", GridHelper.getGridDBColumnCaption(WLStrings.ResourceManager, "WL_RESTRICTION")));
            sett.VisDictationProperties = visPropsItems.ToArray();
            sett.SelectableDictPropsForCommandLine = wlMediaPropIDs.ToArray();

            sett.FolderIcons = FolderTreeController.getFolderIcons();

            sett.SettingsObject = settObj;
            sett.transferSettingsToControls();
            // Purge now stays disabled in the wizard.
            sett.PurgeNowEnabled = false;
            sett.selectFirstTreeNode();

        }


        private void gotoUserRoleSelection(string sUserSettFile)
		{
			Trace.LogEnter("FrmAdminWizard", "gotoUserRoleSelection", "{0}", sUserSettFile);
			// An invalid file stops with an error; a valid one moves on as if Next had been
			// pressed.
			if (!SettingsValidator.validateFile(sUserSettFile))
			{
				MessageBox.Show(this, WLStrings.MESSAGE_ADMINWIZ_INVALID_SETT_FILE, CoreStrings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			gotoNext();
        }

		private void sett_CheckDPMUpdateNowButtonClicked(object sender, System.EventArgs e)
		{
			Trace.LogEnter("FrmAdminWizard", "sett_CheckDPMUpdateNowButtonClicked");
			// Both update buttons only show an information message here.
			FormManager.MsgBox(WLStrings.MESSAGE_ADMINWIZ_INFO_FOR_SW_UPDATE_BUTTONS, WLResourcesHelper.FORM_TITLE_ADMIN_TYPE_SPECIFIC);
		}

		private void sett_SoundsAndAudioDevicesPropertiesLinkLabelClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Trace.LogEnter("FrmAdminWizard", "sett_SoundsAndAudioDevicesPropertiesLinkLabelClicked");
			FunctionalityHandlers.showOSAudioPropertiesDialog();
		}

		private void btnNewUser_Click(object sender, EventArgs e)
		{
			Trace.LogEnter("FrmAdminWizard", "btnNewUser_Click");
			// The menu opens just below the button.
			menuChooseCreationType.Show(btnNewUser, new Point(0, btnNewUser.Height));
		}

		/// <summary>
		/// A new user named by the administrator (the name is the login and the settings file's name).
		/// </summary>
		private void miCreateNewUser_Click(object sender, EventArgs e)
		{
			Trace.LogEnter("FrmAdminWizard", "miCreateNewUser_Click");
			// The name is asked for with .xml as the shown extension, and cancel or blank input
			// does nothing. The name is used as both key and value, and the empty template path
			// means system defaults are used.
			using (FrmTextInput frmUserName = new FrmTextInput())
			{
				frmUserName.Text = miCreateNewUser.Text;
				frmUserName.Extension = ".xml";
				string userName = (frmUserName.ShowDialog(this) == DialogResult.OK) ? frmUserName.TextInput.Trim() : "";
				if (userName != "")
				{
					createNewUsers(new Dictionary<string, string> { { userName, userName } }, "");
				}
			}
		}

		/// <summary>
		/// New users from the members of a directory group, each from the chosen existing user as template. Without a
		/// reachable directory the selector can't open; the error is shown.
		/// </summary>
		private void miUseExistingADUser_Click(object sender, EventArgs e)
		{
			Trace.LogEnter("FrmAdminWizard", "miUseExistingADUser_Click");
			try
			{
				// Existing settings file names in the folder are passed as known members, or null
				// when the folder is missing. Any error is logged and shown.
				using (FrmADUserSelector frmADUsers = new FrmADUserSelector(IsInTranscribe, Zentevik.GALNENIA.SpeechExec.Common.Constants.StringConstants.AD_DOMAIN_USERS_GROUP))
				{
					frmADUsers.UserConfigFilesDir = UserConfigFilesDir;
					frmADUsers.GroupMembers = Directory.Exists(UserConfigFilesDir)
						? Array.ConvertAll(Directory.GetFiles(UserConfigFilesDir, "*.xml"), Path.GetFileNameWithoutExtension) : null;
					if (frmADUsers.ShowDialog(this) == DialogResult.OK)
					{
						createNewUsers(frmADUsers.SelectedUsers, frmADUsers.TemplateFilePath);
					}
				}
			}
			catch (Exception ex)
			{
				Trace.LogError(ex);
				ErrorHelper.ShowErrorMessage(ex);
			}
		}

		/// <summary>
		/// The folder of the users' settings files: the one chosen on the user selection page, else the edited file's.
		/// </summary>
		private string UserConfigFilesDir
		{
			get
			{
				string dir = cmbUserConfigFilesPath.Text.Trim();
				return (dir != "" || m_editedXmlFilePath == "") ? dir : Path.GetDirectoryName(m_editedXmlFilePath);
			}
		}

		/// <summary>
		/// Asks for the new users' roles and writes a settings file (login.xml) for each user that has none yet: a copy of
		/// the template, else the system defaults of the roles. Each role gets the user's displayed name, the author role
		/// also the author profile of that name. The wizard then goes on with the first user's file.
		/// </summary>
		private void createNewUsers(Dictionary<string, string> users, string templateFilePath)
		{
			Trace.LogEnter("FrmAdminWizard", "createNewUsers", "{0}", templateFilePath);
			// Cancelling the role dialog creates nothing. TRAN gives only transcriptionist, AUTH
			// only author and any other choice both, so roles[0] always exists.
			enNewUserRoleEnum newRole;
			using (FrmNewUserRoleSelection frmRole = new FrmNewUserRoleSelection())
			{
				if (frmRole.ShowDialog(this) != DialogResult.OK)
					return;
				newRole = frmRole.SelectedNewRole;
			}
			List<enWorklistUserRoleEnum> roles = new List<enWorklistUserRoleEnum>();
			if (newRole != enNewUserRoleEnum.TRAN)
				roles.Add(enWorklistUserRoleEnum.Author);
			if (newRole != enNewUserRoleEnum.AUTH)
				roles.Add(enWorklistUserRoleEnum.Transcriptioninst);

			string firstUserFile = null;
			foreach (KeyValuePair<string, string> user in users)
			{
				// The first user is remembered even when that user's file already exists, but
				// existing files are skipped without any change.
				string userFile = Path.Combine(UserConfigFilesDir, user.Key + ".xml");
				firstUserFile = firstUserFile ?? userFile;
				if (DirectoryHelper.CommonFastFileExists(userFile))
					continue;
				if (templateFilePath != "")
					DirectoryHelper.copyFile(templateFilePath, userFile);
				else
					UserSettings.createNewWithSystemDefaults(userFile, false, roles.Contains(enWorklistUserRoleEnum.Author), roles.Contains(enWorklistUserRoleEnum.Transcriptioninst));

				// The displayed name falls back to the login when the value is empty. The file is
				// read with the first chosen role before the per-role values are set.
				string displayedName = string.IsNullOrEmpty(user.Value) ? user.Key : user.Value;
				UserSettings userSettings = new UserSettings(false, roles[0], false, false);
				userSettings.initFromFile(userFile);
				foreach (enWorklistUserRoleEnum role in roles)
				{
					userSettings.setItem(Zentevik.GALNENIA.SpeechExec.Common.Constants.SettingIDs.User_DisplayedName, displayedName, (int)role);
					if (role == enWorklistUserRoleEnum.Author)
						FrmADUserSelector.addNewAuthorProfileAndSetActive(userSettings, new SpExec.Common.Profiles.AuthorProfile(), displayedName, role);
				}
				userSettings.saveToFile();
			}

			// The first file becomes the edited file, its name becomes the replacement used in
			// folder path changes, and it is validated before the wizard moves on.
			if (firstUserFile != null)
			{
				m_newXmlFileName = DirectoryHelper.getFileNameWithoutExtension(firstUserFile);
				m_editedXmlFilePath = firstUserFile;
				txtSelectedUserSettingsFile.Text = firstUserFile;
				gotoUserRoleSelection(firstUserFile);
			}
		}
		
		#endregion //Methods

		/// <summary>
		/// The owner must call this after construction so that the panel's edit buttons open their
		/// helpers. Both update-now events go to one handler, and Dispose removes the same
		/// handlers.
		/// </summary>
		internal void attachHelpers()
		{
			Trace.LogEnter("FrmAdminWizard", "attachHelpers");
			sett.EditUserDefaultDictationProperties += UserDefaultPropertiesHelper.I.OnEditUserDefaultDictationProperties;
			sett.EditDictationPropertiesVisibilityAndOrder += ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationPropertiesVisibilityAndOrder;
			sett.EditDictationListColumnsVisibilityAndOrder += ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationListColumnsVisibilityAndOrder;
			sett.EditRenameByDictationProperties += RenameByDictPropsHelper.I.OnEditRenameByDictationProperties;
			sett.EditPlayRecUserLabels += PlayRecUserLabelsHelper.I.OnSelectDictationProperties;
			sett.EditAutoReusedDictationPropertiesIDs += AutoReusedDictPropsConfigHelper.I.OnSelectDictationProperties;
			sett.EditDeliveryProfile += DeliveryUIHelper.I.genericEditDeliveryProfile;
			sett.EditEmailContents += DeliveryUIHelper.I.genericEditEmailContents;
			sett.CheckDPMUpdateNowButtonClicked += new EventHandler(sett_CheckDPMUpdateNowButtonClicked);
			sett.CheckSpeechExecUpdateNowButtonClicked += new EventHandler(sett_CheckDPMUpdateNowButtonClicked);
			sett.EditCreateFinishedSubfolderPropertiesIDs += CreateFinishedSubfoldersByDictPropsConfigHelper.I.OnSelectDictationProperties;
			sett.EditBarcodeTargetPropertiesIDs += ScanBarcodeToDictPropsHelper.I.OnSelectDictationProperties;
            sett.SoundsAndAudioDevicesPropertiesLinkLabelClicked += sett_SoundsAndAudioDevicesPropertiesLinkLabelClicked;
		}

		private void detachHelpers()
		{
			Trace.LogEnter("FrmAdminWizard", "detachHelpers");
			// Each removal is guarded on its own, so one failure does not stop the remaining
			// handlers from being removed.
			try{ sett.EditUserDefaultDictationProperties -= UserDefaultPropertiesHelper.I.OnEditUserDefaultDictationProperties; } catch{}
			try{ sett.EditDictationPropertiesVisibilityAndOrder -= ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationPropertiesVisibilityAndOrder; } catch{}
			try{ sett.EditDictationListColumnsVisibilityAndOrder -= ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationListColumnsVisibilityAndOrder; } catch{}
			try{ sett.EditRenameByDictationProperties -= RenameByDictPropsHelper.I.OnEditRenameByDictationProperties; } catch{}
			try{ sett.EditPlayRecUserLabels -= PlayRecUserLabelsHelper.I.OnSelectDictationProperties; } catch{}
			try{ sett.EditAutoReusedDictationPropertiesIDs -= AutoReusedDictPropsConfigHelper.I.OnSelectDictationProperties; } catch{}
			try{ sett.EditDeliveryProfile -= DeliveryUIHelper.I.genericEditDeliveryProfile; } catch{}
			try{ sett.EditEmailContents -= DeliveryUIHelper.I.genericEditEmailContents; } catch{}
			try{ sett.CheckDPMUpdateNowButtonClicked -= new EventHandler(sett_CheckDPMUpdateNowButtonClicked); } catch{}
			try{ sett.CheckSpeechExecUpdateNowButtonClicked -= new EventHandler(sett_CheckDPMUpdateNowButtonClicked); } catch{}
			try{ sett.EditCreateFinishedSubfolderPropertiesIDs -= CreateFinishedSubfoldersByDictPropsConfigHelper.I.OnSelectDictationProperties; } catch{}
			try{ sett.EditBarcodeTargetPropertiesIDs -= ScanBarcodeToDictPropsHelper.I.OnSelectDictationProperties; } catch{}
            try{ sett.SoundsAndAudioDevicesPropertiesLinkLabelClicked -= sett_SoundsAndAudioDevicesPropertiesLinkLabelClicked; } catch{}
		}
        private void radUseCustomPath_CheckedChanged(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmAdminWizard", "radUseCustomPath_CheckedChanged");
            // The custom text box follows its radio, and Next then checks again that a path is
            // given.
            txtCustomRootFolderPath.Enabled = radUseCustomPath.Checked;
            SetNextButtonEnabledState();
        }

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			Trace.LogEnter("FrmAdminWizard", "Dispose", "{0}", disposing);

			// Helpers are detached and bindings cleared before the panel and the components are
			// disposed.
			if (disposing)
			{
				detachHelpers();
				clearChildBindings(this);
				sett.Dispose();

				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion //IDisposable Members
		#region Generated Code

		/// <summary>
		/// Designer layout. The main tab control's keys equal the page names, and its order (user
		/// selection, system file, role, settings, completion) sets the order of the steps. Page
		/// contents sit in panDummy panels on tabDummy until the constructor moves them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinGrid.UltraGridBand userOrGroupBand = new Infragistics.Win.UltraWinGrid.UltraGridBand("USR", -1);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAdminWizard));
			Infragistics.Win.UltraWinGrid.UltraGridColumn userOrGroupColumn = new Infragistics.Win.UltraWinGrid.UltraGridColumn("USR_NAME_AUTHOR");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("USR_NAME_TRANSCRIPTIONIST");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("USR_FILENAME");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("USR_FORROLE");
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridLayout ultraGridLayout1 = new Infragistics.Win.UltraWinGrid.UltraGridLayout();
			Infragistics.Win.UltraWinGrid.UltraGridLayout ultraGridLayout2 = new Infragistics.Win.UltraWinGrid.UltraGridLayout();
			Infragistics.Win.UltraWinGrid.UltraGridLayout ultraGridLayout3 = new Infragistics.Win.UltraWinGrid.UltraGridLayout();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab tpUserSel2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab tpSysSettFileSel2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab tpUserRole2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab tpSettings2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab tpCompletion2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			tpUserRoleAll = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			griUsers = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraGrid();
			tpUserRoleAuthors = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			tpUserRoleTypists = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			tpUserSel = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			panSharedTop = new System.Windows.Forms.Panel();
			sharedlbStepDesc = new System.Windows.Forms.Label();
			sharedlbStepName = new System.Windows.Forms.Label();
			tpSysSettFileSel = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			tpUserRole = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			tpSettings = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			tpCompletion = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			llTop = new LabeledLine();
			llBottom = new LabeledLine();
			grpUserSelection = new System.Windows.Forms.GroupBox();
            txtGroupDefinitionFilePath = new System.Windows.Forms.TextBox();
            cmbUserConfigFilesPath = new System.Windows.Forms.ComboBox();
			btnDeleteUser = new System.Windows.Forms.Button();
            lblGroupDefinitionFilePath = new System.Windows.Forms.Label();
            txtSystemDefaultSettingsFilePath = new System.Windows.Forms.TextBox();
			lblSystemDefaultSettingsFilePath = new System.Windows.Forms.Label();
			llRefreshUserList = new System.Windows.Forms.LinkLabel();
			btnUserConfigFilesPathBrowse = new System.Windows.Forms.Button();
			lblUserConfigFilesPath = new System.Windows.Forms.Label();
			btnCopyUserFile = new System.Windows.Forms.Button();
			lblSelectedUserSettingsFile = new System.Windows.Forms.Label();
			txtSelectedUserSettingsFile = new System.Windows.Forms.TextBox();
			lblBrowseUserSettings = new System.Windows.Forms.Label();
			lblSelectFromDefaultLocation = new System.Windows.Forms.Label();
			btnBrowseUser = new System.Windows.Forms.Button();
			btnNewUser = new System.Windows.Forms.Button();
			tcUserCategories = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			txtSelGlobalSettFile = new System.Windows.Forms.TextBox();
			btnBrowseSystemFile = new System.Windows.Forms.Button();
			lblSelGlobalSettFile = new System.Windows.Forms.Label();
			panRoleRadioButtons = new System.Windows.Forms.Panel();
			grpRootPath = new System.Windows.Forms.GroupBox();
			radUseCustomPath = new System.Windows.Forms.RadioButton();
			radUseSECentralDictRoot = new System.Windows.Forms.RadioButton();
			lblCustomFolderPathExplanation = new System.Windows.Forms.Label();
			radUseSELocalDictRoot = new System.Windows.Forms.RadioButton();
			chkIsCustomFolderPathUsed = new System.Windows.Forms.CheckBox();
			txtCustomRootFolderPath = new System.Windows.Forms.TextBox();
			radTransRole = new System.Windows.Forms.RadioButton();
			radAuthorRole = new System.Windows.Forms.RadioButton();
			lblRoles = new System.Windows.Forms.Label();
			sett = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsPanel();
			lblErrDesc = new System.Windows.Forms.Label();
			lblCompletionText = new System.Windows.Forms.Label();
			tab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			tpSharedControls = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			btnBack = new System.Windows.Forms.Button();
			btnNext = new System.Windows.Forms.Button();
			errDescription = new System.Windows.Forms.ErrorProvider(this.components);
			btnExit = new System.Windows.Forms.Button();
			btnFinish = new System.Windows.Forms.Button();
			tabDummy = new System.Windows.Forms.TabControl();
			tpSettingsDummy = new System.Windows.Forms.TabPage();
			panDummy01 = new System.Windows.Forms.Panel();
			tpUserRoleDummy = new System.Windows.Forms.TabPage();
			panDummy03 = new System.Windows.Forms.Panel();
			tpUserSelDummy = new System.Windows.Forms.TabPage();
			panDummy04 = new System.Windows.Forms.Panel();
			tpSysSettFileSelDummy = new System.Windows.Forms.TabPage();
			panDummy02 = new System.Windows.Forms.Panel();
			tpCompletionDummy = new System.Windows.Forms.TabPage();
			panDummy05 = new System.Windows.Forms.Panel();
			menuChooseCreationType = new System.Windows.Forms.ContextMenuStrip(this.components);
			miCreateNewUser = new System.Windows.Forms.ToolStripMenuItem();
			miUseExistingADUser = new System.Windows.Forms.ToolStripMenuItem();
			btnLockAllSettings = new Infragistics.Win.Misc.UltraButton();
			tpUserRoleAll.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(griUsers)).BeginInit();
			tpUserSel.SuspendLayout();
			panSharedTop.SuspendLayout();
			grpUserSelection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(tcUserCategories)).BeginInit();
			tcUserCategories.SuspendLayout();
			ultraTabSharedControlsPage1.SuspendLayout();
			panRoleRadioButtons.SuspendLayout();
			grpRootPath.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(tab)).BeginInit();
			tab.SuspendLayout();
			tpSharedControls.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(errDescription)).BeginInit();
			tabDummy.SuspendLayout();
			tpSettingsDummy.SuspendLayout();
			panDummy01.SuspendLayout();
			tpUserRoleDummy.SuspendLayout();
			panDummy03.SuspendLayout();
			tpUserSelDummy.SuspendLayout();
			panDummy04.SuspendLayout();
			tpSysSettFileSelDummy.SuspendLayout();
			panDummy02.SuspendLayout();
			tpCompletionDummy.SuspendLayout();
			panDummy05.SuspendLayout();
			menuChooseCreationType.SuspendLayout();
			this.SuspendLayout();
			// 
			// tpUserRoleAll
			// 
			tpUserRoleAll.Controls.Add(griUsers);
			resources.ApplyResources(tpUserRoleAll, "tpUserRoleAll");
			tpUserRoleAll.Name = "tpUserRoleAll";
			// 
			// griUsers
			// 
			griUsers.AutoApplySorting = true;
			userOrGroupColumn.Header.VisiblePosition = 0;
			ultraGridColumn1.Header.VisiblePosition = 1;
			ultraGridColumn2.Header.VisiblePosition = 2;
			ultraGridColumn3.Header.VisiblePosition = 3;
			userOrGroupBand.Columns.AddRange(new object[] {
            userOrGroupColumn,
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3});
			griUsers.DisplayLayout.BandsSerializer.Add(userOrGroupBand);
			appearance6.BorderColor = System.Drawing.SystemColors.Control;
			griUsers.DisplayLayout.Override.RowAppearance = appearance6;
			resources.ApplyResources(griUsers, "griUsers");
			griUsers.GridLinesVisible = true;
			griUsers.Layouts.Add(ultraGridLayout1);
			griUsers.Layouts.Add(ultraGridLayout2);
			griUsers.Layouts.Add(ultraGridLayout3);
			griUsers.Name = "griUsers";
			// 
			// tpUserRoleAuthors
			// 
			resources.ApplyResources(tpUserRoleAuthors, "tpUserRoleAuthors");
			tpUserRoleAuthors.Name = "tpUserRoleAuthors";
			// 
			// tpUserRoleTypists
			// 
			resources.ApplyResources(tpUserRoleTypists, "tpUserRoleTypists");
			tpUserRoleTypists.Name = "tpUserRoleTypists";
			// 
			// tpUserSel
			// 
			tpUserSel.Controls.Add(panSharedTop);
			resources.ApplyResources(tpUserSel, "tpUserSel");
			tpUserSel.Name = "tpUserSel";
			// 
			// panSharedTop
			// 
			panSharedTop.BackColor = System.Drawing.SystemColors.Window;
			panSharedTop.Controls.Add(sharedlbStepDesc);
			panSharedTop.Controls.Add(sharedlbStepName);
			resources.ApplyResources(panSharedTop, "panSharedTop");
			panSharedTop.Name = "panSharedTop";
			// 
			// sharedlbStepDesc
			// 
			resources.ApplyResources(sharedlbStepDesc, "sharedlbStepDesc");
			sharedlbStepDesc.Name = "sharedlbStepDesc";
			// 
			// sharedlbStepName
			// 
			resources.ApplyResources(sharedlbStepName, "sharedlbStepName");
			sharedlbStepName.Name = "sharedlbStepName";
			// 
			// tpSysSettFileSel
			// 
			resources.ApplyResources(tpSysSettFileSel, "tpSysSettFileSel");
			tpSysSettFileSel.Name = "tpSysSettFileSel";
			// 
			// tpUserRole
			// 
			resources.ApplyResources(tpUserRole, "tpUserRole");
			tpUserRole.Name = "tpUserRole";
			// 
			// tpSettings
			// 
			resources.ApplyResources(tpSettings, "tpSettings");
			tpSettings.Name = "tpSettings";
			// 
			// tpCompletion
			// 
			resources.ApplyResources(tpCompletion, "tpCompletion");
			tpCompletion.Name = "tpCompletion";
			// 
			// llTop
			// 
			resources.ApplyResources(llTop, "llTop");
			llTop.Name = "llTop";
			llTop.TabStop = false;
			// 
			// llBottom
			// 
			resources.ApplyResources(llBottom, "llBottom");
			llBottom.Name = "llBottom";
			llBottom.TabStop = false;
			// 
			// grpUserSelection
			// 
			resources.ApplyResources(grpUserSelection, "grpUserSelection");
			grpUserSelection.Controls.Add(txtGroupDefinitionFilePath);
			grpUserSelection.Controls.Add(cmbUserConfigFilesPath);
			grpUserSelection.Controls.Add(btnDeleteUser);
			grpUserSelection.Controls.Add(lblGroupDefinitionFilePath);
			grpUserSelection.Controls.Add(txtSystemDefaultSettingsFilePath);
			grpUserSelection.Controls.Add(lblSystemDefaultSettingsFilePath);
			grpUserSelection.Controls.Add(llRefreshUserList);
			grpUserSelection.Controls.Add(btnUserConfigFilesPathBrowse);
			grpUserSelection.Controls.Add(lblUserConfigFilesPath);
			grpUserSelection.Controls.Add(btnCopyUserFile);
			grpUserSelection.Controls.Add(lblSelectedUserSettingsFile);
			grpUserSelection.Controls.Add(txtSelectedUserSettingsFile);
			grpUserSelection.Controls.Add(lblBrowseUserSettings);
			grpUserSelection.Controls.Add(lblSelectFromDefaultLocation);
			grpUserSelection.Controls.Add(btnBrowseUser);
			grpUserSelection.Controls.Add(btnNewUser);
			grpUserSelection.Controls.Add(tcUserCategories);
			grpUserSelection.Name = "grpUserSelection";
			grpUserSelection.TabStop = false;
			// 
			// txtGroupDefinitionFilePath
			// 
			resources.ApplyResources(txtGroupDefinitionFilePath, "txtGroupDefinitionFilePath");
			txtGroupDefinitionFilePath.Name = "txtGroupDefinitionFilePath";
			txtGroupDefinitionFilePath.ReadOnly = true;
			// 
			// cmbUserConfigFilesPath
			// 
			this.cmbUserConfigFilesPath.FormattingEnabled = true;
			resources.ApplyResources(this.cmbUserConfigFilesPath, "cmbUserConfigFilesPath");
			this.cmbUserConfigFilesPath.Name = "cmbUserConfigFilesPath";
			// 
			// btnDeleteUser
			// 
			resources.ApplyResources(btnDeleteUser, "btnDeleteUser");
			btnDeleteUser.Name = "btnDeleteUser";
			btnDeleteUser.UseVisualStyleBackColor = true;
			// 
			// lblGroupDefinitionFilePath
			// 
			resources.ApplyResources(lblGroupDefinitionFilePath, "lblGroupDefinitionFilePath");
			lblGroupDefinitionFilePath.Name = "lblGroupDefinitionFilePath";
			// 
			// txtSystemDefaultSettingsFilePath
			// 
			resources.ApplyResources(txtSystemDefaultSettingsFilePath, "txtSystemDefaultSettingsFilePath");
			txtSystemDefaultSettingsFilePath.Name = "txtSystemDefaultSettingsFilePath";
			txtSystemDefaultSettingsFilePath.ReadOnly = true;
			// 
			// lblSystemDefaultSettingsFilePath
			// 
			resources.ApplyResources(lblSystemDefaultSettingsFilePath, "lblSystemDefaultSettingsFilePath");
			lblSystemDefaultSettingsFilePath.Name = "lblSystemDefaultSettingsFilePath";
			// 
			// llRefreshUserList
			// 
			resources.ApplyResources(llRefreshUserList, "llRefreshUserList");
			llRefreshUserList.Name = "llRefreshUserList";
			llRefreshUserList.TabStop = true;
			// 
			// btnUserConfigFilesPathBrowse
			// 
			resources.ApplyResources(this.btnUserConfigFilesPathBrowse, "btnUserConfigFilesPathBrowse");
			this.btnUserConfigFilesPathBrowse.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnUserConfigFilesPathBrowse.Name = "btnUserConfigFilesPathBrowse";
			// 
			// lblUserConfigFilesPath
			// 
			resources.ApplyResources(this.lblUserConfigFilesPath, "lblUserConfigFilesPath");
			this.lblUserConfigFilesPath.Name = "lblUserConfigFilesPath";
			// 
			// btnCopyUserFile
			// 
			resources.ApplyResources(btnCopyUserFile, "btnCopyUserFile");
			btnCopyUserFile.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCopyUserFile.Name = "btnCopyUserFile";
			// 
			// lblSelectedUserSettingsFile
			// 
			resources.ApplyResources(lblSelectedUserSettingsFile, "lblSelectedUserSettingsFile");
			lblSelectedUserSettingsFile.Name = "lblSelectedUserSettingsFile";
			// 
			// txtSelectedUserSettingsFile
			// 
			resources.ApplyResources(txtSelectedUserSettingsFile, "txtSelectedUserSettingsFile");
			txtSelectedUserSettingsFile.Name = "txtSelectedUserSettingsFile";
			// 
			// lblBrowseUserSettings
			// 
			resources.ApplyResources(lblBrowseUserSettings, "lblBrowseUserSettings");
			lblBrowseUserSettings.Name = "lblBrowseUserSettings";
			// 
			// lblSelectFromDefaultLocation
			// 
			resources.ApplyResources(lblSelectFromDefaultLocation, "lblSelectFromDefaultLocation");
			lblSelectFromDefaultLocation.Name = "lblSelectFromDefaultLocation";
			// 
			// btnBrowseUser
			// 
			resources.ApplyResources(btnBrowseUser, "btnBrowseUser");
			btnBrowseUser.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnBrowseUser.Name = "btnBrowseUser";
			// 
			// btnNewUser
			// 
			resources.ApplyResources(btnNewUser, "btnNewUser");
			btnNewUser.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnNewUser.Name = "btnNewUser";
			btnNewUser.Click += new System.EventHandler(btnNewUser_Click);
			// 
			// tcUserCategories
			// 
			resources.ApplyResources(tcUserCategories, "tcUserCategories");
			tcUserCategories.Controls.Add(ultraTabSharedControlsPage1);
			tcUserCategories.Controls.Add(tpUserRoleAll);
			tcUserCategories.Controls.Add(tpUserRoleAuthors);
			tcUserCategories.Controls.Add(tpUserRoleTypists);
			tcUserCategories.Name = "tcUserCategories";
			tcUserCategories.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            griUsers});
			tcUserCategories.SharedControlsPage = ultraTabSharedControlsPage1;
			ultraTab1.Key = "tpUserRoleAll";
			ultraTab1.TabPage = tpUserRoleAll;
			resources.ApplyResources(ultraTab1, "ultraTab1");
			ultraTab1.ForceApplyResources = "";
			ultraTab2.Key = "tpUserRoleAuthors";
			ultraTab2.TabPage = tpUserRoleAuthors;
			resources.ApplyResources(ultraTab2, "ultraTab2");
			ultraTab2.ForceApplyResources = "";
			ultraTab3.Key = "tpUserRoleTypists";
			ultraTab3.TabPage = tpUserRoleTypists;
			resources.ApplyResources(ultraTab3, "ultraTab3");
			ultraTab3.ForceApplyResources = "";
			tcUserCategories.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
			// 
			// ultraTabSharedControlsPage1
			// 
			ultraTabSharedControlsPage1.Controls.Add(griUsers);
			resources.ApplyResources(ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
			ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			// 
			// txtSelGlobalSettFile
			// 
			resources.ApplyResources(txtSelGlobalSettFile, "txtSelGlobalSettFile");
			txtSelGlobalSettFile.Name = "txtSelGlobalSettFile";
			// 
			// btnBrowseSystemFile
			// 
			resources.ApplyResources(btnBrowseSystemFile, "btnBrowseSystemFile");
			btnBrowseSystemFile.Name = "btnBrowseSystemFile";
			// 
			// lblSelGlobalSettFile
			// 
			resources.ApplyResources(lblSelGlobalSettFile, "lblSelGlobalSettFile");
			lblSelGlobalSettFile.Name = "lblSelGlobalSettFile";
			// 
			// panRoleRadioButtons
			// 
			resources.ApplyResources(panRoleRadioButtons, "panRoleRadioButtons");
			panRoleRadioButtons.Controls.Add(grpRootPath);
			panRoleRadioButtons.Controls.Add(radTransRole);
			panRoleRadioButtons.Controls.Add(radAuthorRole);
			panRoleRadioButtons.Name = "panRoleRadioButtons";
			// 
			// grpRootPath
			// 
			resources.ApplyResources(grpRootPath, "grpRootPath");
			grpRootPath.Controls.Add(radUseCustomPath);
			grpRootPath.Controls.Add(radUseSECentralDictRoot);
			grpRootPath.Controls.Add(lblCustomFolderPathExplanation);
			grpRootPath.Controls.Add(radUseSELocalDictRoot);
			grpRootPath.Controls.Add(chkIsCustomFolderPathUsed);
			grpRootPath.Controls.Add(txtCustomRootFolderPath);
			grpRootPath.Name = "grpRootPath";
			grpRootPath.TabStop = false;
			// 
			// radUseCustomPath
			// 
			resources.ApplyResources(radUseCustomPath, "radUseCustomPath");
			radUseCustomPath.Name = "radUseCustomPath";
			radUseCustomPath.TabStop = true;
			radUseCustomPath.UseVisualStyleBackColor = true;
			radUseCustomPath.CheckedChanged += new System.EventHandler(this.radUseCustomPath_CheckedChanged);
			// 
			// radUseSECentralDictRoot
			// 
			resources.ApplyResources(radUseSECentralDictRoot, "radUseSECentralDictRoot");
			radUseSECentralDictRoot.Name = "radUseSECentralDictRoot";
			radUseSECentralDictRoot.UseVisualStyleBackColor = true;
			// 
			// lblCustomFolderPathExplanation
			// 
			resources.ApplyResources(lblCustomFolderPathExplanation, "lblCustomFolderPathExplanation");
			lblCustomFolderPathExplanation.Name = "lblCustomFolderPathExplanation";
			// 
			// radUseSELocalDictRoot
			// 
			resources.ApplyResources(radUseSELocalDictRoot, "radUseSELocalDictRoot");
			radUseSELocalDictRoot.Checked = true;
			radUseSELocalDictRoot.Name = "radUseSELocalDictRoot";
			radUseSELocalDictRoot.TabStop = true;
			radUseSELocalDictRoot.UseVisualStyleBackColor = true;
			// 
			// chkIsCustomFolderPathUsed
			// 
			resources.ApplyResources(chkIsCustomFolderPathUsed, "chkIsCustomFolderPathUsed");
			chkIsCustomFolderPathUsed.Name = "chkIsCustomFolderPathUsed";
			chkIsCustomFolderPathUsed.CheckedChanged += new System.EventHandler(this.chkIsCustomFolderPathUsed_CheckedChanged);
			// 
			// txtCustomRootFolderPath
			// 
			resources.ApplyResources(txtCustomRootFolderPath, "txtCustomRootFolderPath");
			txtCustomRootFolderPath.Name = "txtCustomRootFolderPath";
			txtCustomRootFolderPath.TextChanged += new System.EventHandler(this.txtCustomRootFolderPath_TextChanged);
			// 
			// radTransRole
			// 
			resources.ApplyResources(radTransRole, "radTransRole");
			radTransRole.Name = "radTransRole";
			radTransRole.CheckedChanged += new System.EventHandler(this.radRole_CheckedChanged);
			// 
			// radAuthorRole
			// 
			resources.ApplyResources(radAuthorRole, "radAuthorRole");
			radAuthorRole.Name = "radAuthorRole";
			radAuthorRole.CheckedChanged += new System.EventHandler(this.radRole_CheckedChanged);
			// 
			// lblRoles
			// 
			resources.ApplyResources(lblRoles, "lblRoles");
			lblRoles.Name = "lblRoles";
			// 
			// sett
			// 
			resources.ApplyResources(sett, "sett");
			sett.AppType = Zentevik.GALNENIA.SpeechExec.Common.Enums.WorklistAppType.Undefined;
			sett.DpmConnectionStatus = null;
			sett.IsDpmConnected = false;
			sett.IsSRLicenseAvailable = false;
			sett.Name = "sett";
			sett.OperatingMode = Zentevik.GALNENIA.SpeechExec.Common.GroupSettings.Datasets.enOperatingMode.Undefined;
			sett.SelectedTabPageInNode = Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsPanel.SelectableTabPage.Settings;
			sett.SelectedTreeNodeKey = UICommonStrings.DBCOL_NAME_FLDR_ROLE;
			sett.SettingsObject = null;
			sett.UserRole = Zentevik.GALNENIA.SpeechExec.Shared.enWorklistUserRoleEnum.Undefined;
			sett.WorkingStyle = default(Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsWorkingStyleEnum);
			sett.WorklistFunctionality = null;
			// 
			// lblErrDesc
			// 
			resources.ApplyResources(lblErrDesc, "lblErrDesc");
			errDescription.SetError(lblErrDesc, resources.GetString("lblErrDesc.Error"));
			errDescription.SetIconAlignment(lblErrDesc, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblErrDesc.IconAlignment"))));
			lblErrDesc.Name = "lblErrDesc";
			// 
			// lblCompletionText
			// 
			resources.ApplyResources(lblCompletionText, "lblCompletionText");
			lblCompletionText.Name = "lblCompletionText";
			// 
			// tab
			// 
			resources.ApplyResources(tab, "tab");
			tab.Controls.Add(tpSharedControls);
			tab.Controls.Add(tpUserRole);
			tab.Controls.Add(tpUserSel);
			tab.Controls.Add(tpSettings);
			tab.Controls.Add(tpCompletion);
			tab.Controls.Add(tpSysSettFileSel);
			tab.Name = "tab";
			tab.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            panSharedTop});
			tab.SharedControlsPage = tpSharedControls;
			tab.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio2005;
			tpUserSel2.Key = "tpUserSel";
			tpUserSel2.TabPage = tpUserSel;
			resources.ApplyResources(tpUserSel2, "ultraTab4");
			tpUserSel2.ForceApplyResources = "";
			tpSysSettFileSel2.Key = "tpSysSettFileSel";
			tpSysSettFileSel2.TabPage = tpSysSettFileSel;
			tpUserRole2.Key = "tpUserRole";
			tpUserRole2.TabPage = tpUserRole;
			resources.ApplyResources(tpUserRole2, "ultraTab6");
			tpUserRole2.ForceApplyResources = "";
			tpSettings2.Key = "tpSettings";
			tpSettings2.TabPage = tpSettings;
			resources.ApplyResources(tpSettings2, "ultraTab7");
			tpSettings2.ForceApplyResources = "";
			tpCompletion2.Key = "tpCompletion";
			tpCompletion2.TabPage = tpCompletion;
			resources.ApplyResources(tpCompletion2, "ultraTab8");
			tpCompletion2.ForceApplyResources = "";
			tab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            tpUserSel2,
            tpSysSettFileSel2,
            tpUserRole2,
            tpSettings2,
            tpCompletion2});
			tab.TabStop = false;
			// 
			// tpSharedControls
			// 
			tpSharedControls.Controls.Add(panSharedTop);
			resources.ApplyResources(tpSharedControls, "tpSharedControls");
			tpSharedControls.Name = "tpSharedControls";
			// 
			// btnBack
			// 
			resources.ApplyResources(btnBack, "btnBack");
			btnBack.Name = "btnBack";
			btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// btnNext
			// 
			resources.ApplyResources(btnNext, "btnNext");
			btnNext.Name = "btnNext";
			btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// errDescription
			// 
			this.errDescription.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errDescription.ContainerControl = this;
			resources.ApplyResources(this.errDescription, "errDescription");
			// 
			// btnExit
			// 
			resources.ApplyResources(btnExit, "btnExit");
			btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnExit.Name = "btnExit";
			btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnFinish
			// 
			resources.ApplyResources(btnFinish, "btnFinish");
			btnFinish.Name = "btnFinish";
			btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// tabDummy
			// 
			tabDummy.Controls.Add(tpSettingsDummy);
			tabDummy.Controls.Add(tpUserRoleDummy);
			tabDummy.Controls.Add(tpUserSelDummy);
			tabDummy.Controls.Add(tpSysSettFileSelDummy);
			tabDummy.Controls.Add(tpCompletionDummy);
			resources.ApplyResources(tabDummy, "tabDummy");
			tabDummy.Name = "tabDummy";
			tabDummy.SelectedIndex = 0;
			// 
			// tpSettingsDummy
			// 
			tpSettingsDummy.Controls.Add(panDummy01);
			resources.ApplyResources(tpSettingsDummy, "tpSettingsDummy");
			tpSettingsDummy.Name = "tpSettingsDummy";
			// 
			// panDummy01
			// 
			panDummy01.Controls.Add(sett);
			panDummy01.Controls.Add(lblErrDesc);
			resources.ApplyResources(panDummy01, "panDummy01");
			panDummy01.Name = "panDummy01";
			// 
			// tpUserRoleDummy
			// 
			tpUserRoleDummy.Controls.Add(panDummy03);
			resources.ApplyResources(tpUserRoleDummy, "tpUserRoleDummy");
			tpUserRoleDummy.Name = "tpUserRoleDummy";
			// 
			// panDummy03
			// 
			panDummy03.Controls.Add(panRoleRadioButtons);
			panDummy03.Controls.Add(lblRoles);
			resources.ApplyResources(panDummy03, "panDummy03");
			panDummy03.Name = "panDummy03";
			// 
			// tpUserSelDummy
			// 
			tpUserSelDummy.Controls.Add(panDummy04);
			resources.ApplyResources(tpUserSelDummy, "tpUserSelDummy");
			tpUserSelDummy.Name = "tpUserSelDummy";
			// 
			// panDummy04
			// 
			panDummy04.Controls.Add(grpUserSelection);
			resources.ApplyResources(panDummy04, "panDummy04");
			panDummy04.Name = "panDummy04";
			// 
			// tpSysSettFileSelDummy
			// 
			tpSysSettFileSelDummy.Controls.Add(panDummy02);
			resources.ApplyResources(tpSysSettFileSelDummy, "tpSysSettFileSelDummy");
			tpSysSettFileSelDummy.Name = "tpSysSettFileSelDummy";
			// 
			// panDummy02
			// 
			panDummy02.Controls.Add(txtSelGlobalSettFile);
			panDummy02.Controls.Add(lblSelGlobalSettFile);
			panDummy02.Controls.Add(btnBrowseSystemFile);
			resources.ApplyResources(panDummy02, "panDummy02");
			panDummy02.Name = "panDummy02";
			// 
			// tpCompletionDummy
			// 
			tpCompletionDummy.Controls.Add(panDummy05);
			resources.ApplyResources(tpCompletionDummy, "tpCompletionDummy");
			tpCompletionDummy.Name = "tpCompletionDummy";
			// 
			// panDummy05
			// 
			panDummy05.Controls.Add(lblCompletionText);
			resources.ApplyResources(panDummy05, "panDummy05");
			panDummy05.Name = "panDummy05";
			// 
			// menuChooseCreationType
			// 
			this.menuChooseCreationType.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateNewUser,
            this.miUseExistingADUser});
			this.menuChooseCreationType.Name = "menuChooseCreationType";
			this.menuChooseCreationType.ShowImageMargin = false;
			resources.ApplyResources(this.menuChooseCreationType, "menuChooseCreationType");
			// 
			// miCreateNewUser
			// 
			this.miCreateNewUser.Name = "miCreateNewUser";
			resources.ApplyResources(this.miCreateNewUser, "miCreateNewUser");
			this.miCreateNewUser.Click += new System.EventHandler(miCreateNewUser_Click);
			// 
			// miUseExistingADUser
			// 
			this.miUseExistingADUser.Name = "miUseExistingADUser";
			resources.ApplyResources(this.miUseExistingADUser, "miUseExistingADUser");
			this.miUseExistingADUser.Click += new System.EventHandler(miUseExistingADUser_Click);
			// 
			// btnLockAllSettings
			// 
			resources.ApplyResources(btnLockAllSettings, "btnLockAllSettings");
			btnLockAllSettings.Name = "btnLockAllSettings";
			btnLockAllSettings.Click += new System.EventHandler(btnLockAllSettings_Click);
			// 
			// FrmAdminWizard
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = btnExit;
			this.Controls.Add(btnLockAllSettings);
			this.Controls.Add(llTop);
			this.Controls.Add(tabDummy);
			this.Controls.Add(btnFinish);
			this.Controls.Add(btnExit);
			this.Controls.Add(btnBack);
			this.Controls.Add(btnNext);
			this.Controls.Add(tab);
			this.Controls.Add(llBottom);
			this.Name = "FrmAdminWizard";
			this.ShowInTaskbar = true;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Load += new System.EventHandler(this.FrmAdminWizard_Load);
			tpUserRoleAll.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(griUsers)).EndInit();
			tpUserSel.ResumeLayout(false);
			panSharedTop.ResumeLayout(false);
			grpUserSelection.ResumeLayout(false);
			grpUserSelection.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(tcUserCategories)).EndInit();
			tcUserCategories.ResumeLayout(false);
			ultraTabSharedControlsPage1.ResumeLayout(false);
			panRoleRadioButtons.ResumeLayout(false);
			grpRootPath.ResumeLayout(false);
			grpRootPath.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(tab)).EndInit();
			tab.ResumeLayout(false);
			tpSharedControls.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(errDescription)).EndInit();
			tabDummy.ResumeLayout(false);
			tpSettingsDummy.ResumeLayout(false);
			panDummy01.ResumeLayout(false);
			tpUserRoleDummy.ResumeLayout(false);
			panDummy03.ResumeLayout(false);
			tpUserSelDummy.ResumeLayout(false);
			panDummy04.ResumeLayout(false);
			tpSysSettFileSelDummy.ResumeLayout(false);
			panDummy02.ResumeLayout(false);
			panDummy02.PerformLayout();
			tpCompletionDummy.ResumeLayout(false);
			panDummy05.ResumeLayout(false);
			menuChooseCreationType.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion //Generated Code


	}
}

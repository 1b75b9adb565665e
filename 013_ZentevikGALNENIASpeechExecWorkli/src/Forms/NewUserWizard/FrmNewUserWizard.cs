/*
 * Shows a modal wizard dialog that takes a new user through setup pages held in a NewUserWizard
 * control and writes the chosen settings back on Finish. showWizard hands the current user
 * settings to the form, and the SettingsObject setter loads them into the pages and fills in a
 * user name. Back and Next both run changeActiveTab, which moves between pages, applies changes on
 * the last page, then refreshes the title and buttons. Events from the pages about the user name
 * and Dragon users turn the Next button on or off as the input changes.
 */
using System;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.NewUserWizard;
using SpeechExec.Core.UI.WinForms.Styling;
using Zentevik.GALNENIA.SpeechExec.UICommon.Properties;
using Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard.Resources;
using Infragistics.Win.Misc;
using System.Drawing;
using Infragistics.Win;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.NewUserWizard
{
    public class FrmNewUserWizard : FrmBase
    {
        private UltraButton btnBack;
        private UltraButton btnNext;
        private UltraButton btnCancel;
        private UltraLabel lblTitle;
        /// <summary>
        /// Page host control; navigation, help IDs and settings transfer all go through it.
        /// </summary>
        private NewUserWizard newUserWizard;
        private UltraButton btnHelp;
        private System.ComponentModel.Container components = null;


        public FrmNewUserWizard()
            : base()
        {
            Trace.LogEnter("FrmNewUserWizard", "FrmNewUserWizard");
            InitializeComponent();

            this.RestoreSizeInFirstPaint = false;

            this.BackColor = StyleConstants.DefaultWindowBackgroundColor;
            this.lblTitle.Appearance.ImageBackground = Zentevik.GALNENIA.SpeechExec.UICommon.Properties.Resources.wizard_title_gradient;
            this.StartPosition = FormStartPosition.CenterParent;

            newUserWizard.OnUserNameTextChanged += new EventHandler(newUserWizard_OnUserNameTextChanged);
            newUserWizard.OnUseWindowsUserNameRadioButtonCheckedChanged += new EventHandler(newUserWizard_OnUseWindowsUserNameRadioButtonCheckedChanged);
            newUserWizard.SelectedDragonUserChanged += NewUserWizard_OnSelectedDragonUserChanged;
            // Passing the designer text back through TitleText gives it the same two-space indent
            // every later page title gets.
            TitleText = lblTitle.Text;
            // This clears the gradient set a few lines above, so the label shows only the flat
            // colours that follow.
            lblTitle.Appearance.ImageBackground = null;
            lblTitle.Appearance.BackColor = Color.FromArgb(230, 242, 251);
            lblTitle.Appearance.ForeColor = Color.FromArgb(42, 90, 125);
            lblTitle.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            lblTitle.Font = new Font(new FontFamily("Calibri"), 22, FontStyle.Regular, GraphicsUnit.Point);
            
            // Moving the page control up 20 pixels and making it 20 pixels taller keeps its bottom
            // edge where it was. BringToFront draws it over any control it now overlaps.
            this.newUserWizard.Top -= 20;
            this.newUserWizard.Height += 20;
            this.newUserWizard.BringToFront();
        }

        #region public methods

        /// <summary>
        /// Shows the wizard over the main window with the user's settings (at start, while the setting
        /// WL_STARTUP_NEW_USER_WIZARD says so); Finish stores them.
        /// </summary>
        internal static void showWizard(IWin32Window owner)
        {
            Trace.LogEnter("FrmNewUserWizard", "showWizard");
            using (FrmNewUserWizard wizard = new FrmNewUserWizard())
            {
                wizard.SettingsObject = UserSettController.I.SettingsObject;
                // Only an OK result, set when Next is pressed on the last page, reaches save.
                // Cancel or closing the window skips it.
                if (wizard.ShowDialog(owner) == DialogResult.OK)
                    UserSettController.I.save();
            }
        }

        public override void ShowHelp()
        {
            Trace.LogEnter("FrmNewUserWizard", "ShowHelp");
            // Copies the help ID of the page now shown, so help opens for that page and not for
            // the whole form.
            this.HelpID = newUserWizard.HelpID;
            base.ShowHelp();
        }

        #endregion

        #region public properties

        public UserSettingsBase SettingsObject
        {
            // Because of the as-cast, this returns null when the control holds a settings object
            // that is not a UserSettingsBase.
            get { return newUserWizard.SettingsObject as UserSettingsBase; }
            set
            {
                newUserWizard.SettingsObject = (SettingsBase)value;
                newUserWizard.transferSettingsToControls();
                // The name is set after the transfer into the controls. For example, an empty
                // User_DisplayedName makes the field show SpeechExecEnvironment.I.UserName.
                newUserWizard.UserNameText = UserSettController.QuickAccess.User_DisplayedName == "" ? SpeechExecEnvironment.I.UserName : UserSettController.QuickAccess.User_DisplayedName;
            }
        }

        #endregion

        #region event handlers

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmNewUserWizard", "btnCancel_Click");
            // The designer also gives btnCancel DialogResult.Cancel and makes it the form's
            // CancelButton, so Esc ends the dialog the same way.
            this.DialogResult = DialogResult.Cancel;
        }

        #endregion

        #region private properties

        private string TitleText
        {
            // For example, a value of "Setup" becomes "  Setup".
            set { this.lblTitle.Text = "  " + value; }
        }

        #endregion

        #region private methods

        private void changeActiveTab(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmNewUserWizard", "changeActiveTab");
            // Shared Click handler for Back and Next. Any other sender returns before the buttons
            // are refreshed.
            if (sender.Equals(this.btnBack))
                this.TitleText = this.newUserWizard.ShowPreviousPage();
            else if (sender.Equals(this.btnNext))
            {
                if (newUserWizard.IsLastPage)
                {
                    // Changes are applied before DialogResult is set. The modal form closes once
                    // the handler returns, but the lines below still run first.
                    newUserWizard.ApplyChanges();
                    this.DialogResult = DialogResult.OK;
                }
                // The pedal style is stored before leaving the foot-control page.
                if (newUserWizard.IsFootControlWizardPage)
                    newUserWizard.SetFootControlPedalStyle();
                this.TitleText = this.newUserWizard.ShowNextPage();
            }
            else
                return;
            // Refreshes the buttons for the new page. Back is off on the first page, and Next is
            // off only on the user-name page while the name is invalid. Next reads Finish on the
            // last page.
            this.btnBack.Enabled = !this.newUserWizard.IsFirstPage;
            this.btnNext.Enabled = !this.newUserWizard.IsUserNamePage || this.IsUserNameValid;
            this.btnNext.Text = newUserWizard.IsLastPage ? DevConfWizResources.NEXT_BUTTON_TEXT_FINISH : DevConfWizResources.NEXT_BUTTON_TEXT_NEXT;
        }

        private void newUserWizard_OnUserNameTextChanged(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmNewUserWizard", "newUserWizard_OnUserNameTextChanged");
            this.btnNext.Enabled = this.IsUserNameValid;
        }

        private void newUserWizard_OnUseWindowsUserNameRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmNewUserWizard", "newUserWizard_OnUseWindowsUserNameRadioButtonCheckedChanged");
            this.btnNext.Enabled = this.IsUserNameValid;
        }

        private void NewUserWizard_OnSelectedDragonUserChanged(bool noDragonUsersFound)
        {
            Trace.LogEnter(nameof(FrmNewUserWizard), "NewUserWizard_OnUseDragonUserNameRadioButtonCheckedChanged");
            // When no Dragon users are found, Next stays disabled until this event reports
            // otherwise.
            this.btnNext.Enabled = !noDragonUsersFound;
        }

        private bool IsUserNameValid
        {
            get
            {
                // If the custom-name option is off, the name is valid. Otherwise the trimmed text
                // must be non-empty: "   " trims to "", gives false, and disables Next.
                return !this.newUserWizard.UseCustomUserNameRadioButtonChecked ||
                  !string.IsNullOrEmpty(this.newUserWizard.UserNameText.Trim());
            }
        }

        #endregion
        #region Windows Form Designer generated code

        protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not from the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

        #region Designer

        /// <summary>
        /// Back and Next share changeActiveTab, and Next is the AcceptButton, so Enter also
        /// advances. The page control starts with no settings until SettingsObject is assigned.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Zentevik.GALNENIA.SpeechExec.Worklist.Forms.NewUserWizard.FrmNewUserWizard));
            this.btnBack = new Infragistics.Win.Misc.UltraButton();
            this.btnNext = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.newUserWizard = new Zentevik.GALNENIA.SpeechExec.Worklist.Forms.NewUserWizard.NewUserWizard();
            this.lblTitle = new Infragistics.Win.Misc.UltraLabel();
            this.btnHelp = new Infragistics.Win.Misc.UltraButton();
            this.SuspendLayout();
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new System.EventHandler(this.changeActiveTab);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Click += new System.EventHandler(this.changeActiveTab);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // newUserWizard
            // 
            resources.ApplyResources(this.newUserWizard, "newUserWizard");
            this.newUserWizard.AppType = Zentevik.GALNENIA.SpeechExec.Common.Enums.WorklistAppType.Worklist;
            this.newUserWizard.Name = "newUserWizard";
            this.newUserWizard.SettingsObject = null;
            this.newUserWizard.UserNameText = "";
            this.newUserWizard.UserRole = Zentevik.GALNENIA.SpeechExec.Shared.enWorklistUserRoleEnum.Undefined;
            this.newUserWizard.WorkingStyle = Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsWorkingStyleEnum.ssAny;
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            appearance1.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "FontData|";
            this.lblTitle.Appearance = appearance1;
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Name = "lblTitle";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            // 
            // FrmNewUserWizard
            // 
            this.AcceptButton = this.btnNext;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.newUserWizard);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnBack);
            this.Name = "FrmNewUserWizard";
            this.ResumeLayout(false);
        }
        #endregion
    }
}

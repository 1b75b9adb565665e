/*
 * Lets the user pick a role for a new user: author, transcriptionist or both. The last role
 * confirmed with OK is kept in a static field shared by every instance of the dialog. OnShown
 * checks the radio button that matches that field, and OK writes the checked button back into it.
 * Cancel leaves the field unchanged. SelectedNewRole reads the field, so after Cancel it still
 * reports the earlier choice, or ALL if OK was never pressed.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Admin
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using Zentevik.GALNENIA.SpeechExec.Common;
    using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

    /// <summary>
    /// Dialog to choose the role of a new user.
    /// </summary>
    internal class FrmNewUserRoleSelection : FrmBase
    {
        private IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox grpRadioButtons;
        private Label lblSpecifyRole;
        private RadioButton radBoth;
        private RadioButton radTranscriptionist;
        private RadioButton radAuthor;

        // last selected role, kept across dialog instances:
        private static enNewUserRoleEnum m_preSelectedRadioButton = enNewUserRoleEnum.ALL;




        /// <summary>
        /// Constructor.
        /// </summary>
        internal FrmNewUserRoleSelection()
        {
            Trace.LogEnter("FrmNewUserRoleSelection", "FrmNewUserRoleSelection");
            InitializeComponent();
            // In the designer, skip the runtime defaults below.
            if (DesignMode)
            {
                return;
            }
            // Sets a default check; OnShown later replaces it with the remembered role.
            radBoth.Checked = true;
            UseF1Help = false;
        }




        /// <summary>
        /// Get the selected role:
        /// </summary>
        internal enNewUserRoleEnum SelectedNewRole
        {
            get
            {
                // Reads the shared static value, not the radio buttons, so it reflects this dialog
                // only after OK.
                return m_preSelectedRadioButton;
            }
        }




        protected override void OnShown(EventArgs e)
        {
            Trace.LogEnter("FrmNewUserRoleSelection", "OnShown");
            base.OnShown(e);
            try
            {
                RadioButton radToCheck;
                // Any value other than AUTH or TRAN, such as ALL, maps to the both button.
                if (m_preSelectedRadioButton == enNewUserRoleEnum.AUTH)
                {
                    radToCheck = radAuthor;
                }
                else if (m_preSelectedRadioButton == enNewUserRoleEnum.TRAN)
                {
                    radToCheck = radTranscriptionist;
                }
                else
                {
                    radToCheck = radBoth;
                }
                // Checking one button unchecks the others, since all three sit in the same group
                // box.
                radToCheck.Checked = true;
            }
            catch
            {
            }
        }




        private void btnOK_Click(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmNewUserRoleSelection", "btnOK_Click");
            // Records the choice so SelectedNewRole returns it once the modal dialog has closed.
            storeCheckedRadioButton();
            DialogResult = DialogResult.OK;
        }




        private void storeCheckedRadioButton()
        {
            Trace.LogEnter("FrmNewUserRoleSelection", "storeCheckedRadioButton");
            // If no button is checked, the else branch records ALL.
            if (radAuthor.Checked)
            {
                m_preSelectedRadioButton = enNewUserRoleEnum.AUTH;
            }
            else if (radTranscriptionist.Checked)
            {
                m_preSelectedRadioButton = enNewUserRoleEnum.TRAN;
            }
            else
            {
                m_preSelectedRadioButton = enNewUserRoleEnum.ALL;
            }
        }




        private void btnCancel_Click(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmNewUserRoleSelection", "btnCancel_Click");
            DialogResult = DialogResult.Cancel;
        }




        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }




        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmNewUserRoleSelection));
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.grpRadioButtons = new GroupBox();
            this.radBoth = new RadioButton();
            this.radTranscriptionist = new RadioButton();
            this.radAuthor = new RadioButton();
            this.lblSpecifyRole = new Label();
            this.grpRadioButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.Cancel;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // grpRadioButtons
            // 
            resources.ApplyResources(this.grpRadioButtons, "grpRadioButtons");
            this.grpRadioButtons.Controls.Add(this.radBoth);
            this.grpRadioButtons.Controls.Add(this.radTranscriptionist);
            this.grpRadioButtons.Controls.Add(this.radAuthor);
            this.grpRadioButtons.Controls.Add(this.lblSpecifyRole);
            this.grpRadioButtons.Name = "grpRadioButtons";
            this.grpRadioButtons.TabStop = false;
            // 
            // radBoth
            // 
            resources.ApplyResources(this.radBoth, "radBoth");
            this.radBoth.Name = "radBoth";
            this.radBoth.TabStop = true;
            this.radBoth.UseVisualStyleBackColor = true;
            // 
            // radTranscriptionist
            // 
            resources.ApplyResources(this.radTranscriptionist, "radTranscriptionist");
            this.radTranscriptionist.Name = "radTranscriptionist";
            this.radTranscriptionist.TabStop = true;
            this.radTranscriptionist.UseVisualStyleBackColor = true;
            // 
            // radAuthor
            // 
            resources.ApplyResources(this.radAuthor, "radAuthor");
            this.radAuthor.Name = "radAuthor";
            this.radAuthor.TabStop = true;
            this.radAuthor.UseVisualStyleBackColor = true;
            // 
            // lblSpecifyRole
            // 
            resources.ApplyResources(this.lblSpecifyRole, "lblSpecifyRole");
            this.lblSpecifyRole.Name = "lblSpecifyRole";
            // 
            // FrmNewUserRoleSelection
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.grpRadioButtons);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "FrmNewUserRoleSelection";
            this.grpRadioButtons.ResumeLayout(false);
            this.grpRadioButtons.PerformLayout();
            this.ResumeLayout(false);
        }

    } // eof class
} // eof namespace

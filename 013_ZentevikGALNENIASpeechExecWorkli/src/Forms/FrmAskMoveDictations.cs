/*
 * Modal prompt that asks whether dictations should move to a new folder, with a checkbox for
 * moving subfolders as well. The constructor builds the designer controls and then sets the
 * localized texts, the question icon and the colors. Yes closes with DialogResult.Yes, and No or
 * Escape closes with Cancel. The checkbox state is copied into a field that the caller reads
 * through IsMoveSubfoldersCheckboxChecked after the dialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
    /// <summary>
    /// Asks whether dictations should be moved to the new folder.
    /// </summary>
    public class FrmAskMoveDictations : FrmBase
    {
        #region designer generated code

        private PictureBox pic;
        private Label lblMessage;
        private Button btnYes;
        private Button btnNo;
        private CheckBox chkMoveSubfolders;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Local variables

        /// <summary>
        /// Starts true to match the checkbox's checked default, so the property is correct even if
        /// the box is never touched.
        /// </summary>
        private bool m_bMoveSubfoldersCheckboxChecked = true;

        #endregion Local variables

        #region Constructor / Destructor

        internal FrmAskMoveDictations()
        {
            Trace.LogEnter("FrmAskMoveDictations", "FrmAskMoveDictations");

            InitializeComponent();

            if (DesignMode)
            {
                return;
            }

            // set texts
            Text = Resources.WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC;
            lblMessage.Text = Resources.WLStrings.MESSAGE_CONFIRM_MOVE_DICTATIONS_TO_NEW_FOLDER;
            // The system question icon is turned into a bitmap for the picture box.
            pic.Image = Bitmap.FromHicon(SystemIcons.Question.Handle);
            BackColor = Color.White;
            ForeColor = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultForeColor;
            lblMessage.ForeColor = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultForeColor;
        }
        #endregion Constructor / Destructor

        #region Internal methods

        internal bool IsMoveSubfoldersCheckboxChecked
        {
            get { return m_bMoveSubfoldersCheckboxChecked; }
        }

        #endregion Internal methods

        #region Local methods

        private void closeWithNo()
        {
            Trace.LogEnter("FrmAskMoveDictations", "closeWithNo");

            // DialogResult must be set on the form's thread; calls from other threads run this
            // method again there through Invoke.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => closeWithNo()));
            }
            else
            {
                // Setting DialogResult on a modal form closes it; the caller sees Cancel rather
                // than No.
                DialogResult = DialogResult.Cancel;
            }
        }

        private void closeWithYes()
        {
            Trace.LogEnter("FrmAskMoveDictations", "closeWithYes");

            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => closeWithYes()));
            }
            else
            {
                // Yes is the only result that means consent; AcceptButton makes the Enter key take
                // this path.
                DialogResult = DialogResult.Yes;
            }
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmAskMoveDictations", "btnNo_Click");
            closeWithNo();
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmAskMoveDictations", "btnYes_Click");
            closeWithYes();
        }

        private void chkMoveSubfolders_CheckedChanged(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmAskMoveDictations", "chkMoveSubfolders_CheckedChanged");
            // Kept in a field so the answer can still be read after the dialog closes.
            m_bMoveSubfoldersCheckboxChecked = chkMoveSubfolders.Checked;
        }

        #endregion Local methods

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAskMoveDictations));
            this.pic = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.chkMoveSubfolders = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.SuspendLayout();
            // 
            // pic
            // 
            resources.ApplyResources(this.pic, "pic");
            this.pic.Name = "pic";
            this.pic.TabStop = false;
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.Name = "btnYes";
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // btnNo
            // 
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnNo.Name = "btnNo";
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // chkMoveSubfolders
            // 
            resources.ApplyResources(this.chkMoveSubfolders, "chkMoveSubfolders");
            this.chkMoveSubfolders.Checked = true;
            this.chkMoveSubfolders.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMoveSubfolders.Name = "chkMoveSubfolders";
            this.chkMoveSubfolders.CheckedChanged += new System.EventHandler(this.chkMoveSubfolders_CheckedChanged);
            // 
            // FrmAskMoveDictations
            // 
            this.AcceptButton = this.btnYes;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnNo;
            this.Controls.Add(this.chkMoveSubfolders);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.pic);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnYes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "FrmAskMoveDictations";
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Windows Forms Designer generated code
    }
}

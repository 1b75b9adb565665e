/*
 * A compact notice dialog with an icon, a message label and an OK button, which dismisses itself
 * six seconds after ShowDialog. Derived forms set DialogMessageText and DialogIcon. ShowDialog
 * arms the inherited timer before the modal loop starts. If the user does nothing, the dialog
 * returns the inherited auto-dismiss result; Enter, Esc or the button return OK, because btnOK is
 * both the accept button and the cancel button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.AutoDismiss
{
    public class FrmDPMAutoDismissBase : FrmAutoDismissBase
    {
        #region WIN Designer

        private System.ComponentModel.IContainer components = null;
        private MessageBoxIcon m_icon;
        protected Label lblMessage;
        protected Button btnOK;
        private PictureBox pic;
        private Panel panel1;

        public FrmDPMAutoDismissBase()
        {
            Trace.LogEnter("FrmDPMAutoDismissBase", "FrmDPMAutoDismissBase");
            // This call is required by the Windows Form Designer.
            RestoreSizeInFirstPaint = false;
            InitializeComponent();
            // Set after InitializeComponent and before any ShowDialog, so SetAutoCloseTimer
            // converts these six seconds into 6000 ms.
            AutoCloseIntervalSeconds = 6;
        }

        public override DialogResult ShowDialog(System.Windows.Forms.IWin32Window owner)
        {
            Trace.LogEnter("FrmDPMAutoDismissBase", "ShowDialog");
            // Arming must come before base.ShowDialog, because that call blocks until the dialog
            // closes.
            SetAutoCloseTimer(true);
            return base.ShowDialog(owner);
        }


        [Browsable(true)]
        public virtual MessageBoxIcon DialogIcon
        {
            get => m_icon;
            set
            {
                m_icon = value;

                // Several MessageBoxIcon names share values: Hand, Error and Stop are one value,
                // Information and Asterisk are one, and Warning and Exclamation are one. So the
                // Warning test also catches Exclamation before its own test is reached. None, or
                // any other value, yields null and clears the picture.
                Icon ic = (m_icon == MessageBoxIcon.Hand)     ? SystemIcons.Error :
                    (m_icon == MessageBoxIcon.Error)          ? SystemIcons.Error :
                    (m_icon == MessageBoxIcon.Stop)           ? SystemIcons.Error :
                    (m_icon == MessageBoxIcon.Question)       ? SystemIcons.Question :
                    (m_icon == MessageBoxIcon.Information)    ? SystemIcons.Information :
                    (m_icon == MessageBoxIcon.Asterisk)       ? SystemIcons.Information :
                    (m_icon == MessageBoxIcon.Warning)        ? SystemIcons.Warning :
                    (m_icon == MessageBoxIcon.Exclamation)    ? SystemIcons.Exclamation :
                    null;

                Bitmap bm = null;
                if (ic != null)
                {
                    // The system icon's handle is drawn into a new bitmap each time the property
                    // is set.
                    bm = Bitmap.FromHicon( ic.Handle );
                }

                Image old = pic.Image;
                pic.Image = bm;
                old?.Dispose();
            }

        }

        [Localizable(true)]
        public virtual String DialogMessageText
        {
            get => this.lblMessage.Text;
            set => this.lblMessage.Text = value;
        }

        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose( bool disposing )
        {
            Trace.LogEnter("FrmDPMAutoDismissBase", "Dispose", "{0}", disposing);
            if( disposing )
            {
                pic?.Image?.Dispose();
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDPMAutoDismissBase));
            this.btnOK = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            this.pic = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.timAutoClose.BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pic).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timAutoClose
            // 
            this.timAutoClose.Enabled = false;
            // 
            // btnOK
            // 
            resources.ApplyResources((object)this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // lblMessage
            // 
            resources.ApplyResources((object)this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // pic
            // 
            resources.ApplyResources((object)this.pic, "pic");
            this.pic.Name = "pic";
            this.pic.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.pic);
            resources.ApplyResources((object)this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // FrmDPMAutoDismissBase
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources((object)this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnOK;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmDPMAutoDismissBase";
            this.timAutoClose.EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pic).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}

/*
 * A modal confirmation form that records which of its five buttons was pressed (Escape counts as
 * Cancel) in FileOpDialogResult and then closes with DialogResult.Cancel, so callers must read
 * FileOpDialogResult rather than the value ShowDialog returns. If AutoDismissTime is set above
 * zero before ShowDialog, a one-shot timer started there closes the dialog on the form's thread
 * and records AutoDismissDialogResult instead. DialogIcon turns a MessageBoxIcon into a system
 * bitmap in the picture box, and the visibility setters hide buttons by hiding the panels that
 * hold them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.FileOpDialogs
{
    /// <summary>
    /// Base dialog for file operation confirmations.
    /// </summary>
    public class FrmFileOpDlgBase : UICommon.Forms.FrmBase
    {
        /// <summary>
        /// One-shot timer: AutoReset is false and SynchronizingObject is this form, so Elapsed runs
        /// once on the UI thread, where it may set DialogResult.
        /// </summary>
        private System.Timers.Timer timerAutoClose;
        /// <summary>
        /// Auto-dismiss delay in seconds; zero or less disables auto-dismiss.
        /// </summary>
        private int autoDismissTime;
        private MessageBoxIcon m_icon;
        private Button btnYes;
        private Button btnYesAll;
        private Button btnNoAll;
        private Button btnNo;
        private Button btnCancel;
        private Label lblMessage;
        private PictureBox pic;
        private Panel panButtons;
        private Panel panCancel;
        private Panel panNoAll;
        private Panel panYes;
        private Panel panYesAll;
        private Panel panNo;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Answer recorded when the timer closes a modal dialog; defaults to NO.
        /// </summary>
        internal enFileOpDialogResult AutoDismissDialogResult = enFileOpDialogResult.NO;
        /// <summary>
        /// Stays at its last value if the form closes by any other route, because nothing here
        /// resets it between shows.
        /// </summary>
        internal enFileOpDialogResult FileOpDialogResult = enFileOpDialogResult.NO;

        public FrmFileOpDlgBase()
        {
            Trace.LogEnter("FrmFileOpDlgBase", "FrmFileOpDlgBase");
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            RestoreSizeInFirstPaint = false;

            // Goes through the property setter so the picture box shows the question icon from the
            // start.
            DialogIcon = MessageBoxIcon.Question;
        }

        private void onCommonButtonClick(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmFileOpDlgBase", "onCommonButtonClick");
            // Any other sender, meaning btnCancel or the Escape path, falls through to CANCEL.
            FileOpDialogResult = sender == btnYes ? enFileOpDialogResult.YES :
                                    sender == btnYesAll ? enFileOpDialogResult.YES_ALL :
                                    sender == btnNo ? enFileOpDialogResult.NO :
                                    sender == btnNoAll ? enFileOpDialogResult.NO_ALL : enFileOpDialogResult.CANCEL;

            // Every button ends the modal loop with the same DialogResult; only FileOpDialogResult
            // tells the answers apart.
            DialogResult = DialogResult.Cancel;
        }

        protected void SetAutoCloseTimer(bool bAutoCloseEnabled, int iAutoCloseIntervalSeconds)
        {
            Trace.LogEnter("FrmFileOpDlgBase", "SetAutoCloseTimer", "{0}, {1}", bAutoCloseEnabled, iAutoCloseIntervalSeconds);
            if (!bAutoCloseEnabled)
            {
                timerAutoClose.Stop();
                return;
            }
            // we pass the seconds to this function, but timerAutoClose.Interval takes milliseconds
            iAutoCloseIntervalSeconds *= 1000;
            // Example: a timer running at 5000 ms called with 10 seconds is stopped, set to 10000,
            // then re-enabled below. A stopped timer only takes the new interval. A running timer
            // with the same interval is left unchanged.
            if (timerAutoClose.Enabled && timerAutoClose.Interval != iAutoCloseIntervalSeconds)
            {
                timerAutoClose.Stop();
                timerAutoClose.Interval = iAutoCloseIntervalSeconds;
            }
            else if (!timerAutoClose.Enabled)
                timerAutoClose.Interval = iAutoCloseIntervalSeconds;

            timerAutoClose.Enabled = bAutoCloseEnabled;
        }

        private void timerAutoClose_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Trace.LogEnter("FrmFileOpDlgBase", "timerAutoClose_Elapsed");
            // A modeless form is simply closed, without recording AutoDismissDialogResult.
            if (!this.Modal)
                Close();
            else
            {
                FileOpDialogResult = AutoDismissDialogResult;
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// The timer is started before base.ShowDialog blocks, so the countdown runs while the
        /// dialog is shown. AutoDismiss guarantees a positive interval here.
        /// </summary>
        public override DialogResult ShowDialog(IWin32Window owner)
        {
            Trace.LogEnter("FrmFileOpDlgBase", "ShowDialog");

            DialogResult dr;
            if (AutoDismiss)
            {
                SetAutoCloseTimer(true, autoDismissTime);
            }
            dr = base.ShowDialog(owner);
            timerAutoClose.Stop();
            return dr;
        }

        private void FrmFileOpDlgBase_KeyDown(object sender, KeyEventArgs e)
        {
            Trace.LogEnter("FrmFileOpDlgBase", "FrmFileOpDlgBase_KeyDown");
            // Takes the same path as the Cancel button, even when CancelButtonVisible has hidden
            // it.
            if (e.KeyCode == Keys.Escape)
                onCommonButtonClick(btnCancel, null);
        }


        [System.ComponentModel.Browsable(true)]
        internal bool AutoDismiss
        {
            get { return (autoDismissTime > 0); }
        }

        [System.ComponentModel.Browsable(true)]
        internal int AutoDismissTime
        {
            set { autoDismissTime = value; }
        }

        [System.ComponentModel.Browsable(true)]
        internal virtual MessageBoxIcon DialogIcon
        {
            get { return m_icon; }
            set
            {
                m_icon = value;

                Icon ico = null;
                // MessageBoxIcon.Hand and Asterisk share values with Error and Information, so
                // they match here. Any other value leaves ico null, which clears the picture.
                switch (m_icon)
                {
                    case MessageBoxIcon.Error:
                        ico = SystemIcons.Error;
                        break;
                    case MessageBoxIcon.Question:
                        ico = SystemIcons.Question;
                        break;
                    case MessageBoxIcon.Information:
                        ico = SystemIcons.Information;
                        break;
                }

                Bitmap bmp = null;
                if (ico != null)
                {
                    bmp = Bitmap.FromHicon(ico.Handle);
                }

                Image old = pic.Image;
                pic.Image = bmp;
                if (old != null)
                    old.Dispose();
            }
        }

        [System.ComponentModel.Browsable(true)]
        internal virtual string DialogMessageText
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        [System.ComponentModel.Browsable(false)]
        internal virtual bool YesNoAllButtonsVisible
        {
            set
            {
                // Hiding the panels rather than the buttons removes each button's whole slot from
                // the button row.
                panNoAll.Visible = panYesAll.Visible = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        internal virtual bool CancelButtonVisible
        {
            set
            {
                panCancel.Visible = value;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Trace.LogEnter("FrmFileOpDlgBase", "Dispose", "{0}", disposing);
            if (disposing)
            {
                if (timerAutoClose != null)
                    timerAutoClose.Dispose();
                if (components != null)
                {
                    // Disposes designer components only on an explicit dispose; the base form
                    // handles its own controls.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFileOpDlgBase));
            this.btnYes = new System.Windows.Forms.Button();
            this.btnYesAll = new System.Windows.Forms.Button();
            this.btnNoAll = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pic = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.panButtons = new System.Windows.Forms.Panel();
            this.panYes = new System.Windows.Forms.Panel();
            this.panYesAll = new System.Windows.Forms.Panel();
            this.panNo = new System.Windows.Forms.Panel();
            this.panNoAll = new System.Windows.Forms.Panel();
            this.panCancel = new System.Windows.Forms.Panel();
            this.timerAutoClose = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.panButtons.SuspendLayout();
            this.panYes.SuspendLayout();
            this.panYesAll.SuspendLayout();
            this.panNo.SuspendLayout();
            this.panNoAll.SuspendLayout();
            this.panCancel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timerAutoClose)).BeginInit();
            this.SuspendLayout();
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.Name = "btnYes";
            this.btnYes.Click += new System.EventHandler(this.onCommonButtonClick);
            // 
            // btnYesAll
            // 
            resources.ApplyResources(this.btnYesAll, "btnYesAll");
            this.btnYesAll.Name = "btnYesAll";
            this.btnYesAll.Click += new System.EventHandler(this.onCommonButtonClick);
            // 
            // btnNoAll
            // 
            resources.ApplyResources(this.btnNoAll, "btnNoAll");
            this.btnNoAll.Name = "btnNoAll";
            this.btnNoAll.Click += new System.EventHandler(this.onCommonButtonClick);
            // 
            // btnNo
            // 
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnNo.Name = "btnNo";
            this.btnNo.Click += new System.EventHandler(this.onCommonButtonClick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.onCommonButtonClick);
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
            // panButtons
            // 
            this.panButtons.Controls.Add(this.panYes);
            this.panButtons.Controls.Add(this.panYesAll);
            this.panButtons.Controls.Add(this.panNo);
            this.panButtons.Controls.Add(this.panNoAll);
            this.panButtons.Controls.Add(this.panCancel);
            resources.ApplyResources(this.panButtons, "panButtons");
            this.panButtons.Name = "panButtons";
            // 
            // panYes
            // 
            this.panYes.Controls.Add(this.btnYes);
            resources.ApplyResources(this.panYes, "panYes");
            this.panYes.Name = "panYes";
            // 
            // panYesAll
            // 
            this.panYesAll.Controls.Add(this.btnYesAll);
            resources.ApplyResources(this.panYesAll, "panYesAll");
            this.panYesAll.Name = "panYesAll";
            // 
            // panNo
            // 
            this.panNo.Controls.Add(this.btnNo);
            resources.ApplyResources(this.panNo, "panNo");
            this.panNo.Name = "panNo";
            // 
            // panNoAll
            // 
            this.panNoAll.Controls.Add(this.btnNoAll);
            resources.ApplyResources(this.panNoAll, "panNoAll");
            this.panNoAll.Name = "panNoAll";
            // 
            // panCancel
            // 
            this.panCancel.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panCancel, "panCancel");
            this.panCancel.Name = "panCancel";
            // 
            // timerAutoClose
            // 
            this.timerAutoClose.AutoReset = false;
            this.timerAutoClose.SynchronizingObject = this;
            this.timerAutoClose.Elapsed += new System.Timers.ElapsedEventHandler(this.timerAutoClose_Elapsed);
            // 
            // FrmFileOpDlgBase
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panButtons);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.pic);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmFileOpDlgBase";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmFileOpDlgBase_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.panButtons.ResumeLayout(false);
            this.panYes.ResumeLayout(false);
            this.panYesAll.ResumeLayout(false);
            this.panNo.ResumeLayout(false);
            this.panNoAll.ResumeLayout(false);
            this.panCancel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.timerAutoClose)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

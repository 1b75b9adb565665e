namespace SpeechExec.Core.UI.WinForms.Forms
{
    partial class FrmTaskDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.lblMessage = new System.Windows.Forms.Label();
            this.panNumberOfSpeakers = new System.Windows.Forms.Panel();
            this.lnkMultiSpeakerHelpLink = new System.Windows.Forms.LinkLabel();
            this.cmbNumberOfSpeakers = new SpeechExec.Core.UI.WinForms.Controls.SeparatorComboBox();
            this.lblNumberOfSpeakers = new System.Windows.Forms.Label();
            this.chkDoNotShowAgain = new System.Windows.Forms.CheckBox();
            this.lnkHelpLink = new System.Windows.Forms.LinkLabel();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.uacProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblErrorMessage = new System.Windows.Forms.Label();
            this.flowLayoutPanel.SuspendLayout();
            this.panNumberOfSpeakers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uacProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.flowLayoutPanel.AutoSize = true;
            this.flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel.Controls.Add(this.lblMessage);
            this.flowLayoutPanel.Controls.Add(this.panNumberOfSpeakers);
            this.flowLayoutPanel.Controls.Add(this.chkDoNotShowAgain);
            this.flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel.Location = new System.Drawing.Point(52, 10);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(308, 177);
            this.flowLayoutPanel.TabIndex = 0;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblMessage.Location = new System.Drawing.Point(0, 0);
            this.lblMessage.Margin = new System.Windows.Forms.Padding(0);
            this.lblMessage.MaximumSize = new System.Drawing.Size(310, 0);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(308, 52);
            this.lblMessage.TabIndex = 1;
            this.lblMessage.Text = "Warning message h hjhj jhj hj hjjh j h j hj hj j j   j jhj hjh j hj hj j j jhjhj j" +
    " jh hj h jhj jjhjhj hjhj jhjhj hjj jh\r\nWarning message\r\nWarning message";
            // 
            // panNumberOfSpeakers
            // 
            this.panNumberOfSpeakers.Controls.Add(this.lnkMultiSpeakerHelpLink);
            this.panNumberOfSpeakers.Controls.Add(this.cmbNumberOfSpeakers);
            this.panNumberOfSpeakers.Controls.Add(this.lblNumberOfSpeakers);
            this.panNumberOfSpeakers.Location = new System.Drawing.Point(0, 55);
            this.panNumberOfSpeakers.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.panNumberOfSpeakers.Name = "panNumberOfSpeakers";
            this.panNumberOfSpeakers.Size = new System.Drawing.Size(305, 94);
            this.panNumberOfSpeakers.TabIndex = 15;
            // 
            // lnkMultiSpeakerHelpLink
            // 
            this.lnkMultiSpeakerHelpLink.Location = new System.Drawing.Point(0, 59);
            this.lnkMultiSpeakerHelpLink.Name = "lnkMultiSpeakerHelpLink";
            this.lnkMultiSpeakerHelpLink.Size = new System.Drawing.Size(305, 28);
            this.lnkMultiSpeakerHelpLink.TabIndex = 2;
            this.lnkMultiSpeakerHelpLink.TabStop = true;
            this.lnkMultiSpeakerHelpLink.Text = "More about multi-speaker transcription";
            this.lnkMultiSpeakerHelpLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkMultiSpeakerHelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMultiSpeakerHelp_LinkClicked);
            // 
            // cmbNumberOfSpeakers
            // 
            this.cmbNumberOfSpeakers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmbNumberOfSpeakers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNumberOfSpeakers.FormattingEnabled = true;
            this.cmbNumberOfSpeakers.Location = new System.Drawing.Point(0, 31);
            this.cmbNumberOfSpeakers.Name = "cmbNumberOfSpeakers";
            this.cmbNumberOfSpeakers.SeparatorColor = System.Drawing.Color.Black;
            this.cmbNumberOfSpeakers.SeparatorMargin = 1;
            this.cmbNumberOfSpeakers.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.cmbNumberOfSpeakers.SeparatorWidth = 1;
            this.cmbNumberOfSpeakers.Size = new System.Drawing.Size(305, 21);
            this.cmbNumberOfSpeakers.TabIndex = 1;
            // 
            // lblNumberOfSpeakers
            // 
            this.lblNumberOfSpeakers.AutoSize = true;
            this.lblNumberOfSpeakers.Location = new System.Drawing.Point(0, 10);
            this.lblNumberOfSpeakers.Name = "lblNumberOfSpeakers";
            this.lblNumberOfSpeakers.Size = new System.Drawing.Size(105, 13);
            this.lblNumberOfSpeakers.TabIndex = 0;
            this.lblNumberOfSpeakers.Text = "Number of speakers:";
            // 
            // chkDoNotShowAgain
            // 
            this.chkDoNotShowAgain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkDoNotShowAgain.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.chkDoNotShowAgain.Location = new System.Drawing.Point(0, 155);
            this.chkDoNotShowAgain.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.chkDoNotShowAgain.Name = "chkDoNotShowAgain";
            this.chkDoNotShowAgain.Size = new System.Drawing.Size(305, 19);
            this.chkDoNotShowAgain.TabIndex = 5;
            this.chkDoNotShowAgain.Text = "Do not show this dialog again";
            this.chkDoNotShowAgain.UseVisualStyleBackColor = true;
            // 
            // lnkHelpLink
            // 
            this.lnkHelpLink.AutoSize = true;
            this.lnkHelpLink.Location = new System.Drawing.Point(3, 57);
            this.lnkHelpLink.Margin = new System.Windows.Forms.Padding(0, 5, 0, 10);
            this.lnkHelpLink.Name = "lnkHelpLink";
            this.lnkHelpLink.Size = new System.Drawing.Size(55, 13);
            this.lnkHelpLink.TabIndex = 15;
            this.lnkHelpLink.TabStop = true;
            this.lnkHelpLink.Text = "link";
            this.lnkHelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHelpLink_LinkClicked);
            // 
            // pbIcon
            // 
            this.pbIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbIcon.Location = new System.Drawing.Point(10, 10);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new System.Drawing.Size(32, 32);
            this.pbIcon.TabIndex = 14;
            this.pbIcon.TabStop = false;
            // 
            // uacProvider
            // 
            this.uacProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.uacProvider.ContainerControl = this;
            // 
            // lblErrorMessage
            // 
            this.lblErrorMessage.AutoSize = true;
            this.lblErrorMessage.ForeColor = System.Drawing.Color.Red;
            this.lblErrorMessage.Location = new System.Drawing.Point(10, 257);
            this.lblErrorMessage.Margin = new System.Windows.Forms.Padding(0);
            this.lblErrorMessage.Name = "lblErrorMessage";
            this.lblErrorMessage.Size = new System.Drawing.Size(111, 13);
            this.lblErrorMessage.TabIndex = 15;
            this.lblErrorMessage.Text = "Error message in RED";
            // 
            // FrmTaskDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(367, 360);
            this.ControlBox = false;
            this.Controls.Add(this.pbIcon);
            this.Controls.Add(this.flowLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximumSize = new System.Drawing.Size(383, 700);
            this.MinimumSize = new System.Drawing.Size(383, 200);
            this.Name = "FrmTaskDialog";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Text = "Common task dialog";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmAdvancedMessageBox_KeyDown);
            this.MouseEnter += new System.EventHandler(this.FrmAdvancedMessageBox_MouseEnter);
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            this.panNumberOfSpeakers.ResumeLayout(false);
            this.panNumberOfSpeakers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uacProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.CheckBox chkDoNotShowAgain;
        private System.Windows.Forms.PictureBox pbIcon;
        private System.Windows.Forms.ErrorProvider uacProvider;
        private System.Windows.Forms.LinkLabel lnkHelpLink;
        private System.Windows.Forms.Label lblErrorMessage;
        private System.Windows.Forms.Panel panNumberOfSpeakers;
        private Controls.SeparatorComboBox cmbNumberOfSpeakers;
        private System.Windows.Forms.Label lblNumberOfSpeakers;
        private System.Windows.Forms.LinkLabel lnkMultiSpeakerHelpLink;
    }
}

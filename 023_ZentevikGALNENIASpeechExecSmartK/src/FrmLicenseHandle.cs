/*
 * Windows Forms dialog that shows the license state read from the connected key and lets the user
 * download or upload the license, depending on the mode held by the LicenseHelper singleton. The
 * constructor reads the license before the form is shown. When that fails it retries or offers a
 * 30-day license, and it records in Initialized whether the dialog is worth showing. LicenseHelper
 * raises SetLicenseInfoEvent after every successful request and setLicenseInfo fills the labels
 * from it, so the display also refreshes after each download or upload started by the action
 * button. LicenseHelper.initialize must have run first, because every access goes through
 * LicenseHelper.I.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing;

namespace Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool
{
	public class FrmLicenseHandle : System.Windows.Forms.Form
	{
        /// <summary>
        /// True only when the constructor ended on a readable license or a successful 30-day
        /// download; Main exits with 0 without running the form when it is false.
        /// </summary>
        private bool m_bInitialized;

        public FrmLicenseHandle()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Get mode is not handled here, so the instruction label and button keep their
            // designer texts unless the mode is Download or Upload.
            if (LicenseHelper.I.ApplicationMode == enAppMode.Download)
            {
                lblGetSetLicenseInstruction.Text = Properties.Resources.TEXT_DOWNLOAD_LICENSE_INSTRUCTION;
                btnGetSetLicense.Text = Properties.Resources.TEXT_DOWNLOAD_LICENSE;
            }
            else if (LicenseHelper.I.ApplicationMode == enAppMode.Upload)
            {
                lblGetSetLicenseInstruction.Text = Properties.Resources.TEXT_UPLOAD_LICENSE_INSTRUCTION;
                btnGetSetLicense.Text = Properties.Resources.TEXT_UPLOAD_LICENSE;
            }

            // Subscribed before the first request so that a successful requestLicense below
            // already fills the license labels.
            LicenseHelper.I.SetLicenseInfoEvent += new LicenseHelper.SetLicenseInfoDlgt(setLicenseInfo);

            bool bExit = false;

            // Repeats until some path sets bExit: success, an upload error, or the user choosing
            // Cancel; Retry leaves bExit false and starts over with a fresh request.
            do
            {
                try
                {
                    // Throws when no license can be acquired; the catch below then decides between
                    // an error, a retry and a 30-day download.
                    LicenseHelper.I.requestLicense();

                    // Uploading needs a full license on the PC; any other state ends the
                    // constructor uninitialized after an error message.
                    if (LicenseHelper.I.ApplicationMode == enAppMode.Upload && LicenseHelper.I.DongleLicenseInfo.AcquiredLicenseState != DongleLicenseState.FULL_LICENSE)
                    {
                        System.Windows.Forms.MessageBox.Show(Properties.Resources.MESSAGE_ERROR_NO_FULL_LICENSE_FOUND_ON_PC, SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        bExit = true;
                        m_bInitialized = false;
                    }
                    else
                    {
                        bExit = true;
                        m_bInitialized = true;
                    }
                }
                catch
                {
                    // In Upload mode a failed request is not retried: the error is shown once and
                    // the form stays uninitialized.
                    if (LicenseHelper.I.ApplicationMode == enAppMode.Upload)
                    {
                        System.Windows.Forms.MessageBox.Show(Properties.Resources.MESSAGE_ERROR_NO_FULL_LICENSE_FOUND_ON_PC, SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        bExit = true;
                    }
                    else
                    {
                        // In Download mode, when the product is not SE60 and the connected key can
                        // supply the 30-day license (the false argument), the user is offered that
                        // license before any error is shown.
                        if (!LicenseHelper.I.DongleLicenseManager.IsSE60License(LicenseHelper.I.ApplicationType)
                            && LicenseHelper.I.DongleLicenseManager.IsConnectedDongleAvailableForDownload(LicenseHelper.I.ApplicationType, false))
                        {
                            if (System.Windows.Forms.MessageBox.Show(Properties.Resources.MESSAGE_CONFIRM_DOWNLOADING_30DAY_LICENSE,
                                Properties.Resources.TEXT_30DAY_LICENSE_FOUND, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Cancel)
                            {
                                bExit = true;
                                m_bInitialized = false;
                            }
                            else if (!LicenseHelper.I.innerDownloadLicense(false))
                            {
                                // Reached when the 30-day download itself failed;
                                // innerDownloadLicense(false) showed no missing-key message, so
                                // the text is built here with the product name filled into the
                                // resource's format placeholder.
                                string strText = ((LicenseHelper.I.DongleLicenseManager.IsSE60License(LicenseHelper.I.ApplicationType)) ?
                                    Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool.Properties.Resources.MESSAGE_ERROR_NO_RECOVERY_LICENSE_DONGLE_CONNECTED :
                                    Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool.Properties.Resources.MESSAGE_ERROR_NO_30DAY_LICENSE_DONGLE_CONNECTED) +
                                    "\n" + Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool.Properties.Resources.MESSAGE_ERROR_PLEASE_CONNECT_DONGLE;

                                string strAppName = LicenseHelper.I.DongleLicenseManager.ConvertLicenseIdToProperAppName(LicenseHelper.I.ApplicationType);

                                // Retry runs the whole loop again, starting with requestLicense;
                                // Cancel ends it with the form uninitialized.
                                if (System.Windows.Forms.MessageBox.Show(string.Format(strText, strAppName), SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.Cancel)
                                {
                                    bExit = true;
                                }
                            }
                            else
                            {
                                bExit = true;
                                m_bInitialized = true;
                            }
                        }
                        else
                        {
                            // No license could be read and no 30-day license is offered, so the
                            // user is asked to connect a key; SE60 products get wording without
                            // the 30-day option.
                            string strText = ((LicenseHelper.I.DongleLicenseManager.IsSE60License(LicenseHelper.I.ApplicationType)) ?
                                Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool.Properties.Resources.MESSAGE_ERROR_NO_FULL_LICENSE_DONGLE_CONNECTED :
                                Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool.Properties.Resources.MESSAGE_ERROR_NO_FULL_OR_30DAY_LICENSE_DONGLE_CONNECTED) +
                                "\n" + Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool.Properties.Resources.MESSAGE_ERROR_PLEASE_CONNECT_DONGLE;

						    string strAppName = LicenseHelper.I.DongleLicenseManager.ConvertLicenseIdToProperAppName(LicenseHelper.I.ApplicationType);

						    if (System.Windows.Forms.MessageBox.Show(string.Format(strText, strAppName), SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.Cancel)
						    {
                                bExit = true;
						    }
                        }
					}
				}
            } while (!bExit);
		}

        /// <summary>
        /// Read by Main right after construction to decide whether to run the form.
        /// </summary>
        public bool Initialized
        {
            get { return m_bInitialized; }
        }

        /// <summary>
        /// Turns the state, serial number and remaining time raised by LicenseHelper into label
        /// texts; it runs synchronously inside requestLicense, called from the constructor or a
        /// button click.
        /// </summary>
        void setLicenseInfo(DongleLicenseState licenseState, string strSerialNumber, float fRemainingTime) 
        {
            string strLicenseState = "";
            bool bShowRemainingTime = false;

            // States not listed here leave the value text empty.
            switch (licenseState)
            {
                case DongleLicenseState.NONE:
                    strLicenseState = Properties.Resources.TEXT_NO_LICENSE;
                    break;
                case DongleLicenseState.SMART_LICENSE:
                    strLicenseState = Properties.Resources.TEXT_30DAY_LICENSE_DOWNLOADED;
                    bShowRemainingTime = true;
                    break;
                case DongleLicenseState.FULL_LICENSE:
                    strLicenseState = Properties.Resources.TEXT_FULL_LICENSE_DOWNLOADED;
                    break;
                case DongleLicenseState.FULL_LICENSE_AVAILABLE:
                    strLicenseState = Properties.Resources.TEXT_FULL_LICENSE_DONGLE_CONNECTED;
                    break;
                case DongleLicenseState.OLD_DONGLE:
                    strLicenseState = Properties.Resources.TEXT_OLD_DONGLE_CONNECTED;
                    break;
            }

            lblLicenseState.Text = Properties.Resources.TEXT_LICENSE_STATE + ":";
            lblLicenseStateValue.Text = strLicenseState;
            // Only a 30-day license shows the days left, rounded up: a remaining time of 12.2
            // becomes 13, so a partial day counts as a whole one.
            if (bShowRemainingTime)
            {
                lblLicenseStateValue.Text += "\n" + string.Format(Properties.Resources.TEXT_DAYS_LEFT,
                    Math.Ceiling(fRemainingTime));
            }
            lblSerialNumber.Text = Properties.Resources.TEXT_SERIAL_NUMBER + ": " + strSerialNumber;

            // With no license or an old key there is nothing to move, so the action button is
            // disabled; no branch enables it again.
            if (licenseState == DongleLicenseState.NONE || licenseState == DongleLicenseState.OLD_DONGLE)
            {
                btnGetSetLicense.Enabled = false;
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLicenseHandle));
            this.grpLicenseInfo = new System.Windows.Forms.GroupBox();
            this.lblLicenseStateValue = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblLicenseState = new System.Windows.Forms.Label();
            this.btnGetSetLicense = new System.Windows.Forms.Button();
            this.lblGetSetLicenseInstruction = new System.Windows.Forms.Label();
            this.lblInformation = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpLicenseInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLicenseInfo
            // 
            resources.ApplyResources(this.grpLicenseInfo, "grpLicenseInfo");
            this.grpLicenseInfo.Controls.Add(this.lblLicenseStateValue);
            this.grpLicenseInfo.Controls.Add(this.lblSerialNumber);
            this.grpLicenseInfo.Controls.Add(this.lblLicenseState);
            this.grpLicenseInfo.Name = "grpLicenseInfo";
            this.grpLicenseInfo.TabStop = false;
            // 
            // lblLicenseStateValue
            // 
            resources.ApplyResources(this.lblLicenseStateValue, "lblLicenseStateValue");
            this.lblLicenseStateValue.Name = "lblLicenseStateValue";
            // 
            // lblSerialNumber
            // 
            resources.ApplyResources(this.lblSerialNumber, "lblSerialNumber");
            this.lblSerialNumber.Name = "lblSerialNumber";
            // 
            // lblLicenseState
            // 
            resources.ApplyResources(this.lblLicenseState, "lblLicenseState");
            this.lblLicenseState.Name = "lblLicenseState";
            this.lblLicenseState.SizeChanged += new System.EventHandler(this.lblLicenseState_SizeChanged);
            // 
            // btnGetSetLicense
            // 
            resources.ApplyResources(this.btnGetSetLicense, "btnGetSetLicense");
            this.btnGetSetLicense.Name = "btnGetSetLicense";
            this.btnGetSetLicense.UseVisualStyleBackColor = true;
            this.btnGetSetLicense.Click += new System.EventHandler(this.btnGetSetLicense_Click);
            // 
            // lblGetSetLicenseInstruction
            // 
            resources.ApplyResources(this.lblGetSetLicenseInstruction, "lblGetSetLicenseInstruction");
            this.lblGetSetLicenseInstruction.Name = "lblGetSetLicenseInstruction";
            // 
            // lblInformation
            // 
            resources.ApplyResources(this.lblInformation, "lblInformation");
            this.lblInformation.Name = "lblInformation";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FrmLicenseHandle
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblInformation);
            this.Controls.Add(this.lblGetSetLicenseInstruction);
            this.Controls.Add(this.btnGetSetLicense);
            this.Controls.Add(this.grpLicenseInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLicenseHandle";
            this.grpLicenseInfo.ResumeLayout(false);
            this.grpLicenseInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpLicenseInfo;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.Label lblLicenseState;
        private System.Windows.Forms.Button btnGetSetLicense;
        private System.Windows.Forms.Label lblGetSetLicenseInstruction;
        private System.Windows.Forms.Label lblInformation;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblLicenseStateValue;


        /// <summary>
        /// Keeps the value label directly right of the caption and stretches it to the group box
        /// edge: caption Left 8 and Width 90 in a 300-wide group give value Left 98 and Width 300 -
        /// 99 = 201.
        /// </summary>
        private void lblLicenseState_SizeChanged(object sender, EventArgs e)
        {
            lblLicenseStateValue.Left = lblLicenseState.Left + lblLicenseState.Width;
            lblLicenseStateValue.Width = grpLicenseInfo.Width - (lblLicenseState.Width + lblLicenseState.Left + 1);
        }

        /// <summary>
        /// On success focus moves to Close; the labels are refreshed by the helper's event, and on
        /// failure the helper has already shown the error.
        /// </summary>
        private void btnGetSetLicense_Click(object sender, EventArgs e)
        {
            if (LicenseHelper.I.ApplicationMode == enAppMode.Download)
            {
                if (LicenseHelper.I.downloadLicense())
                {
                    btnClose.Focus();
                }
            }
            else if (LicenseHelper.I.ApplicationMode == enAppMode.Upload)
            {
                if (LicenseHelper.I.uploadLicense())
                {
                    btnClose.Focus();
                }
            }
        }

        /// <summary>
        /// btnClose is also the form's CancelButton, so Esc closes the dialog the same way.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
	}
}

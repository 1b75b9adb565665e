/*
 * A notice telling the user that the recorder had no files to download. It keeps the base dialog's
 * information icon, OK button and six-second auto-close. Its constructor replaces the message from
 * the form's resources with the localized string at run time.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.AutoDismiss
{
    public class FrmDPMNoFilesToDownload : FrmDPMAutoDismissBase
    {
        private System.ComponentModel.Container components = null;

        public FrmDPMNoFilesToDownload()
        {
            Trace.LogEnter(nameof(FrmDPMNoFilesToDownload), nameof(FrmDPMNoFilesToDownload));
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // At design time the message from the form's resources is left as it is.
            if (!DesignMode)
            {
                //Message in form must be overwritten
                this.DialogMessageText = Resources.WLStrings.MESSAGE_DPM_DL_NO_FILES_TO_DOWNLOAD;
            }
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            Trace.LogEnter(nameof(FrmDPMNoFilesToDownload), "Dispose", "{0}", disposing);
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmDPMNoFilesToDownload));
            SuspendLayout();
            // 
            // lblMessage
            // 
            resources.ApplyResources(lblMessage, "lblMessage");
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            // 
            // FrmDPMNoFilesToDownload
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            DialogIcon = MessageBoxIcon.Information;
            Name = "FrmDPMNoFilesToDownload";
            ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * A download-finished notice that can add a warning about recordings that could not be queued for
 * automatic transcription. Setting NumOfDictsNotAddedToSrQueue rebuilds the message from the base
 * text. A positive count appends a formatted warning, makes the form taller and switches to the
 * warning icon. IsCriteriaUsed chooses which of the two warning texts is used.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.AutoDismiss
{
    public class FrmDPMDLPartFinished : FrmDPMAutoDismissBase
    {
        /// <summary>
        /// Tracks whether the 32-pixel growth is in place, so the height changes only once however
        /// often the count is set.
        /// </summary>
        private bool _isFormGrown = false;

        /// <summary>
        /// Read only when the count is set, so it must be assigned first to affect the warning
        /// text.
        /// </summary>
        public bool IsCriteriaUsed { get; set; } = false;

        public int NumOfDictsNotAddedToSrQueue
        {
            set
            {
                DialogMessageText = Resources.WLStrings.MESSAGE_DPM_DL_PART_FINISHED;

                // For example, setting 3 adds the warning and grows the form by 32; setting 5 then
                // only rewrites the text; setting 0 restores the plain message, the original
                // height and the information icon.
                if (value > 0)
                {
                    DialogMessageText += Environment.NewLine + Environment.NewLine +
                        string.Format(IsCriteriaUsed ? Resources.WLStrings.MESSAGE_ERROR_X_NUMBER_OF_DICTATIONS_CANNOT_BE_ADDED_TO_SR_QUEUE_WITH_CRITERIA_INVOLVED :
                                                       Resources.WLStrings.MESSAGE_ERROR_X_NUMBER_OF_DICTATIONS_CANNOT_BE_ADDED_TO_SR_QUEUE, value);

                    if (!_isFormGrown)
                    {
                        Height += 32;
                        DialogIcon = MessageBoxIcon.Warning;

                        _isFormGrown = true;
                    }
                }
                else if (_isFormGrown)
                {
                    Height -= 32;
                    DialogIcon = MessageBoxIcon.Information;

                    _isFormGrown = false;
                }
            }
        }

        #region WIN Designer
        private System.ComponentModel.IContainer components = null;

        #endregion


        public FrmDPMDLPartFinished() : base()
        {
            Trace.LogEnter(nameof(FrmDPMDLPartFinished), nameof(FrmDPMDLPartFinished));
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // At run time the message from the form's resources is replaced with the localized
            // string.
            if (!DesignMode)
            {
                //Message in form must be overwritten
                this.DialogMessageText = Resources.WLStrings.MESSAGE_DPM_DL_PART_FINISHED;
            }
        }

        #region Windows Form Designer generated code

        protected override void Dispose( bool disposing )
        {

            Trace.LogEnter(nameof(FrmDPMDLPartFinished), nameof(Dispose), "{0}", disposing);
            if( disposing )
            {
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDPMDLPartFinished));
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			resources.ApplyResources(this.lblMessage, "lblMessage");
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			// 
			// FrmDPMDLPartFinished
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DialogIcon = MessageBoxIcon.Information;
            this.Name = "FrmDPMDLPartFinished";
			this.ResumeLayout(false);

        }

        #endregion

    }
}

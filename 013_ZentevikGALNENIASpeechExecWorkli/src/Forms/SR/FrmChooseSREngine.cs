/*
 * Lets the user choose between two engines, SM or Dragon, with two radio buttons. Before showing
 * the form, the caller enables the allowed options through SMEnabled and DragonEnabled. The Load
 * handler then pre-checks an option, and SMSelected and DragonSelected report the result after OK.
 * Two static flags keep the last confirmed choice across instances, so a later dialog with both
 * options enabled starts on that choice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec.SR;
using Res = Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.SR
{
    public class FrmChooseSREngine : Zentevik.GALNENIA.SpeechExec.UICommon.Forms.FrmBase
    {
        private System.Windows.Forms.GroupBox grpSREngines;
        private System.Windows.Forms.RadioButton radSM;
        private System.Windows.Forms.RadioButton radDragon;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel panRadioButtons;
        private System.Windows.Forms.Label lblText;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Static, so every instance shares the remembered choice for the life of the process; SM
        /// is the default until an OK changes it.
        /// </summary>
        private static bool m_bSMWasLastSelected = true;
        /// <summary>
        /// Static initializers run in textual order, so this starts as false, the opposite of the
        /// SM flag.
        /// </summary>
        private static bool m_bDragonWasLastSelected = !m_bSMWasLastSelected;

        public FrmChooseSREngine()
        {
            Trace.LogEnter(GetType().Name, "FrmChooseSREngine");
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            HelpID = 67;
        }

        /// <summary>
        /// Write-only; it must be set before the form loads, because the Load handler picks the
        /// preset from the Enabled states.
        /// </summary>
        internal bool SMEnabled
        {
            set { radSM.Enabled = value; }
        }

        internal bool DragonEnabled
        {
            set { radDragon.Enabled = value; }
        }

        internal bool DragonSelected
        {
            get { return isRadioButtonSelected(radDragon); }
        }

        internal bool SMSelected
        {
            get { return isRadioButtonSelected(radSM); }
        }

        /// <summary>
        /// A checked but disabled button counts as not selected, so an option disabled after being
        /// checked is invisible to SMSelected and DragonSelected.
        /// </summary>
        protected bool isRadioButtonSelected(System.Windows.Forms.RadioButton rad)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            return (rad.Enabled && rad.Checked);
        }

        private void FrmChooseSREngine_Load(object sender, System.EventArgs e)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            // With exactly one option enabled, that option is forced and OK is usable at once;
            // with neither enabled, no branch runs and nothing is checked.
            if ((!radSM.Enabled) && (radDragon.Enabled))
            {
                radDragon.Checked = true;
                btnOK.Enabled = true;	//this could be a Dragon fmt and therefore we need Dragon only
            }
            else if ((radSM.Enabled) && (!radDragon.Enabled))
            {
                radSM.Checked = true;
                btnOK.Enabled = true;	//this could be a SpeechMike fmt and therefore we need SM only
            }
            else if ((radSM.Enabled) && (radDragon.Enabled))
            {
                //we've got both available options - perhaps it's DSS file.
                if (m_bSMWasLastSelected  && radSM.Enabled)
                {
                    //previously, SM was set and we want to remain with it
                    radSM.Checked = true;
                }
                else if (m_bDragonWasLastSelected && radDragon.Enabled)
                {
                    //previously, Dragon was set and we want to remain with it
                    radDragon.Checked = true;
                }
                btnOK.Enabled = DragonSelected || SMSelected;
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            // Both flags are false only after an earlier OK where neither option was selected;
            // returning leaves DialogResult unset, so the dialog stays open.
            if ((m_bDragonWasLastSelected == false) && (m_bSMWasLastSelected == false))
            {
                return;	//we should not get here ever... but playing safe
            }
            // Stores the current choice for later instances; for example, after picking Dragon the
            // flags become Dragon true and SM false.
            m_bDragonWasLastSelected = DragonSelected;
            m_bSMWasLastSelected = SMSelected;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Wired to CheckedChanged of both radio buttons, so OK follows the selection whichever
        /// button changes.
        /// </summary>
        private void radSM_CheckedChanged(object sender, System.EventArgs e)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            btnOK.Enabled = DragonSelected || SMSelected;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}", disposing);
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmChooseSREngine));
            this.grpSREngines = new System.Windows.Forms.GroupBox();
            this.panRadioButtons = new System.Windows.Forms.Panel();
            this.radDragon = new System.Windows.Forms.RadioButton();
            this.radSM = new System.Windows.Forms.RadioButton();
            this.lblText = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpSREngines.SuspendLayout();
            this.panRadioButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpSREngines
            // 
            this.grpSREngines.Controls.Add(this.panRadioButtons);
            resources.ApplyResources(this.grpSREngines, "grpSREngines");
            this.grpSREngines.Name = "grpSREngines";
            this.grpSREngines.TabStop = false;
            // 
            // panRadioButtons
            // 
            this.panRadioButtons.Controls.Add(this.radDragon);
            this.panRadioButtons.Controls.Add(this.radSM);
            resources.ApplyResources(this.panRadioButtons, "panRadioButtons");
            this.panRadioButtons.Name = "panRadioButtons";
            // 
            // radDragon
            // 
            resources.ApplyResources(this.radDragon, "radDragon");
            this.radDragon.Name = "radDragon";
            this.radDragon.CheckedChanged += new System.EventHandler(this.radSM_CheckedChanged);
            // 
            // radSM
            // 
            resources.ApplyResources(this.radSM, "radSM");
            this.radSM.Name = "radSM";
            this.radSM.CheckedChanged += new System.EventHandler(this.radSM_CheckedChanged);
            // 
            // lblText
            // 
            resources.ApplyResources(this.lblText, "lblText");
            this.lblText.Name = "lblText";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // FrmChooseSREngine
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.grpSREngines);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmChooseSREngine";
            this.Load += new System.EventHandler(this.FrmChooseSREngine_Load);
            this.grpSREngines.ResumeLayout(false);
            this.panRadioButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}

/*
 * Modal dialog telling the user that the trial period has expired; its single OK button answers
 * both Enter and Escape. The static show method moves onto the parent's UI thread when called from
 * another thread, then shows the form modally and disposes it once it closes.
 */
using System;
using System.Windows;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Licensing
{
	/// <summary>
	/// Dialog for informing the user that the trial period has expired.
	/// </summary>
	public class FrmTrialExpired : FrmBase
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblMessage;
		private System.ComponentModel.IContainer components = null;


		/// <summary>
		/// Constructor to initialize class.
		/// </summary>
		public FrmTrialExpired()
		{	
			Trace.LogEnter("FrmTrialExpired", "FrmTrialExpired");
			InitializeComponent();
		}

		internal static void show(FrmBase parent)
		{
			Trace.LogEnter("FrmTrialExpired", "show");

			// Re-enters through parent.Invoke when called off the UI thread. A null parent skips
			// this check, and the dialog opens on the calling thread without an owner.
			if (parent != null && parent.InvokeRequired)
			{
				parent.Invoke(new Action<FrmBase>(show), parent);
				return;
			}

			using (FrmTrialExpired frm = new FrmTrialExpired())
				frm.ShowDialog(parent);
		}

		/// <summary>
		/// Releases resources used by the form.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources;
		/// false to release only unmanaged resources.
		/// </param>
		protected override void Dispose( bool disposing )
		{
			Trace.LogEnter("FrmTrialExpired", "Dispose", "{0}", disposing);
			if( disposing )
			{
				if (components != null) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTrialExpired));
			this.lblMessage = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			resources.ApplyResources(this.lblMessage, "lblMessage");
			this.lblMessage.Name = "lblMessage";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			// 
			// FrmTrialExpired
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblMessage);
			this.FormBorderStyle = FormBorderStyle.FixedSingle; 
			this.Name = "FrmTrialExpired";
			this.ResumeLayout(false);
		}
		#endregion
	}
}

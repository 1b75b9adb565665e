/*
 * Modal dialog reporting how many days of the trial remain. The label's designer text serves as a
 * format string, and setting RemainingDays fills it in. The show method creates the form, sets the
 * count, shows it modally, and disposes it afterwards.
 */
using System.Windows;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Licensing
{
	/// <summary>
	/// Dialog for informing the user about remaining valid days
	/// of the trial connection.
	/// </summary>
	public class FrmTrialInfo : FrmBase
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblMessage;
		private System.ComponentModel.IContainer components = null;

		#region Construction

		/// <summary>
		/// Constructor to initialize class.
		/// </summary>
		public FrmTrialInfo()
		{
			Trace.LogEnter("FrmTrialInfo", "FrmTrialInfo");
			InitializeComponent();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Remaining days of the trial connection.
		/// </summary>
		internal int RemainingDays
		{
			// The label text is replaced by the formatted result, so a second assignment finds no
			// placeholder left and changes nothing. For example, text "{0} days left" with value 5
			// becomes "5 days left".
			set
			{
				// Update text of message label with the remaining days
				lblMessage.Text= string.Format(lblMessage.Text, value);
			}
		}
		#endregion

		internal static void show(Form parent)
		{
			Trace.LogEnter("FrmTrialInfo", "show");

			using (FrmTrialInfo frm = new FrmTrialInfo())
			{
				// Set remaining days
				frm.RemainingDays= 0;

				// Unlike the other dialogs' show methods, this one does not marshal to the UI
				// thread, so it must be called on the parent's thread.
				frm.ShowDialog(parent);
			}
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
			Trace.LogEnter("FrmTrialInfo", "Dispose", "{0}", disposing);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTrialInfo));
			this.btnOK = new System.Windows.Forms.Button();
			this.lblMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			// 
			// lblMessage
			// 
			resources.ApplyResources(this.lblMessage, "lblMessage");
			this.lblMessage.Name = "lblMessage";
			// 
			// FrmTrialInfo
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedSingle; 
			this.Name = "FrmTrialInfo";
			this.ResumeLayout(false);
		}
		#endregion
	}
}

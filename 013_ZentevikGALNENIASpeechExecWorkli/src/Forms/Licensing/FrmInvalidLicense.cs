/*
 * Modal dialog telling the user that the license is invalid. A static constructor looks for the
 * form icon once in the entry assembly's resources. The static show method moves onto the parent's
 * UI thread when needed, then shows the dialog modally and disposes it once it closes.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.IO;

using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Licensing
{
	public class FrmInvalidLicense : FrmBase
	{
		static private Icon ms_Icon;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnHelp;
		private System.ComponentModel.IContainer components;

		public FrmInvalidLicense()
		{
			Trace.LogEnter("FrmInvalidLicense", "FrmInvalidLicense");
			InitializeComponent();
			this.Icon = ms_Icon;
			// The dialog appears in the taskbar only when FormManager.I and its TopMostForm are
			// both non-null.
			this.ShowInTaskbar = (FormManager.I != null && FormManager.I.TopMostForm != null);
			this.HelpWrapperObject = Help.I;
			this.HelpID = 128;
		}

		static FrmInvalidLicense()
		{
			//
			// Find the icon stream in the assembly that initiated the operation.
			// Should be the Worklist client assembly but can be different
			// if other assemblies use the same resources.
			//

			Assembly assembly = Assembly.GetEntryAssembly();
			// Takes the first manifest resource whose name contains ".Bitmaps.", and the break
			// ignores any later match. The stream is closed as soon as the Icon has been built
			// from it.
			foreach (string name in assembly.GetManifestResourceNames())
			{
				if (name.IndexOf(".Bitmaps.") > -1) // find "....Bitmaps.SpeecheExec.ico"
				{
					Stream stream = assembly.GetManifestResourceStream(name);
					ms_Icon = new Icon(stream);
					stream.Close();
					break;
				}
			}
		}

		internal static void show(FrmBase parent)
		{
			Trace.LogEnter("FrmInvalidLicense", "show");

			// When called off the UI thread, show re-enters itself through parent.Invoke, so the
			// form is created and shown on the parent's thread. With a null parent the check is
			// skipped and the dialog opens on the calling thread without an owner.
			if (parent != null && parent.InvokeRequired)
			{
				parent.Invoke(new Action<FrmBase>(show), parent);
				return;
			}

			// The using block disposes the form after ShowDialog returns, because a form shown
			// modally is not disposed when it closes.
			using (FrmInvalidLicense frm = new FrmInvalidLicense())
				frm.ShowDialog(parent);
		}

		/// <summary>
		/// Releases resources used by the form.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources;
		/// false to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			Trace.LogEnter("FrmInvalidLicense", "Dispose", "{0}", disposing);
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmInvalidLicense));
			this.label1 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			// 
			// FrmInvalidLicense
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "FrmInvalidLicense";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.ResumeLayout(false);

		}
		#endregion
	}
}

/*
 * Shows a licensing error message with an optional collapsible details box and a button that can
 * reset the license store. The constructor fills in the caption, message and details, then
 * collapses the details. The link toggles them through SetDetailsMode, which shrinks or grows the
 * form by the height of the details box and remembers the expanded height. The reset button runs a
 * helper executable unpacked into a fresh temporary folder, and the outcome is exposed through
 * IsResetPerformed for the caller to read after the dialog closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Package.Properties;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using System.Diagnostics;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Licensing
{
	public class FrmNewLicError : FrmBase
	{
		#region Private Members
		private const int m_iFormMinWidth= 486;
		private System.ComponentModel.IContainer components;
		private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraGroupBox grpMessages;
		private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecLinkLabelCommonStyle lnkShowDetails;
		private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraTextEditorCommonStyle txtDetails;
		private UltraButton btnClose;
		private ExecUltraLabelCommonStyle lblMessage;
		private UltraButton btnHelp;
		private UltraButton btnReset;
		/// <summary>
		/// Height of the form with details shown, saved on each collapse and restored on the next
		/// expand; it is -1 until the first collapse.
		/// </summary>
		private int m_iFormPrevHeight= -1;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">message to show to user</param>
		/// <param name="detailedMessage">detailed message with additional info about error (operating system specific)</param>
		public FrmNewLicError(string message, string detailedMessage)
		{
			Trace.LogEnter("FrmNewLicError", "FrmNewLicError", 
				"{1}, {2}", message, detailedMessage);

			InitializeComponent();
			this.BackColor = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultWindowBackgroundColor;
			Initialize(WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, message, detailedMessage);
		}


		/// <summary>
		/// Inits form parameters and form contents
		/// </summary>
		/// <param name="formCaption">string to print within form caption</param>
		/// <param name="message">message to show to user</param>
		/// <param name="detailedMessage">detailed message with additional info about error (operating system specific)</param>
		private void Initialize(string formCaption, string message, string detailedMessage)
		{
			Trace.LogEnter("FrmNewLicError", "Initialize",
				"{0}, {1}, {2}", formCaption, message, detailedMessage);
			Text = formCaption;
			lblMessage.Text = message;
			txtDetails.Text = detailedMessage;

			// The first collapse stores the designer height in m_iFormPrevHeight, so a later
			// expand has a height to restore.
			SetDetailsMode(false);

			bool hasDetails= !string.IsNullOrEmpty(detailedMessage);
			// Without details text the link is hidden, so the form stays collapsed.
			lnkShowDetails.Visible= hasDetails;
		}

		/// <summary>
		/// Reads and writes the reset button's Visible flag directly, so the caller can set it
		/// before showing the dialog.
		/// </summary>
		public bool ShowResetButton
		{
			get { return btnReset.Visible; }
			set { btnReset.Visible = value; }
		}

		/// <summary>
		/// Set only after the reset helper process has exited without an exception. It stays false
		/// if the user declines the warning or any step throws.
		/// </summary>
		public bool IsResetPerformed { get; private set; }

		#endregion


		#region Event Handlers
		private void FrmNewLicError_Load(object sender, EventArgs e)
		{
			Trace.LogEnter(
				"FrmNewLicError", "FrmNewLicError_Load");
			try
			{
				// A failure to apply this color is only logged, so the form still loads.
				txtDetails.Appearance.BackColor=
					Infragistics.Win.Office2007ColorTable.Colors.GroupBoxContentAreaGradientDark;
			}
			catch (Exception exception)
			{
				Trace.LogError(exception);
			}
		}


		private void lnkShowDetails_LinkClicked(object sender, 
			LinkLabelLinkClickedEventArgs e)
		{
			Trace.LogEnter(
				"FrmNewLicError", "lnkShowDetails_LinkClicked");
			try
			{
				SetDetailsMode(!txtDetails.Visible);
			}
			catch (Exception exception)
			{
				Trace.LogError(exception);
			}
		}


		public void SetDetailsMode(bool isVisible)
		{
			Trace.LogEnter("FrmNewLicError", 
				"SetDetailsMode", "{0}", isVisible);
			try
			{
				txtDetails.Visible= isVisible;
				lnkShowDetails.Text= isVisible ? UICommonStrings.TEXT_HIDE_DETAILS :
					UICommonStrings.TEXT_SHOW_DETAILS;
				System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromControl(this);
				if (isVisible)
				{
					// Expanding lifts the height cap to the screen's working area and restores the
					// height saved at the last collapse.
					MaximumSize = new Size(screen.WorkingArea.Width, screen.WorkingArea.Height);
					MinimumSize = new Size(m_iFormMinWidth, Height - txtDetails.Height+30);
					Height = m_iFormPrevHeight;
				}
				else
				{
					// Collapsing saves the current height, subtracts the details box height, and
					// pins both minimum and maximum height to the result, so only the width stays
					// resizable. For example, a 400-pixel form with a 150-pixel details box
					// becomes a fixed 250 pixels.
					m_iFormPrevHeight = Height;
					int minimumFormHeight = Height = Height - txtDetails.Height;
					MinimumSize = new Size(m_iFormMinWidth, minimumFormHeight);
					MaximumSize = new Size(screen.WorkingArea.Width, minimumFormHeight);
				}
			}
			catch (Exception exception)
			{
				Trace.LogError(exception);
			}
		}

		private void btnReset_Click(object sender, EventArgs e)
		{
			// Nothing happens unless the user answers Yes to the warning. After any reset attempt,
			// successful or not, the form closes.
			if (FormManager.MsgBox(Strings.ResetLicenseWarning, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
				    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;

			try
			{
				// A new GUID-named folder under the temp path keeps each run's files apart from
				// files left by any other run.
				string executableFolder=
					Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
				string executableFile=
					Path.Combine(executableFolder, "tsreset_app.exe");
				string libFNPFile = 
					Path.Combine(executableFolder, "tsreset_app_libFNP.dll");
				string FNPInstallerFile= 
					Path.Combine(executableFolder, "FNP_Act_Installer.dll");

				if (!Directory.Exists(executableFolder))
				{
					Directory.CreateDirectory(executableFolder);
				}
				try
				{
					// The three embedded resources are written into the same folder before the
					// executable runs with -reset. The UI thread blocks until that process exits.
					File.WriteAllBytes(executableFile, Package.Properties.Resources._7zip);
					File.WriteAllBytes(libFNPFile, Package.Properties.Resources.rar);
					File.WriteAllBytes(FNPInstallerFile, Package.Properties.Resources.zip); 
					Process.Start(executableFile, "-reset").WaitForExit();
					IsResetPerformed= true;
				}
				finally
				{
					// Cleanup runs whether or not the process started: it removes the three files,
					// then the folder.
					DirectoryHelper.deleteFileSafe(executableFile);
					DirectoryHelper.deleteFileSafe(libFNPFile);
					DirectoryHelper.deleteFileSafe(FNPInstallerFile);
					DirectoryHelper.deleteDirectorySafe(executableFolder, true);
				}
			}
			catch (Exception exc)
			{
				// Any failure, including folder creation, is shown to the user instead of being
				// rethrown.
				ErrorHelper.ShowErrorMessage(exc);
			}

			Close();
		}
		#endregion

		/// <summary>
		/// Releases resources used by the form.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources;
		/// false to release only unmanaged resources.
		/// </param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmNewLicError));
			Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			this.grpMessages = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraGroupBox();
			this.lblMessage = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraLabelCommonStyle();
			this.txtDetails = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraTextEditorCommonStyle();
			this.lnkShowDetails = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecLinkLabelCommonStyle();
			this.btnClose = new Infragistics.Win.Misc.UltraButton();
			this.btnHelp = new Infragistics.Win.Misc.UltraButton();
			this.btnReset = new Infragistics.Win.Misc.UltraButton();
			((System.ComponentModel.ISupportInitialize)(this.grpMessages)).BeginInit();
			this.grpMessages.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtDetails)).BeginInit();
			this.SuspendLayout();
			// 
			// grpMessages
			// 
			resources.ApplyResources(this.grpMessages, "grpMessages");
			this.grpMessages.Controls.Add(this.lblMessage);
			this.grpMessages.Controls.Add(this.txtDetails);
			this.grpMessages.Controls.Add(this.lnkShowDetails);
			this.grpMessages.Name = "grpMessages";
			this.grpMessages.StyleLibraryName = "NEWSTYLESET";
			this.grpMessages.StyleSetName = "ULTRAGRPBOX_SQUARE";
			// 
			// lblMessage
			// 
			resources.ApplyResources(this.lblMessage, "lblMessage");
			appearance.BackColor = System.Drawing.Color.Transparent;
			this.lblMessage.Appearance = appearance;
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.StyleLibraryName = "NEWSTYLESET";
			this.lblMessage.StyleSetName = "ULTRALABEL";
			// 
			// txtDetails
			// 
			this.txtDetails.AlwaysInEditMode = true;
			resources.ApplyResources(this.txtDetails, "txtDetails");
			appearance2.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(appearance2, "appearance2");
			appearance2.ForceApplyResources = "";
			this.txtDetails.Appearance = appearance2;
			this.txtDetails.BackColor = System.Drawing.Color.Transparent;
			this.txtDetails.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.txtDetails.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
			this.txtDetails.Name = "txtDetails";
			this.txtDetails.ReadOnly = true;
			this.txtDetails.Scrollbars = System.Windows.Forms.ScrollBars.Both;
			this.txtDetails.StyleLibraryName = "NEWSTYLESET";
			this.txtDetails.StyleSetName = "ULTRATEXTEDITOR";
			this.txtDetails.TabStop = false;
			this.txtDetails.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			// 
			// lnkShowDetails
			// 
			resources.ApplyResources(this.lnkShowDetails, "lnkShowDetails");
			this.lnkShowDetails.BackColor = System.Drawing.Color.Transparent;
			this.lnkShowDetails.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(90)))), ((int)(((byte)(125)))));
			this.lnkShowDetails.Name = "lnkShowDetails";
			this.lnkShowDetails.TabStop = true;
			this.lnkShowDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkShowDetails_LinkClicked);
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Name = "btnClose";
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			// 
			// btnReset
			// 
			resources.ApplyResources(this.btnReset, "btnReset");
			this.btnReset.Name = "btnReset";
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// FrmNewLicError
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.btnReset);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.grpMessages);
			this.Name = "FrmNewLicError";
			this.Load += new System.EventHandler(this.FrmNewLicError_Load);
			((System.ComponentModel.ISupportInitialize)(this.grpMessages)).EndInit();
			this.grpMessages.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.txtDetails)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}

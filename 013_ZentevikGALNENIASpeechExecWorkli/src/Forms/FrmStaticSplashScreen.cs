using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
	/// <summary>
	/// Summary description for FrmStaticSplashScreen.
	/// </summary>
	public class FrmStaticSplashScreen : Form
	{
		#region Fields
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		private AntialiasedLabel lblProductType;
		private AntialiasedLabel lblCopyright;
		#endregion	// Fields

		#region Public Interface

		public FrmStaticSplashScreen()
		{
			Trace.LogEnter(nameof(FrmStaticSplashScreen), nameof(FrmStaticSplashScreen));

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}//FrmStaticSplashScreen

		public string ProductTitle
		{
			set { }
		}

		public string ProductType
		{
			set { lblProductType.Text = value; }
		}

		public string CopyrightText
		{
			set { lblCopyright.Text = value; }
		}

		/// <summary>
		/// Show the window
		/// </summary>
		public void Show()
		{
			// This Show hides rather than overrides Control.Show, so a caller holding the form as
			// a Form or Control gets the designer's FixedSingle border instead.
			Trace.LogEnter(nameof(FrmStaticSplashScreen), nameof(Show));

			this.FormBorderStyle = FormBorderStyle.None;
			base.Show();
			// Refresh paints now instead of waiting for the message loop, so the text appears even
			// while the caller keeps this thread busy.
			this.Refresh();
		}


		#endregion	// Public Interface

		#region  Overrides
		protected override void Dispose( bool disposing )
		{
			Trace.LogEnter("FrmSplashScreenBase", nameof(Dispose), "{0}", disposing);

			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}//Dispose
		#endregion	// Overrides

		#region Local methods

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblProductType = new FrmStaticSplashScreen.AntialiasedLabel ();
			this.lblCopyright = new FrmStaticSplashScreen.AntialiasedLabel ();
			this.SuspendLayout ();
			// 
			// lblProductType
			// 
			this.lblProductType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblProductType.BackColor = System.Drawing.Color.Transparent;
			this.lblProductType.Font = new System.Drawing.Font ("Tahoma", 23F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(238)));
			this.lblProductType.ForeColor = System.Drawing.Color.Black;
			this.lblProductType.Location = new System.Drawing.Point (15, 81);
			this.lblProductType.Margin = new System.Windows.Forms.Padding (0);
			this.lblProductType.Name = "lblProductType";
			this.lblProductType.Size = new System.Drawing.Size (487, 33);
			this.lblProductType.TabIndex = 1;
			this.lblProductType.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblCopyright
			// 
			this.lblCopyright.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblCopyright.BackColor = System.Drawing.Color.Transparent;
			this.lblCopyright.Font = new System.Drawing.Font ("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(238)));
			this.lblCopyright.ForeColor = System.Drawing.Color.Black;
			this.lblCopyright.Location = new System.Drawing.Point (27, 292);
			this.lblCopyright.Margin = new System.Windows.Forms.Padding (0);
			this.lblCopyright.Name = "lblCopyright";
			this.lblCopyright.Size = new System.Drawing.Size (471, 32);
			this.lblCopyright.TabIndex = 3;
			this.lblCopyright.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FrmStaticSplashScreen
			// 
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size (520, 345);
			this.ControlBox = false;
			this.Controls.Add (this.lblCopyright);
			this.Controls.Add (this.lblProductType);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "FrmStaticSplashScreen";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout (false);
		}//InitializeComponent
		#endregion	// Component Designer generated code

		#endregion  // Local methods

        

		#region Public Nested Types



		/// <summary>
		/// Label with antialiased text option
		/// </summary>
		public class AntialiasedLabel: Label
		{
			protected override void OnPaint(PaintEventArgs e)
			{
				// The hint must be set before base.OnPaint draws the text, or this paint uses the
				// default rendering.
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				base.OnPaint (e);
			}//OnPaint
		}//AntialiasedLabel
		#endregion	//Public Nested Types
	}
}

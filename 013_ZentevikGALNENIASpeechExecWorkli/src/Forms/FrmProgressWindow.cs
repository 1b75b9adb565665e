using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.ProgressForms;


namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
	/// <summary>
	/// Progress window with an optional cancel button.
	/// </summary>
	public class FrmProgressWindow : FrmBeginEndCallbackBase, IProgressCallback
	{
		#region Fields

		/// <summary>
		/// Setting this member to true allows the window to be closed.
		/// This supports closing the window as part of its implementation (e.g. via the Abort button) without allowing the user to close
		/// the window except by abort.
		/// </summary>
		private bool		m_bCanClose = false;
		private bool		m_bCancelButtonEnabled = true;
		private bool		m_bCancelButtonVisible = true;
		private int			_cancelButtonHeightAdjustingFactor;


		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Button btnCancel;
		private string titleRoot = "";
		/// <summary>
		/// This event becomes signaled when abort is requested by the user 
		/// </summary>
		private ManualResetEvent	abortEvent = new ManualResetEvent(false);
		#endregion	// members

		#region construction


		public FrmProgressWindow()
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(FrmProgressWindow));
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.RestoreSizeInFirstPaint = false;
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

		foreach (Control control in Controls)
			if(control != btnCancel)
				control.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			_cancelButtonHeightAdjustingFactor = btnCancel.Height;
		}
		#endregion

		#region message handlers

		#region public message handlers

		public void Begin(int minimum, int maximum)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(Begin), "{0}, {1}", minimum, maximum);

			// Make sure the window exists
			InitSynchEvent.WaitOne();

			// Call synchronously - Show blocks
			try
			{
				Invoke(new RangeInvoker(DoBegin), new object[] {minimum, maximum });
			}
			catch {}

		}//Begin
		public void SetRange(int minimum, int maximum)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(SetRange), "{0}, {1}", minimum, maximum);

			SetRange(minimum, maximum, true);
		}

		public void SetRange(int minimum, int maximum, bool checkInitialization)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(SetRange), "{0}, {1}, {2}", minimum, maximum, checkInitialization);

			if (checkInitialization)
			{
				// Make sure the dialog exists
				InitSynchEvent.WaitOne();
				try
				{
					Invoke(new RangeInvoker(DoSetRange), new object[] { minimum, maximum });
				}
				catch { }
			}
			else
			{
				// Expected to be called on the right thread
				if (InvokeRequired)
				{
					try
					{
						Invoke(new RangeInvoker(DoSetRange), new object[] { minimum, maximum });
					}
					catch { }
				}
				else
				{
					DoSetRange(minimum, maximum);
				}
			}

		}//SetRange
			public void SetProgressLabel(string text)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(SetProgressLabel), "{0}", text);

			SetProgressLabel(text, true);
		}//SetProgressLabel
		public void SetProgressLabel(string text, bool checkInitialization)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(SetProgressLabel), "{0}, {1}", text, checkInitialization);

			if (checkInitialization)
			{
				// Make sure the window exists
				InitSynchEvent.WaitOne();

				if (!Disposing && !IsDisposed)
				{
					// Ensure call on correct thread - block to ensure completion
					try
					{
						try
						{
							Invoke(new SetLabelInvoker(DoSetText), new object[] { text });
						}
						catch (Exception ex) when (!(ex is ObjectDisposedException || ex is InvalidOperationException || ex is NullReferenceException)) { }
					}
					catch (ObjectDisposedException)
					{

					}
					catch (InvalidOperationException)
					{

					}
					catch (NullReferenceException)
					{
						Trace.LogError($"{nameof(FrmProgressWindow)}.{nameof(SetProgressLabel)}: null ref.");
					}
					return;
				}
			}
			else
			{
				try
				{
					if (InvokeRequired)
					{
						try
						{
							Invoke(new SetLabelInvoker(DoSetText), new object[] { text });
						}
						catch { }
					}
					else
						DoSetText(text);
				}
				catch (ObjectDisposedException)
				{

				}
				catch (InvalidOperationException)
				{

				}
				catch (NullReferenceException)
				{
					Trace.LogError($"{nameof(FrmProgressWindow)}.{nameof(SetProgressLabel)}: null ref.");
				}
				return;
			}

		}//SetProgressLabel

		public void Increment(int val)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(Increment), "{0}", val);

			// Make sure the window exists
			InitSynchEvent.WaitOne();

			// Call synchronously - Show blocks
			try
			{
				Invoke(new IncrementInvoker(DoIncrement), new object[] { val });
			}
			catch { }
		}//Increment

		public void StepTo(int val)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(StepTo), "{0}", val);

			StepTo(val, true);
		}

		public void StepTo(int val, bool checkInitialization)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(StepTo), "{0}, {1}", val, checkInitialization);

			if (checkInitialization)
			{
				// Make sure the dialog exists
				InitSynchEvent.WaitOne();
			}
			// Invoke in all cases - even new thread has been created
			try
			{
				Invoke(new StepToInvoker(DoStepTo), new object[] { val });
			}
			catch { }
		}//StepTo

		public void StepToMax()
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(StepToMax));

			StepTo(progressBar.Maximum);
		}//StepToMax

		#endregion	// public message handlers

		#region call-back helpers

		internal delegate void IncrementInvoker(int val);
		internal delegate void RangeInvoker(int minimum, int maximum);
		internal delegate void StepToInvoker(int val);
		internal delegate void SetLabelInvoker(string progressLabel);
		#endregion	// call-back helpers

		#endregion	// message handlers

		#region public accessors

		public bool IsAborting
		{
			get 
			{
				return this.abortEvent.WaitOne(0, false);   
			}

		}//IsAborting



		public int ProgressValue
		{
			get
			{
				return progressBar.Value;
			}
		}	

		internal ProgressBarStyle ProgressBarStyle
		{
			get { return progressBar.Style; }

			set{ progressBar.Style = value; }
		} //ProgressBarStyle

		internal bool CancelButtonEnabled
		{
			set { m_bCancelButtonEnabled = value; }

		}//CancelButtonEnabled

		/// <summary>
		/// When visible is set to false, the cancel button is removed and the form is shortened to fit.
		/// </summary>
		internal bool CancelButtonVisible
		{
			set
			{
				if (this.InvokeRequired)
					this.Invoke(new TemplatedVoidDelegate<bool>(DoCancelButtonVisible), new object[] { value });
				else
					DoCancelButtonVisible(value);
			}//CancelButtonVisible
		}//CancelButtonVisible

		private void DoCancelButtonVisible(bool visible)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(DoCancelButtonVisible), "{0}", visible);

			if (m_bCancelButtonVisible != visible)
			{
				if (visible)
					this.Height += this._cancelButtonHeightAdjustingFactor;
				else
					this.Height -= this._cancelButtonHeightAdjustingFactor;
				btnCancel.Visible = visible;
				m_bCancelButtonVisible = visible;
			}
		}//CancelButtonVisible


		#endregion	// public accessors

		#region private call-back helpers

		private void DoSetText(string text)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(DoSetText), "{0}", text);
			label.Text = text;
		}
		private void DoIncrement(int val)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(DoIncrement), "{0}", val);
			progressBar.Increment(val);
		}

		private void DoStepTo(int val)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(DoStepTo), "{0}", val);
			progressBar.Value = val;
		}
		private void DoBegin(int minimum, int maximum)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(DoBegin), "{0}, {1}", minimum, maximum);
			DoBegin();	// updates the abort button via the base implementation
			DoSetRange(minimum, maximum);
		}//DoBegin

		protected override void DoBegin()
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(DoBegin));
			base.DoBegin();
			this.abortEvent.Reset();
			setCancelingControlsEnabled(m_bCancelButtonEnabled);
		}

		/// <summary>
		/// This is how the max and min are set before the dialog is shown and again each time progress restarts
		/// It's also the place to reset the title for the next progress since this is the only place this happens,
		/// and everyone is expected to call SetRange at the beginning of a progress cycle to initialize
		/// </summary>
		private void DoSetRange(int minimum, int maximum)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(DoSetRange), "{0}, {1}", minimum, maximum);

			progressBar.Minimum = minimum;
			progressBar.Maximum = maximum;

			//Resets Progress Bar
			progressBar.Value = minimum;

			// set title to dialog name
			titleRoot = Text;
		}//DoSetRange

		protected override void DoEnd()
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(DoEnd));

			base.DoEnd();
			
			// This form does not remove itself when the work it displays for is complete
			// Leave it to the user or the calling app to close the dialog

			// Enable shutdown on cancel
			setCancelingControlsEnabled(false);

			m_bCanClose = true;
			DialogResult = DialogResult.OK;
		}//DoEnd

		#endregion	// private call-back helpers

		#region event handlers

		protected override void OnLoad(EventArgs e)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(OnLoad));
            this.ControlBox = false;    //Disable X button in the top right corner of the Form.
			base.OnLoad(e);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(OnClosing));
			// Prevents user ability to close loader window until commanded to close
			e.Cancel = !m_bCanClose;

			base.OnClosing(e);
		}//OnClosing

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(btnCancel_Click));
			AbortWork();
		}//btnCancel_Click

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == 17) // WM_QUERYENDSESSION
			{
				Trace.LogDebug("FrmProgressWindow.WndProc({0})", m.Msg);
                m_bCanClose = true;
			}

			if (m.Msg == 274) // WM_SYSCOMMAND
			{
				if (m.WParam.ToInt32() == 0xF060) // SC_CLOSE
				{
					Trace.LogDebug("FrmProgressWindow.WndProc({0})", m.Msg);
					m_bCanClose = false;
					AbortWork();
				}
			}

			base.WndProc(ref m);
		}//WndProc

		private void AbortWork()
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(AbortWork));

			setCancelingControlsEnabled(false/*DISABLING*/);
			this.abortEvent.Set();
		}//AbortWork

		#endregion	// event handlers

		#region overrides

		protected virtual void setCancelingControlsEnabled(bool bEnabled)
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(setCancelingControlsEnabled), "{0}", bEnabled);

			btnCancel.Enabled = bEnabled;
			ControlBox = bEnabled;
			btnCancel.Cursor = bEnabled
				? System.Windows.Forms.Cursors.Default
				: System.Windows.Forms.Cursors.WaitCursor;
		}//setCancelingControlsEnabled

		protected override void Dispose( bool disposing )
		{
			Trace.LogEnter(nameof(FrmProgressWindow), nameof(Dispose), "{0}", disposing);
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion	// overrides

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof(FrmProgressWindow));
			this.progressBar = new System.Windows.Forms.ProgressBar ();
			this.label = new System.Windows.Forms.Label ();
			this.btnCancel = new System.Windows.Forms.Button ();
			this.SuspendLayout ();
			// 
			// progressBar
			// 
			resources.ApplyResources (this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			// 
			// label
			// 
			resources.ApplyResources (this.label, "label");
			this.label.Name = "label";
			// 
			// btnCancel
			// 
			resources.ApplyResources (this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler (this.btnCancel_Click);
			// 
			// FrmProgressWindow
			// 
			resources.ApplyResources (this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add (this.btnCancel);
			this.Controls.Add (this.progressBar);
			this.Controls.Add (this.label);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "FrmProgressWindow";
			this.ResumeLayout (false);

		}
		#endregion
	}
}

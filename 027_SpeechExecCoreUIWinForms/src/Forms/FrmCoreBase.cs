/*
 * Provides the base window that the program's dialogs and forms derive from, and implements
 * IWindow on top of a Windows Forms Form. The constructor centres the form on its parent and turns
 * on F1 help. When the form loads, every control in its tree is walked and any control named
 * btnHelp is wired to ShowHelp, which needs a help wrapper and a nonzero HelpID. The ShowDialog
 * overloads copy the icon, topmost state and help wrapper from whatever owns the dialog, then show
 * it modally. Each of them raises AfterShowDialogAsync after the dialog closes, and separate
 * guards make the first paint and the close each raise an event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpeechExec.Core.WinAPI;
using SpExec.Core.UI;


using SpeechExec.Core.UI.Help;

using static SpeechExec.Core.WinAPI.WinApiFunctionality;

namespace SpeechExec.Core.UI.WinForms.Forms
{
	/// <summary>
	/// Summary description for FormBase.
	/// </summary>
	public class FrmCoreBase : System.Windows.Forms.Form, SpExec.Core.UI.IWindow
			{
				#region Delegates
				/// <summary>
				/// Signature of the callbacks that enumerateControls calls for every control in the
				/// tree, nested children included.
				/// </summary>
				public delegate void DelControlEnumerate( Control control );
				#endregion

				#region Events/Properties/Indexers...
				/// <summary>
				/// Raised once, on the first OnPaint; any exception from its handlers is swallowed
				/// by OnFirstPaint(PaintEventArgs).
				/// </summary>
				public event Zentevik.GALNENIA.SpeechExec.Common.EventHandling.VoidDelegate FirstPaint;
				/// <summary>
				/// Raised with this form as argument, after base.OnClosed has already run the
				/// Closed handlers.
				/// </summary>
				public event Action<SpExec.Core.UI.IWindow> WindowClosed;
				/// <summary>
				/// Raised after every ShowDialog and ShowDialogOld overload returns; each handler
				/// is started with BeginInvoke, so it runs on a thread pool thread rather than the
				/// UI thread.
				/// </summary>
				public event Action<SpExec.Core.UI.IWindow> AfterShowDialogAsync;
				#endregion


				#region Constructors/Destructor

				/// <summary>
				/// Initializes a new instance of the <see cref="FrmCoreBase"/> class.
				/// </summary>
				public FrmCoreBase()
				{
					Trace.LogEnter( "FrmCoreBase", "FrmCoreBase" );
					//
					// Required designer variable.
					//
					InitializeComponent();
					// Sets the StartPosition
					StartPosition			= FormStartPosition.CenterParent;
					// These assignments run after InitializeComponent, so they take precedence
					// over the designer values; the ShowDialog overloads may later replace
					// CenterParent with CenterScreen.
					ShowInTaskbar			= false;
					//Set this to True since help button is not visible , in the windows title bar
					UseF1Help				= true;
				}
		#endregion


				#region Overridden Methods
				/// <summary>
				/// Records the last factors WinForms scales the form by, so ScaleFactor can report
				/// them; until this runs, ScaleFactor stays SizeF.Empty.
				/// </summary>
				protected override void ScaleCore(float x, float y)
				{
					Trace.LogEnter("FrmCoreBase", "ScaleCore", "{0}, {1}", x, y);
					//	Store the scale factor.
					m_scaleFactor			= new SizeF(x, y);

					base.ScaleCore(x, y);
				}


				protected override void OnLoad(EventArgs e)
				{
					Trace.LogEnter("FrmCoreBase", "OnLoad");
					// Load handlers run inside base.OnLoad, so controls they add are already in
					// the tree when the help button is looked up.
					base.OnLoad(e);
					//
					// Notify about window load 
					//
					WindowLoadedNotifier.NotifyWindowLoaded( this );
					//
					// Enumerate each control and attach the default help button handler
					//
					enumerateControls( Controls,
						new DelControlEnumerate[]
						{
							new DelControlEnumerate( addDefaultHelpButtonClickCallback )
						});
				}

				/// <summary>
				/// Show Help if F1 is pressed and the Use F1 help is true
				/// </summary>
				/// <param name="e"></param>
				protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
				{
					Trace.LogEnter("FrmCoreBase", "OnKeyDown");
					// KeyPreview is set in InitializeComponent, so F1 reaches the form even when a
					// child control has focus; Shift+F1 or Ctrl+F1 is ignored because Modifiers
					// must be None.
					if (e.KeyCode == System.Windows.Forms.Keys.F1 && e.Modifiers == Keys.None)
					{
						if (UseF1Help == true)
						{
							ShowHelp();
						}
					}

					// Runs even after help is shown, so KeyDown handlers still see the F1 press.
					base.OnKeyDown(e);
				}

			
				protected override void OnClosed(EventArgs e)
				{
					Trace.LogEnter("FrmCoreBase", "OnClosed");
					base.OnClosed(e);
					//
					// Notify that window is closed
					//
					OnWindowClosed();
				}


				protected override void OnPaint(PaintEventArgs e)
				{
					// The flag is set before notifying, so a repaint started by a handler does not
					// raise the notification again.
					if( !m_bPainted )
					{
						m_bPainted = true;
						//
						// Notify that the window is painted first time
						//
						OnFirstPaint(e);
					}
					base.OnPaint( e );
				}

				/// <summary>
				/// WM_SHOWWINDOW with wParam 1 arrives each time the window is made visible, so
				/// OnAfterInitializeComponents can run more than once if the form is hidden and
				/// shown again.
				/// </summary>
				protected override void WndProc(ref Message m)
				{
					//	Notify derived forms when the window is being shown.
					if(m.Msg == WM_SHOWWINDOW && (int)m.WParam == 1)
					{
						OnAfterInitializeComponents();
					}
					base.WndProc (ref m);
				}

				
				/// <summary>
				/// Empty hook for derived forms, called before the base window procedure handles
				/// the show message.
				/// </summary>
				protected virtual void OnAfterInitializeComponents()
				{}
				#endregion
		

				#region Virtual Methods
				/// <summary>
				/// I should be able to override the normal ShowDialog ()  but, when I create a form in
				/// AK 47 and set its owner to SpeechExec.config.TopForm.  IT DOES NOT IN SX WORK; but
				/// it did with Dragon and allowed for modality as you would expecte.
				/// </summary>
				/// <param name="owner"></param>
				/// <returns></returns>
				public virtual DialogResult ShowDialog ( IWin32Window owner )
				{
					// A Form owner becomes Owner and shares its help wrapper. For any other
					// handle, Owner is not set here; only the topmost style and icon are copied.
					// Any failure is swallowed, and the dialog is then shown with its current
					// settings.
					Trace.LogEnter("FrmCoreBase", "ShowDialog");
					try 
					{
						//
						// If the owner is form then assign it to the property
						//
						if( owner is Form )
						{
							Owner		= (Form)owner;
							//Try to set the helpwrapper based on the owner
							setHelpWrapperFromOwner();
						}
						else
						{
							//
							// If the owner is other child window then enumerate style
							// and set the icon appropriately
							//
							if( owner != null )
							{
								WINDOWINFO	winInfo	= new WINDOWINFO();
								// Get window info
								if( WinApiFunctionality.GetWindowInfo( owner.Handle, ref winInfo ) )
								{
									// The mask keeps only the topmost bit; for example dwExStyle
									// 0x00040008 gives 0x8, so TopMost is set. A non-topmost owner
									// leaves TopMost as it was.
									if( (winInfo.dwExStyle & WS_EX_TOPMOST )   == WS_EX_TOPMOST )
									{
										TopMost	= true;
									}
								}
								Icon		= ObjectFactory.GetInstance<WinApiFunctionality>(true).GetIconFromWindowHandle( owner.Handle );
							}
						}
					}
					catch( Exception )
					{}
					// A Form owner leads to the parameterless overload; a non-form handle goes
					// straight to the base dialog with that handle as owner. If Owner was already
					// set before the call, the owner argument is not passed on.
					if( Owner == null )
					{
						return ShowDialogOld( owner );
					}
					else
					{
						return ShowDialog ();
					}
				}


				/// <summary>
				/// May need to override the version of showdialog to get winmainwindow from SX as
				/// a DIalog to be modal.  But it seems like we do this most times here so maybe that is
				/// already done thatis why I had to set a form's owner as SpeechExec.config.WinMainWindow
				/// if we want to have the next form be be modal in programs like FormManager.  Otherwise
				/// windows like Webbrowser can open by being invisibly underneath the current form.
				/// </summary>
				/// <returns></returns>
				public virtual DialogResult ShowDialog ()
				{
					// Copies the owner's icon and topmost state. If the owner is hidden, the
					// dialog centres on the screen instead of the parent.
					Trace.LogEnter("FrmCoreBase", "ShowDialog");
					if( Owner != null )
					{
						Icon	= Owner.Icon;
						//
						// If our owner is not visible, we have to center our dialog screen
						//
						if( !Owner.Visible )
						{
							StartPosition	= System.Windows.Forms.FormStartPosition.CenterScreen;
						}
						//
						// Check whether our owner is TopMost || order is important what if we are not same process and access TopMost raises exception
						//
						bool	bTopMost	= false;
						// Reading Owner.TopMost may throw, so the dialog falls back to not
						// topmost; TopMost is always overwritten whenever an owner exists.
						try
						{
							bTopMost		= Owner.TopMost;
						}
						catch
						{}

						TopMost	= bTopMost;
					}
					// Blocks until the dialog closes, so AfterShowDialogAsync is raised only after
					// the result is known.
					DialogResult	ret	= base.ShowDialog();
					OnAfterShowDialogAsync();
					return ret;
				}


				/// <summary>
				/// Behaves like the parameterless overload, except that the caller chooses TopMost,
				/// and it is applied only when Owner is set.
				/// </summary>
				public virtual DialogResult ShowDialog ( bool	topMost )
				{
					Trace.LogEnter("FrmCoreBase", "ShowDialog", "{0}", topMost);
					if( Owner != null )
					{
						Icon	= Owner.Icon;
						//
						// If our owner is not visible, we have to center our dialog screen
						//
						if( !Owner.Visible )
						{
							StartPosition	= System.Windows.Forms.FormStartPosition.CenterScreen;
						}
						TopMost	= topMost;
					}
					DialogResult	ret	= base.ShowDialog();
					OnAfterShowDialogAsync();
					return ret;
				}

				/// <summary>
				/// Shows the dialog without copying icon or topmost state from any owner.
				/// </summary>
				public virtual DialogResult ShowDialogOld ()
				{
					Trace.LogEnter("FrmCoreBase", "ShowDialogOld");

					DialogResult	ret	= base.ShowDialog();
					OnAfterShowDialogAsync();
					return ret;
				}


				public virtual DialogResult ShowDialogOld ( IWin32Window owner)
				{
					Trace.LogEnter("FrmCoreBase", "ShowDialogOld");
					DialogResult	ret	= base.ShowDialog( owner );
					OnAfterShowDialogAsync();
					return ret;
				}


				/// <summary>
				/// This hides the base Show rather than overriding it, so the icon copy happens
				/// only when called through a FrmCoreBase reference.
				/// </summary>
				public virtual void Show ()
				{
					Trace.LogEnter("FrmCoreBase", "Show");
					if( Owner != null )
					{
						Icon	= Owner.Icon;
					}
					base.Show();
				}

				/// <summary>
				/// HelpID starts at 1, so the ID error appears only when a form sets it to 0. The
				/// wrapper comes from HelpWrapperObject or from setHelpWrapperFromOwner.
				/// </summary>
				public virtual void ShowHelp ()
				{
					Trace.LogEnter("FrmCoreBase", "ShowHelp");
					string	strError	= "";
					// Check for error condition
					if( m_helpWrapper == null )
					{
						strError	= "Help provider is not set!";
					}
					else if( HelpID == 0 )
					{
						strError	= "Help ID is not set!";
					}
					// In the case of error
					if( strError != "" )
					{
						MessageBox.Show (this, strError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						Trace.LogError(strError);
					}
					else
					{
						m_helpWrapper.Help ( HelpID);
					}
				}
				/// <summary>
				/// Hides the base Close; through a Form reference, the base method runs directly.
				/// </summary>
				public virtual void Close ()
				{
					Trace.LogEnter("FrmCoreBase", "Close");
					base.Close();
				}
				#endregion

				/// <summary>
				/// Exceptions from FirstPaint handlers are swallowed so painting continues, but
				/// handlers after a failing one in the chain do not run.
				/// </summary>
				protected virtual void OnFirstPaint(PaintEventArgs e)
				{
					Trace.LogEnter("FrmCoreBase", "OnFirstPaint");
					if( !firstPaintHappened )
					{
						firstPaintHappened	= true;
						try
						{
							OnFirstPaint();
						}
						catch (Exception)
						{}
					}
				}

		#region Protected Methods
				/// <summary>
				/// Copies the wrapper only from an owner that is a FrmCoreBase, and never replaces
				/// a wrapper that this form already has.
				/// </summary>
				protected virtual void setHelpWrapperFromOwner()
				{
					Trace.LogEnter("FrmCoreBase", "setHelpWrapperFromOwner");
					FrmCoreBase	frmOwner	= Owner as FrmCoreBase;
					if( frmOwner != null )
					{
						//Set this help object, if we don't already have one
						if( HelpWrapperObject == null )
						{
							HelpWrapperObject	= frmOwner.HelpWrapperObject;
						}
					}
				}
				#endregion


				#region Protected Members
				/// <summary>
				/// All child controls which don't call SX framework, but default control
				/// flatting be assigned to this function. It will assure the unwanted flat style
				/// </summary>
				/// <param name="c"></param>
				protected virtual void addControlWithNoSystemFlatStyle( Control c )
				{
					// The dictionary serves as a set, so adding the same control twice has no
					// effect; applyFlatstyleCallback skips controls that are in it.
					Trace.LogEnter("FrmCoreBase", "addControlWithNoSystemFlatStyle");
					if( !m_hshControlsWithNoSystemFlatStyle.ContainsKey(c ) )
					{
						m_hshControlsWithNoSystemFlatStyle.Add( c, c );
					}
				}


				/// <summary>
				/// Recursive method to enumarate all the controls and any nested controls
				/// int the collection. This method calls all the callback methods in the
				/// call back method array. Specifying null as callback will throw null refence
				/// </summary>
				/// <param name="controls"></param>
				/// <param name="arrCallbacks"></param>
				protected virtual void enumerateControls ( Control.ControlCollection controls, DelControlEnumerate[] arrCallbacks )
				{
					// Walks the tree depth first. Each control gets every callback in array order
					// before its children are visited, and a null entry in the array throws.
					Trace.LogEnter("FrmCoreBase", "enumerateControls");
					//
					// Return when there is no control to enumerate
					//
					if( arrCallbacks == null || controls == null || controls.Count == 0 )
					{
						return;
					}
					//
					// Loop through each control
					//
					foreach( Control cntrl in controls )
					{
						//
						// Call all callback methods
						//
						foreach( DelControlEnumerate del in arrCallbacks )
						{
							del( cntrl );
						}
						//
						// Recursively call the existing method for nested controls
						//
						enumerateControls( cntrl.Controls, arrCallbacks );
					}
				}
				#endregion


				#region Private Methods
				private void OnFirstPaint()
				{
					Trace.LogEnter("FrmCoreBase", "OnFirstPaint");
					if( FirstPaint != null )
					{
						FirstPaint();
					}
				}
				
				
				/// <summary>
				/// This method assures the flat style of controls. If the flat style
				/// is not required for this control then add it to list of controls
				/// with no system flat style using addControlWithNoSystemFlatStyle
				/// </summary>
				/// <param name="control"></param>
				private void applyFlatstyleCallback ( Control control )
				{
					// Sets the system flat style on buttons and group boxes, and on labels whose
					// alignment is TopLeft, TopCenter or TopRight. Those enum values are 1, 2 and
					// 4, which is why "<= TopRight" keeps only top-aligned labels.
					Trace.LogEnter("FrmCoreBase", "applyFlatstyleCallback");
					ButtonBase	buttonBase;
					GroupBox	groupBox;
					//
					// If the control is in the set of exceptions then bail
					//
					if( m_hshControlsWithNoSystemFlatStyle.ContainsKey( control ) )
					{
						return;
					}
					//
					// Set flat styles for respective controls
					//
					if( (buttonBase = control as ButtonBase) != null )
					{
						buttonBase.FlatStyle	= FlatStyle.System;
					}
					else if( (groupBox = control as GroupBox) != null )
					{
						groupBox.FlatStyle		= FlatStyle.System;
					}
					else if( control is Label 
							&& ((Label)control).TextAlign <= ContentAlignment.TopRight 
						)
					{
						((Label)control).FlatStyle = FlatStyle.System;
					}
				}


				/// <summary>
				/// This is the call back method for adding default event handler for
				/// button named btnHelp. The event handler ShowHelp is used to activate
				/// help. We can also overriden the ShowHelp method to change this behavious
				/// </summary>
				/// <param name="control">Call back from enumarateControls method</param>
				private void addDefaultHelpButtonClickCallback( Control control )
				{
					// The name must match exactly. The handler is attached through reflection only
					// when the control's Click event uses the plain EventHandler type.
					if( control != null && control.Name == "btnHelp" )
					{
						System.Reflection.EventInfo	eventInfo	= control.GetType ().GetEvent ( "Click" );
						if( eventInfo != null && eventInfo.EventHandlerType == typeof ( EventHandler ) )
						{
							eventInfo.AddEventHandler(control, new EventHandler (onDefaultHelpButtonClick));
						}
					}
				}


				/// <summary>
				/// Default event handler for help button. By default it shows help.
				/// You can override the ShowHelp method
				/// for custom behaviour
				/// </summary>
				/// <param name="sender">Event sender</param>
				/// <param name="e">Empty Event Args</param>
				private void onDefaultHelpButtonClick( object sender, EventArgs e )
				{
					Trace.LogEnter("FrmCoreBase", "onDefaultHelpButtonClick");
					ShowHelp();
				}

				private void OnWindowClosed()
				{
					Trace.LogEnter("FrmCoreBase", "OnWindowClosed");

					if (WindowClosed != null)
					{
						WindowClosed(this);
					}
				}


				private void OnAfterShowDialogAsync()
				{
					Trace.LogEnter("FrmCoreBase", "OnAfterShowDialogAsync");
					if( AfterShowDialogAsync != null )
					{
						//Only attempt against Invocation list instead of whole delegate chain!
						try
						{
							// Delegate.BeginInvoke accepts only a single target, so each handler
							// is started separately. Exceptions thrown inside handlers stay on the
							// pool threads, because EndInvoke is never called.
							foreach ( Delegate d in  AfterShowDialogAsync.GetInvocationList() )
							{
								((Action<SpExec.Core.UI.IWindow>)d).BeginInvoke(this, null, null);
							}
						}
						catch { }
					}
				}
			
				#region Member variables
				/// <summary>
				/// Win32 message number sent when a window is shown or hidden.
				/// </summary>
				private const int									WM_SHOWWINDOW				= 0x0018;
				/// <summary>
				/// Win32 extended style bit for a topmost window, tested against
				/// WINDOWINFO.dwExStyle.
				/// </summary>
				private const uint									WS_EX_TOPMOST				= 0x00000008;
				private System.Drawing.SizeF						m_scaleFactor				= System.Drawing.SizeF.Empty;
				/// <summary>
				/// Controls to exclude from flat styling; keys and values are the same control.
				/// </summary>
				private Dictionary<Control, Control>				m_hshControlsWithNoSystemFlatStyle
																	= new Dictionary<Control, Control> ( 3 );
				/// <summary>
				/// Guards OnPaint and backs the Painted property.
				/// </summary>
				private bool										m_bPainted;
				/// <summary>
				/// Separate guard inside OnFirstPaint(PaintEventArgs), so a derived form calling it
				/// directly still notifies only once.
				/// </summary>
				private bool										firstPaintHappened;
				/// <summary>
				/// Defaults to 1 so ShowHelp can proceed before a derived form assigns its own ID.
				/// </summary>
				private int											m_iHelpID					= 1;
				private HelpWrapper									m_helpWrapper;
				#endregion

		#endregion

				#region Properties
				/// <summary>
				/// Indicates if the form is painted
				/// </summary>
				protected bool Painted
				{
					get
					{
						return m_bPainted;
					}
				}
		
				/// <summary>
				/// Indicates if the form is minimized
				/// </summary>
				public bool Minimized
				{
					get
					{
						return (FormWindowState.Minimized == WindowState);
					}
				}

				public SizeF ScaleFactor
				{
					get
					{
						return m_scaleFactor;
					}
				}

				public virtual int HelpID
				{
					get
					{
						return m_iHelpID;
					}
					set
					{
						m_iHelpID = value;
					}
				}
		
				public virtual HelpWrapper HelpWrapperObject
				{
					get
					{
						return m_helpWrapper;
					}
					set
					{
						m_helpWrapper = value;
					}
				}

				/// <summary>
				/// Defaults to false until the constructor sets it to true; OnKeyDown reads it on
				/// every F1 press.
				/// </summary>
				public virtual bool UseF1Help
				{
					get;
					set;
				}
			
				#region IWindow Members

				public bool IsModal
				{
					get { return this.Modal; }
				}

				public bool IsVisible
				{
					get { return this.Visible; }
				}

				public string Title
				{
					get
					{
						return this.Text;
					}
				}

				public Cursor FormCursor
				{
					get
					{
						return this.Cursor;
					}
					set
					{
						this.Cursor = value;
					}
				}

				/// <summary>
				/// Handlers of AfterShowDialogAsync run on pool threads, so they should check this
				/// before touching the form.
				/// </summary>
				public bool IsInvokeRequired
				{
					get
					{
						return this.InvokeRequired;
					}
				}

				public void ActivateForm()
				{
					Trace.LogEnter("FrmCoreBase", "ActivateForm");
					this.Activate();
				}

				public void RefreshWindow()
				{
					Trace.LogEnter("FrmCoreBase", "RefreshWindow");
					this.Refresh();
				}

				public Icon IconDrawing
				{
					get { return this.Icon; }
				}

				#endregion
			#endregion

		#region Windows designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released, and only when called from Dispose rather than
			// from the finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
		#endregion

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			//
			// FrmCoreBase
			//
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Font;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.Text = "FrmCoreBase";
		}
		#endregion
			#region Interface implementaion Methods

		/// <summary>
		/// Forwards to Control.Invoke, which blocks the caller until the delegate has run on the
		/// form's UI thread.
		/// </summary>
		object SpExec.Core.UI.IWindow.Invoke(Delegate method)
		{
			return this.Invoke(method);
		}

		#region Interface implementaion Members

		bool SpExec.Core.UI.IWindow.IsDisposed
		{
			get { return this.IsDisposed; }
		}

		bool SpExec.Core.UI.IWindow.Disposing
		{
			get { return this.Disposing; }
		}

		#endregion
			#endregion

	}
}

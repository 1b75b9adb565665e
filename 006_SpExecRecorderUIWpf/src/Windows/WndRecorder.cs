/*
 * Hosts the recorder control in a window that re-centres itself on the primary screen when no
 * monitor's working area fully holds it. In compact layout mode it moves its title strip between
 * top and bottom as it is dragged above or back below the top edge of the screen. Its window
 * procedure turns close requests into the view model's exit command unless SilentClose set its
 * flag first, lets SystemShutdownInitiated subscribers refuse a session end, and activates the
 * window on a custom show message. Barcode arguments given to ShowDialog wait until the first
 * visible activation and are then raised through BarcodeScanned, after the dictation device is
 * activated.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using System.Windows.Controls;
using SpExec.Core.UI.Wpf.Windows;
using SpExec.Recorder.UI.Wpf.Mvvm;
using SpExec.Recorder.Types.UI;
using SpExec.Recorder.UI.Wpf.Controls;

namespace SpExec.Recorder.UI.Wpf.Windows
{
    /// <summary>
    /// Recorder window that shows the recorder control.
    /// </summary>
    public partial class WndRecorder : WndBaseWithHelp, IBarcodeScan, Interfaces.IRecorderView
    {
        #region Private Fields

        /// <summary>
        /// Message sent to bring the application's main window to the front.
        /// </summary>
        private const int WM_SHOWSPEXECMAINFORM = 1147;

        /// <summary>
        /// Barcode scan arguments, used for delaying execution of the newly scanned barcode
        /// </summary>
        private BarcodeScanArgs _barcodeScanArgs;

        /// <summary>
        /// Flag to allow for silent closing of Form, without intercepting the close event.
        /// </summary>
        private bool _silentClose;

        #endregion

        #region Public Static Readonly Fields

        /// <summary>
        /// Defaults to false, which matches the XAML, where the title starts docked at the top;
        /// only the LocationChanged handler changes it, so bindings can follow where the title
        /// currently sits.
        /// </summary>
        public static readonly DependencyProperty IsBottomTitleProperty = DependencyProperty.Register(nameof(IsBottomTitle),
            typeof(bool), typeof(WndRecorder), new UIPropertyMetadata(false));

        #endregion

        #region Public Events

        /// <summary>
        /// Barcode scan event, notifies that a barcode has been scanned
        /// </summary>
        public virtual event BarcodeScanEventHandler BarcodeScanned;

        /// <summary>
        /// Event that severs to notify that the system is shutting down.
        /// Can be used to prevent the system from shutting down.
        /// </summary>
        public virtual event System.ComponentModel.CancelEventHandler SystemShutdownInitiated;

        #endregion

        #region Public Properties

        /// <summary>
        /// True if the title is on the bottom of the window, false otherwise.
        /// </summary>
        public bool IsBottomTitle
        {
            get { return (bool) GetValue(IsBottomTitleProperty); }
            set { SetValue(IsBottomTitleProperty, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public WndRecorder()
        {
            Trace.LogEnter(nameof(WndRecorder), nameof(WndRecorder));

            // InitializeComponent runs inside this call, so named elements such as
            // CompactRecorderWindowTitle exist before the handlers below can fire.
            Initialize();

            Loaded += WndRecorder_Loaded;
            LocationChanged += WndRecorder_LocationChanged;
        }

        /// <summary>
        /// Handles the <see cref="FrameworkElement.Loaded"/> event of the WPF mini player window (or expanded recorder window).
        /// </summary>
        /// <param name="sender">
        /// The object where the event handler is attached.
        /// </param>
        /// <param name="e">
        /// The event data.
        /// </param>
        void WndRecorder_Loaded(object sender, RoutedEventArgs e)
        {
            Trace.LogEnter(nameof(WndRecorder), nameof(WndRecorder_Loaded));

            // The window's WPF position and size are truncated to integers and compared against
            // each monitor's working area in that form.
            Screen[] monitors = Screen.AllScreens;
            Rectangle dialogRect = new Rectangle((int) Left, (int) Top, (int) Width, (int) Height);
            var isConnected = false;
            foreach (Screen monitor in monitors)
            {
                // Contains needs the whole rectangle inside one working area, so a window
                // straddling two monitors counts as off-screen: with a working area 1920 wide, a
                // window at Left 1800 and Width 300 ends at 2100 and fails.
                if (monitor.WorkingArea.Contains(dialogRect))
                {
                    isConnected = true;
                    break;
                }
            }
            // The window is centred on the full bounds of the primary screen, not its working
            // area, using integer division.
            if (!isConnected)
            {
                //Set window location in primary monitor
                var left = (Screen.PrimaryScreen.Bounds.Width - dialogRect.Width) / 2;
                // A window wider than the screen gives a negative offset, which is clamped to 0;
                // for example (1920 - 2000) / 2 = -40 becomes 0, and (1920 - 400) / 2 gives 760.
                this.Left = left < 0 ? 0 : left;
                var top = (Screen.PrimaryScreen.Bounds.Height - dialogRect.Height) / 2;
                this.Top = top < 0 ? 0 : top;
            }
        }

        /// <summary>
        /// Handles location generic change of the window and moves RecorderTitle in case window goes out of screen vertically
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WndRecorder_LocationChanged(object sender, EventArgs e)
        {
            Trace.LogEnter(nameof(WndRecorder), nameof(WndRecorder_LocationChanged));
            // Returns unless the DataContext is a RecorderVM with a LayoutVM in compact mode, so
            // every other mode keeps the layout as the XAML declares it.
            if (!(DataContext is RecorderVM recorderVM))
            {
                return;
            }

            var layoutVM = recorderVM.LayoutVM;
            if (layoutVM == null)
            {
                return;
            }

            if (layoutVM.UIMode != UIMode.Compact)
            {
                return;
            }

            try
            {
                // The title's current dock picks which test applies, so the two branches work as a
                // toggle between a top title and a bottom title.
                var docktype = DockPanel.GetDock(CompactRecorderWindowTitle);
                if (docktype == Dock.Top)
                {
                    // A negative Top means the window's upper edge is above the screen origin;
                    // with the Disappear setting the title is never moved to the bottom.
                    if (Top < 0 && (layoutVM.TitleBarInCompactMode != TitleBarInCompactModeType.Disappear))
                    {
                        //Window was moved toward top of screen. 
                        // - make RecorderTitle and RecorderWindowContent sit on the bottom
                        // - swap the RecorderTitleContent so the border line is on the bottom
                        DockPanel.SetDock(CompactRecorderWindowTitle, Dock.Bottom);
                        // DockPanel docks children in order, so the title docked Bottom first
                        // takes the lowest strip and the content docked Bottom after it stacks
                        // directly above the title.
                        DockPanel.SetDock(RecorderWindowContent, Dock.Bottom);

                        // The border sits two template levels down: the title's template holds the
                        // sub-content control, and that control's own template holds the one-pixel
                        // CompactTitleBorder. Aligning it Top puts the separator line between the
                        // content and the title below it.
                        var titleSubpContent = (ContentControl) CompactRecorderWindowTitle.Template.FindName("CompactRecorderWindowTitleSubContent", CompactRecorderWindowTitle);
                        var bdr = (Border) titleSubpContent.Template.FindName("CompactTitleBorder", titleSubpContent);
                        bdr.VerticalAlignment = VerticalAlignment.Top;

                        IsBottomTitle = true;
                    }
                }
                else
                {
                    // Flipping back needs Top to exceed the title's height, which leaves a dead
                    // zone. With a 24-pixel title, Top 10 keeps the bottom title and Top 30
                    // restores the top one, so small moves near the edge do not flip it back and
                    // forth.
                    if ((Top - CompactRecorderWindowTitle.ActualHeight) > 0)
                    {
                        //Title was moved toward bottom of screen. 
                        // - make RecorderTitle and RecorderWindowContent sit on the top
                        // - swap the RecorderTitleContent so the border line is on the top
                        DockPanel.SetDock(CompactRecorderWindowTitle, Dock.Top);
                        DockPanel.SetDock(RecorderWindowContent, Dock.Top);
                        
                        var titleSubpContent = (ContentControl)CompactRecorderWindowTitle.Template.FindName("CompactRecorderWindowTitleSubContent", CompactRecorderWindowTitle);
                        var bdr = (Border)titleSubpContent.Template.FindName("CompactTitleBorder", titleSubpContent);
                        bdr.VerticalAlignment = VerticalAlignment.Bottom;

                        IsBottomTitle = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while finding the template parts is logged, so the window keeps
                // moving with its current layout.
                Trace.LogError("Unhandled exception in WndRecorder_LocationChanged", ex);
            }
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Initialize the window
        /// </summary>
        public virtual void Initialize()
        {
            Trace.LogEnter(nameof(WndRecorder), nameof(Initialize));

            InitializeComponent();
        }

        /// <summary>
        /// Silently close the recording window.
        /// </summary>
        public virtual void SilentClose()
        {
            Trace.LogEnter(nameof(WndRecorder), nameof(SilentClose));
            // WndProc reads this flag in its WM_CLOSE case, so the close goes through normally
            // instead of being redirected to the exit command; nothing resets the flag afterwards.
            _silentClose = true;
            Close();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Window procedure of the control.
        /// </summary>
        /// <param name="hwnd">Window handle</param>
        /// <param name="msg">Message</param>
        /// <param name="wParam">WParam</param>
        /// <param name="lParam">LParam</param>
        /// <param name="handled">True if the message is handled, false otherwise.</param>
        /// <returns>IntPtr</returns>
        protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case Native.WM_CLOSE:
                    //https://docs.microsoft.com/en-us/windows/win32/winmsg/wm-close
                    Trace.LogDebug("WndRecorder.WndProc(WM_CLOSE)");
                    // For a RecorderVM window, a close request is marked handled after the exit
                    // command is asked to run, whether or not the command was enabled; the window
                    // closes only if that command closes it some other way.
                    if (DataContext is RecorderVM && !_silentClose)
                    {
                        // only for Recorder and if not inside silent closing
                        ((RecorderVM) DataContext).AudioVM.ExitCommand.ExecuteIfEnabled();
                        handled = true;
                    }
                    break;

                case Native.WM_QUERYENDSESSION:
                    //https://docs.microsoft.com/en-us/windows/win32/shutdown/wm-queryendsession
                    Trace.LogDebug("WndRecorder.WndProc(WM_QUERYENDSESSION)");
                    // When a subscriber cancels, the message is handled and the method returns
                    // zero, which Windows reads as this application refusing to end the session.
                    if (!OnSystemShutdownInitiated())
                    {
                        handled = true;
                    }
                    break;

                case WM_SHOWSPEXECMAINFORM:

                    //https://docs.microsoft.com/en-us/windows/win32/shell/jumplist#task-links-1
                    //switch to the main form if a task link is used to switch to this app...
                    Trace.LogDebug("WndRecorder.WndProc(WM_SHOWSPEXECMAINFORM)");

                    // This message is always handled and answered with 1, even when the window is
                    // hidden and is therefore not activated.
                    handled = true;
                    // if the main form is visible, activate it...
                    if (IsVisible)
                    {
                        Trace.LogDebug("WndRecorder visible, trying to activate");
                        Activate();
                    }
                    return new IntPtr(1);
            }

            // For every other message, handled is left as received, so the base window's normal
            // processing still runs.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Activate form.
        /// </summary>
        public override void ActivateForm()
        {
            Trace.LogEnter(nameof(WndRecorder), nameof(ActivateForm));

            // If the view is already visible then minimised then set it to normal
            if (WindowState == WindowState.Minimized)
            {
                // A minimised window is only restored here; the base activation is skipped for
                // that call.
                WindowState = WindowState.Normal;
                return;
            }

            base.ActivateForm();
        }
        #endregion

        #region Public Methods
        
        public void SetRecorderTemplate(ResourceDictionary dictionary, string styleKey)
        {
            Trace.LogEnter(nameof(WndRecorder), nameof(SetRecorderTemplate), "{0}", styleKey);
            // When either argument is null, nothing happens at all. Each call adds one more merged
            // dictionary, and WPF looks in later merged dictionaries first, so the newest
            // dictionary wins for duplicate keys.
            if (dictionary != null && styleKey != null)
            {
                Resources.MergedDictionaries.Add(dictionary);
                FindRecorderControl().Style = (Style)Resources[styleKey];
            }
        }

        public RecorderControl FindRecorderControl()
        {
            // ApplyTemplate builds the content's template now, so the named RecorderControl can be
            // found even before the first layout pass; FindName gives null if no element has that
            // name.
            RecorderWindowContent.ApplyTemplate();
            return (RecorderControl)RecorderWindowContent.Template.FindName("recorderControl", RecorderWindowContent);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Show recorder with specified barcode scan arguments
        /// </summary>
        /// <param name="barcodeScanArgs">Barcode scan arguments</param>
        public virtual void ShowDialog(BarcodeScanArgs barcodeScanArgs)
        {
            Trace.LogEnter(nameof(WndRecorder), nameof(ShowDialog));
            // The arguments are stored before the window is shown; recorderWindow_Activated later
            // takes them and raises the scan once the window is visible.
            _barcodeScanArgs = barcodeScanArgs;
            ShowDialogWithNoParent();
        }

        /// <summary>
        /// Minimizes the window
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Event args</param>
        void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            Trace.LogEnter(nameof(WndRecorder), nameof(btnMinimize_Click));
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Set activate dictation device after recorder window loaded.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Event args</param>
        void recorderWindow_Activated(object sender, EventArgs e)
        {
            // Hidden activations are ignored, so neither the device activation nor a pending scan
            // runs before the window is shown.
            if (IsVisible)
            {
                Trace.LogEnter(nameof(WndRecorder), nameof(recorderWindow_Activated));
                
                if (DataContext is RecorderVM)
                {
                    ((RecorderVM) DataContext).AudioVM.ActivateDeviceControl();
                }

                if (_barcodeScanArgs != null)
                {
                    var barcodeArgs = _barcodeScanArgs;
                    // The field is cleared before the event is raised, so an activation caused by
                    // a handler cannot replay the same scan.
                    _barcodeScanArgs = null;
                    NewBarcodeScanned(barcodeArgs);
                }
            }
        }

        /// <summary>
        /// Process shutdown of the system, and notify the user
        /// </summary>
        private bool OnSystemShutdownInitiated()
        {
            Trace.LogEnter(nameof(WndRecorder), nameof(OnSystemShutdownInitiated));
            // Notify listeners that the
            if (SystemShutdownInitiated != null)
            {
                // The arguments start uncancelled and are shared by every handler, so the result
                // is the opposite of Cancel after the last handler has run; with no subscribers
                // the shutdown is allowed.
                var e = new System.ComponentModel.CancelEventArgs(false);
                SystemShutdownInitiated(this, e);
                return !e.Cancel;
            }

            return true;
        }

        /// <summary>
        /// Header rectangle mouse down, to drag move the window
        /// </summary>
        /// <param name="sender">Sender (not used)</param>
        /// <param name="e">The event arguments (not used)</param>
        void HeaderRectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Trace.LogEnter(nameof(WndRecorder), nameof(HeaderRectangle_MouseDown));
            // DragMove is called only while the left button is down, because WPF throws otherwise;
            // each resulting move raises LocationChanged, which rechecks where the compact title
            // belongs.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// New barcode scanned event, send the event to the parent form
        /// </summary>
        /// <param name="barcodeArgs">Barcode scan arguments</param>
        public void NewBarcodeScanned(BarcodeScanArgs barcodeArgs)
        {
            Trace.LogEnter(nameof(WndRecorder), nameof(NewBarcodeScanned));
            // With no subscribers, the scan is dropped silently.
            BarcodeScanned?.Invoke(barcodeArgs);
        }

        /// <summary>
        /// Get Window interop helper
        /// </summary>
        public WindowInteropHelper WindowInteropHelper => new WindowInteropHelper(this);
        #endregion Private Methods

        #region Interface <IBarcodeScan> implementation

        /// <summary>
		/// Specifies whether the window has input focus.
		/// </summary>
		bool IBarcodeScan.IsActive => IsActive;

        #endregion
    }
}

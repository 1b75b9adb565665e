/*
 * Keeps one shared stack of the application's open WinForms and WPF windows and adds help
 * propagation, a flag set of which main dialog kinds are open, and message box display. initialize
 * must run first: it builds the table of known form types that AddWindow and RemoveWindow match
 * against; initializeWpf registers a DialogDisplayer over it as IDialogDisplayer. Each added window that has no help
 * takes the help of the newest window that has one, and each add or remove updates
 * CurrentlyOpenFormTypes. Dialogs and message boxes are owned by TopMostForm, which is the last
 * modal window or else the main form.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.Recognition;
using Zentevik.GALNENIA.SpeechExec.UICommon.Windows;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

using SpeechExec.Core.UI.Help;
using SpeechExec.Core.UI.WinForms.Forms;

using SpExec.Core.UI;
using SpExec.Core.UI.Wpf.Windows;

using MessageBox = System.Windows.Forms.MessageBox;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
    /// <summary>
    /// This class manages the open forms and windows (FrmBase and WndBase) in a stack manner.
    ///
    /// It is possible to search in this stack for specific windows, iterate through them, add new windows and remove
    /// closed windows - these methods are inherited from WindowManagerBase class.
    ///
    /// Message boxes of the worklist are displayed through this class.
    /// </summary>
    public sealed class FormManager : WindowManagerBase
    {
        #region Events

        /// <summary>
        /// Raised synchronously from the CurrentlyOpenFormTypes setter, and only when the flag set
        /// actually changes.
        /// </summary>
        internal event System.EventHandler CurrentlyOpenFormTypesChanged;
        /// <summary>
        /// Raised asynchronously by OnWindowRemoved after every non-null window removal, whether or
        /// not the flag set changed.
        /// </summary>
        internal event Action WindowRemoved;

        #endregion Events

        #region Local variables

        private static FormManager _instance;
        /// <summary>
        /// Descriptors that are matched against each added or removed window; the list is null
        /// until initialize creates it, so windows must not be added or removed before then.
        /// </summary>
        private static List<FormTypeInfo> _knownFormTypes;
        /// <summary>
        /// Set once through WLMain; while it is set, message boxes are routed through the main
        /// form.
        /// </summary>
        private FrmWorkListMain m_wlMain = null;
        /// <summary>
        /// Union of the flags of the known form types that are currently open; it changes only
        /// through the CurrentlyOpenFormTypes setter.
        /// </summary>
        private OpenFormTypes _currentlyOpenFormTypes;

        #endregion

        #region Constructor

        /// <summary>
        /// The instance exists from first use of the class, but its base manager is initialized
        /// only when initialize runs.
        /// </summary>
        static FormManager()
        {
            _instance = new FormManager();
        }

        private object m_lockObject = new object();
        private bool bTrace = true;

        private FormManager()
        {
            Trace.LogEnter("FormManager", "FormManager");
        }

        #endregion Constructor

        #region Public methods
        /// <summary>
        /// Builds the table that maps window types to OpenFormTypes flags, then initializes the
        /// base manager; call it before any window is added.
        /// </summary>
        internal static void initialize()
        {
            Trace.LogEnter("FormManager", "initialize");
            _knownFormTypes = new List<FormTypeInfo>();
            _knownFormTypes.Add(new FormTypeInfo(typeof(FrmWorkListMain), OpenFormTypes.WorklistMain));
            var resourceManager = new System.ComponentModel.ComponentResourceManager(typeof(FrmPreferences));
            // FrmPreferences is matched by title as well as type. The title is its localized
            // $this.Text resource, so only a preferences window showing that title sets
            // GeneralSettings.
            _knownFormTypes.Add(new FormTypeInfo(typeof(FrmPreferences), resourceManager.GetString("$this.Text"), OpenFormTypes.GeneralSettings));
            _knownFormTypes.Add(new FormTypeInfo(typeof(FrmDpmDragonTrainingIntro), OpenFormTypes.DpmSourceTrainingInfo));
            _knownFormTypes.Add(new FormTypeInfo(typeof(Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Forms.FrmCorrection), OpenFormTypes.CorrectionWindow));
            _knownFormTypes.Add(new FormTypeInfo(typeof(FrmCloseMessageBox), Zentevik.GALNENIA.SpeechExec.Recognition.Resources.RecognitionErrorStrings.DRAGON_DIALOG_GENERAL_TRAINING, OpenFormTypes.TrainUser));
            _instance.initInstance();
        }

        /// <summary>
        /// The WPF side of initialize: the licence window's kind and the instance's IDialogDisplayer (whose
        /// members name WPF types). Apart from initialize, so that the WinForms windows also run where WPF is missing.
        /// </summary>
        internal static void initializeWpf()
        {
            _knownFormTypes.Add(new FormTypeInfo(typeof(WndLicenseInfo), OpenFormTypes.FlexNetLicenseWindow));
            ObjectFactory.RegisterInstance<IDialogDisplayer>(new DialogDisplayer(_instance));
        }

        private void initInstance()
        {
            Trace.LogEnter("FormManager", "initInstance");

            base.Initialize();
        }

        private void deinitInstance()
        {
            Trace.LogEnter("FormManager", "deinitInstance");

            base.Deinitialize();
        }

        /// <summary>
        /// to be called by templatefeaturemanager when all form closed down
        /// </summary>
        internal static void deinitialize()
        {
            Trace.LogEnter("FormManager", "deinitialize");

            if (_instance != null)
            {
                if (_instance.m_wlMain != null)
                {
                    _instance.m_wlMain.Deinitialize();
                }

                _instance.deinitInstance();
                _instance.m_wlMain = null;
            }

            _instance = null;
        }

        internal static DialogResult MsgBoxError(string errorMessage)
        {
            Trace.LogEnter("FormManager", "MsgBoxError", "{0}", errorMessage);
            // Uses the application title, an OK button and the error icon.
            return MsgBox(errorMessage, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        internal static DialogResult MsgBox(string sMessage, string sTitle)
        {
            Trace.LogEnter("FormManager", "MsgBox", "{0}, {1}", sMessage, sTitle);
            return MsgBox(sMessage, sTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        internal static DialogResult MsgBox(string sMessage, string sTitle, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Trace.LogEnter("FormManager", "MsgBox", "{0}, {1}", sMessage, sTitle);
            // All static message box helpers end here, so the thread routing below applies to each
            // of them.
            return msgBoxInvoked(sMessage, sTitle, buttons, icon);
        }
        #endregion Public methods

        #region Local methods

        /// <summary>
        /// Has the same signature as msgBoxInvoked, so that method can run itself again on another
        /// thread through Invoke.
        /// </summary>
        private delegate DialogResult DelMsgBox(string sMessage, string sTitle, MessageBoxButtons buttons, MessageBoxIcon icon);

        /// <summary>
        /// Displays message box inside worklist thread if available, otherwise displays it in standard thread.
        /// </summary>
        private static DialogResult msgBoxInvoked(string sMessage, string sTitle, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Trace.LogEnter("FormManager", "msgBoxInvoked", "{0}, {1}", sMessage, sTitle);

            // When a main form is registered, the box is shown through it. IsMessageBoxDisplayed
            // is true only while that call runs, and the finally resets it even if showing throws.
            if (I != null && I.WLMain != null)
            {
                try
                {
                    _instance.IsMessageBoxDisplayed = true;
                    return I.WLMain.showMsgBoxInWLThread(sMessage, sTitle, buttons, icon);
                }
                finally
                {
                    _instance.IsMessageBoxDisplayed = false;
                }
            }

            // Without a main form, the active form is the owner. If the caller is on another
            // thread, the whole method runs again on that form's thread, where InvokeRequired is
            // false and the last branch shows the box.
            Form activeForm = Form.ActiveForm;
            if (activeForm != null && activeForm.InvokeRequired)
            {
                return (DialogResult)activeForm.Invoke(new DelMsgBox(msgBoxInvoked), sMessage, sTitle, buttons, icon);
            }
            else if (activeForm == null && _instance.TopMostForm != null && _instance.TopMostForm.IsInvokeRequired)
            {
                // Does the same marshalling through TopMostForm when Form.ActiveForm is null,
                // which happens when no form of the application is active.
                return (DialogResult)_instance.TopMostForm.Invoke(new DelMsgBox(msgBoxInvoked), sMessage, sTitle, buttons, icon);
            }
            else
            {
                DialogResult result;
                try
                {
                    _instance.IsMessageBoxDisplayed = true;
                    IWin32Window parentForm = activeForm;
                    // The active form owns the box when there is one, otherwise TopMostForm does;
                    // the flag covers only the blocking Show call.
                    result = MessageBox.Show(parentForm ?? _instance.TopMostForm, sMessage, sTitle, buttons, icon);
                }
                finally
                {
                    _instance.IsMessageBoxDisplayed = false;
                }
                return result;
            }
        }

        #endregion Local methods

        #region Window Manager

        /// <summary>
        /// Finds last 'not modal WndBase' or FrmBase to supply the help from there.
        /// As the Help can never be null for a window, the main help is returned as default
        /// </summary>
        private HelpWrapper GetHelpOfLastWindowOrDefault()
        {
            Trace.LogEnter("FormManager", "GetHelpOfLastWindowOrDefault");

            // Walks from the newest window down to index 1 and returns the help of the first
            // WndBaseWithHelp or FrmBase it finds; otherwise the main Help.I is used. Example: for
            // the stack [main, prefs, plain dialog], where prefs is a FrmBase, the help of prefs
            // is returned.
            for (int i = Count - 1; i > 0; i--)
            {
                HelpWrapper wpfHelp;
                if (!(this[i] is Form) && tryGetWpfWindowHelp(this[i], out wpfHelp))
                {
                    return wpfHelp;
                }

                // I am intentionally not casting currentWindow(of type WndBase in previous if) to FrmBase.
                // I don't want accidently to compare casted window with the same window being in memory.
                // As the FrmBase and WndBase doesn't share same interface we HAVE TO do two more searches if there is a wndBase for wpfHelp and also if windowFrmBasa for oldHelp
                var frmBase = this[i] as FrmBase;
                if (frmBase != null)
                {
                    return frmBase.HelpWrapperObject;
                }
            }
            return Help.I;
        }

        private void SetHelp(IWindow window)
        {
            Trace.LogEnter("FormManager", "SetHelp");
            // I am going through the window reference to remove the possibility of having the same window in both if cases.
            // Also, WndBaseWithHelp is descendant of WndBase, the WndBase can not be used as it doesn't have a Help class
            if (!(window is Form))
            {
                setWpfWindowHelp(window);
            }

            // FrmBaseHelpwrapper will always been a RERSLT of GetHelpOfLastWindowOrDefault
            var castedToFrmBase = window as FrmBase;
            // A window is checked as each type separately, so one that is both would get help from
            // both branches.
            if (castedToFrmBase != null && castedToFrmBase.HelpWrapperObject == null)
            {
                castedToFrmBase.HelpWrapperObject = GetHelpOfLastWindowOrDefault();
            }
        }

        public override void AddWindow(IWindow newWindow)
        {
            Trace.LogEnter("FormManager", "AddWindow");
            if (newWindow != null)
            {
                // Help is assigned before the window joins the stack, so the lookup sees only the
                // windows that were already open and never the new window itself.
                SetHelp(newWindow);
                base.AddWindow(newWindow);
                // Adds the new window's kind to the open set. Example: with WorklistMain open,
                // adding FrmPreferences gives WorklistMain | GeneralSettings. Unknown windows map
                // to None and leave the set unchanged.
                CurrentlyOpenFormTypes |= FormTypeInfo.GetFormTypeFlag(_knownFormTypes, newWindow);
            }
        }

        public override void RemoveWindow(IWindow closedWindow)
        {
            Trace.LogEnter("FormManager", "RemoveWindow");
            if (closedWindow != null)
            {
                base.RemoveWindow(closedWindow);
                // Clears the bit for the closed window's kind unless another window of that kind is
                // still open, so removing FrmPreferences from WorklistMain | GeneralSettings leaves
                // WorklistMain; WindowRemoved is raised after that.
                var closedFlag = FormTypeInfo.GetFormTypeFlag(_knownFormTypes, closedWindow);
                for (int i = 0; i < Count; i++)
                {
                    if (FormTypeInfo.GetFormTypeFlag(_knownFormTypes, this[i]) == closedFlag)
                    {
                        closedFlag = OpenFormTypes.None;
                        break;
                    }
                }
                CurrentlyOpenFormTypes &= ~closedFlag;
                OnWindowRemoved();
            }
        }

        /// <summary>
        /// Splash screens count as modal in addition to the base rule. They are matched by exact
        /// runtime type, so subclasses of either splash class are not included.
        /// </summary>
        public override bool IsWindowModal(IWindow window)
        {
            Trace.LogEnter("FormManager", "IsWindowModal");

            // We have to ensure that frmBase window is not shown as modal window here, because it can have influence on problems with INS editors and DragonToolbar
            return base.IsWindowModal(window) || typeof(FrmSplashScreenBase) == window.GetType() || (!(window is Form) && isSplashScreenWindow(window));
        }

        // The WPF windows are looked at in the three methods below, which are called for windows that are no
        // WinForms form only: so the WinForms windows are managed where WPF is missing (Mono).
        private static bool isSplashScreenWindow(IWindow window)
        {
            return typeof(SplashScreenWindow) == window.GetType();
        }

        private static bool tryGetWpfWindowHelp(IWindow window, out HelpWrapper help)
        {
            var currentWindow = window as WndBaseWithHelp;
            help = currentWindow == null ? null : currentWindow.Help;
            return currentWindow != null;
        }

        private void setWpfWindowHelp(IWindow window)
        {
            var castedToWndBaseWithHelp = window as WndBaseWithHelp;
            // Only windows whose help is still unset take over help, so help that a window
            // assigned for itself is kept.
            if (castedToWndBaseWithHelp != null && castedToWndBaseWithHelp.Help == null)
            {
                castedToWndBaseWithHelp.Help = GetHelpOfLastWindowOrDefault();
            }
        }

        private void writeInfoToConsole(string s)
        {
            if (bTrace)
            {
                Console.WriteLine(Thread.CurrentThread.Name + " " + DateTime.Now.ToString("HH:mm:ss.fffff") + " FormManager: " + s);
            }
        }

        private void OnWindowRemoved()
        {
            Trace.LogEnter("FormManager", "OnWindowRemoved");
            if (WindowRemoved != null)
            {
                // BeginInvoke runs the handlers on a thread-pool thread, so RemoveWindow returns
                // without waiting, and handlers that touch the UI must marshal back to its thread
                // themselves.
                foreach (Action handler in WindowRemoved.GetInvocationList())
                {
                    handler.BeginInvoke(null, null);
                }
            }
        }
        #endregion Window Manager

        #region Private methods
        /// <summary>
        /// Describes one known form kind by type name and an optional title, and maps a matching
        /// window to its OpenFormTypes flag.
        /// </summary>
        private sealed class FormTypeInfo
        {
            #region Constructor
            public FormTypeInfo(Type formType, OpenFormTypes formTypeFlag)
                : this(formType, "", formTypeFlag)
            {
                Trace.LogEnter("FormTypeInfo", "FormTypeInfo");
            }

            public FormTypeInfo(Type formType, string title, OpenFormTypes formTypeFlag)
                : this(formType.Name, title, formTypeFlag)
            {
                Trace.LogEnter("FormTypeInfo", "FormTypeInfo", "{0}", title);
            }

            public FormTypeInfo(string typeName, string title, OpenFormTypes formTypeFlag)
            {
                Trace.LogEnter("FormTypeInfo", "FormTypeInfo", "{0}, {1}", typeName, title);
                FormTypeName = typeName;
                // A null title becomes empty, and Equals treats an empty title as matching any
                // window title.
                FormTitle = title ?? "";
                FormTypeFlag = formTypeFlag;
            }
            #endregion

            #region Object overrides
            public override bool Equals(object obj)
            {
                var descriptor = obj as FormTypeInfo;
                if (descriptor == null)
                {
                    // Against a window, a descriptor matches when the window is neither disposed
                    // nor disposing, its runtime type name equals FormTypeName exactly, and
                    // FormTitle is empty or equal to the window title. Two descriptors match on
                    // name and title.
                    var formBase = obj as IWindow;
                    return formBase != null &&  !formBase.IsDisposed && !formBase.Disposing // because functionality is called also on closing
                        && FormTypeName == formBase.GetType().Name && (string.IsNullOrEmpty(FormTitle) || formBase.Title == FormTitle);
                }
                return descriptor.FormTypeName == FormTypeName && descriptor.FormTitle == FormTitle;
            }

            public override int GetHashCode()
            {
                // Hashes the same two fields that Equals compares between descriptors; the
                // separator keeps name A with title BC apart from name AB with title C.
                return (FormTypeName + '|' + FormTitle).GetHashCode();
            }
            #endregion

            #region Public properties
            public string FormTypeName { get; private set; }

            public string FormTitle { get; private set; }

            public OpenFormTypes FormTypeFlag { get; private set; }
            #endregion

            #region Internal methods
            internal static OpenFormTypes GetFormTypeFlag(List<FormTypeInfo> knownFormTypes, IWindow window)
            {
                Trace.LogEnter("FormTypeInfo", "GetFormTypeFlag");
                // The first matching descriptor in list order wins; None is returned when nothing
                // matches.
                foreach (var descriptor in knownFormTypes)
                {
                    if (descriptor.Equals(window))
                    {
                        return descriptor.FormTypeFlag;
                    }
                }
                return OpenFormTypes.None;
            }
            #endregion
        }
        #endregion Private methods

        #region Properties

        internal static FormManager I
        {
            get { return _instance; }
        }

        internal OpenFormTypes CurrentlyOpenFormTypes
        {
            get
            {
                return _currentlyOpenFormTypes;
            }
            private set
            {
                // Assigning an equal value raises nothing, so adding a second window of a kind
                // that is already open causes no notification.
                if (_currentlyOpenFormTypes != value)
                {
                    _currentlyOpenFormTypes = value;
                    if (CurrentlyOpenFormTypesChanged != null)
                    {
                        CurrentlyOpenFormTypesChanged(this, System.EventArgs.Empty);
                    }
                }
            }
        }

        internal IWindow LastOpenedModalDialog
        {
            get { return base.LastOpenedModalWindow; }
        }

        internal IWindow TopMostForm
        {
            // Falls back to the worklist main form when no modal window is open.
            get { return LastOpenedModalDialog ?? WorklistMainClass.I.MainForm as IWindow; }
        }

        internal FrmWorkListMain WLMain
        {
            get { return m_wlMain; }

            set
            {
                // The main form can be set only once; a second assignment throws, and only
                // deinitialize clears the field.
                if (m_wlMain != null)
                {
                    throw new ArgumentException("The main form reference has already been set!");
                }

                m_wlMain = value;
            }
        }

        #endregion Properties
        private string MessageBoxTitle
        {
            get
            {
                // Message boxes take the title of the top form, or the application title when
                // there is no top form.
                return TopMostForm != null ? TopMostForm.Title : WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC;
            }
        }

        private IntPtr WpfWindowParent
        {
            get
            {
                // Gives IntPtr.Zero when there is no top form, and a WPF window is then shown
                // without an owner handle.
                return TopMostForm != null ? GetTopMostVisibleWindowHandle() : IntPtr.Zero;
            }
        }

        private IntPtr GetTopMostVisibleWindowHandle()
        {
            Trace.LogEnter("FormManager", "GetTopMostVisibleWindowHandle");

            IWindow lastVisibleWindow = null;
            if (TopMostForm != null)
            {
                // Scans from newest to oldest and stops at the first visible window. If none is
                // visible, the loop ends on index 0; an empty stack leaves null.
                for (int i = Count - 1; i >= 0; --i)
                {
                    lastVisibleWindow = this[i];
                    if (lastVisibleWindow.IsVisible)
                    {
                        break;
                    }
                }
            }

            // The handle is read on the window's own thread by running this whole method again
            // there.
            if (lastVisibleWindow != null && lastVisibleWindow.IsInvokeRequired)
            {
                return (IntPtr)lastVisibleWindow.Invoke(new Func<IntPtr>(() => GetTopMostVisibleWindowHandle()));
            }
            return lastVisibleWindow == null ? IntPtr.Zero : lastVisibleWindow.Handle;
        }

        /*
         *      IOC interface methods
         */
        /// <summary>
        /// The wpf Window is shown modal.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="paramsForConstructor"></param>
        /// <returns></returns>
        public bool? ShowDialog<T>(params object[] paramsForConstructor) where T : WndBase
        {
            // The constructor is picked at run time from the given arguments, so a mismatch fails
            // only when the call runs.
            T window = (T)Activator.CreateInstance(typeof(T), paramsForConstructor);
            // Shown modally over the handle of the topmost visible window; the nullable result is
            // the WPF dialog result.
            return window.ShowDialog(WpfWindowParent);
        }

        /// <summary>
        /// Shows a simple error message with only the ok button.
        /// Title is from the resources!
        /// </summary>
        /// <param name="errorMessage"></param>
        public void ShowErrorMessage(string errorMessage)
        {
            Trace.LogEnter("FormManager", "ShowErrorMessage", "{0}", errorMessage);
            // Shown directly with no explicit owner and no thread routing, unlike the static
            // MsgBox helpers.
            MessageBox.Show(errorMessage, MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shows a detailed error message But with only the ok button. FrmDetailedMessageBox is WinForms.
        /// Title is from the resources!
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <param name="details"></param>
        public void ShowErrorMessage(string errorMessage, string details)
        {
            Trace.LogEnter("FormManager", "ShowErrorMessage", "{0}, {1}", errorMessage, details);
            var messageBox = new FrmDetailedMessageBox(MessageBoxTitle, errorMessage, details)
                {
                    Buttons = DetailedMsgBoxButtons.Ok
                };
            // Owned by TopMostForm, so it stays above the last modal dialog.
            messageBox.ShowDialog(TopMostForm);
        }

        /// <summary>
        /// Shows a simple warning message with yellow exclamation mark. With OK button.
        /// Title is from the resources!
        /// </summary>
        /// <param name="warningMessage"></param>
        public void ShowWarningMessage(string warningMessage)
        {
            Trace.LogEnter("FormManager", "ShowWarningMessage", "{0}", warningMessage);
            MessageBox.Show(warningMessage, MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }


        public MessageBoxResult ShowQuestion(string question, MessageBoxButton buttons)
        {
            Trace.LogEnter("FormManager", "ShowQuestion", "{0}", question);
            // The casts work because the WPF and WinForms enums share numeric values: YesNo is 4
            // in both, and a Yes answer is 6 in both DialogResult and MessageBoxResult.
            return (MessageBoxResult)MessageBox.Show(question, TopMostForm == null ? WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC : TopMostForm.Title, (MessageBoxButtons)buttons, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Sets the cursor of the topmost form. To be used when opening the dialog windows 
        /// (ModalDialog() from Prism). An exception is thrown if there is no form in the manager.
        /// Since this a wrapper, please use the TopMostForm.FormCursor instead
        /// </summary>
        /// <param name="cursor"></param>
        public void SetCursor(Cursor cursor)
        {
            TopMostForm.FormCursor = cursor;
        }
    }
}

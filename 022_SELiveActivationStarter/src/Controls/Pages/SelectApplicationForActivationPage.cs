/*
 * Shows one clickable item for each installed application that suits activation. When an item is
 * clicked, it starts that application with arguments built from the subscription and user details.
 * The two-argument constructor stores the application list and the command-line details first and
 * builds the items after that. OnListItemClick reads both fields, so each item is wired to it
 * through the factory. The installed entry is matched to the clicked item by ApplicationType. If
 * the start fails, the error is logged and shown in a message box owned by the hosting form. In
 * both cases the hosting form is closed afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Threading;
using SELive.ActivationStarter.Activation.InputArguments;
using SELive.ActivationStarter.Constants;
using SELive.ActivationStarter.Controls;
using SELive.ActivationStarter.Controls.Factories;
using SELive.ActivationStarter.Model;
using SELive.ActivationStarter.Resources;
using SELive.ActivationStarter.Utility;
using SpeechExec.Core.UI.WinForms.Styling;


namespace SELive.ActivationStarter.Controls.Pages
{
    public partial class SelectApplicationForActivationPage : BasePages.ApplicationItemListPresenterBaseControl
    {
        #region Private Fields

        /// <summary>
        /// The list of installed applications suitable for activation
        /// </summary>
        private List<InstalledApplicationInfo> m_SuitableApplicationList;

        /// <summary>
        /// Holds the input command line arguments that are used to shape the command line arguments to be passed to the selected SpeechExec application
        /// </summary>
        private IActivationCommandLineInformation m_cmdLineInfo;


        #endregion

        #region Ctor
        /// <summary>
        /// Builds only the UI; m_SuitableApplicationList and m_cmdLineInfo stay unset, so clicks
        /// depend on the two-argument constructor having been used.
        /// </summary>
        public SelectApplicationForActivationPage()
        {
            Trace.LogEnter();

            InitializeComponent();

            // Set default foreground color
            this.lblNoSuitableAppFound.ForeColor = StyleConstants.DefaultForeColor;
            
        }
        /// <summary>
        /// Chaining to this() runs InitializeComponent and the label styling before the fields are
        /// stored and the items are created.
        /// </summary>
        public SelectApplicationForActivationPage(List<InstalledApplicationInfo> suitableApplicationList, IActivationCommandLineInformation cmdLineInfo) : this()
        {
            Trace.LogEnter("SelectApplicationForActivationPage");

            m_SuitableApplicationList = suitableApplicationList;
            m_cmdLineInfo = cmdLineInfo;

            //
            // Create the application list
            //
            SetApplicationItems(CreateAppListItems(suitableApplicationList));
        }
        #endregion


        #region Internal Methods

        /// <summary>
        /// The factory attaches OnListItemClick as the link handler, which ties every created item
        /// back to this page's click handling.
        /// </summary>
        internal ActivationApplicationItemControlBase CreateAppListItem(ActivationApplicationItemFactory itemFactory, InstalledApplicationInfo appInfo)
        {
            Trace.LogEnter();

            // Instantiate application item control
            ActivationApplicationItemControlBase appItemInstance =  itemFactory.CreateWithLinkHandler(appInfo.ApplicationType, OnListItemClick);
            appItemInstance.LinkText = appItemInstance.ApplicationType.ToString(); // Suitable for debugging only
            return appItemInstance;
        }

        /// <summary>
        /// Produces one item per entry, in the list's order; an empty list yields no items, so
        /// SetApplicationItems just clears the panel.
        /// </summary>
        internal List<ActivationApplicationItemControlBase> CreateAppListItems(List<InstalledApplicationInfo> suitableApplicationList)
        {
            Trace.LogEnter();

            List<ActivationApplicationItemControlBase> retVal = new List<ActivationApplicationItemControlBase>();

            ActivationApplicationItemFactory factory = ObjectFactory.GetInstance<ActivationApplicationItemFactory>();

            // 1. Create predefined number of application controls i.e. app items.
            // 2. For each new item add link content
            // 3. Wire up the app controls events with this this (this's event handlers)
            suitableApplicationList.ForEach(appInfo => 
            {
                retVal.Add(CreateAppListItem(factory, appInfo));
            });

            return retVal;
        }

        /// <summary>
        /// For example, SubscriptionID 42 and UserInfo "u1" produce " /subscription:42 /extra1:u1".
        /// The result starts with a space, so it reads correctly when appended to the path in error
        /// messages.
        /// </summary>
        internal string CreateSpeechExecCommandLineArguments(IActivationCommandLineInformation cmdLineInfo)
        {
            Trace.LogEnter();

            // This line constructs the command line arguments to be passed to the SpeechExec app
            string commandLineArgument = string.Format(" /{0}:{1} /{2}:{3}",
                "subscription", cmdLineInfo.SubscriptionID.ToString(),
                "extra1", cmdLineInfo.UserInfo.ToString());

            return commandLineArgument;
        }

        /// <summary>
        /// Find takes the first installed entry whose ApplicationType equals the clicked item's
        /// type, so with duplicates the earliest entry in the list wins.
        /// </summary>
        internal void OnListItemClick(ActivationApplicationItemLinkClickedEventArgs e)
        {
            Trace.LogEnter();

            string fullSEAppPath = "";
            String commandLineArgument = "";
            // The form is fetched before the try so that the error message box has an owner and
            // the same form can be closed afterwards.
            Form hostingDialog = this.FindForm();
            try
            {
                // Find the full path of the selected application
                fullSEAppPath = m_SuitableApplicationList.Find(i => i.ApplicationType == e.SourceApplicationItem.ApplicationType).
                                ExecutableInstallationPath;

                commandLineArgument = CreateSpeechExecCommandLineArguments(m_cmdLineInfo);

                // Run the SE application with the command line parameters
                ProcessHelper processHelper = ObjectFactory.GetInstance<ProcessHelper>();
                processHelper.Start(fullSEAppPath, commandLineArgument);
            }
            catch (Exception ex)
            {
                // Path and arguments are joined into one string for the log and for the user
                // message.
                HandleProcessStartException(fullSEAppPath + commandLineArgument, hostingDialog, ex);
            }

            // Exiting from the dialog is alright at this point of time. 
            if (hostingDialog != null)
            {
                // The form is closed whether the start succeeded or failed; on failure this
                // happens after the user has dismissed the error box.
                ObjectFactory.GetInstance<FormUtilities>().CloseForm(hostingDialog);
            }
        }

        /// <summary>
        /// Logs the failure first, then tries to notify the user. The inner catch stops a failure
        /// in the message formatting or display from escaping the click handler, so the form still
        /// closes.
        /// </summary>
        void HandleProcessStartException(string fullSEAppPath, Form hostingForm, Exception ex)
        {
            Trace.LogEnter(null, null, "{0}", new object[] { fullSEAppPath });

            // Log the error
            Trace.LogError(string.Format("Error when starting application ({0}): {1}", fullSEAppPath, ex.Message));
            Trace.LogDebug(ex); // stack trace

            try
            {
                // Notify the user
                string startErrorMsg = string.Format(ActivationStarterStrings.ErrorWhenStartingApplicationForActivation,
                    fullSEAppPath, ex.Message);

                ObjectFactory.GetInstance<MessageBoxDisplayer>().ShowError(hostingForm, startErrorMsg);
            }
            catch (Exception unexpEx)
            {
                Trace.LogError("Unexpected exception in HandleProcessStartException!", unexpEx);
            }
        }

        #endregion


    }
}

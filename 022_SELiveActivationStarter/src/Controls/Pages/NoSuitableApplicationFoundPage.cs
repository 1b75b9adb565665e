/*
 * Handles a click on an item in the no-suitable-application list by opening that application
 * type's download page and then closing the form that hosts the page. The URL comes from a table
 * keyed by the clicked item's ApplicationType and is passed to ProcessHelper. Any failure in the
 * lookup or the start is logged and swallowed, so the close step always runs.
 */
using System;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Threading;

using SELive.ActivationStarter.Constants;
using SELive.ActivationStarter.Resources;
using SELive.ActivationStarter.Utility;
using SpeechExec.Core.UI.WinForms.Styling;

namespace SELive.ActivationStarter.Controls.Pages
{
    public partial class NoSuitableApplicationFoundPage : BasePages.ApplicationItemListPresenterBaseControl
    {
        #region Ctor

        public NoSuitableApplicationFoundPage()
        {
            Trace.LogEnter();

            InitializeComponent();

            // The white background is set in code after InitializeComponent, so it overrides any
            // color applied from the designer resources.
            BackColor = global::System.Drawing.Color.White;
            
            // Set default foreground color
            lblNoSuitableAppFound.ForeColor = StyleConstants.DefaultForeColor;
        }

        #endregion

        #region Internal Methods

        internal void OnListItemClick(ActivationApplicationItemLinkClickedEventArgs e)
        {
            Trace.LogEnter();
            
            // Redirect the user to the download application web page
            string downloadURL = "";

            try
            {
                // If the application type has no entry in the URL table, the lookup throws and the
                // catch below logs it; downloadURL then keeps its initial value.
                downloadURL = ApplicationDownloadURLs.DownloadURLByAppType[e.SourceApplicationItem.ApplicationType];
                
                // Redirect the user to the application download web page in default browser
                ProcessHelper processHelper = ObjectFactory.GetInstance<ProcessHelper>();
                processHelper.Start(downloadURL);
            }
            catch (Exception ex)
            {
                Trace.LogError(string.Format("Error when opening download URL ({0}): {1}", downloadURL, ex.Message));
                Trace.LogDebug(ex); // stack trace

                // Ignore this exception
            }

            //
            // Closing the dialog, when it was ment to be a Message Box is ok. The users should be informed about their action
            //
            Form hostingDialog = ObjectFactory.GetInstance<ControlUtilities>().FindForm(this);
            // FindForm yields null when the page is not placed on a form, and then nothing is
            // closed.
            if (hostingDialog != null)
            {
                ObjectFactory.GetInstance<FormUtilities>().CloseForm(hostingDialog);  
            }
        }

        #endregion
    }

}

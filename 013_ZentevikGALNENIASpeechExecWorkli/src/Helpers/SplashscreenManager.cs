using System.Threading;
using SpExec.Common.Environment;
using GALNENIA = Zentevik.GALNENIA.SpeechExec;
using GALNENIACom = Zentevik.GALNENIA.SpeechExec.Common;
using GALNENIAWnds = Zentevik.GALNENIA.SpeechExec.UICommon.Windows;
using GALNENIAUiViewmodel = Zentevik.GALNENIA.SpeechExec.UICommon.ViewModel;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    /// <summary>
    /// Singleton class to handle all splash screen related tasks.
    /// </summary>
    internal sealed class SplashScreenManager
    {
        private object m_frmSplashScreen = null; // the WPF SplashScreenWindow; typed object so that the class loads where WPF is missing
        private readonly ManualResetEvent m_evSplashScreenShown = new ManualResetEvent(false);
        private Thread m_thrSplashScreenThread = null;
        
        private string _productTitle;
        private string _productType;
        private string _copyright;
        private GALNENIAUiViewmodel.SplashScreenVM _vm;

        private string m_sSplashScreenText;
        private Icon m_icoSplashScreenAppIcon;

        internal SplashScreenManager()
        {
            Trace.LogEnter("SplashScreenManager", "SplashScreenManager");
            _vm = new GALNENIAUiViewmodel.SplashScreenVM();
        }
        private void threadProc()
        {
            Trace.LogEnter("SplashScreenManager", "threadProc");
           
            //Use data from model
            _vm.ApplicationLevel = ApplicationInfo.I.Level;
            _vm.Role = ApplicationInfo.I.Role;
            _vm.LicenseType = GALNENIACom.SystemSettings.LicensingSettings.StoredLicensingMode;
            _vm.ProductNameAndVersion = _productType;
            _vm.CopyrightText = _copyright;

            System.Threading.SynchronizationContext.SetSynchronizationContext(
                new System.Windows.Threading.DispatcherSynchronizationContext(
                    System.Windows.Threading.Dispatcher.CurrentDispatcher));

            var splashScreen = new GALNENIAWnds.SplashScreenWindow(_vm);
            m_frmSplashScreen = splashScreen;
            splashScreen.Title = m_sSplashScreenText;
            splashScreen.Icon = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(m_icoSplashScreenAppIcon.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            splashScreen.ShowInTaskbar = true;
            splashScreen.Closed += (s, e) =>
            {
                // make sure the tasks presently in the queue shall be executed (in this case PostQuitMessage)
                System.Windows.Forms.Application.DoEvents();

                // If the main Dispatcher gets shutdown then we can remove this handler
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Background);
            };//the splash screen will issue a PostQuitMessage message so we just need to stop the thread here
            splashScreen.Show();

            // we can now transmit tasks to this form
            System.Windows.Forms.Application.DoEvents();
            
            // it will issue a PostQuitMessage message so we just need to stop the thread here
            m_evSplashScreenShown.Set();
            System.Windows.Threading.Dispatcher.Run();
        }

        internal void showSplashScreen(string sText, System.Drawing.Icon appIcon, string productTitle, string productType, string copyright)
        {
            Trace.LogEnter("SplashScreenManager", "showSplashScreen", "{0}, {1}, {2}, {3}", sText, productTitle, productType, copyright);
            m_sSplashScreenText = sText;
            _productTitle = productTitle;
            _productType = productType;
            _copyright = copyright;
            m_icoSplashScreenAppIcon = appIcon;

            m_thrSplashScreenThread = new System.Threading.Thread(threadProc);
            m_thrSplashScreenThread.CurrentUICulture = GALNENIACom.Resources.CultureInfoManager.CurrentSpeechExecCultureInfo;
            m_thrSplashScreenThread.SetApartmentState(System.Threading.ApartmentState.STA);
            m_thrSplashScreenThread.IsBackground = true;
            m_thrSplashScreenThread.Name = "SplashScreenThread";
            m_thrSplashScreenThread.Start();

            m_evSplashScreenShown.WaitOne();
        }

        /// <summary>Closes the splash window on its own thread (its Closed handler then ends that thread's dispatcher).</summary>
        internal void hideSplashScreen()
        {
            Trace.LogEnter("SplashScreenManager", "hideSplashScreen");
            GALNENIAWnds.SplashScreenWindow splash = m_frmSplashScreen as GALNENIAWnds.SplashScreenWindow;
            m_frmSplashScreen = null;
            if (splash != null)
            {
                splash.Dispatcher.Invoke(new System.Action(splash.Close));
            }
        }

        internal void setProgressInfo(string sText, int iPercentage)
        {
            Trace.LogEnter("SplashScreenManager", "setProgressInfo", "{0}, {1}", sText, iPercentage);
            _vm.StartupProgressText = sText;
            
        }

        internal void setSiteLicInfo(string sSiteLicInfoText)
        {
            Trace.LogEnter("SplashScreenManager", "setSiteLicInfo", "{0}", sSiteLicInfoText);
            _vm.EnterpriseLicenseInfo = sSiteLicInfoText;
        }

        internal void setLicenseType(GALNENIACom.Enums.SpeechExecLicenseType licenseType)
        {
            Trace.LogEnter("SplashScreenManager", "setLicenseType", "licenseType: {0}", licenseType.ToString());
            _vm.LicenseType = licenseType;
        }

    }
}

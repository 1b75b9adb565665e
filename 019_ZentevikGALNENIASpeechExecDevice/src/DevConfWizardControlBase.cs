using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using SpExec.Core.UI.Resources;

namespace Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard
{
    /// <summary>
    /// The base of the wizard's device pages: the page panel, the index of the shown tab, device
    /// detection with its error message, and logging under the page's class name.
    /// </summary>
    public abstract class DevConfWizardControlBase : UserControl
    {
        protected Panel panAll;
        protected string m_ClassNameForLogging = "DevConfWizardControlBase";
        protected int m_iCurrTabIndex;

        protected DevConfWizardControlBase()
        {
            panAll = new Panel();
            panAll.Name = "panAll";
            Controls.Add(panAll);
        }

        /// <summary>The tab control holding the page's steps.</summary>
        protected abstract UltraTabControl TabCtrl { get; }

        public bool IsFirstPage
        {
            get { return m_iCurrTabIndex == 0; }
        }

        /// <summary>Detects the device the page configures.</summary>
        public abstract enDevConfWizResult GetDeviceInfo();

        protected abstract string GetNoDeviceConnectedErrorMessage();

        /// <summary>Detects the device and tells the user when none is connected.</summary>
        public enDevConfWizResult GetDeviceInfoShowErrors()
        {
            LEn("GetDeviceInfoShowErrors");
            enDevConfWizResult result = GetDeviceInfo();
            if (result == enDevConfWizResult.NoDeviceConnected)
            {
                MsgBoxErrOk(GetNoDeviceConnectedErrorMessage());
            }
            else if (result != enDevConfWizResult.Success)
            {
                Trace.LogError(m_ClassNameForLogging + ".GetDeviceInfoShowErrors: " + result);
            }
            return result;
        }

        protected UltraTab getUltraTabByName(string key)
        {
            foreach (UltraTab tab in TabCtrl.Tabs)
            {
                if (tab.Key == key)
                {
                    return tab;
                }
            }
            return null;
        }

        protected void MsgBoxErrOk(string message)
        {
            MessageBox.Show(this, message, Strings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        protected void LEn(string functionName)
        {
            Trace.LogEnter(m_ClassNameForLogging, functionName);
        }

        protected void LEn(string functionName, string argumentFormat, params object[] args)
        {
            Trace.LogEnter(m_ClassNameForLogging, functionName, argumentFormat, args);
        }

        protected void LErr(string where, Exception ex)
        {
            Trace.LogError(where, ex);
        }

        protected void LI(string message)
        {
            Trace.Log(message);
        }
    }
}

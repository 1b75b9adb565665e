using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
	public class ProxySettingsHelper
	{
		internal static ProxySettings ShowProxySettingsDialogFromLicensingWizard(WndBase parentWindow, bool selectFirstEnabledText)
		{
			Trace.LogEnterC("", "", "ShowProxySettingsDialogFromLicensingWizard");

			using (FrmProxySettings frm = new FrmProxySettings())
			{
				frm.StartPosition = FormStartPosition.CenterParent;
				frm.Icon = AppSpecificResources.AppIcon;

				ProxySettings currentSettings = UserSettController.QuickAccess.WL_Proxy_Settings;
				frm.SetProxySettings(currentSettings);
				frm.SelectFirstEnabledText = selectFirstEnabledText;
				if (frm.ShowDialog((IWin32Window)parentWindow) == DialogResult.OK)
				{
					currentSettings = frm.GetProxySettings();
					UserSettController.QuickAccess.WL_Proxy_Settings = currentSettings;
				}

				return currentSettings;
			}
		}
	}
}

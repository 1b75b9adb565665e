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

		/// <summary>Joins the licensing wizard's proxy button to the dialog. A member of its own: its delegate names a WPF
		/// window, and the compiler keeps such a lambda in a class that Mono cannot load.</summary>
		internal static void JoinLicensingWizard(UICommon.LicensingWizard.ViewModels.LicensingWizardVM lwVM)
		{
			lwVM.ShowProxySettings = (w, selectFirstEnabledText) =>
			{
				return Helpers.ProxySettingsHelper.ShowProxySettingsDialogFromLicensingWizard(w, selectFirstEnabledText);
			};
		}
	}
}

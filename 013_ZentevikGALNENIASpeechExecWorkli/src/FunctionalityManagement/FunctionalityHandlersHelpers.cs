/*
 * Moves dictation options between the WebDrive app settings, a task dialog and the property
 * objects of dictation files. The Fill methods give a FrmTaskDialog its choice lists and then
 * preselect the stored setting. FillVoiceRecognitionLanguages does nothing when the settings
 * section is null, and FillNumberOfSpeakers then skips only the preselection. The Save and Clear
 * methods write a value to each file's property object and persist it. They skip any file whose
 * property object comes back null. The class holds no state, so its methods can be called in any
 * order.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using SpeechExec.Core.UI.WinForms.Forms;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using System.Collections.Generic;
using System.Linq;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
	public class FunctionalityHandlersHelpers
	{
		public void FillNumberOfSpeakers(FrmTaskDialog frmAdvancedMessageBox)
		{
			EnumValueCollection enumValueCollection = new EnumValueCollection();
			foreach (NumberOfSpeakers item in System.Enum.GetValues(typeof(NumberOfSpeakers)))
			{
				// Each member's name is appended to the resource key prefix, so the label comes
				// from one resource per member while the stored value is the member's integer.
				enumValueCollection.Add(new EnumValue((int)item, SpExec.WebDrive.Client.Properties.Resources.ResourceManager.GetString("TSNumberOfSpeakersOption" + item)));
			}

			frmAdvancedMessageBox.SetNumberOfSpeakers(enumValueCollection);

			var webdriveSettingsSection = ObjectFactory.GetInstance<WebDriveSettingsController>().Settings;
			if (webdriveSettingsSection != null)
			{
				// 1 is passed to the lookup as the default value.
				int selectedNumberOfSpeakersOption = webdriveSettingsSection.APPSETTINGS.GetSettingValue("WebDrive_TSNumberOfSpeakers", 1);
				frmAdvancedMessageBox.SelectedNumberOfSpeakersOption = selectedNumberOfSpeakersOption;
			}
		}

		public void SaveSelectedNumberOfSpeakers(string[] dictFiles, int selectedNumberOfSpeakersOption)
		{
			foreach (var item in dictFiles)
			{
				var dictPropObj = DictContWrapper.getDictationPropertyObject(item);
				if (dictPropObj != null)
				{
					// The integer is cast straight to NumberOfSpeakers, so callers should pass one
					// of the values offered by FillNumberOfSpeakers.
					dictPropObj.NumberOfSpeakers = (NumberOfSpeakers)selectedNumberOfSpeakersOption;
					dictPropObj.SaveDictationProperties();
				}
			}
		}

		public void ClearSELiveLastDictationErrors(string[] dictFiles)
		{
			foreach (var item in dictFiles)
			{
				var dictPropObj = DictContWrapper.getDictationPropertyObject(item);
				if (dictPropObj != null)
				{
					dictPropObj.SELiveLastDictationErrorCode = 0;
					// Error code and text are reset together and saved in one call, so the two
					// stay consistent in the stored properties.
					dictPropObj.SELiveLastDictationErrorText = "";
					dictPropObj.SaveDictationProperties();
				}
			}
		}

		public void FillVoiceRecognitionLanguages(FrmTaskDialog frmAdvancedMessageBox)
		{
			var webdriveSettingsSection = ObjectFactory.GetInstance<WebDriveSettingsController>().Settings;
			if (webdriveSettingsSection != null)
			{
				// Both settings are semicolon-separated lists; an empty setting splits into one
				// empty entry, not into zero entries.
				string[] userFavouriteLanguges = webdriveSettingsSection.APPSETTINGS.GetSettingValue("WebDrive_VoiceRecognitionSupportedLanguages", "").Split(';');
				string[] allPreferredVoiceRecLanguages = webdriveSettingsSection.APPSETTINGS.GetSettingValue("WebDrive_VoiceRecognitionPreferredLanguages", "").Split(';');

				SELiveVoiceRecognitionLanguageHelper languageHelper = new SELiveVoiceRecognitionLanguageHelper();
				Dictionary<string, string> allPreferredLanguages = languageHelper.KnownLanguages;

				List<ISeparatorComboBoxItem> recognizableLanguages = new List<ISeparatorComboBoxItem>();
				// Preferred languages are added first so they lead the list; the favourites loop
				// below appends only keys that StringHelper.compare does not match to a key
				// already added.
				foreach (var lang in languageHelper.CreateSortedLanguageRange(allPreferredVoiceRecLanguages, allPreferredLanguages))
				{
					recognizableLanguages.Add(new VoiceRecognitionLanguageItem()
					{
						Key = lang.Key,
						DisplayedValue = lang.Value
					});
				}

				foreach (var lang in languageHelper.CreateSortedLanguageRange(userFavouriteLanguges, allPreferredLanguages))
				{
					if (!recognizableLanguages.Any(x => StringHelper.compare(x.Key, lang.Key, true)))
					{
						recognizableLanguages.Add(new VoiceRecognitionLanguageItem()
						{
							Key = lang.Key,
							DisplayedValue = lang.Value
						});
					}
				}
				// The count passed is the number of raw entries in the preferred setting, which
				// can differ from the number of preferred items actually placed in the list.
				frmAdvancedMessageBox.SetVoiceRecognitionLanguages(recognizableLanguages, allPreferredVoiceRecLanguages.Length);

				// "alw-ASK" is the default handed to the lookup when no language has been stored.
				string selectedVoiceRecognitionLanguage = webdriveSettingsSection.APPSETTINGS.GetSettingValue("WebDrive_SelectedVoiceRecognitionLanguage", "alw-ASK");
				frmAdvancedMessageBox.SelectedVoiceRecLanguageOption = selectedVoiceRecognitionLanguage;
			}
		}

		public void SaveSelectedVoiceRecognitionLanguage(string[] dictFiles, string selectedVoiceRecognitionLanguageCode)
		{
			foreach (var item in dictFiles)
			{
				var dictPropObj = DictContWrapper.getDictationPropertyObject(item);
				if (dictPropObj != null)
				{
					dictPropObj.SELiveSpeechRecLanguageCode6Char = selectedVoiceRecognitionLanguageCode;
					dictPropObj.SaveDictationProperties();
				}
			}
		}
	}
}

using System;
using System.Collections;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
	#region Class CreateFinishedSubfoldersByDictPropsConfigHelper
	/// <summary>
	/// Represents the helper for "Configuration of creating finished subfolders by more than one dictation properties" configuration.
	/// </summary>
	internal sealed class CreateFinishedSubfoldersByDictPropsConfigHelper : DictPropSelectorHelperBase
	{
		/// <summary>
		/// Static helper object
		/// </summary>
		private static CreateFinishedSubfoldersByDictPropsConfigHelper m_I;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CreateFinishedSubfoldersByDictPropsConfigHelper class.
		/// </summary>
		public CreateFinishedSubfoldersByDictPropsConfigHelper()
			: base()
		{
			this.determineAllowedProperties();
		} // ctor

		#endregion Constructors

		#region Static helper methods

		/// <summary>
		/// Returns the static helper object
		/// </summary>
		internal static CreateFinishedSubfoldersByDictPropsConfigHelper I
		{
			get
			{
				return m_I;
			} // get
		} // I

		/// <summary>
		/// Creates the static helper object.
		/// </summary>
		internal static void initialize()
		{
			deinitialize();
			m_I = new CreateFinishedSubfoldersByDictPropsConfigHelper();
		} // initialize

		/// <summary>
		/// Finalizes the static helper object.
		/// </summary>
		internal static void deinitialize()
		{
			m_I = null;
		} // deinitialize

		#endregion Static helper methods

		#region Configuration support

		/// <summary>
		/// Shows the configuration dialog and handles the changed settings when OK is pressed
		/// </summary>
		/// <param name="e">An object containing the a callback method to set the settings and data to let the user select</param>
		internal void OnSelectDictationProperties(RequestDictationPropertiesEventArgs e)
		{
			this.showSelectDictationProperties(WLStrings.FORM_TITLE_CONFIG_AUTO_SUBFOLDER_CREATION_PROPERTIES, e, -1, true, false);
		} // OnSelectDictationProperties

		#endregion Configuration support

		#region helpers

		/// <summary>
		/// Determines all dictation properties which can be selected
		/// </summary>
		private void determineAllowedProperties()
		{
			AllowedDictPropIDs.Add("Priority");
			AllowedDictPropIDs.Add("Author");
			AllowedDictPropIDs.Add("Keyword");
			AllowedDictPropIDs.Add("RevisionAuthor");
			AllowedDictPropIDs.Add("Title");
			AllowedDictPropIDs.Add("DPMKeywordContent1");
			AllowedDictPropIDs.Add("DPMKeywordContent2");
			AllowedDictPropIDs.Add("DPMKeywordContent3");
			AllowedDictPropIDs.Add("DPMKeywordContent4");
			AllowedDictPropIDs.Add("DPMKeywordContent5");
			AllowedDictPropIDs.Add("Worktype");
			AllowedDictPropIDs.Add("Transcriptionist");
			AllowedDictPropIDs.Add("Category");
			AllowedDictPropIDs.Add("ListColumn1Content");
			AllowedDictPropIDs.Add("ListColumn2Content");
			AllowedDictPropIDs.Add("ListColumn3Content");
			AllowedDictPropIDs.Add("ListColumn4Content");
			AllowedDictPropIDs.Add("ListColumn5Content");
			AllowedDictPropIDs.Add("ListColumn6Content");
			AllowedDictPropIDs.Add("ListColumn7Content");
			AllowedDictPropIDs.Add("ListColumn8Content");
			AllowedDictPropIDs.Add("ListColumn9Content");
			AllowedDictPropIDs.Add("ListColumn10Content");

			Hashtable standardDictPropTypes = new Hashtable(4);
			standardDictPropTypes.Add(enBasicTypes.STRING, null);
			standardDictPropTypes.Add(enBasicTypes.INTEGER, null);
			standardDictPropTypes.Add(enBasicTypes.BOOLEAN, null);
			standardDictPropTypes.Add(enBasicTypes.DATETIME, null);

			string[] customDictPropIds = DictContWrapper.CustomPropertyIdentifiers;
			if (customDictPropIds == null || customDictPropIds.Length == 0)
			{
				return;
			} // if
			IDictationPropertyInformation dpInfo = null;
			foreach (string customDictPropId in customDictPropIds)
			{
				dpInfo = null;
				dpInfo = DictContWrapper.getDictationPropertyInfoObject(customDictPropId);
				if (dpInfo != null && standardDictPropTypes.ContainsKey(dpInfo.Type))
				{
					AllowedDictPropIDs.Add(customDictPropId);
				} // if
			} // foreach
		} // determineAllowedProperties

		#endregion helpers
	} // class CreateFinishedSubfoldersByDictPropsConfigHelper
	#endregion
} // namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers

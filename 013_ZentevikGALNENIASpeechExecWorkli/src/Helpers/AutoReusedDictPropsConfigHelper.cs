using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
	#region Class AutoReusedDictPropsConfigHelper
	/// <summary>
	/// Represents the helper for "Auto reused by dictation properties" configuration.
	/// </summary>
	internal sealed class AutoReusedDictPropsConfigHelper : DictPropSelectorHelperBase
	{
		/// <summary>
		/// Static helper object
		/// </summary>
		private static AutoReusedDictPropsConfigHelper m_I;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the AutoReusedDictPropsConfigHelper class.
		/// </summary>
		public AutoReusedDictPropsConfigHelper():base()
		{
			// add all allowed dictation properties
			determineAllowedProperties();
		} // ctor

		#endregion Constructors

		#region Static helper methods

		/// <summary>
		/// Returns the static helper object
		/// </summary>
		internal static AutoReusedDictPropsConfigHelper I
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
			m_I = new AutoReusedDictPropsConfigHelper();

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
		/// Shows the configuration dialog and handles the changed settings when OK is pressed.
		/// </summary>
		/// <param name="e">An object containing the a callback method to set the settings and data to let the user select.</param>
		internal void OnSelectDictationProperties(RequestDictationPropertiesEventArgs e)
		{
			this.showSelectDictationProperties(WLStrings.FORM_TITLE_CONFIG_AUTO_REUSED_PROPERTIES, e, -1, false, false);
		} // OnSelectDictationProperties

		#endregion Configuration support

		#region helpers

		/// <summary>
		/// Determines all dictation properties which can be selected.
		/// </summary>
		private void determineAllowedProperties()
		{
			// Get all dictation property infos
			IDictationPropertyInformation[] infos = DictContWrapper.AllDictPropInfos;
			if (infos == null || infos.Length == 0)
			{
				return;
			} // if

			foreach (IDictationPropertyInformation info in infos)
			{
				if (info.Type == Shared.enBasicTypes.STRING || info.Type == Shared.enBasicTypes.DATETIME) // only string and DateTime dictation properties can be used for selection
				{
					// allow all dictation properties that can be changed by the Author or the Transcriptionist
					if ((info.EditableByAuthor && RoleInfo.IsAuthor)
						|| (info.EditableByTranscriptionist && RoleInfo.IsTranscriptionist))
					{
						AllowedDictPropIDs.Add(info.PropertyIdentifier);
					} // if
				} // if
			} // foreach
		}
		#endregion helpers
	} // class AutoReusedDictPropsConfigHelper
	#endregion
} // namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers

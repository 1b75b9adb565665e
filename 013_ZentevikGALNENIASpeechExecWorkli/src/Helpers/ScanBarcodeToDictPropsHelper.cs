using System;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
	#region Class ScanBarcodeToDictPropsHelper
	/// <summary>
	/// Represents the helper for "Scan barcode to dictation properties" configuration.
	/// </summary>
	internal sealed class ScanBarcodeToDictPropsHelper : DictPropSelectorHelperBase
	{
		/// <summary>
		/// Static helper object
		/// </summary>
		private static ScanBarcodeToDictPropsHelper m_I;

		/// <summary>
		/// Maximum number of selectable dictation properties
		/// </summary>
		private const int NUM_OF_MAX_SELECTABLE_ITEMS = 5;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ScanBarcodeToDictPropsHelper class.
		/// </summary>
		public ScanBarcodeToDictPropsHelper():base()
		{
			// add all allowed dictation properties
			determineAllowedProperties();
		} // ctor

		#endregion Constructors

		#region Static helper methods

		/// <summary>
		/// Returns the static helper object
		/// </summary>
		internal static ScanBarcodeToDictPropsHelper I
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
			m_I = new ScanBarcodeToDictPropsHelper();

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
			this.showSelectDictationProperties(WLStrings.FORM_TITLE_CONFIG_BARCODE_TARGET_PROPERTIES, e, NUM_OF_MAX_SELECTABLE_ITEMS, true, false);
		} // OnSelectDictationProperties

		#endregion Configuration support

		#region helpers

		/// <summary>
		/// Determines all dictation properties which can be selected for "Scan barcode to dictation properties".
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
				if (info.Type == Zentevik.GALNENIA.SpeechExec.Shared.enBasicTypes.STRING) // handle only string dictation properties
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
	} // class ScanBarcodeToDictPropsHelper
	#endregion
} // namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers

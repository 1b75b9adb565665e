using System;
using System.Collections.Specialized;
using System.IO;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
	#region Class RenameByDictPropsHelper
	/// <summary>
	/// Represents the helper for "Rename by dictation properties" configuration.
	/// </summary>
	internal sealed class RenameByDictPropsHelper : DictPropSelectorHelperBase
	{
		/// <summary>
		/// Static helper object
		/// </summary>
		private static RenameByDictPropsHelper m_I;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the RenameByDictPropsHelper class.
		/// </summary>
		private RenameByDictPropsHelper()
		{
			// add all specified dictation properties which are returned by the Import Controller
			AllowedDictPropIDs.Add("CreationDateTime");
			AllowedDictPropIDs.Add("Priority");
			AllowedDictPropIDs.Add("Author");
			AllowedDictPropIDs.Add("RevisionAuthor");
			AllowedDictPropIDs.Add("Title");
			AllowedDictPropIDs.Add("Keyword");
			AllowedDictPropIDs.Add("Comments");
			AllowedDictPropIDs.Add("DPMLabel1");
			AllowedDictPropIDs.Add("DPMLabel2");
			AllowedDictPropIDs.Add("DPMDownloadDate");
			AllowedDictPropIDs.Add("Worktype");
			AllowedDictPropIDs.Add("Transcriptionist");
			AllowedDictPropIDs.Add("Department");
			AllowedDictPropIDs.Add("Workstation");
			AllowedDictPropIDs.Add("Custom1");
			AllowedDictPropIDs.Add("Custom2");
			AllowedDictPropIDs.Add("Custom3");
			AllowedDictPropIDs.Add("Custom4");
			AllowedDictPropIDs.Add("Custom5");
			AllowedDictPropIDs.Add("Category");

			// add all custom dictation properties
			AllowedDictPropIDs.AddRange(DictContWrapper.CustomPropertyIdentifiers);
		} // ctor

		#endregion Constructors

		#region Static helper methods

		/// <summary>
		/// Returns the static helper object
		/// </summary>
		internal static RenameByDictPropsHelper I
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
			m_I = new RenameByDictPropsHelper();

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
		/// Renames the specified dictation file due to its selected relevant dictation properties.
		/// </summary>
		/// <param name="sDictFileName">The full path of the dictation file which is to rename.</param>
		/// <param name="bCheckIfEnabledInSettings">True if the kind of renaming must be enabled in the application settings, false otherwise.</param>
		/// <param name="bAtDPMDownload">True if this "Rename by dictation properties" has been called at a download by the DPM.</param>
		/// <returns>The an object containing the information about the original and the actually resulting dictation file information.</returns>
		internal FileOperationResult renameByDictProps(string sDictFileName, bool bCheckIfEnabledInSettings, bool bAtDPMDownload)
		{
			FileOperationResult destFInfo = createNameByDictProps(sDictFileName, bCheckIfEnabledInSettings, bAtDPMDownload);

			// do actual renaming
			if (destFInfo.OperationHappened)
			{
				try
				{
					DictContWrapper.moveDictation(sDictFileName, destFInfo.DestinationFileInfo.FullName);
				} // try
				catch (System.Exception)
				{
					destFInfo.OperationHappened = false;
				} // catch
			} // if (destFInfo.OperationHappened)

			return destFInfo;
		} // renameByDictProps

		/// <summary>
		/// Generates a filename for the specified dictation which is based on the selected relevant dictation properties.
		/// If the generated filename cannot be used because a file with the same name already exists in the same directory,
		/// then this filename is extended with a suffix.
		/// </summary>
		/// <param name="sDictFileName">The full filename of the dictation for which a filename is to create.</param>
		/// <param name="bCheckIfEnabledInSettings">True if the kind of target file name generation must be enabled in the application settings.</param>
		/// <param name="bAtDPMDownload">True if this "Rename by dictation properties" has been called at a download by the DPM.</param>
		/// <returns>An object containing the information about the original and the result dictation file information.</returns>
		internal FileOperationResult createNameByDictProps(string sDictFileName, bool bCheckIfEnabledInSettings, bool bAtDPMDownload)
		{
			// prepare returning
			FileOperationResult retFInfo = new FileOperationResult(false);

			// get file info
			FileInfo thisFileInfo = new FileInfo(sDictFileName);

			// check, if renaming is enabled and possible
			if ((bCheckIfEnabledInSettings && !(
				   (UserSettController.QuickAccess.Dict_RenameNewDictFilenameUsingDictProps && !bAtDPMDownload)
				 || (UserSettController.QuickAccess.DPM_RenameDownloadedDictFilenameUsingDictProps && bAtDPMDownload)
				))
				|| !thisFileInfo.Exists)
			{
				// not switched on or not allowed
				return retFInfo;
			} // if

			// create destination filename
			//
			// get property ids of selected dictation properties from settings
			string[] asPropertyIDs = bAtDPMDownload
										 ? UserSettController.QuickAccess.DPM_RenameDownloadedDictFilenameDictPropIDs.Split(new char[] { ',' })
										 : UserSettController.QuickAccess.Dict_RenameNewDictFilenameDictPropIDs.Split(new char[] { ',' });
			// store in collection - to speed up into for loop later
			StringCollection scPropertyIDs = new StringCollection();
			scPropertyIDs.AddRange(asPropertyIDs);
			// loop through target properties and assemble the filename
			string sTargetFileName = "";
			string sSeparator = bAtDPMDownload
									? UserSettController.QuickAccess.DPM_RenameDownloadedDictFilenameSeparator
									: UserSettController.QuickAccess.Dict_RenameNewDictFilenameSeparator;
			IDictationProperty dp = null;
			// load dictation properties
			DictContWrapper.DictPropController.GetDictationProperty(sDictFileName, ref dp);
			string sTmp = "";
			if (dp != null)
			{
				foreach (string sPropertyId in scPropertyIDs)
				{
					// if the property belongs to this dictation, get its value and add it to the target file name
					object oPropValue = null;
					try
					{
						dp.GetCustomProperty(sPropertyId, ref oPropValue);
					}
					catch
					{
						// when during RenameByDictation the special property WL_Filename is used, e.g. when
						// Q11624 Import Central Audio+Dictprop Files on Speechmike isn't yet ready and no *.rec file is available
						if (bAtDPMDownload && sPropertyId == "WL_FILENAME") 
						{
							oPropValue = Path.GetFileNameWithoutExtension(sDictFileName);
						}
					}
					if (oPropValue != null)
					{
						// convert value to string
						if (oPropValue.GetType() == typeof(DateTime))  // special case for DateTimes
						{
							string sDateTimeFormat = @"{1:yyyy}{0}{1:MM}{0}{1:dd}{0}{1:HH}{0}{1:mm}";
							sTmp = string.Format(sDateTimeFormat, sSeparator, (DateTime)oPropValue);
						}
						else // All other data types can just be converted to string.
						{
							sTmp = oPropValue.ToString().Trim();
						} // if (typeof(DateTime))
						// if not empty, add it with separators to the target file name
						if (sTmp != "")
						{
							StringHelper.addPostfixIfNotEmpty(ref sTargetFileName, sSeparator);
							sTargetFileName += sTmp;
						}
						sTmp = "";
					}
				} // foreach
			} // if (dp != null)

			// remove all invalid characters from the filename
			sTargetFileName = StringHelper.cleanFileNameString(sTargetFileName, sSeparator);

			// check if the filename is ok - if not, use the actual filename to avoid empty filenames
			if (sTargetFileName.Trim() == "")
			{
				sTargetFileName = sDictFileName;
			} // if
			else
			{
				// construct path
				string sPath = DirectoryHelper.addMissingBackslash(thisFileInfo.DirectoryName) + sTargetFileName;
				if (DirectoryHelper.CommonFastFileExists(sPath + thisFileInfo.Extension)
					&& !string.Equals(sPath + thisFileInfo.Extension, thisFileInfo.FullName, StringComparison.OrdinalIgnoreCase))
				{
					// file already exists in source directory

					// generate counter file name
					string sNewPath = "";
					for (int i = 1; i < 10000; i++)
					{
						sNewPath = sPath + "_" + WorkflowManager.generatePaddedCounterString(i);
						if (!DirectoryHelper.CommonFastFileExists(sNewPath + thisFileInfo.Extension))
						{
							// file path ok
							sPath = sNewPath;
							break;
						} // if
					} // for
				}
				sTargetFileName = sPath + thisFileInfo.Extension;
			} // if (sTargetFileName.Trim() == "") else

			retFInfo.DestinationFileInfo = new FileInfo(sTargetFileName);
			retFInfo.OperationHappened = true;

			return retFInfo;
		} // createNameByDictProps

		/// <summary>
		/// Shows the configuration dialog and handles the changed settings when OK is pressed.
		/// </summary>
		/// <param name="e">An object containing the a callback method to set the settings and data to let the user select.</param>
		internal void OnEditRenameByDictationProperties(EditRenameByDictationPropertiesEventArgs e)
		{
			this.showSelectDictationProperties(WLStrings.FORM_TITLE_CONFIG_RENAME_BY_PROPS, e, true);
		} // OnEditRenameByDictationProperties

		#endregion Configuration support
	} // class RenameByDictPropsHelper
	#endregion
} // namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

using Zentevik.GALNENIA.SpeechExec.Common.Property;

using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;

using Zentevik.GALNENIA.SpeechExec.DictController;

using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using System.Collections.Specialized;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    internal sealed class PlayRecUserLabelsHelper : DictPropSelectorHelperBase
    {
        #region singleton members
        private static PlayRecUserLabelsHelper m_I = null;
        #endregion

        #region constructors
        private PlayRecUserLabelsHelper()
        {
            // The allowed list is built once per instance, so picking up changed property infos
            // requires calling initialize again.
            GetAllowedDictPropIDs();
        }
        #endregion

        #region initialize / deinitialize methods
        private void GetAllowedDictPropIDs()
        {
            Trace.LogEnter("PlayRecUserLabelsHelper", "GetAllowedDictPropIDs");

            try
            {
                // An exception here is only logged, which can leave the allowed list partly
                // filled.
                IDictationPropertyInformation[] infos = Zentevik.GALNENIA.SpeechExec.Worklist.Controllers.DictContWrapper.AllDictPropInfos;

                foreach (IDictationPropertyInformation info in infos)
                {
                    switch (info.Type)
                    {
                        // String properties are allowed except the three identifiers excluded
                        // below.
                        case enBasicTypes.STRING:
                            if(info.PropertyIdentifier != "Delivery" &&
                                info.PropertyIdentifier != "DictationHistory" &&
                                info.PropertyIdentifier != "SRInformation")
                                AllowedDictPropIDs.Add(info.PropertyIdentifier);
                            break;
                        case enBasicTypes.DATETIME:
                        case enBasicTypes.FLOAT:
                        case enBasicTypes.INTEGER:
                        case enBasicTypes.ENUM:
                            // Numeric, date-time and enum properties are allowed except the four
                            // position identifiers.
                            if (info.PropertyIdentifier != "DictationPosition" &&
                                info.PropertyIdentifier != "TranscriptionPosition" &&
                                info.PropertyIdentifier != "RecognitionPosition" &&
                                info.PropertyIdentifier != "CorrectionPosition")
                                AllowedDictPropIDs.Add(info.PropertyIdentifier);
                            break;
                        // These types are always allowed; a type not listed in any case is never
                        // added.
                        case enBasicTypes.BOOLEAN:
                        case enBasicTypes.TIME:
                        case enBasicTypes.DATE:
                        case enBasicTypes.DURATION:
                            AllowedDictPropIDs.Add(info.PropertyIdentifier);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }
        #endregion

        #region static accessors
        internal static PlayRecUserLabelsHelper I
        {
            get
            {
                return m_I;
            }
        }
        #endregion

        #region public methods and functions
        /// <summary>
        /// Replaces any existing instance, rebuilding the allowed list from the current property
        /// infos.
        /// </summary>
        internal static void initialize()
        {
            deinitialize();
            m_I = new PlayRecUserLabelsHelper();
        }

        internal static void deinitialize()
        {
            m_I = null;
        }

        /// <summary>
        /// Opens the base class's property selection with the recorder user-label title.
        /// </summary>
        internal void OnSelectDictationProperties(RequestDictationPropertiesEventArgs e)
        {
            showSelectDictationProperties(WLStrings.FORM_TITLE_CONFIG_USER_LABELS_FOR_RECORDER, e);
        }

        /// <summary>
        /// Returns an empty string when the setting lists no IDs, when preparing fails, or when
        /// none of the IDs is found for the dictation.
        /// </summary>
        internal string createUserLabelsString(string sDictFileName)
        {
            PropertyColl fetchedProperties = null;

            string[] stringItem = null;

            try
            {
                StringCollection allowedProperties = new StringCollection();

                // Splitting with RemoveEmptyEntries turns "A,,B" into ["A","B"]; entries are not
                // trimmed, so " B" keeps its leading space.
                stringItem = ((Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems.SettingItemBase)UserSettController.I.getStringItem(SettingIDs.PR_UserLabelIDs)).Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);


                allowedProperties.AddRange(stringItem);

                if (allowedProperties.Count > 0)
                {
                    // DictPropUI is shared state. The restriction is set, the dialog is prepared,
                    // the properties are read, and then the ID restriction is cleared again.
                    DictContWrapper.DictPropUI.DisplayDictPropsOnly = true;
                    DictContWrapper.DictPropUI.AllowedDictPropIDs = allowedProperties;
                    DictContWrapper.DictPropUI.PrepareDialogBox(sDictFileName, true);
                    fetchedProperties = DictContWrapper.DictPropUI.PreparedProperties;
                    DictContWrapper.DictPropUI.AllowedDictPropIDs = null;
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                // The error is shown to the user and execution continues, so the method still
                // returns a string.
                ErrorHelper.ShowErrorMessage(ex);
            }
            finally
            {
                // Runs even after a failure, so the display-only flag never stays set for other
                // users of DictPropUI.
                DictContWrapper.DictPropUI.DisplayDictPropsOnly = false;
            }

            string retVal = "";
            if (fetchedProperties != null && stringItem != null && stringItem.Length > 0)
            {
                PropertyColl informations = new PropertyColl();
                Zentevik.GALNENIA.SpeechExec.Common.Property.Property property = null;

                string propID = "";

                for (int i = 0; i < stringItem.Length; i++)
                {
                    propID = stringItem[i];

                    try
                    {
                        // An ID that is absent from the fetched collection is skipped whether the
                        // lookup throws or returns null.
                        property = fetchedProperties[propID];
                    }
                    catch { }

                    if (property != null)
                        informations.Add(property);

                    // Cleared on every pass so a failed lookup cannot re-add the previous
                    // iteration's property.
                    property = null;
                }

                // Output order follows the order of IDs in the setting, not the order of the
                // fetched collection.
                retVal = PropertyHelper.createClipboardStringFromPropertyCollection(informations);
            }

            return retVal;
        }

        internal string[] createUserLabelsStringArray(string sDictFileName)
        {
            // Field delimiters become ": " and row delimiters become newlines, so each property
            // yields one "field: value" line and empty lines are dropped; an empty label string
            // gives an empty array.
            return createUserLabelsString(sDictFileName)
                .Replace(PropertyHelper.CLIPBOARD_FIELD_DELIMITER, ": ")
                .Replace(PropertyHelper.CLIPBOARD_ROW_DELIMITER, "\n")
                .Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
        #endregion
    }
}

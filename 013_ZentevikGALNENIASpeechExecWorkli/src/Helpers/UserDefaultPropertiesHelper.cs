using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using SpExec.Common.Profiles;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    internal sealed class UserDefaultPropertiesHelper
    {
        #region Ctors / Singleton

        /// <summary>
        /// When true and the user is an author, a blank Author default is replaced by the active
        /// profile name, or by the OS user name if no settings are available.
        /// </summary>
        bool m_bApplyBuiltInDefaults = false;
        /// <summary>
        /// Name of the author whose defaults are in m_hshDefaultValues. It is compared
        /// case-insensitively with the active profile name to decide whether to reload.
        /// </summary>
        string m_currentAuthorName = "";
        /// <summary>
        /// Whitelist of property IDs that are shown in the edit dialog, read into the cache, and
        /// applied to dictations.
        /// </summary>
        StringCollection m_collAllowedDictPropIDs = new StringCollection();
        /// <summary>
        /// Maps a property ID to its default value object. Only non-null values read from a profile
        /// are stored. The initial capacity of 15 is just a sizing hint.
        /// </summary>
        Hashtable m_hshDefaultValues = new Hashtable(15);

        private UserDefaultPropertiesHelper()
        {
            m_collAllowedDictPropIDs.Add("Priority");
            m_collAllowedDictPropIDs.Add("Author");
            m_collAllowedDictPropIDs.Add("Transcriptionist");
            m_collAllowedDictPropIDs.Add("Worktype");
            m_collAllowedDictPropIDs.Add("Title");
            m_collAllowedDictPropIDs.Add("Keyword");
            m_collAllowedDictPropIDs.Add("Comments");
            m_collAllowedDictPropIDs.Add("DPMKeywordContent5");
            m_collAllowedDictPropIDs.Add("DPMBarcode");
            m_collAllowedDictPropIDs.Add("DPMLabel1");
            m_collAllowedDictPropIDs.Add("DPMLabel2");
            m_collAllowedDictPropIDs.Add("NotificationAskForAttachments");
            m_collAllowedDictPropIDs.Add("NotificationReplyToAddresses");
            m_collAllowedDictPropIDs.Add("SendNotifications");
            m_collAllowedDictPropIDs.Add("Department");
            m_collAllowedDictPropIDs.Add("Category");
            // Custom property identifiers are appended after the 16 built-in IDs, so they take
            // part in loading and applying as well.
            m_collAllowedDictPropIDs.AddRange(DictContWrapper.CustomPropertyIdentifiers);

            // m_bApplyBuiltInDefaults is still false at this point, so no author fallback happens
            // here; initialize applies it after setting the flag.
            loadDefaultPropertiesIfNeeded();
        }

        #region singleton

        static UserDefaultPropertiesHelper m_I = null;
        /// <summary>
        /// Discards any previous instance and builds a fresh one, which reloads the defaults of the
        /// current active profile.
        /// </summary>
        internal static void initialize(bool bApplyBuiltInDefaults)
        {
            // resolve any old instance
            deinitialize();

            // create new instance
            m_I = new UserDefaultPropertiesHelper();
            m_I.m_bApplyBuiltInDefaults = bApplyBuiltInDefaults;
            // This makes up for the constructor's load, which ran before the flag was set.
            if (bApplyBuiltInDefaults && RoleInfo.IsAuthor)
                m_I.applyDefaultDictPropertiesForAuthorInHashTable();
        }

        internal static void deinitialize()
        {
            // free singleton-instance
            m_I = null;
        }

        internal static UserDefaultPropertiesHelper I
        {
            get { return m_I; }
        }

        #endregion
        #endregion

        #region Public Methods

        #region Methods

        /// <summary>
        /// Reads the whole file as text, then encodes that text as UTF-16 bytes (Encoding.Unicode)
        /// in base64. For example, the text "A" gives the bytes 41 00 and the string "QQA=". It is
        /// the inverse of the decoding branch in createTempFileForDefaultProperties.
        /// </summary>
        internal static string getBase64StringOfDictationXML(string sFileName)
        {
            StreamReader reader = new StreamReader(sFileName);
            string sFileContent = "";
            try
            {
                sFileContent = reader.ReadToEnd();
            }
            finally
            {
                // An error while closing is swallowed, so it cannot replace the read content or
                // hide an exception thrown by ReadToEnd.
                try { reader.Close(); }
                catch { }
            }
            return System.Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(sFileContent));
        }

        internal string createTempFileForDefaultProperties(string sBase64XML)
        {
            return createTempFileForDefaultProperties(sBase64XML, "");
        }

        internal string createTempFileForDefaultProperties(string sBase64XML, string authorProfileName)
        {
            // Each call produces a new temporary path with ".xml" appended. The caller owns the
            // file and must delete it.
            string sFileName = DirectoryHelper.getTemporaryFileNameWithPath() + ".xml";
            // An empty string means the profile has no stored defaults yet, so a fresh dictation
            // XML is created instead of decoded.
            if (sBase64XML == "")
            {
                //initially create the file
                DictContWrapper.DictFileMan.CreateXMLFile(sFileName);
                IDictationProperty dictProp = DictContWrapper.getDictationPropertyObject(sFileName);
                // Author is pre-filled only if built-in defaults are enabled, a profile name was
                // passed, the user is an author, and the Author value is blank.
                if (m_bApplyBuiltInDefaults && authorProfileName != "" && RoleInfo.IsAuthor && dictProp != null)
                {
                    string sAuthorProperty = dictProp.Author;
                    if (sAuthorProperty == null || sAuthorProperty.Trim() == "")
                        dictProp.Author = authorProfileName;
                }
                dictProp.SaveDictationProperties(enPropertySaveMode.ForceSave);
            }
            else
            {
                StreamWriter writer = new StreamWriter(sFileName);
                try
                {
                    // Reverses getBase64StringOfDictationXML: base64 to UTF-16 bytes to a string.
                    // The string is then written with StreamWriter's default UTF-8 encoding.
                    writer.Write(System.Text.Encoding.Unicode.GetString(System.Convert.FromBase64String(sBase64XML)));
                    writer.Flush();
                }
                finally
                {
                    try { writer.Close(); }
                    catch { }
                }
            }
            return sFileName;
        }

        /// <summary>
        /// Lets the user edit a profile's default properties in the shared dictation property
        /// dialog, limited to the whitelisted IDs. On OK it writes the edited XML back into
        /// e.Base64String. The cache is refreshed only when the edited profile is the active one.
        /// </summary>
        internal void OnEditUserDefaultDictationProperties(EditUserDefaultDictationPropertiesEventArgs e)
        {
            string sTemporaryFileName = "";
            try
            {
                sTemporaryFileName = createTempFileForDefaultProperties(e.Base64String, e.AuthorProfileName);

                DictContWrapper.DictPropUI.Role = RoleInfo.UserRole;
                DictContWrapper.DictPropUI.DisplayDictPropsOnly = true;
                DictContWrapper.DictPropUI.AllowedDictPropIDs = m_collAllowedDictPropIDs;
                DictContWrapper.DictPropUI.PrepareDialogBox(new string[] { sTemporaryFileName }, false, true);
                DictContWrapper.DictPropUI.DisplayFileNameInTitle = false;
                DictContWrapper.DictPropUI.EnableCopyToClipboard = false;
                DictContWrapper.DictPropUI.EnableEditVisibility = false;
                DictContWrapper.DictPropUI.ShowDialogBox(FormManager.I.TopMostForm);

                // e.Cancel carries the dialog result back to the caller. When it is set,
                // e.Base64String is left untouched.
                e.Cancel = DictContWrapper.DictPropUI.DialogCanceled;
                if (!e.Cancel)
                {
                    DictContWrapper.DictPropUI.SaveDictationProperties(enPropertySaveMode.ForceSave);

                    e.Base64String = getBase64StringOfDictationXML(sTemporaryFileName);
                    // Defaults of an inactive profile are saved into e, but the cache is not
                    // touched, because it always holds the active profile's values.
                    if (UserSettController.QuickAccess != null && StringHelper.compare(UserSettController.QuickAccess.Rules_ActiveAuthorProfileName, e.AuthorProfileName, true))
                    {
                        fillDefaultPropertiesFromFile(sTemporaryFileName);
                    }
                }
            }
            finally
            {
                // The dialog is shared, so its restrictions are reset and the temporary file is
                // deleted even when showing or saving throws.
                DictContWrapper.DictPropUI.AllowedDictPropIDs = null;
                DictContWrapper.DictPropUI.DisplayDictPropsOnly = false;
                DirectoryHelper.deleteFileSafe(sTemporaryFileName);
            }
        }

        /// <summary>
        /// With no forcing, only values that are unset on the dictation receive defaults.
        /// </summary>
        internal void applyDefaultsToDictation(IDictationProperty dict)
        {
            //silently assume DictPropUseMode == enDictPropUseMode.UsedAsDefaultValue
            applyDefaultsToDictation(dict, false);
        }

        /// <summary>
        /// Applies default values to the given dictation properties.
        /// </summary>
        /// <param name="bForceOverwrite">
        /// Decides whether to 
        ///     overwrite existing values with the default values (true)
        ///     just apply the default values to those values that are not yet set (false)
        /// </param>
        internal void applyDefaultsToDictation(IDictationProperty dict, bool bForceOverwrite)
        {
            // Picks up a change of active author before applying. Nothing is applied if no
            // defaults are cached.
            loadDefaultPropertiesIfNeeded();
            if ((m_hshDefaultValues == null) || (m_hshDefaultValues.Count == 0))
                return;

            object oDefaultVal = null, oDictVal = null;
            // Only whitelisted IDs are applied, even if the cache holds other keys added through
            // setProperty.
            foreach (string sPropertyName in m_collAllowedDictPropIDs)
            {
                oDefaultVal = m_hshDefaultValues[sPropertyName];
                if (oDefaultVal != null)
                {
                    oDictVal = null;
                    try
                    {
                        try
                        {
                            // A read failure leaves oDictVal null, so the property is then treated
                            // as unset and can receive the default.
                            dict.GetCustomProperty(sPropertyName, ref oDictVal);
                        }
                        catch { /* just to be safe: catch wrong property type */ }

                        bool bApplyDefaultDictProperty = false;
                        IDictationPropertyInformation dictPropInfo = DictContWrapper.getDictationPropertyInfoObject(sPropertyName);
                        // A property without type information is skipped, and nothing is written
                        // for it.
                        if (dictPropInfo == null)
                            continue;

                        if (dictPropInfo.Type == Shared.enBasicTypes.STRING)
                        {
                            // A mandatory string with a read-only list of exactly one entry always
                            // gets that entry, regardless of the default and of bForceOverwrite.
                            if (dictPropInfo.StringPropertyIsMandatoryAndHasReadonlyList() && dictPropInfo.EnumValues != null && dictPropInfo.EnumValues.Length == 1)
                            {
                                dict.SetCustomProperty(sPropertyName, dictPropInfo.EnumValues[0].Identifier);
                                continue;
                            }
                            else if (bForceOverwrite == true || oDictVal == null || (oDictVal as string == ""))
                            {
                                // Other strings take the default when forcing, or when the current
                                // value is null or empty.
                                bApplyDefaultDictProperty = true;
                            }
                        }
                        else
                        {
                            // For INTEGER properties, a current value equal to the type's Min is
                            // treated as unset. For example, if Min is 1 and the dictation holds
                            // 1, the default replaces it.
                            object actualMinimum = null;
                            if (dictPropInfo.Type == Shared.enBasicTypes.INTEGER)
                            {
                                try
                                {
                                    actualMinimum = (int)oDictVal; // because DictPropCont delivers by default a too large minimum
                                }
                                catch
                                {
                                    actualMinimum = null;
                                }
                            }

                            // Non-string values are overwritten when they are null or empty, when
                            // they equal the integer minimum, or when forcing and their text
                            // differs case-insensitively from the default. DATETIME values are
                            // always overwritten.
                            if (oDictVal == null || (oDictVal as string == "") ||
                                (actualMinimum != null && System.Convert.ToDouble(actualMinimum) == dictPropInfo.Min) || // because DictPropCont delivers by default a too large minimum
                                (bForceOverwrite == true && (oDictVal.ToString().ToLower() != oDefaultVal.ToString().ToLower())) || dictPropInfo.Type == Shared.enBasicTypes.DATETIME)
                            {
                                bApplyDefaultDictProperty = true;
                            }
                        }

                        // copy default value to dictation
                        if (bApplyDefaultDictProperty)
                        {
                            dict.SetCustomProperty(sPropertyName, oDefaultVal);
                        }
                    }
                    catch
                    {
                        // A failure on one property is logged with its name and default value, and
                        // the loop moves on to the next property.
                        Trace.LogError("UserDefaultPropertiesHelper" + ".applyDefaultsToDictation" + ": " + sPropertyName + "[" + (oDefaultVal != null ? oDefaultVal.ToString() : null) + "]");
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills only a missing or blank Author entry and leaves a non-blank one unchanged.
        /// </summary>
        private void applyDefaultDictPropertiesForAuthorInHashTable()
        {
            string sAuthor = null;
            if (m_hshDefaultValues.ContainsKey("Author"))
                sAuthor = m_hshDefaultValues["Author"] as string;
            if ((sAuthor == null) || (sAuthor.Trim() == ""))
            {
                if (UserSettController.QuickAccess != null)
                    m_hshDefaultValues["Author"] = UserSettController.QuickAccess.Rules_ActiveAuthorProfileName;
                else
                    m_hshDefaultValues["Author"] = System.Environment.UserName;
            }
        }

        /// <summary>
        /// Decodes the base64 string into a temporary file, loads the cache from it, and deletes
        /// the file in finally even if loading throws.
        /// </summary>
        private void fillDefaultPropertiesFromBase64String(string sBase64Value)
        {
            string sTemporaryFileName = createTempFileForDefaultProperties(sBase64Value);
            try
            {
                if (sTemporaryFileName != "")
                {
                    fillDefaultPropertiesFromFile(sTemporaryFileName);
                }
            }
            finally
            {
                DirectoryHelper.deleteFileSafe(sTemporaryFileName);
            }
        }

        /// <summary>
        /// Rebuilds the cache from scratch for every whitelisted ID and skips null values.
        /// </summary>
        private void fillDefaultPropertiesFromFile(string sFileName)
        {
            IDictationProperty dict = null;
            DictContWrapper.DictPropController.GetDictationProperty(sFileName, ref dict);

            m_hshDefaultValues.Clear();

            object oVal = null;
            foreach (string sPropertyName in m_collAllowedDictPropIDs)
            {
                dict.GetCustomProperty(sPropertyName, true, ref oVal);
                if (oVal != null)
                {
                    m_hshDefaultValues[sPropertyName] = oVal;
                }
                // oVal is reset so a value read for one property cannot carry over to the next if
                // the call leaves the ref argument unchanged.
                oVal = null;
            }
        }

        private void loadDefaultPropertiesIfNeeded()
        {
            // The cache reloads only when both settings objects exist and the active profile name
            // differs case-insensitively from the cached one. A profile with an empty default
            // string leaves the cache empty.
            if (UserSettController.QuickAccess != null && !StringHelper.compare(m_currentAuthorName, UserSettController.QuickAccess.Rules_ActiveAuthorProfileName, true) && UserSettController.I != null)
            {
                string sBase64String = UserSettController.I.getDefaultDictPropsFromActiveAuthorProfile();
                m_hshDefaultValues.Clear();

                if ("" != sBase64String)
                    fillDefaultPropertiesFromBase64String(sBase64String);
                // Recording the name means later calls for the same profile skip the reload.
                m_currentAuthorName = UserSettController.QuickAccess.Rules_ActiveAuthorProfileName;
            }
            // When no stored defaults exist, the author fallback can still give a single Author
            // default.
            if (m_hshDefaultValues.Count == 0 && m_bApplyBuiltInDefaults && RoleInfo.IsAuthor)
                applyDefaultDictPropertiesForAuthorInHashTable();
        }

        /// <summary>
        /// Changes one property inside a profile's stored defaults through a temporary XML file,
        /// re-encodes the file into the profile, and deletes it. The cache is updated directly only
        /// if this profile is the cached author.
        /// </summary>
        internal void setProperty(AuthorProfile authorProfile, string sPropID, string sNewValue)
        {
            string sFileName = createTempFileForDefaultProperties(authorProfile.DefaultDictationProperties);
            IDictationProperty dict = DictContWrapper.getDictationPropertyObject(sFileName);
            dict.SetCustomProperty(sPropID, sNewValue);
            dict.SaveDictationProperties();

            if (StringHelper.compare(authorProfile.AuthorName, m_currentAuthorName, true))
                m_hshDefaultValues[sPropID] = sNewValue; // update the hash table cache

            authorProfile.DefaultDictationProperties = getBase64StringOfDictationXML(sFileName);
            DirectoryHelper.deleteFileSafe(sFileName);
        }
        #endregion
    }
}

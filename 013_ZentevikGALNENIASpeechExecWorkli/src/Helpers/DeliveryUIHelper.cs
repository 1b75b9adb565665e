/*
 * Wraps one Delivery.Delivery plug-in host behind a lazily created singleton and adds the
 * user-interface glue for delivery profiles and email contents. The constructor initializes the
 * host with the temp directory and the local-preferences path, and only logs an initialization
 * failure, so an instance is created even then. Profiles are mapped to plug-in ID strings, which
 * select the plug-in for fetching settings XML, configuration dialogs and send dialogs. Boolean
 * results from the plug-in calls are turned into DialogResult values, and edits are written back
 * into the event arguments only when the user confirms.
 */
#region using
using System;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Delivery;
using Zentevik.GALNENIA.SpeechExec.Delivery.Exceptions;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.UICommon.Enums;
using SpExec.Common.Profiles.Delivery;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
#endregion using

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    /// <summary>
    /// The host object lives in a static field, so it is the same across instances.
    /// </summary>
    sealed internal class DeliveryUIHelper
    {
        #region singleton implementation
        private DeliveryUIHelper()
        {
            m_objDlvr = new Delivery.Delivery();
            
            try
            {
                // An empty preferences path is passed when LocalPreferencesManager.I is null.
                m_objDlvr.Initialize(null, "", DirectoryHelper.getTempDirectory(), "", "",
                    Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings.LocalPreferencesManager.I == null ? "" : Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings.LocalPreferencesManager.I.LocalPreferencesFilePath);
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }                        
        }
        static DeliveryUIHelper m_I;

        internal static DeliveryUIHelper I
        {
            get
            {
                // The first access creates the instance. Later accesses return the same one.
                if (m_I == null)
                    initialize();
                return m_I;
            }
        }
        #endregion singleton implementation
        #region singleton lifetime functions
        static void initialize()
        {
            // Clears any old reference before building a new instance.
            deinitialize();
            m_I = new DeliveryUIHelper();
        }
        static private void deinitialize()
        {
            m_I = null;
        }
        #endregion singleton lifetime functions

        #region Variables
        static Delivery.Delivery m_objDlvr;
        #endregion Variables

        /// <summary>
        /// list of dial-up connection names that are available on the local pc
        /// </summary>
        internal string[] SystemDialupProfiles
        {
            get
            {
                string[] arrProfiles = new string[0];
                // Returns an empty array rather than null when there is no host.
                if(m_objDlvr!=null)
                {
                    arrProfiles = m_objDlvr.GetAvailableDialUpConnections();
                }
                return arrProfiles;
            }
        }


        internal string FetchXMLSettingsString(string sPlugInId)
        {
            string sXML = "";
            // If the plug-in leaves the ref argument unchanged, the result is the empty string.
            m_objDlvr.FetchXMLSettingsString(sPlugInId, ref sXML);
            return sXML;
        }
        internal DialogResult DisplayConfigurationDialog(IWin32Window owner, string sPlugInId, ref string rsSettingsAsXML)
        {
            bool bApplied = false;
            // Only the applied flag decides the result. Closing the dialog without applying gives
            // Cancel, even if the XML was changed.
            m_objDlvr.DisplayConfigurationDialog(owner, sPlugInId, true, ref rsSettingsAsXML, ref bApplied);
            if (!bApplied)
                return DialogResult.Cancel;
            else
                return DialogResult.OK;
        }

        /// <summary>
        /// The order matters for MAPIProfile: a Simple MAPI protocol gives "PlugInSMAPI" and any
        /// other protocol gives "PlugInMAPI". A null or unrecognized profile gives "".
        /// </summary>
        internal string getPluginIDFromProfile(DeliveryProfileBase profile)
        {
            if (profile is MAPIProfile)
            {
                if (((MAPIProfile)profile).EMailProtocolType == EMailProtocolTypeEnum.eSimpleMAPI)
                    return "PlugInSMAPI";
                else
                    return "PlugInMAPI";
            }
            if (profile is FTPProfile)
                return "PlugInFTP";
            if (profile is SMTPProfile)
                return "PlugInPOPSMTP";
            if (profile is LotusNotesProfile)
                return "PlugInNotes";
            if (profile is GroupWiseProfile)
                return "PlugInGroupwise";
            return "";
        }
        internal void genericEditDeliveryProfile(EditProfileEventArgs e)
        {
            // The edit starts as cancelled and becomes non-cancelled only after a confirmed
            // dialog, so the profile list is saved only on OK.
            e.Cancel = true;  // cancel is used for editing to signify that no changes need to be saved
            // Expects e.Profile to be a DeliveryProfileBase, because db is dereferenced right
            // below.
            DeliveryProfileBase db = e.Profile as DeliveryProfileBase;

            string sPluginID = getPluginIDFromProfile(db);
            string sXML = db.SpecialSettingString;
            // A profile with no stored settings starts from the plug-in's own settings XML.
            if (sXML == "")
                sXML = FetchXMLSettingsString(sPluginID);

            if (DisplayConfigurationDialog(Worklist.Forms.FormManager.I.TopMostForm, sPluginID, ref sXML) != DialogResult.Cancel)
            {
                db.SpecialSettingString = sXML;
                e.Cancel = false; // only set cancel to false if you want to save the changes because 
                // the DeliveryProfile portion of e will
                // be saved back to the list of profiles if cancel is false.
            }
        }
        internal void genericEditEmailContents(EditEmailContentsEventArgs e)
        {
            // Without an active mail profile, only quick send may proceed. Otherwise a warning is
            // shown and e.Cancel is left as it was.
            if (e.ActiveMailProfile == null && !e.QuickSend)
            {
                MessageBox.Show(Worklist.Forms.FormManager.I.TopMostForm,
                    WLStrings.MESSAGE_ERROR_NO_DEFAULT_MAIL_PROFILE_SET,
                                WLResourcesHelper.FORM_TITLE_ADMIN_TYPE_SPECIFIC,
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            string sPluginID = "";
            if (e.ActiveMailProfile != null)
            {
                sPluginID = getPluginIDFromProfile(e.ActiveMailProfile);
                // The profile's stored settings are pushed into the plug-in before the contents
                // form opens.
                m_objDlvr.ApplyXMLSettingsString(sPluginID, e.ActiveMailProfile.SpecialSettingString);
            }
            using (FrmEmailContentsConfig emailContentsConfigForm = new FrmEmailContentsConfig())
            {
                if (e.ActiveMailProfile != null)
                {
                    emailContentsConfigForm.ActiveMailProfileName = e.ActiveMailProfileName;
                    emailContentsConfigForm.ActiveMailProfilePluginID = sPluginID;
                }
                emailContentsConfigForm.MailContentsXML = e.MailContentsXML;
                emailContentsConfigForm.AlwaysDisplayMailDialog = e.AlwaysDisplayMailDialog;
                emailContentsConfigForm.QuickSend = e.QuickSend;

                // MailContentsXML and AlwaysDisplayMailDialog are copied back only when the form
                // does not return Cancel.
                e.Cancel = (DialogResult.Cancel == emailContentsConfigForm.ShowDialog(Worklist.Forms.FormManager.I.TopMostForm));
                if (!e.Cancel)
                {
                    e.MailContentsXML = emailContentsConfigForm.MailContentsXML;
                    e.AlwaysDisplayMailDialog = emailContentsConfigForm.AlwaysDisplayMailDialog;
                }
            }
        }

        /// <summary>
        /// An empty plug-in ID selects the quick-send dialog. The caller's XML is changed only when
        /// the dialog is not cancelled.
        /// </summary>
        internal DialogResult displayEmailContents(string sPluginID, ref string sContentsAsXML)
        {
            bool bCancelled = false;
            string sModXML = sContentsAsXML;
            try
            {
                if (sPluginID == "")
                    m_objDlvr.DisplayPreconfigureSendDialogForQuickSend(Worklist.Forms.FormManager.I.TopMostForm, ref sModXML, ref bCancelled);
                else
                    m_objDlvr.DisplayPreconfigureSendDialog(Worklist.Forms.FormManager.I.TopMostForm, sPluginID, ref sModXML, ref bCancelled);
            }
            catch (Exception e)
            {
                // A delivery exception nested at any depth is shown as a message and gives Cancel.
                // Any other exception is rethrown unchanged.
                ExBaseDeliveryException ex = ExecBaseException.GetDeepestInnerException(e, typeof(ExBaseDeliveryException)) as ExBaseDeliveryException;
                if (ex != null)
                {
                    Worklist.Forms.FormManager.MsgBoxError(ex.Message);
                    return DialogResult.Cancel;
                }
                else
                    throw;
            }

            if (!bCancelled)
                sContentsAsXML = sModXML;

            if (!bCancelled)
                return DialogResult.OK;
            else
                return DialogResult.Cancel;
        }
    }
}

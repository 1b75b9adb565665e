/*
 * Turns exceptions and audio error codes into message boxes for the user, and decides per
 * exception type whether the message text and the exception itself are written to the trace log.
 * Localized text is used where the exception carries it. Some cases get fixed or resource-based
 * text, and the invalid-license and trial-expired cases open their own forms instead of a message
 * box.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.EnterpriseLicensing.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Dictation.Resources;
using Zentevik.GALNENIA.SpeechExec.Dictation;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions.FileOperation;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Licensing;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    internal sealed partial class ErrorHelper
    {
        #region Static Fields

        /// <summary>
        /// Only the keys matter, since every value is null. Lookup uses the exception's exact
        /// runtime type, so a subclass of a listed type is still logged.
        /// </summary>
        private static Hashtable m_hshNonLoggedExceptionTypes;
        private const string CLASSID_SPMIKECTRL = "AAA44754-CC81-4692-91AF-7064E58EB22A";

        #endregion

        #region Static Constructors

        static ErrorHelper()
        {
            m_hshNonLoggedExceptionTypes = new Hashtable(3);
            m_hshNonLoggedExceptionTypes.Add(typeof(ExCantConnectSiteLicenseServer), null);
            m_hshNonLoggedExceptionTypes.Add(typeof(ExTrialPeriodExpired), null);
            m_hshNonLoggedExceptionTypes.Add(typeof(ExInvalidSiteLicense), null);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The enum member's name is the key into the error-string resources, so each member needs
        /// a resource entry of the same name. ResourceManager.GetString returns null for a missing
        /// key.
        /// </summary>
        internal static void ShowAudioErrorMessage(enError nError)
        {
            string strMessage = ErrorStrings.ResourceManager.GetString(nError.ToString());
            string strCaption = WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC;
            FormManager.MsgBox(strMessage, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>The text that tells the user about the error.</summary>
        internal static string ErrorString(Exception ex)
        {
            if (ex is SpeechExecLocalizedException)
                return (ex as SpeechExecLocalizedException).LocalizedMessage;
            if (ex is FileOperationException)
                return (ex as FileOperationException).LocalizedMessage;
            return ex.Message;
        }

        internal static void ShowErrorMessage(Exception ex)
        {
            ShowErrorMessage(ex, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC);
        }

        internal static void ShowErrorMessage(Exception ex, string strCaption)
        {
            string strMessage = ErrorString(ex);
            bool bLogMessage = true, bLogException = true;

            // These two license cases show their dedicated form and return at once: nothing is
            // logged and no message box appears.
            if (ex is ExInvalidLicense)
            {
                FrmInvalidLicense.show(FormManager.I.TopMostForm as FrmBase);
                return;
            }

            if (ex is ExTrialPeriodExpired)
            {
                FrmTrialExpired.show(FormManager.I.TopMostForm as FrmBase);
                return;
            }

            // The checks below may each overwrite strMessage, so the last matching one wins. The
            // SpeechMike COM text and the timeout text take priority over the localized messages
            // picked earlier.
            if (ex is SpeechExecLocalizedException)
            {
                strMessage = (ex as SpeechExecLocalizedException).LocalizedMessage;
            }

            // DongleBaseException is handled here but not in ErrorString, so ErrorString alone
            // would give its plain Message.
            if (ex is DongleBaseException)
            {
                strMessage = (ex as DongleBaseException).LocalizedMessage;
            }

            if (ex is FileOperationException)
            {
                strMessage = (ex as FileOperationException).LocalizedMessage;
            }

            COMException ce = ex as COMException;
            // The COM error is recognized only by the SpeechMike control's class ID appearing in
            // its message text, which then gets a fixed English message.
            if (ce != null && ce.Message.IndexOf(CLASSID_SPMIKECTRL) > -1)
            {
                strMessage = "The Spmikectrl.dll (SpeechMike SDK DLL) is either not valid or not registered!";
            }

            if (ex is ExEnterpriseLicenseServerNotSpecified)
            {
                bLogException = false;
            }

            if (ex is EnterpriseLicenseTimeoutException)
            {
                bLogException = false;
                strMessage = WLStrings.MESSAGE_ERROR_ENTERPRISE_LICENSE_TIMED_OUT;
            }
            else if (ex.GetType().ToString().IndexOf("EnterpriseLicenseExpiredException") > -1)
            {
                bLogException = false;
                strMessage = ex.Message;
            }

            // The listed types suppress both log entries but still reach the message box below.
            if (m_hshNonLoggedExceptionTypes.ContainsKey(ex.GetType()))
            {
                bLogMessage = false;
                bLogException = false;
            }

            if (bLogMessage)
            {
                Trace.LogError(strMessage);
            }

            if (bLogException)
            {
                Trace.LogError(ex);
            }

            // Reached for every exception except the two early-return license cases, so each other
            // error is shown to the user whether or not it was logged.
            FormManager.MsgBox(strMessage, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion
    }
}

/*
 * Holds process-wide licensing state in one shared instance: the enterprise license info and
 * whether dongle licensing is in use, both set and read through properties. A static method picks
 * which dongle license to request from the application type and, for transcription, the user's
 * author role.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.EnterpriseLicensing;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    internal sealed class EntLicHelper
    {
        #region Fields

        /// <summary>
        /// Null until a caller assigns EntLicInfo; this class never fills it itself.
        /// </summary>
        private EnterpriseLicenseInfo m_entLicInfo;
        /// <summary>
        /// False until a caller sets IsDongleLicensing.
        /// </summary>
        private bool m_bIsDongleLicensing;

        #endregion

        #region Constructors
        internal EntLicHelper()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// The Dictate type maps to RequestableLicenseIdDictate. For Transcribe, a user without the
        /// author role gets TranscriptionLicenseId and an author gets FinalizeLicenseId. Any other
        /// application type falls through to AnalyticsLicenseId.
        /// </summary>
        public static DongleLicenseId GetRequestableLicenseId()
        {
            if (WorklistMainClass.AppType == WorklistAppType.Dictate)
            {
                return DongleLicenseId.RequestableLicenseIdDictate;
            }
            else if (WorklistMainClass.AppType == WorklistAppType.Transcribe)
            {
                if (!RoleInfo.IsAuthor)
                {
                    return DongleLicenseId.TranscriptionLicenseId;
                }
                else
                {
                    return DongleLicenseId.FinalizeLicenseId;
                }
            }
            else
            {
                return DongleLicenseId.AnalyticsLicenseId;
            }
        }
        #endregion

        #region Properties
        internal EnterpriseLicenseInfo EntLicInfo
        {
            get { return m_entLicInfo; }
            set { m_entLicInfo = value; }
        }
        /// <summary>
        /// The field initializer already creates the instance. The null check only creates another
        /// one if the field reads as null.
        /// </summary>
        internal static EntLicHelper I
        {
            get
            {
                if (m_instance == null)
                    m_instance = new EntLicHelper();
                return m_instance;
            }
        }
        private static EntLicHelper m_instance = new EntLicHelper();

        internal bool IsDongleLicensing
        {
            get { return m_bIsDongleLicensing; }
            set { m_bIsDongleLicensing = value; }
        }
        #endregion
    }
}

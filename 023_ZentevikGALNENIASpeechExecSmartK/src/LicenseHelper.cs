/*
 * Wraps the dictation library's licensing in one process-wide instance, created once by initialize
 * with the product's license id and the requested mode. Construction initializes enterprise
 * licensing and keeps its dongle license manager, which every later call uses. requestLicense
 * refreshes the cached license information and raises SetLicenseInfoEvent so a listening form can
 * redraw. downloadLicense, innerDownloadLicense and uploadLicense move the license through the
 * manager and then call requestLicense to publish the new state. They report failures in message
 * boxes and return false, while requestLicense lets exceptions reach its caller.
 */
using System;
using System.Text;
using Microsoft.Win32;
using Zentevik.GALNENIA.SpeechExec.Dictation;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using System.IO;

namespace Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool
{
    public class LicenseHelper
    {
        /// <summary>
        /// Callback signature: license state, key serial number and remaining time, which the form
        /// shows as days rounded up.
        /// </summary>
        public delegate void SetLicenseInfoDlgt(DongleLicenseState licenseState, string strSerialNumber, float fRemainingTime);
        public event SetLicenseInfoDlgt SetLicenseInfoEvent;

        private static LicenseHelper m_instance = null;
        private SpeechExecDictation m_dict;
        private DongleLicenseManager m_dongleLicMan;
        private DongleLicenseInformation m_dongleLicInfo;
        private DongleLicenseId m_appType = DongleLicenseId.SpEx_Enterprise_Unlimited;
        private enAppMode m_appMode = enAppMode.Download;

        private const string USAGE_DATA_FILENAME = "usage_data";

        private bool _isHidden;

        #region constructors

        /// <summary>
        /// Initialize must run with the product id before the dongle manager and its license
        /// information are read. The cast assumes EnterpriseLicensing is a LicenseController and
        /// throws InvalidCastException otherwise.
        /// </summary>
        private LicenseHelper(DongleLicenseId appType, enAppMode appMode, bool isHidden)
		{
			m_appType = appType;
			m_appMode = appMode;
			_isHidden = isHidden;
			m_dict = new SpeechExecDictation();
            m_dict.EnterpriseLicensing.Initialize(null, 0, (int)m_appType);
            m_dongleLicMan = ((Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.LicenseController)m_dict.EnterpriseLicensing).DongleLicenseManager;
            m_dongleLicInfo = m_dongleLicMan.LicenseInformation;
        }
        #endregion

        // singleton accessor
        public static void initialize(DongleLicenseId appType, enAppMode appMode, bool isHidden)
        {
            if (m_instance == null)
            {
                m_instance = new LicenseHelper(appType, appMode, isHidden);
            }
        }
        public static LicenseHelper I
        {
            get
            {
                return m_instance;
            }
        }

        #region public services
        public DongleLicenseInformation DongleLicenseInfo
        {
            get
            {
                return m_dongleLicInfo;
            }
        }

        public DongleLicenseManager DongleLicenseManager
        {
            get
            {
                return m_dongleLicMan;
            }
        }

        /// <summary>
        /// Licensing was initialized with the constructor's value; a new value here only changes
        /// the id passed to later manager calls.
        /// </summary>
        public DongleLicenseId ApplicationType
        {
            get
            {
                return m_appType;
            }
            set
            {
                m_appType = value;
            }
        }

        public enAppMode ApplicationMode
        {
            get
            {
                return m_appMode;
            }
            set
            {
                m_appMode = value;
            }
        }
        #endregion

        #region private services

        private string USAGE_DATA_PATH
        {
            get
            {
                // The preference folder gets a trailing backslash if it lacks one before the file
                // name is appended.
                return DirectoryHelper.addMissingBackslash(DirectoryHelper.LOCAL_USER_PREF_FOLDER) + USAGE_DATA_FILENAME;
            }
        }

        /// <summary>
        /// Appends one line per download attempt: timestamp to milliseconds, license id and
        /// upper-cased machine name, separated by three spaces, UTF-8 encoded and then Base64
        /// encoded. The file is created if absent. Any failure is swallowed, so logging can never
        /// stop a download.
        /// </summary>
        private void GetUsageData(DongleLicenseId licenseType, string sComputerName)
        {
            try
            {
                string sLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "   " +
                               licenseType + "   " + sComputerName;

                StreamWriter sw = new StreamWriter(USAGE_DATA_PATH, true, System.Text.Encoding.UTF8);
                byte[] data = System.Text.Encoding.UTF8.GetBytes(sLine);
                sw.WriteLine(Convert.ToBase64String(data));
                sw.Close();
            }
            catch { }
        }
        #endregion


        /// <summary>
        /// Asks the licensing layer for the license, re-reads the manager's information and raises
        /// SetLicenseInfoEvent with it. Any exception is rethrown unchanged and the event is then
        /// not raised; the form and get mode treat it as no license.
        /// </summary>
        public void requestLicense()
        {
            try
            {
                m_dict.EnterpriseLicensing.RequestLicense();
                m_dongleLicInfo = m_dongleLicMan.LicenseInformation;

                // Null when no form subscribed, as in get and hidden modes.
                if (SetLicenseInfoEvent != null)
                {
                    SetLicenseInfoEvent(m_dongleLicInfo.AcquiredLicenseState, m_dongleLicInfo.SerialNumber, m_dongleLicInfo.RemainingTime);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Interactive download: innerDownloadLicense with the missing-key message enabled.
        /// </summary>
        public bool downloadLicense()
        {
            return innerDownloadLicense(true);
        }

        /// <summary>
        /// Tries the full license first (DownloadLicense with true), then, for non-SE60 products,
        /// the 30-day license (false). It returns true only when a download and the following
        /// refresh both succeed. DongleBaseException messages are always shown; bShowError controls
        /// only the missing-key message, which the form turns off because it builds its own retry
        /// prompt. Other exception types propagate.
        /// </summary>
        public bool innerDownloadLicense(bool bShowError)
        {
            bool bIsSE60License = m_dongleLicMan.IsSE60License(m_appType);
            bool bSucceeded;

            if (m_dongleLicMan.IsConnectedDongleAvailableForDownload(m_appType, true))
            {
                try
                {
                    // The usage line is written before the download, so it is recorded even when
                    // the download then fails.
                    GetUsageData(m_appType, System.Environment.MachineName.ToUpper());
                    m_dongleLicMan.DownloadLicense(m_appType, true);
                    requestLicense();
                    bSucceeded = true;
                }
                catch (DongleBaseException e)
                {
                    System.Windows.Forms.MessageBox.Show(e.LocalizedMessage,
                        SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, 
                        System.Windows.Forms.MessageBoxButtons.OK, 
                        System.Windows.Forms.MessageBoxIcon.Error);
                    bSucceeded = false;
                }
            }
            else if (!bIsSE60License && m_dongleLicMan.IsConnectedDongleAvailableForDownload(m_appType, false))
            {
                // download the (hidden) 30 day license silently

                try
                {
                    GetUsageData(m_appType, System.Environment.MachineName.ToUpper());
                    m_dongleLicMan.DownloadLicense(m_appType, false);
                    requestLicense();
                    bSucceeded = true;
                }
                catch (DongleBaseException e)
                {
                    System.Windows.Forms.MessageBox.Show(e.LocalizedMessage, SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    bSucceeded = false;
                }
            }
            else
            {
                // Reached when the key offers neither a full license nor, for this product, a
                // 30-day one.
                if (bShowError)
                {
                    string strText = (bIsSE60License) ?
                        Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool.Properties.Resources.MESSAGE_ERROR_NO_FULL_LICENSE_DONGLE_CONNECTED :
                        Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool.Properties.Resources.MESSAGE_ERROR_NO_FULL_OR_30DAY_LICENSE_DONGLE_CONNECTED;

                    string strAppName = m_dongleLicMan.ConvertLicenseIdToProperAppName(m_appType);

                    System.Windows.Forms.MessageBox.Show(string.Format(strText, strAppName), 
                        SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, 
                        System.Windows.Forms.MessageBoxButtons.OK, 
                        System.Windows.Forms.MessageBoxIcon.Error);
			    }
                bSucceeded = false;
            }

            return bSucceeded;
        }

        /// <summary>
        /// Moves the license from the PC back to a connected key that can take it, removes the
        /// emptied registry key and refreshes the state. It returns false after a message when no
        /// suitable key is connected or the upload throws DongleBaseException.
        /// </summary>
        public bool uploadLicense()
        {
            bool bSucceeded;

            if (m_dongleLicMan.IsConnectedDongleAvailableForUpload(m_appType))
            {
                try
                {
                    m_dongleLicMan.UploadLicense(m_appType);
                    // Cleanup errors are swallowed inside, so they never turn a completed upload
                    // into a failure.
                    RemoveEmptyRegistryAfterUpload();
                    requestLicense();
                    bSucceeded = true;
                }
                catch (DongleBaseException e)
                {
                    System.Windows.Forms.MessageBox.Show(e.LocalizedMessage, SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    bSucceeded = false;                    
                }
            }
            else
            {
				string strText = m_dongleLicMan.IsSE60License(m_appType) ?
				Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool.Properties.Resources.MESSAGE_ERROR_NO_RECOVERY_LICENSE_DONGLE_CONNECTED :
				Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool.Properties.Resources.MESSAGE_ERROR_NO_30DAY_LICENSE_DONGLE_CONNECTED;

				string strAppName = m_dongleLicMan.ConvertLicenseIdToProperAppName(m_appType);

				System.Windows.Forms.MessageBox.Show(string.Format(strText, strAppName), SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                bSucceeded = false;
            }

            return bSucceeded;
        }

        /// <summary>
        /// Deletes the product's registry key under HKEY_LOCAL_MACHINE only when it has no values
        /// and no subkeys, leaving a populated key untouched; every error, such as missing write
        /// access, is swallowed.
        /// </summary>
        private void RemoveEmptyRegistryAfterUpload()
        {
            try
            {
                // Try to delete empty reg-key
                RegistryKey machineRegKey = Registry.LocalMachine;
                if (machineRegKey != null)
                {
                    // Opened writable because DeleteSubKey is called on this parent key.
                    RegistryKey zentevikSpeechRegKey = machineRegKey.OpenSubKey(@"SOFTWARE\Zentevik Speech", true);
                    if (zentevikSpeechRegKey != null)
                    {
                        // Opened read-only just to count values and subkeys, and closed before the
                        // delete.
                        RegistryKey emptyRegKey = zentevikSpeechRegKey.OpenSubKey("GALNENIA.SpeechExec.D");
                        if (emptyRegKey != null && emptyRegKey.ValueCount == 0 && emptyRegKey.SubKeyCount == 0) // Only if there are no subkeys and no values
                        {
                            // Key is empty delete !
                            emptyRegKey.Close();
                            zentevikSpeechRegKey.DeleteSubKey("GALNENIA.SpeechExec.D");
                            zentevikSpeechRegKey.Close();
                        }
                    }
                }
            }
            catch { }
        }
    }
}

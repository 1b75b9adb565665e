/*
 * Entry point that reads the product, the mode and an optional language and hidden flag from the
 * command line, then initializes the LicenseHelper singleton. It then answers a get query, runs a
 * download or upload silently, or shows the license dialog. The exit code carries the outcome: 0
 * for bad arguments, a failed silent or get run, or a dialog that could not initialize, and 1
 * otherwise.
 */
using System;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using System.Threading;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool
{
	internal static class Program
	{
        /// <summary>
        /// Set by determineAppType and determineAppMode when an argument is unknown, since their
        /// enum results have no failure value; reset before parsing.
        /// </summary>
        private static bool m_bError;

        /// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
        private static int Main(string[] cmdLineargs)
		{
            // Accepts 2 to 4 arguments: product, mode, then an optional language and/or the word
            // hidden.
            if (cmdLineargs.Length < 2 || cmdLineargs.Length > 4)
            {
                MessageBox.Show("Usage: SmartKeyLicenseTool.exe <product_name> <upload/download> [language] [hidden]", "Missing command-line arguments", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }

            m_bError = false;

			DongleLicenseId appType = determineAppType(cmdLineargs[0]);
            if (m_bError)
            {
                return 0;
            }

			enAppMode appMode = determineAppMode(cmdLineargs[1]);
            if (m_bError)
            {
                return 0;
            }

			bool isHidden = false;
			string cultureName = "en";
			// With three arguments the third is either hidden or a culture name: "x upload hidden"
			// keeps culture en, while "x upload fr" selects culture fr and stays interactive.
			if (cmdLineargs.Length == 3)
			{
				if (cmdLineargs[2] == "hidden")
				{
					isHidden = true;
				}
				else
				{
					cultureName = cmdLineargs[2];
				}
			}
			// With four arguments the language is always third, and only an exact "hidden" as the
			// fourth enables hidden mode.
			if (cmdLineargs.Length == 4)
			{
				cultureName = cmdLineargs[2];
				if (cmdLineargs[3] == "hidden")
				{
					isHidden = true;
				}
			}

			LicenseHelper.initialize(appType, appMode, isHidden);

            // Get mode only reports, with no UI culture set and no window; an exception from
            // requestLicense counts as no full license.
            if (LicenseHelper.I.ApplicationMode == enAppMode.Get)
            {
                try
                {
                    LicenseHelper.I.requestLicense();

                    if (LicenseHelper.I.DongleLicenseInfo.AcquiredLicenseState == DongleLicenseState.FULL_LICENSE)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                catch 
                {
                    return 0;
                }
            }
            else
            {
                // Set after initialize, so resource texts read from here on use this culture.
                Thread.CurrentThread.CurrentUICulture = CultureInfoManager.getCultureInfo(cultureName);

                // Only Download or Upload can reach here, since Get returned above; the helper's
                // result maps directly to the exit code.
                if (isHidden)
                {
                    // run upload/download in silent mode, terminate
                    if (LicenseHelper.I.ApplicationMode == enAppMode.Download)
                    {
                        if (!LicenseHelper.I.downloadLicense())
                        {
                            return 0;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else if (LicenseHelper.I.ApplicationMode == enAppMode.Upload)
                    {
                        if (!LicenseHelper.I.uploadLicense())
                        {
                            return 0;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                }
                else
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    // The constructor already requests the license and may prompt; Run is skipped
                    // when it ended uninitialized.
                    FrmLicenseHandle frmLicenseHandle = new FrmLicenseHandle();
                    if (!frmLicenseHandle.Initialized)
                    {
                        return 0;
                    }
                    Application.Run(frmLicenseHandle);
                }
            }

            // Reached after the dialog closes, whatever the user did in it.
            return 1;
		}

        /// <summary>
        /// Maps the product argument to a license id. The first four names match as substrings, so
        /// text around the name is accepted, while the three 5.0 names must match exactly. The
        /// order of the checks decides the id when an argument contains more than one name.
        /// </summary>
        private static DongleLicenseId determineAppType(string strAppName)
        {
			if (strAppName.Contains("SpeechExec Pro Dictate"))
			{
				return DongleLicenseId.SpExPro_Dictate_Unlimited;
			}
			else if (strAppName.Contains("SpeechExec Pro Transcribe"))
			{
				return DongleLicenseId.SpExPro_Transcribe_Unlimited;
			}
			else if (strAppName.Contains("SpeechExec Transcribe"))
			{
				return DongleLicenseId.SpEx_Transcribe_Unlimited;
			}
			else if (strAppName.Contains("SpeechExec Enterprise"))
			{
				return DongleLicenseId.SpEx_Enterprise_Unlimited;
			}
			else if (strAppName == "Pro Dictate 5.0")
            {
                return DongleLicenseId.SE50_Dictate_AnyTime;
            }
            else if (strAppName == "Pro Transcribe 5.0")
            {
                return DongleLicenseId.SE50_Transcribe_AnyTime;
            }
            else if (strAppName == "Transcribe 5.0")
            {
                return DongleLicenseId.SE50_Dictaphone_AnyTime;
            }
            else
            {
                MessageBox.Show("Usage: SmartKeyLicenseTool.exe <product_name> <upload/download> [language]", "Unknown parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_bError = true;
                return DongleLicenseId.SpEx_Enterprise_Unlimited;
            }
        }

        /// <summary>
        /// Mode names must match exactly, including case.
        /// </summary>
        private static enAppMode determineAppMode(string strAppMode)
        {
            if (strAppMode == "download")
            {
                return enAppMode.Download;
            }
            else if (strAppMode == "upload")
            {
                return enAppMode.Upload;
            }
            else if (strAppMode == "get")
            {
                return enAppMode.Get;
            }
            else
            {
                MessageBox.Show("Usage: SmartKeyLicenseTool.exe <product_name> <upload/download> [language]", "Unknown parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_bError = true;
                return enAppMode.Download;
            }
        }
	}
}

using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings
{
    /// <summary>
    /// The installation's settings in the registry (HKLM\SOFTWARE\Zentevik Speech\SpeechExec, the user's values in HKCU
    /// over them) and the autostart entry in the user's Run key.
    /// </summary>
    public sealed class CommonRegistrySettings
    {
        private const string PRODUCT_KEY = @"SOFTWARE\Zentevik Speech\SpeechExec";
        private const string RUN_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        private static CommonRegistrySettings s_instance;

        private CommonRegistrySettings(WorklistAppType appType)
        {
            APPTYPE_NAME = appType.ToString();
        }

        public static CommonRegistrySettings CommonInstance
        {
            get { return s_instance ?? (s_instance = new CommonRegistrySettings(WorklistAppType.Undefined)); }
        }

        public static void initialize(bool readOnly, WorklistAppType appType, enWorklistUserRoleEnum role, bool isAdminMode, ManagerAppType managerAppType)
        {
            s_instance = new CommonRegistrySettings(appType);
        }

        /// <summary>The application's name in the autostart entry.</summary>
        public string APPTYPE_NAME { get; private set; }

        /// <summary>The central SpeechExec root folder (share) of the group settings.</summary>
        public string SEERoot
        {
            get { return read("SEERoot", ""); }
        }

        public string InstallationPath
        {
            get { return read("InstallationPath", AppDomain.CurrentDomain.BaseDirectory); }
        }

        /// <summary>The UI language; the system's language when none is set.</summary>
        public string UILanguage
        {
            get { return read("UILanguage", CultureInfo.InstalledUICulture.TwoLetterISOLanguageName); }
        }

        public string TwoLetterCountryCode
        {
            get { return read("CountryCode", RegionInfo.CurrentRegion.TwoLetterISORegionName); }
        }

        public string DefaultEmailProgramName
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\Mail"))
                    return key?.GetValue("") as string ?? "";
            }
        }

        /// <summary>The command that opens the sound settings.</summary>
        public string SoundsAndAudioDevicesControl
        {
            get { return read("SoundsAndAudioDevicesControl", "control.exe mmsys.cpl"); }
        }

        public string AppExeFullPath
        {
            get { return Path.Combine(InstallationPath, AppExeName); }
        }

        public string AppExeName
        {
            get { return read("AppExeName", "SpeechExec.exe"); }
        }

        /// <summary>The autostart command line of the application, or "" when there is none.</summary>
        public string AutoRunCommandLine
        {
            get
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RUN_KEY))
                    return key?.GetValue(APPTYPE_NAME) as string ?? "";
            }
        }

        public void installAutoRunCommandLine(string commandLine)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RUN_KEY))
                key.SetValue(APPTYPE_NAME, commandLine);
        }

        public void deleteAutoRunCommandLine()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RUN_KEY, true))
                key?.DeleteValue(APPTYPE_NAME, false);
        }

        private static string read(string name, string defaultValue)
        {
            foreach (RegistryKey hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey key = hive.OpenSubKey(PRODUCT_KEY))
                {
                    if (key?.GetValue(name) is string value && value != "")
                        return value;
                }
            }
            return defaultValue;
        }
    }
}

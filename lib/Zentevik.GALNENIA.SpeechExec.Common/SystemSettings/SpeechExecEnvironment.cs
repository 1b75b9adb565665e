using System;
using System.IO;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings
{
    /// <summary>The configuration files and the user name that the application runs with.</summary>
    public sealed class SpeechExecEnvironment
    {
        /// <summary>The name of the system default settings file shipped beside the program.</summary>
        public const string DEFAULT_SETTINGS_FILE_NAME = "SystemDefaultSettings.xml";

        private static SpeechExecEnvironment s_instance;

        private SpeechExecEnvironment(string systemDefaultSettingsFilePath, string dictationPropertyConfigurationFilePath,
            string supportedAudioFormatsFilePath, string centralUserConfigDirPath, string userName, string englishUserName)
        {
            SystemDefaultSettingsFilePath = systemDefaultSettingsFilePath;
            DictationPropertyConfigurationFilePath = dictationPropertyConfigurationFilePath;
            SupportedAudioFormatsFilePath = supportedAudioFormatsFilePath;
            CentralUserConfigDirPath = centralUserConfigDirPath;
            UserName = userName;
            EnglishUserName = englishUserName;
        }

        /// <summary>The environment; before <see cref="initialize"/> the shipped defaults and the login name.</summary>
        public static SpeechExecEnvironment I
        {
            get
            {
                // The fallback is not stored in s_instance, so a later initialize still takes
                // effect and no fallback object is reused between calls.
                return s_instance ?? new SpeechExecEnvironment(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DEFAULT_SETTINGS_FILE_NAME),
                    "", "", "", Environment.UserName, Environment.UserName);
            }
        }

        /// <summary>The system default settings file in use.</summary>
        public static string DefaultSettingsFilePath
        {
            // Follows I, so this switches from the file beside the program to the initialized path
            // once initialize has run.
            get { return I.SystemDefaultSettingsFilePath; }
        }

        public static void initialize(string systemDefaultSettingsFilePath, string dictationPropertyConfigurationFilePath,
            string supportedAudioFormatsFilePath, string centralUserConfigDirPath, string userName, string englishUserName)
        {
            s_instance = new SpeechExecEnvironment(systemDefaultSettingsFilePath, dictationPropertyConfigurationFilePath,
                supportedAudioFormatsFilePath, centralUserConfigDirPath, userName, englishUserName);
        }

        public static void deinitialize()
        {
            s_instance = null;
        }

        public string SystemDefaultSettingsFilePath { get; private set; }

        public string DictationPropertyConfigurationFilePath { get; private set; }

        public string SupportedAudioFormatsFilePath { get; private set; }

        public string CentralUserConfigDirPath { get; private set; }

        public string UserName { get; private set; }

        public string EnglishUserName { get; private set; }
    }
}

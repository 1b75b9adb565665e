using System;
using System.IO;
using System.Xml;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Common.GroupSettings
{
    /// <summary>
    /// Finds the configuration files the application runs with. Without a SpeechExec root folder (the SEERoot registry
    /// value) they are the files shipped beside the program. With one they lie in that folder, the users' settings
    /// are kept centrally in its <see cref="USER_CONFIG_DIRECTORY_NAME"/> subfolder, and the group definition file
    /// there can give the members of a group their own system default settings file:
    /// &lt;GROUPDEFINITION LOGINTYPE="WindowsUsers"&gt;&lt;GROUP NAME="..." SETTINGSFILE="..."&gt;&lt;USER NAME="..."/&gt;&lt;/GROUP&gt;&lt;/GROUPDEFINITION&gt;.
    /// </summary>
    public sealed class GroupSettingsManager
    {
        public const string GROUP_DEFINITION_FILE_NAME = "GroupDefinition.xml";
        public const string DICT_PROP_CONFIG_FILE_NAME = "DictPropConfig.xml";
        public const string SUPPORTED_AUDIO_FORMATS_FILE_NAME = "SupportedAudioFormats.xml";
        public const string USER_CONFIG_DIRECTORY_NAME = "UserConfig";

        private static GroupSettingsManager s_instance;

        private readonly string m_root;

        private GroupSettingsManager(string root)
        {
            m_root = root;
            SystemDefaultSettingsFile = Path.Combine(root, SpeechExecEnvironment.DEFAULT_SETTINGS_FILE_NAME);
            DictPropConfigFile = Path.Combine(root, DICT_PROP_CONFIG_FILE_NAME);
            SupportedAudioFormatsFile = Path.Combine(root, SUPPORTED_AUDIO_FORMATS_FILE_NAME);
            CentralUserConfigDirectoryPath = UseSEERootDirectory ? Path.Combine(root, USER_CONFIG_DIRECTORY_NAME) : "";
            GroupDefinitionFile = UseSEERootDirectory ? Path.Combine(root, GROUP_DEFINITION_FILE_NAME) : "";
            SystemDefaultSettingsFileAcquired = !UseSEERootDirectory;
            LoginSettings = new LoginSettings();
        }

        public static GroupSettingsManager I
        {
            get { return s_instance; }
        }

        /// <summary>Whether the configuration comes from the SpeechExec root folder.</summary>
        public static bool UseSEERootDirectory
        {
            get { return !string.IsNullOrEmpty(CommonRegistrySettings.CommonInstance.SEERoot); }
        }

        /// <summary>Finds the configuration files; throws when the root folder can't be reached.</summary>
        public static void Initialize()
        {
            string root = UseSEERootDirectory ? CommonRegistrySettings.CommonInstance.SEERoot : AppDomain.CurrentDomain.BaseDirectory;
            if (UseSEERootDirectory && !DirectoryHelper.directoryExistsWithTimeout(root))
            {
                string message = string.Format(CommonStrings.MESSAGE_ERROR_INVALID_ROOT_FOLDER_PATH, root);
                throw new SpeechExecLocalizedException(message, message);
            }
            var manager = new GroupSettingsManager(root);
            manager.readLoginSettings();
            s_instance = manager;
        }

        public static void Deinitialize()
        {
            s_instance = null;
        }

        public string SystemDefaultSettingsFile { get; private set; }

        public bool SystemDefaultSettingsFileAcquired { get; private set; }

        public string DictPropConfigFile { get; private set; }

        public string SupportedAudioFormatsFile { get; private set; }

        public string CentralUserConfigDirectoryPath { get; private set; }

        public string GroupDefinitionFile { get; private set; }

        /// <summary>Whether the user is a member of a group of the group definition file.</summary>
        public bool UserIsInGroup { get; private set; }

        public LoginSettings LoginSettings { get; private set; }

        /// <summary>The system default settings file for the user: their group's file, else the root folder's one.</summary>
        public void GetSystemDefaultSettingsFile(string userName)
        {
            XmlDocument doc = loadGroupDefinition();
            if (doc != null)
            {
                foreach (XmlElement group in doc.SelectNodes("GROUPDEFINITION/GROUP"))
                {
                    foreach (XmlElement user in group.SelectNodes("USER"))
                    {
                        if (string.Equals(user.GetAttribute("NAME"), userName, StringComparison.OrdinalIgnoreCase))
                        {
                            UserIsInGroup = true;
                            SystemDefaultSettingsFile = Path.Combine(m_root, group.GetAttribute("SETTINGSFILE"));
                        }
                    }
                }
            }
            SystemDefaultSettingsFileAcquired = true;
        }

        private void readLoginSettings()
        {
            XmlDocument doc = loadGroupDefinition();
            LoginTypeEnum loginType;
            if (doc != null && Enum.TryParse(doc.DocumentElement.GetAttribute("LOGINTYPE"), out loginType))
                LoginSettings.LoginType = loginType;
        }

        private XmlDocument loadGroupDefinition()
        {
            if (GroupDefinitionFile == "" || !File.Exists(GroupDefinitionFile))
                return null;
            var doc = new XmlDocument();
            doc.Load(GroupDefinitionFile);
            return doc;
        }
    }
}

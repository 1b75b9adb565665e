using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings
{
    /// <summary>Holds the system default settings the application runs with.</summary>
    public static class SysSettingsController
    {
        public static SysSettings SystemSettings { get; private set; }

        /// <summary>(Re)reads the system default settings file.</summary>
        public static void Reinitialize(string systemDefaultSettingsFile, bool readOnly)
        {
            var settings = new SysSettings();
            settings.initFromFile(systemDefaultSettingsFile, enWorklistUserRoleEnum.Undefined);
            SystemSettings = settings;
        }
    }
}

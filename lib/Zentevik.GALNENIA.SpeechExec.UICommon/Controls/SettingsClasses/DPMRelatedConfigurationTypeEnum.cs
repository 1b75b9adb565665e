/*
 * Recorder actions a settings request may ask for, including transfers and settings file import or
 * export.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    public enum DPMRelatedConfigurationTypeEnum
    {
        ConfigureDevice,
        RunDpmConfigurationWizard,
        DownloadSettingFromDeviceToSource,
        UploadSettingFromSourceToDevice,
        ImportDpmSettingsFile,
        ExportDpmSettingsFile
    }
}

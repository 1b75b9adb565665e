/*
 * Carries the owner window, device type, pro-mode flag and keyword mappings into FrmDpmSettings.
 * One constructor serves the wizard and the other the settings dialog, and each leaves the other's
 * extra properties null.
 */
using System;
using System.Windows.Forms;
using SpExec.Common.Profiles;
using Zentevik.GALNENIA.SpeechExec.DPM.Enums;

namespace Zentevik.GALNENIA.SpeechExec.DPM
{
    /// <summary>What the device settings dialog and wizard are shown with.</summary>
    public class DpmSettingsDialogArgs
    {
        /// <summary>For the wizard.</summary>
        public DpmSettingsDialogArgs(IWin32Window owner, enDpmDeviceType deviceType, bool dssProMode, string[] keywordMappings, string activeAuthorProfileName)
        {
            Owner = owner;
            DeviceType = deviceType;
            DssProMode = dssProMode;
            KeywordMappings = keywordMappings;
            // The settings-dialog constructor leaves this null, so encryption then falls back to
            // the handler's active author.
            ActiveAuthorProfileName = activeAuthorProfileName;
        }

        /// <summary>For the settings dialog; advancedSettingsPage is the page of the host's settings the dialog was opened from.</summary>
        public DpmSettingsDialogArgs(IWin32Window owner, enDpmDeviceType deviceType, bool dssProMode, ProfileCollection authorProfiles, Enum advancedSettingsPage, string[] keywordMappings)
        {
            Owner = owner;
            DeviceType = deviceType;
            DssProMode = dssProMode;
            AuthorProfiles = authorProfiles;
            AdvancedSettingsPage = advancedSettingsPage;
            KeywordMappings = keywordMappings;
        }

        /// <summary>
        /// Passed to ShowDialog as the parent of the modal form.
        /// </summary>
        public IWin32Window Owner { get; private set; }
        public enDpmDeviceType DeviceType { get; private set; }
        public bool DssProMode { get; private set; }
        public string[] KeywordMappings { get; private set; }
        public string ActiveAuthorProfileName { get; private set; }
        public ProfileCollection AuthorProfiles { get; private set; }
        public Enum AdvancedSettingsPage { get; private set; }
    }
}

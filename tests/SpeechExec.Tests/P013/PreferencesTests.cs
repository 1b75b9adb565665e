/*
 * Sets up a Worklist environment of its own, without starting it, to test jobs that the
 * preferences configure. It points the registry root and the user folder at a temporary folder and
 * loads the group, property and user settings. It then plants a WorklistMainClass instance and
 * writes purge settings into the user's settings object. The tests cover the automatic purge, the
 * Purge now event arguments, a toolbar change surviving a save and reload, and the manual DPM path
 * watcher. Dispose reverses the static set-up.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using SpExec.Common.Environment;
using SpExec.Controls.Wpf.Toolbar.ViewModels;
using SpExec.Functionality.Main;
using SpeechExec.Tests.P022;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.DPMPathWatcher;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Page = Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum;

namespace SpeechExec.Tests.P013
{
    /// <summary>
    /// The jobs the preferences set up, over the user's settings file: purging the archive (automatically and with Purge
    /// now), customizing the toolbar and watching the manual DPM path.
    /// </summary>
    [Collection("Lib user folders")]
    public class PreferencesTests : IDisposable
    {
        private const string KEY = @"SOFTWARE\Zentevik Speech\SpeechExec";
        /// <summary>
        /// The singleton's private static field lets the tests install and clear an instance of
        /// their own.
        /// </summary>
        private static readonly FieldInfo MainClassInstance = typeof(WorklistMainClass).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-prefs-" + Guid.NewGuid().ToString("N"));

        public PreferencesTests()
        {
            Directory.CreateDirectory(m_dir);
            // The embedded English property configuration is copied into the folder under the name
            // GroupSettingsManager expects, before that manager is initialized.
            using (Stream config = typeof(DictationPropertyControl).Assembly.GetManifestResourceStream("Zentevik.GALNENIA.SpeechExec.DictController.DictPropConfig_en.xml"))
            using (FileStream file = File.Create(Path.Combine(m_dir, GroupSettingsManager.DICT_PROP_CONFIG_FILE_NAME)))
                config.CopyTo(file);
            // SEERoot points the application's root at the temporary folder. Dispose deletes only
            // this value, not the key.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
                key.SetValue("SEERoot", m_dir);
            GroupSettingsManager.Initialize();
            DictContWrapper.initialize();
            DirectoryHelper.USER_ROOT_FOLDER = m_dir;
            CommonRegistrySettings.initialize(false, WorklistAppType.Standard, enWorklistUserRoleEnum.Author, false, ManagerAppType.None);
            UserSettController.initialize(m_dir, "tester.sef", enWorklistUserRoleEnum.Author, false);
            // The constructor is non-public, so Activator creates the instance with nonPublic
            // true.
            MainClassInstance.SetValue(null, Activator.CreateInstance(typeof(WorklistMainClass), true));
            // Archive purge on with its own settings: after 10 days, keeping documents. Backup
            // purge off, with 7 days.
            Set(SettingIDs.WL_PurgingEnabled, "true");
            Set(SettingIDs.WL_PurgeByCommonSetts, "false");
            Set(SettingIDs.WL_PurgeArchiveFolder, "true");
            Set(SettingIDs.WL_PurgeArchiveDays, "10");
            Set(SettingIDs.WL_PurgeArchiveKeepDocs, "true");
            Set(SettingIDs.WL_PurgeBackupFolder, "false");
            Set(SettingIDs.WL_PurgeBackupDays, "7");
        }

        public void Dispose()
        {
            UserSettController.deinitialize(false);
            MainClassInstance.SetValue(null, null);
            DirectoryHelper.USER_ROOT_FOLDER = null;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KEY, true))
                key?.DeleteValue("SEERoot", false);
            DictContWrapper.deinitialize();
            GroupSettingsManager.Deinitialize();
            Directory.Delete(m_dir, true);
        }

        private static void Set(SettingID id, string value)
        {
            // Writes to the in-memory settings object only; nothing reaches disk until save.
            UserSettController.I.SettingsObject.setItem(id, value);
        }

        /// <summary>A dictation in the archive's folder of the day so many days ago; returns its sound file.</summary>
        internal static string ArchivedDictation(string archive, int daysAgo)
        {
            // The folder is named for the day daysAgo before today, e.g. ARCH_ followed by the
            // date 11 days back.
            string folder = Path.Combine(archive, "ARCH_" + DateTime.Today.AddDays(-daysAgo).ToString("yyyyMMdd"));
            Directory.CreateDirectory(folder);
            string sound = Path.Combine(folder, "d" + daysAgo + ".dss");
            // A 16-byte sound file with an empty .xml beside it is enough to count as a dictation
            // in the folder.
            File.WriteAllBytes(sound, new byte[16]);
            File.WriteAllText(Path.ChangeExtension(sound, ".xml"), "<NewDataSet />");
            return sound;
        }

        [Fact]
        public void TheAutomaticPurge_DeletesTheArchiveOlderThanTheUsersDays()
        {
            string archive = Path.Combine(m_dir, "Archive");
            FolderItem folder = UserSettController.I.getFolderItem(FolderType.AUTH_ARCHIVE_FOLDER);
            folder.Path = archive;
            UserSettController.I.SettingsObject.setFolderItem(folder);
            // 11 and 9 days lie on either side of the 10-day limit set in the constructor.
            string old = ArchivedDictation(archive, 11);
            string recent = ArchivedDictation(archive, 9);

            // the handler the start runs as FUNC_AUTO_PURGE
            WinFormsTestThread.Run(FunctionalityHandlers.performAutoPurge);

            Assert.False(File.Exists(old));
            Assert.True(File.Exists(recent));
        }

        [Fact]
        public void PurgeNow_InThePreferences_PassesTheUsersPurgeSettings()
        {
            object[] passed = null;
            WinFormsTestThread.Run(() =>
            {
                using (var preferences = new FrmPreferences { SettingsObject = UserSettController.I.SettingsObject, UserRole = enWorklistUserRoleEnum.Author, PurgeNowEnabled = true })
                {
                    // Records the six arguments in the event's order, so they can be compared with
                    // the constructor's settings.
                    preferences.PurgeNowButtonClicked += (archive, archiveDays, archiveKeepDocs, backup, backupDays, backupKeepDocs) =>
                        passed = new object[] { archive, archiveDays, archiveKeepDocs, backup, backupDays, backupKeepDocs };
                    preferences.SelectNodeAtNextShow(Page.Folders);
                    preferences.Show();
                    // The button sits deep in the folders page, so it is found among all
                    // descendants by its text.
                    Descendants(preferences).OfType<Button>().Single(b => b.Text == "Purge now").PerformClick();
                }
            });
            // The first five match archive on, 10 days, keep documents, backup off and 7 days; the
            // sixth is compared with false.
            Assert.Equal(new object[] { true, 10, true, false, 7, false }, passed);
        }

        [Fact]
        public void CustomizingTheToolbar_ReachesTheStoredVisibilities()
        {
            ApplicationInfo.I.Initialize(Role.Author, AppId.Dictate, ApplicationLevel.Pro, false);
            // Builds the toolbar from the stored toolbar settings. It is called once before the
            // change and once after the reload.
            Func<MainToolbarVM> toolbarFromSettings = () => new MainToolbarVM(ToolbarFunctionalityBindings.FunctionalityBindings,
                new ToolbarSettings().GetToolbarSettings(), AppSpecificResources.DefaultToolbarXml, WLStrings.ResourceManager, false, false);
            MainToolbarVM toolbar = toolbarFromSettings();
            // The main class keeps the toolbar in a private field, set by reflection so the
            // customizing change reaches this toolbar.
            typeof(WorklistMainClass).GetField("_mainToolbarVM", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(WorklistMainClass.I, toolbar);

            // the customizing page as UserSettController gives it to the preferences, then OK
            var customizing = new ToolbarCustomizingVM(toolbar.DefaultVisibilities, false, false) { Groups = toolbar.Groups };
            // Convert starts hidden, so its visibility afterwards shows the change.
            Assert.False(toolbar.CurrentVisibilities[MainFunctionality.Convert]);
            customizing.SelectedNotVisibleItem = toolbar[MainFunctionality.Convert];
            customizing.AddToVisibleCommand.Execute(null);
            UserSettController.I.save(null, true);

            // Reloading the controller from the same file means the later check reads the saved
            // visibilities.
            UserSettController.initialize(m_dir, "tester.sef", enWorklistUserRoleEnum.Author, false);
            Assert.True(toolbarFromSettings().CurrentVisibilities[MainFunctionality.Convert]);
        }

        [Fact]
        public void TheManualDpmPathWatcher_IsJoinedToTheDownload_AndWatchesTheUsersPath()
        {
            // (the download itself ends in the Worklist's FormManager, whose type does not load under Mono: it names WPF types)
            string manual = Path.Combine(m_dir, "manualdpm"); // lower case: the watcher keeps the path in lower case
            Set(SettingIDs.DPM_AutoDownloadEnabled, "true");
            Set(SettingIDs.DPM_AssignPathAutomaticallyEnabled, "false");
            Set(SettingIDs.DPM_ManuallyAssignedPath, manual);
            // DPMController has a non-public constructor.
            var dpm = (DPMController)Activator.CreateInstance(typeof(DPMController), true);
            DPMPathWatcher watcher = DPMPathWatcher.I;
            Delegate[] joined = null;
            bool available = false;
            WinFormsTestThread.Run(() =>
            {
                using (var mainForm = new Form())
                {
                    // Reading Handle creates the window handle, which the form needs before the
                    // watcher can be joined to it.
                    IntPtr handle = mainForm.Handle;
                    // what DPMController does once the main window is there
                    typeof(DPMController).GetMethod("joinManualPathWatcher", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dpm, new object[] { mainForm });
                    FieldInfo handlers = typeof(DPMPathWatcher).GetField("ManualPathAvailableEvent", BindingFlags.NonPublic | BindingFlags.Instance);
                    // The event's backing delegate is read by reflection to see which handlers
                    // were joined.
                    joined = ((Delegate)handlers.GetValue(watcher)).GetInvocationList();
                    // DPM's own handler is removed so the check starts no download; the probe
                    // records whether the event is raised on the form's thread.
                    watcher.ManualPathAvailableEvent -= (VoidDelegate)joined[0];
                    VoidDelegate probe = () => available = !mainForm.InvokeRequired;
                    watcher.ManualPathAvailableEvent += probe;
                    WinFormsTestThread.PumpUntil(() => false, 1.5); // a check while the path is missing
                    Directory.CreateDirectory(manual);
                    // Pumps messages until the probe fires once the folder exists, for at most 10.
                    WinFormsTestThread.PumpUntil(() => available, 10);
                    watcher.Stop();
                    watcher.ManualPathAvailableEvent -= probe;
                }
            });
            Delegate download = Assert.Single(joined);
            // The single joined handler belongs to this DPMController and is its manual-path
            // download method.
            Assert.Same(dpm, download.Target);
            Assert.Equal("startManualPathDPMDownloadIfNotRunning", download.Method.Name);
            Assert.True(available);
        }

        internal static Control[] Descendants(Control control)
        {
            // Depth-first: each child comes before its own descendants, down the whole control
            // tree.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c))).ToArray();
        }
    }
}

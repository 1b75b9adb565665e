using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dragon.Engine;
using Microsoft.Win32;
using SpExec.WebDrive.LocalCache;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Recognition.Models;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;

namespace SpeechExec.Tests.RecognitionUI
{
    /// <summary>
    /// The Worklist behind its start (settings of an author whose Dragon user is Smith, dictation properties and main
    /// instance set up) for the speech recognition windows, the engine stand-in to install, and a driver for the windows
    /// that a call opens.
    /// </summary>
    [Collection("Lib user folders")]
    public abstract class SrWorklistTestBase : IDisposable
    {
        private const string SE_KEY = @"SOFTWARE\Zentevik Speech\SpeechExec";
        private const string ENGINE_KEY = DragonEnvironment.ENVIRONMENTS_KEY + @"\Dragon15";
        protected readonly string m_root = Path.Combine(Path.GetTempPath(), "se-sr-" + Guid.NewGuid().ToString("N"));

        protected SrWorklistTestBase()
        {
            Directory.CreateDirectory(m_root);
            // A file dialog whose last folder is gone goes to the desktop folder, which must exist.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            DirectoryHelper.USER_ROOT_FOLDER = m_root;
            using (Stream config = typeof(DictationPropertyControl).Assembly.GetManifestResourceStream("Zentevik.GALNENIA.SpeechExec.DictController.DictPropConfig_en.xml"))
            using (FileStream file = File.Create(Path.Combine(m_root, GroupSettingsManager.DICT_PROP_CONFIG_FILE_NAME)))
                config.CopyTo(file);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SE_KEY))
                key.SetValue("SEERoot", m_root);
            GroupSettingsManager.Initialize();
            DictContWrapper.initialize();
            var settings = new Zentevik.GALNENIA.SpeechExec.Common.UserSettings.UserSettings(true, enWorklistUserRoleEnum.Author, false, false);
            settings.setItem(SettingIDs.SR_DragonUserName, "Smith", (int)enWorklistUserRoleEnum.Author);
            settings.saveToFile(Path.Combine(m_root, "tester.xml"));
            UserSettController.initialize(m_root, "tester.xml", enWorklistUserRoleEnum.Author, false);
            LocalPreferencesManager.create();
            ObjectFactory.RegisterInstance(new LocalCacheFolderPathProvider(WorklistAppType.Worklist, true));
            WorklistInstance.SetValue(null, Activator.CreateInstance(typeof(WorklistMainClass), true));
        }

        private static FieldInfo WorklistInstance
        {
            get { return typeof(WorklistMainClass).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static); }
        }

        public void Dispose()
        {
            OnlineRecognizerModel.I.Deinitialize();
            WorklistInstance.SetValue(null, null);
            ObjectFactory.UnregisterInstance(typeof(LocalCacheFolderPathProvider));
            UserSettController.deinitialize(false);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Dragon Stand-In", false);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SE_KEY, true))
                key?.DeleteValue("SEERoot", false);
            DictContWrapper.deinitialize();
            GroupSettingsManager.Deinitialize();
            DirectoryHelper.USER_ROOT_FOLDER = null;
            Directory.Delete(m_root, true);
        }

        /// <summary>Installs the engine stand-in with the user Smith; while its microphone is on it hears the file's lines.</summary>
        protected void InstallEngine(string heard)
        {
            string user = Path.Combine(m_root, "users", "Smith");
            Directory.CreateDirectory(user);
            File.WriteAllText(Path.Combine(user, "language"), "en-US");
            File.WriteAllText(Path.Combine(m_root, "speech.txt"), heard);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ENGINE_KEY))
            {
                key.SetValue("Version", 15);
                key.SetValue("UsersFolder", Path.Combine(m_root, "users"));
                key.SetValue("DictationTextFile", Path.Combine(m_root, "speech.txt"));
            }
        }

        protected enDictationState StateOf(string dictation)
        {
            return DictContWrapper.getDictationPropertyObject(dictation, true).State;
        }

        /// <summary>
        /// Runs the call (which shows windows); the user's step runs on the top window from the message loop, so that a
        /// window it opens runs its own loop. A step that fails is tried again on the next tick; windows still open after
        /// 20 s are closed and the test fails (with the step's last error).
        /// </summary>
        protected static void RunWithSteps(Action call, Action<Form> step)
        {
            bool busy = false, timedOut = false;
            Exception lastFailure = null;
            DateTime giveUp = DateTime.Now.AddSeconds(20);
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (top == null || busy)
                    return;
                if (DateTime.Now > giveUp)
                {
                    timedOut = true;
                    top.Close();
                    return;
                }
                busy = true;
                top.BeginInvoke(new Action(() =>
                {
                    busy = false;
                    try
                    {
                        step(top);
                    }
                    catch (Exception ex)
                    {
                        lastFailure = ex;
                    }
                }));
            };
            timer.Start();
            call();
            timer.Stop();
            Assert.False(timedOut, "The windows did not close: " + lastFailure);
        }

        protected static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));
        }

        /// <summary>The file dialog: the file name, then Save.</summary>
        protected static void SaveAs(Form dialog, string file)
        {
            AllControls(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
            AllControls(dialog).OfType<Button>().First(b => b.Text.Contains("Save")).PerformClick();
        }
    }
}

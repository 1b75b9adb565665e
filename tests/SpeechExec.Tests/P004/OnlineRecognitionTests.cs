using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dragon.Engine;
using Microsoft.Win32;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using SpExec.WebDrive.LocalCache;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Recognition.Models;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Forms;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.SR.DragonPlugIn;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.Workflow;
using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;

namespace SpeechExec.Tests.RecognitionUI
{
    /// <summary>
    /// Online recognition as the Worklist runs it, behind its start (settings, dictation properties and main instance
    /// set up): the workflow picks the recognition window for a suspended Dragon dictation of the author, the engine
    /// stand-in "hears" the text of a file, the window is driven through its toolbar.
    /// </summary>
    [Collection("Lib user folders")]
    public class OnlineRecognitionTests : IDisposable
    {
        private const string SE_KEY = @"SOFTWARE\Zentevik Speech\SpeechExec";
        private const string ENGINE_KEY = DragonEnvironment.ENVIRONMENTS_KEY + @"\Dragon15";
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "se-sr-" + Guid.NewGuid().ToString("N"));
        private readonly string m_dictation;

        public OnlineRecognitionTests()
        {
            Directory.CreateDirectory(m_root);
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

            m_dictation = Path.Combine(m_root, "letter.dra");
            File.WriteAllText(m_dictation, "earlier phrase\n");
            File.WriteAllText(Path.ChangeExtension(m_dictation, ".xml"),
                "<NewDataSet><DictationProperties><PropertyIdentifier>State</PropertyIdentifier><PropertyValue>DictationSuspended</PropertyValue></DictationProperties></NewDataSet>");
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
        private void InstallEngine(string heard)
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

        /// <summary>
        /// The workflow's choice for the dictation (Pro Worklist, author, Dragon on), opened as the double click does. The
        /// user's step runs on the top window from the message loop (so that a window it opens runs its own loop) until the
        /// recognition window is closed.
        /// </summary>
        private void OpenFromWorkflow(Action<Form> step)
        {
            WorkflowDetails details = WorkflowHelper.GetWorkflowDetails(false, true, m_dictation, false, false,
                enDictationState.DictationSuspended, true, true);
            Assert.Equal(WorkflowAction.OnlineRecognizer, details.Action);

            bool busy = false;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (top == null || busy)
                    return;
                busy = true;
                top.BeginInvoke(new Action(() => { busy = false; step(top); }));
            };
            timer.Start();
            WorkflowManager.openOnlineRecognizer(m_dictation, details.IsReadOnly);
            timer.Stop();
        }

        private enDictationState StateOfDictation()
        {
            return DictContWrapper.getDictationPropertyObject(m_dictation, true).State;
        }

        /// <summary>Turns the dictation on once, then clicks the tool once the engine's text is in the editor.</summary>
        private static Action<Form> DictateThenClick(string heard, string tool)
        {
            bool recording = false, clicked = false;
            return form =>
            {
                var control = ((FrmRecognition)form).OnlineViewModel.RecognitionControl;
                if (!recording)
                    control.ClickOnTheToolbar("Record");
                else if (!clicked && control.Text.Contains(heard))
                    control.ClickOnTheToolbar(tool);
                else
                    return;
                clicked = recording;
                recording = true;
            };
        }

        [Fact]
        public void RecordTakesTheEnginesTextIntoTheEditor_SuspendSavesDocumentAndSpeech()
        {
            InstallEngine("hello world\n");
            OpenFromWorkflow(DictateThenClick("hello world", "Suspend"));

            Assert.Contains("hello world", File.ReadAllText(Path.ChangeExtension(m_dictation, ".rtf")));
            Assert.Equal(new[] { "earlier phrase", "hello world" }, File.ReadAllLines(m_dictation));
            Assert.Equal(enDictationState.DictationSuspended, StateOfDictation());
        }

        [Fact]
        public void FinishAsksHowToExport_TheDocFileChosenGetsTheDocument()
        {
            InstallEngine("dear colleague\n");
            string exported = Path.Combine(m_root, "out.doc");
            Action<Form> dictate = DictateThenClick("dear colleague", "Finish");
            OpenFromWorkflow(form =>
            {
                if (form is FrmRecognition)
                {
                    dictate(form);
                }
                else if (form is FrmSrDictFinish)
                {
                    ((ComboBox)form.Controls.Find("cmbExportOptions", true)[0]).SelectedIndex = 3;
                    ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
                }
                else
                {
                    // The save dialog: the file name, then Save.
                    AllControls(form).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = exported;
                    AllControls(form).OfType<Button>().First(b => b.Text.Contains("Save")).PerformClick();
                }
            });

            Assert.Contains("dear colleague", File.ReadAllText(exported));
            Assert.Equal(enDictationState.SpeechRecognitionFinished, StateOfDictation());
        }

        private static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));
        }

        [Fact]
        public void WithoutAnInstalledEngine_TheWorklistShowsTheEnginesErrorAndLeavesTheDictation()
        {
            string message = null;
            OpenFromWorkflow(form =>
            {
                message = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                form.Close();
            });

            Assert.Equal(Zentevik.GALNENIA.SpeechExec.Recognition.Resources.RecognitionErrorStrings.DRAGON_NOT_INSTALLED, message);
            Assert.Equal(enDictationState.DictationSuspended, StateOfDictation());
        }

        [Fact]
        public void SendToDragonHandsTheFilesToTheEngine()
        {
            InstallEngine("");
            Assert.True(DragonRecognizer.IsAvailable());

            new DragonRecognizer(0).Recognize("Smith", new[] { m_dictation });

            Assert.Equal(new[] { m_dictation }, DragonEnvironment.GetInstalled()[0].GetReceived());
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Microsoft.Win32;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.SR;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;

namespace SpeechExec.Tests.P013
{
    /// <summary>The started Worklist's Help menu: the system check.</summary>
    [Collection("Lib user folders")]
    public class HelpCommandsTests : IClassFixture<StartedWorklist>
    {
        private readonly StartedWorklist m_worklist;

        public HelpCommandsTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
        }

        internal static string[][] Rows(Form form, string grid)
        {
            return ((UltraGrid)form.Controls.Find(grid, true).Single()).Rows.Cast<UltraGridRow>()
                .Select(row => row.Cells.Cast<UltraGridCell>().Select(cell => cell.Text).ToArray()).ToArray();
        }

        [Fact]
        public void SystemCheck_ShowsTheConfigurationFilesOfTheUser()
        {
            string[][] files = null;
            string[] seen = SettingsCommandsTests.Click(m_worklist, MainToolbarInitHelper.MNU_HELP_TOP, FunctionalityID.MNU_HELP_SYSTEM_CHECK, summary =>
            {
                files = Rows(summary, "griConfFilesPaths");
                ((Button)summary.CancelButton).PerformClick();
            });
            Assert.Equal(nameof(FrmSummary), seen.Single().Split(':')[0]);
            string userFile = m_worklist.Run(() => UserSettController.OriginalUserConfigFilePath);
            Assert.Contains(files, row => row[1] == userFile);
        }
    }

    /// <summary>The Worklist started with the speech engine stand-in installed (the start offers external recognition only then).</summary>
    public sealed class WorklistWithSpeechEngine : IDisposable
    {
        private const string EngineKey = @"SOFTWARE\Dragon Stand-In\Environments\Dragon15";

        public WorklistWithSpeechEngine()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(EngineKey))
                key.SetValue("Version", 15);
            // the user's own finished dictation beside the fixture's two
            Worklist = new StartedWorklist(settings =>
            {
                string properties = string.Concat(new[] { "Author", "LastUserName" }.Select(id => "<DictationProperties><PropertyIdentifier>" + id
                    + "</PropertyIdentifier><PropertyValue>" + Environment.UserName + "</PropertyValue></DictationProperties>"));
                File.WriteAllText(Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, "Dictations", "own.xml"), "<NewDataSet>" + properties
                    + "<DictationProperties><PropertyIdentifier>Status</PropertyIdentifier><PropertyValue>2</PropertyValue></DictationProperties></NewDataSet>");
                File.WriteAllBytes(Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, "Dictations", "own.wav"), new byte[64]);
            });
        }

        internal StartedWorklist Worklist { get; }

        public void Dispose()
        {
            Worklist.Dispose();
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Dragon Stand-In", false);
        }
    }

    [Collection("Lib user folders")]
    public class ExternalSpeechRecognitionTests : IClassFixture<WorklistWithSpeechEngine>
    {
        private readonly StartedWorklist m_worklist;

        public ExternalSpeechRecognitionTests(WorklistWithSpeechEngine started)
        {
            m_worklist = started.Worklist;
        }

        [Fact]
        public void ExternalSpeechRecognition_AsksForTheEngine_AndListsTheDictationsItLeavesOut()
        {
            string dictation = Path.Combine(m_worklist.Run(() => DirectoryHelper.USER_ROOT_FOLDER), "Dictations", "own.wav");
            Assert.True(m_worklist.WaitFor(() => FolderTreeController.getNode(StartedWorklist.DictationsFolderID).DictationList != null));
            m_worklist.Run(() => FolderTreeController.getNode(StartedWorklist.DictationsFolderID).Selected = true);
            Assert.True(m_worklist.WaitFor(() => MainGridController.ActiveGrid.Rows.Count == 3));
            m_worklist.Run(() => { ((FileListController)MainGridController.ActiveController).SelectDictationRow(dictation); return 0; });
            Assert.True(m_worklist.Run(() => FunctionalityController.isFunctionalityEnabled(FunctionalityID.MNU_FILE_EXTERNAL_SPEECH_RECOGNITION)));

            bool dragonChosen = false;
            string[][] leftOut = null;
            string[] seen = SettingsCommandsTests.Click(m_worklist, MainToolbarInitHelper.MNU_SR_TOP, FunctionalityID.MNU_FILE_EXTERNAL_SPEECH_RECOGNITION,
                engines =>
                {
                    dragonChosen = ((FrmChooseSREngine)engines).DragonSelected;
                    ((Button)engines.AcceptButton).PerformClick();
                },
                list =>
                {
                    leftOut = HelpCommandsTests.Rows(list, "griExcl");
                    ((Button)list.CancelButton).PerformClick();
                });
            Assert.Equal(new[] { nameof(FrmChooseSREngine), nameof(FrmSRAvailExcludedDictList) }, seen.Select(s => s.Split(':')[0]));
            Assert.True(dragonChosen);
            Assert.Contains(leftOut, row => row.Contains(dictation));
        }
    }
}

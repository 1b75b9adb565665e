/*
 * Drives the started Worklist's Help and speech-recognition menus through their modal windows and
 * checks what those windows show. HelpCommandsTests opens the system check and looks for the
 * user's configuration file in its grid. WorklistWithSpeechEngine registers a speech engine key
 * under HKLM and seeds four dictations of the user's own in different audio formats. It then
 * starts the Worklist and removes the key again on dispose. ExternalSpeechRecognitionTests selects
 * those four dictations and answers the engine chooser and the available/excluded list. It then
 * reads back from the registry which files the engine received.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Microsoft.Win32;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.AudioManager;
using Zentevik.GALNENIA.SpeechExec.Common.Audio.SupportedFormats;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.SR;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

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

        /// <summary>
        /// Finds the one grid control with this name anywhere in the form's control tree, searching
        /// child containers too. Single throws unless exactly one matches. It returns each row as
        /// the text of its cells, in column order.
        /// </summary>
        internal static string[][] Rows(Form form, string grid)
        {
            return ((UltraGrid)form.Controls.Find(grid, true).Single()).Rows.Cast<UltraGridRow>()
                .Select(row => row.Cells.Cast<UltraGridCell>().Select(cell => cell.Text).ToArray()).ToArray();
        }

        [Fact]
        public void SystemCheck_ShowsTheConfigurationFilesOfTheUser()
        {
            string[][] files = null;
            // The answer copies the configuration-file grid out before cancelling, because the
            // window's controls are gone once it closes.
            string[] seen = SettingsCommandsTests.Click(m_worklist, MainToolbarInitHelper.MNU_HELP_TOP, FunctionalityID.MNU_HELP_SYSTEM_CHECK, summary =>
            {
                files = Rows(summary, "griConfFilesPaths");
                ((Button)summary.CancelButton).PerformClick();
            });
            // Entries are split at the colon so that only the window type is compared, not its
            // title. Exactly one modal window must have opened.
            Assert.Equal(nameof(FrmSummary), seen.Single().Split(':')[0]);
            // The path is read on the Worklist's own thread through Run, like every other access
            // to its controllers here.
            string userFile = m_worklist.Run(() => UserSettController.OriginalUserConfigFilePath);
            // The second cell of a row holds the file path.
            Assert.Contains(files, row => row[1] == userFile);
        }
    }

    /// <summary>The Worklist started with the speech engine stand-in installed (the start offers external recognition only then).</summary>
    public sealed class WorklistWithSpeechEngine : IDisposable
    {
        internal const string EngineKey = @"SOFTWARE\Dragon Stand-In\Environments\Dragon15";

        public WorklistWithSpeechEngine()
        {
            // The key exists before the Worklist starts, so the start sees an installed engine.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(EngineKey))
                key.SetValue("Version", 15);
            // the user's own finished dictations beside the fixture's two: two of 16 kHz PCM, one DSS (12 kHz), one of 8 kHz PCM
            Worklist = new StartedWorklist(settings =>
            {
                // Builds two property entries, Author and LastUserName, both set to the current
                // Windows user name. These mark the dictations as the user's own.
                string properties = string.Concat(new[] { "Author", "LastUserName" }.Select(id => "<DictationProperties><PropertyIdentifier>" + id
                    + "</PropertyIdentifier><PropertyValue>" + Environment.UserName + "</PropertyValue></DictationProperties>"));
                // Mono 16-bit PCM at 16 kHz: block align is 1 channel × 2 bytes = 2, and average
                // bytes per second is 16000 × 2 = 32000.
                var pcm16kHz = new WAVEFORMATEX { wFormatTag = 1, nChannels = 1, nSamplesPerSec = 16000, nAvgBytesPerSec = 32000, nBlockAlign = 2, wBitsPerSample = 16 };
                foreach (string name in OwnDictations)
                {
                    string sound = Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, "Dictations", name);
                    // Each sound file gets a sidecar .xml of the same name with the user
                    // properties and a Status property.
                    File.WriteAllText(Path.ChangeExtension(sound, ".xml"), "<NewDataSet>" + properties
                        + "<DictationProperties><PropertyIdentifier>Status</PropertyIdentifier><PropertyValue>2</PropertyValue></DictationProperties></NewDataSet>");
                    RecognitionUI.CorrectionWindowTests.WriteWav(sound, 1000);
                    // The fourth name, own8k.wav, is left as WriteWav wrote it. The others are
                    // converted in place, the .dss one to the standard-play DSS format and the
                    // .wav ones to the 16 kHz PCM above.
                    if (name != OwnDictations[3])
                        AudioManager.Convert(sound, sound, name.EndsWith(".dss") ? SupportedAudioFormats.STANDARDPLAY.WaveFormatEx : pcm16kHz);
                }
            });
        }

        /// <summary>
        /// The order is relied on: index 3 is the one left unconverted, Take(3) gives the
        /// recognizable ones and Take(2) the PCM ones the engine gets unchanged.
        /// </summary>
        internal static readonly string[] OwnDictations = { "own.wav", "own2.wav", "dss.dss", "own8k.wav" };

        internal StartedWorklist Worklist { get; }

        public void Dispose()
        {
            // The Worklist is stopped before its engine key is deleted. Passing false lets the
            // deletion pass quietly if the tree is already gone.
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

        private static string[] Captions(Form form, string grid)
        {
            // Returns the header texts of the grid's visible columns only, so columns hidden by
            // the designer are left out.
            return ((DataGridView)form.Controls.Find(grid, true).Single()).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.HeaderText).ToArray();
        }

        [Fact]
        public void ExternalSpeechRecognition_LeavesOutTheDictationsBelow11kHz_AndTheEngineReceivesTheOthersInPcm()
        {
            string folder = Path.Combine(m_worklist.Run(() => DirectoryHelper.USER_ROOT_FOLDER), "Dictations");
            string[] dictations = WorklistWithSpeechEngine.OwnDictations.Select(name => Path.Combine(folder, name)).ToArray();
            // The Dictations folder's list must be loaded before its node is selected and its rows
            // counted.
            Assert.True(m_worklist.WaitFor(() => FolderTreeController.getNode(StartedWorklist.DictationsFolderID).DictationList != null));
            m_worklist.Run(() => FolderTreeController.getNode(StartedWorklist.DictationsFolderID).Selected = true);
            // Six rows are the fixture's two dictations plus the four added by
            // WorklistWithSpeechEngine.
            Assert.True(m_worklist.WaitFor(() => MainGridController.ActiveGrid.Rows.Count == 6));
            Assert.Equal(4, m_worklist.Run(() =>
            {
                var list = (FileListController)MainGridController.ActiveController;
                // A row's file spec is only reachable through the controller's selection, so each
                // row is selected alone and its SelectedDictationFileSpec is checked against the
                // four own paths.
                UltraGridRow[] own = list.Grid.Rows.Cast<UltraGridRow>().Where(row =>
                {
                    list.Grid.SelectedRows.Clear();
                    list.Grid.SelectedRows.Add(row);
                    return dictations.Contains(list.SelectedDictationFileSpec, StringComparer.OrdinalIgnoreCase);
                }).ToArray();
                // After the scan, all four own rows are selected together for the recognition
                // command.
                list.Grid.SelectedRows.Clear();
                foreach (UltraGridRow row in own)
                    list.Grid.SelectedRows.Add(row);
                return own.Length;
            }));
            Assert.True(m_worklist.Run(() => FunctionalityController.isFunctionalityEnabled(FunctionalityID.MNU_FILE_EXTERNAL_SPEECH_RECOGNITION)));

            bool dragonChosen = false, recognizeEnabled = false;
            string[][] toRecognize = null, leftOut = null;
            string[] availableCaptions = null, leftOutCaptions = null;
            // The two answers are used in order: first the engine chooser, then the
            // available/excluded list window.
            string[] seen = SettingsCommandsTests.Click(m_worklist, MainToolbarInitHelper.MNU_SR_TOP, FunctionalityID.MNU_FILE_EXTERNAL_SPEECH_RECOGNITION,
                engines =>
                {
                    // Captures the chooser's engine choice before accepting it.
                    dragonChosen = ((FrmChooseSREngine)engines).DragonSelected;
                    ((Button)engines.AcceptButton).PerformClick();
                },
                list =>
                {
                    toRecognize = HelpCommandsTests.Rows(list, "griAvail");
                    leftOut = HelpCommandsTests.Rows(list, "griExcl");
                    availableCaptions = Captions(list, "griAvail");
                    leftOutCaptions = Captions(list, "griExcl");
                    recognizeEnabled = ((Button)list.AcceptButton).Enabled;
                    ((Button)(recognizeEnabled ? list.AcceptButton : list.CancelButton)).PerformClick();
                });
            // then the progress of the DSS dictation's copy and conversion, if seen before it closes
            Assert.Equal(new[] { nameof(FrmChooseSREngine), nameof(FrmSRAvailExcludedDictList) }, seen.Take(2).Select(s => s.Split(':')[0]));
            Assert.All(seen.Skip(2), s => Assert.StartsWith(nameof(FrmProgressWindow) + ":", s));
            Assert.True(dragonChosen);
            // The three 16 kHz or DSS dictations are offered. From each row, the one cell that
            // equals a full dictation path is picked.
            Assert.Equal(dictations.Take(3).OrderBy(d => d), toRecognize.Select(row => row.Single(dictations.Contains)).OrderBy(d => d));
            // The 8 kHz dictation is the only excluded row. Its cells, apart from any reading
            // "False", are its path and the unsupported-format reason.
            Assert.Equal(new[] { dictations[3], WLStrings.SR_EXCL_REASON_UNSUPPORTED_AUDIO_FORMAT }, leftOut.Single().Where(cell => cell != "False"));
            // the columns that the window's designer hides stay hidden
            Assert.Equal(new[] { "Dictation" }, availableCaptions);
            Assert.Equal(new[] { "Dictation", "Reason" }, leftOutCaptions);
            Assert.True(recognizeEnabled);
            using (RegistryKey received = Registry.LocalMachine.OpenSubKey(WorklistWithSpeechEngine.EngineKey + @"\Received"))
            {
                // the PCM ones as they are, the DSS one as a PCM copy that the Worklist converted for the engine
                string[] files = received.GetValueNames();
                // Each value name under Received is a file the engine got. The two PCM dictations
                // arrive under their own paths.
                Assert.Equal(dictations.Take(2).OrderBy(d => d), files.Where(dictations.Contains).OrderBy(d => d));
                // Exactly one received name is not a seeded path: the DSS dictation's copy, whose
                // extension is compared in lower case.
                Assert.Equal(".wav", Path.GetExtension(files.Except(dictations).Single()).ToLower());
            }
        }
    }
}

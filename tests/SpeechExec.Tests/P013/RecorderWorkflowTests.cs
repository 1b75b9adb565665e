/*
 * Runs recorder scenarios end to end against a started Worklist: each test clicks a main toolbar
 * tool or menu item, the recorder opens through a replaced window factory, and a scripted window
 * acts on the recorder's view model the way a user would. Afterwards the test checks the
 * dictation's state, its files and its sound lengths. Command installs the scripted window, runs
 * the click on the Worklist inside ModalAnswers, and rethrows any failure raised inside the window
 * once the command has returned. Dictations are recorded new, moved from the suspended folder into
 * the fixture's empty folder and selected there before continue, transcribe or open. Tests that
 * change settings, hotkeys, devices or factories restore them in finally blocks.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using SpeechMikeDevices;
using SpExec.Common.Profiles;
using SpExec.Common.Profiles.Delivery;
using SpExec.Functionality.Main;
using SpExec.Recorder.Extended.UI.Wpf.ViewModels;
using SpExec.Recorder.Types.Audio;
using SpExec.Recorder.UI.Wpf.Mvvm;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.AudioManager;
using Zentevik.GALNENIA.SpeechExec.AudioManager.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Dictation;
using Zentevik.GALNENIA.SpeechExec.RecorderController;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;

namespace SpeechExec.Tests.P013
{
    /// <summary>
    /// The started Worklist's own new, continue and transcribe tools of its main toolbar open the recorder through PlayRecController and
    /// the recorder controller; a window stand-in clicks what a user would. New dictations go to the author's suspended folder.
    /// </summary>
    [Collection("Lib user folders")]
    public class RecorderWorkflowTests : IClassFixture<StartedWorklist>, IDisposable
    {
        private readonly StartedWorklist m_worklist;
        /// <summary>
        /// Holds the window factory as it was at construction, so Dispose can put it back after
        /// Command has replaced it.
        /// </summary>
        private readonly Func<IRecorderWindow> m_window = RecorderWindowController.CreateWindow;

        public RecorderWorkflowTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
        }

        public void Dispose()
        {
            // Restores the factory, so a later test class never opens its recorder through this
            // class's scripted window.
            RecorderWindowController.CreateWindow = m_window;
        }

        /// <summary>The user's click on the tool of the main toolbar: its command runs only when the Worklist enabled it.</summary>
        private static Action Click(MainFunctionality tool)
        {
            // The click is returned as a delegate so that Command can run it on the Worklist
            // inside m_worklist.Run.
            return () =>
            {
                var command = WorklistMainClass.I.MainToolbarVM[tool].CommandTool.Command;
                // Checking CanExecute first means a disabled tool fails with its name instead of
                // doing nothing and leaving the script unrun.
                Assert.True(command.CanExecute(null), tool + " is not enabled");
                command.Execute(null);
            };
        }

        /// <summary>Runs the Worklist's command; in the recorder it opens, the window's user does what the action says.</summary>
        private void Command(Action command, Action<AudioManagerVM> user)
        {
            // The script runs inside ShowDialog, which is inside the Worklist's command, so its
            // assertion failures are caught here and the recorder is closed through its close
            // command, as the scripts do themselves, so the command can return; the failure is
            // rethrown at the end.
            Exception failure = null;
            RecorderWindowController.CreateWindow = () => new ScriptedWindow(vm =>
            {
                try { user(vm); }
                catch (Exception ex) { failure = ex; vm.CloseCommand.Execute(null); }
            });
            var seen = m_worklist.Run(() =>
            {
                using (var answers = new ModalAnswers())
                {
                    // This returns only after the script has run, because ShowDialog calls the
                    // script synchronously.
                    command();
                    // Once the recorder has closed, the player must be hidden and no file may be
                    // left open.
                    Assert.False(PlayRecController.I.IsPlayerVisible);
                    Assert.False(PlayRecController.I.IsFileOpen);
                    return answers.Seen;
                }
            });
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
            // Anything that ModalAnswers collected while the command ran fails the test.
            Assert.Empty(seen);
        }

        /// <summary>Selects the dictation in the list of its folder after the list was refreshed.</summary>
        private void Select(string dictation)
        {
            // The folder node's dictation list must exist before the node can be selected.
            Assert.True(m_worklist.WaitFor(() => FolderTreeController.getNode(StartedWorklist.EmptyFolderID).DictationList != null));
            string selected = m_worklist.Run(() =>
            {
                FolderTreeController.getNode(StartedWorklist.EmptyFolderID).Selected = true;
                // The reload makes the list pick up files that were moved into the folder on disk.
                FunctionalityHandlers.refreshWithDSReload();
                // After a folder is selected, the active grid controller is expected to be a file
                // list.
                var list = (FileListController)MainGridController.ActiveController;
                list.SelectDictationRow(dictation);
                return list.SelectedDictationFileSpec;
            });
            // Compared without case, because the list may report the path in a different case.
            Assert.Equal(dictation, selected, ignoreCase: true);
        }

        /// <summary>The command on the dictation, selected in the list of its folder.</summary>
        private void CommandOnSelected(string dictation, Action command, Action<AudioManagerVM> user)
        {
            Select(dictation);
            Command(command, user);
        }

        /// <summary>A new dictation, recorded for the time and suspended, that the author moved into a folder of his own.</summary>
        private string DictationInAFolder(int milliseconds, out int length)
        {
            string recorded = NewDictation(milliseconds, out length);
            string suspended = UserSettController.QuickAccess.AUTH_SUSPENDED_FOLDER_PATH;
            // name is what remains of the recorded path after the suspended folder's path, so the
            // same name can be combined with the target folder.
            string name = recorded.Substring(suspended.Length), folder = UserSettController.I.getFolderItem(StartedWorklist.EmptyFolderID).Path;
            // Every file with the dictation's base name is moved, whatever its extension, so
            // companion files go along with the audio.
            foreach (string file in Directory.GetFiles(suspended, Path.GetFileNameWithoutExtension(name) + ".*"))
                File.Move(file, Path.Combine(folder, Path.GetFileName(file)));
            return Path.Combine(folder, name);
        }

        /// <summary>A new dictation, recorded for the time and suspended; its file and the length that the recorder showed.</summary>
        private string NewDictation(int milliseconds, out int length)
        {
            // Set inside the script, which runs in the window; they are read only after Command
            // has returned.
            string dictation = null;
            int shown = 0;
            Command(Click(MainFunctionality.CreateNewDigitalDictation), vm =>
            {
                // A new dictation opens already recording.
                Assert.Equal(AudioState.Record, vm.State);
                // Index marks cannot be set while a new recording is running.
                Assert.False(vm.RecordIndexMarkerCommand.CanExecute(null));
                Thread.Sleep(milliseconds);
                vm.StopCommand.Execute(null);
                // The file name is read before suspending, while the recorder still has the file
                // open.
                dictation = PlayRecController.I.OpenedFileName;
                shown = vm.SoundLength;
                // Suspending saves the dictation into the author's suspended folder, which the
                // test at 169 checks.
                vm.SuspendCommand.Execute(null);
            });
            length = shown;
            return dictation;
        }

        /// <summary>The user selects the folder in the tree and refreshes the list; true when it then shows that many rows.</summary>
        internal static bool ShowFolder(StartedWorklist worklist, string folderID, int rows)
        {
            FolderNodeBase node = FolderTreeController.getNode(folderID);
            // The dictation list must exist before the node can be selected and refreshed.
            Assert.True(worklist.WaitFor(() => node.DictationList != null));
            worklist.Run(() =>
            {
                node.Selected = true;
                // Refreshes through the View menu's refresh-actual-folder item, as a user would.
                return DictationCommandsTests.Click(MainToolbarInitHelper.MNU_VIEW_TOP, FunctionalityID.MNU_VIEW_REFRESH_ACTUAL_FOLDER);
            });
            // Waits until the grid shows exactly the expected number of rows, since the refresh
            // may complete later.
            return worklist.WaitFor(() => MainGridController.ActiveGrid.Rows.Count == rows);
        }

        private bool ShowFolder(string folderID, int rows)
        {
            return ShowFolder(m_worklist, folderID, rows);
        }

        private static IDictationProperty Properties(string dictation)
        {
            return DictContWrapper.getDictationPropertyObject(dictation);
        }

        [Fact]
        public void ANewDictation_IsRecordedIntoTheSuspendedFolder_SavedWithItsLength_AndSuspendedInTheWorklist()
        {
            string dictation = NewDictation(300, out int length);
            Assert.StartsWith(UserSettController.QuickAccess.AUTH_SUSPENDED_FOLDER_PATH, dictation);
            Assert.Equal(enDictationState.DictationSuspended, Properties(dictation).State);
            // A 300 ms recording must show between 250 and 3000 ms, which allows for start-up and
            // timing spread.
            Assert.InRange(length, 250, 3000);
            // A fresh AudioManager reads the saved file, so its length must equal what the
            // recorder showed before suspending.
            var reopened = new AudioManager();
            reopened.Open(dictation);
            Assert.Equal(length, reopened.SoundLength);
        }

        [Fact]
        public void TranscribingTheSelectedDictation_OpensItWithItsLength_PlaysFromThePosition_AndFinishingGivesTheWorklistStateAndPosition()
        {
            string dictation = DictationInAFolder(600, out int length);
            int stopped = 0;
            CommandOnSelected(dictation, Click(MainFunctionality.TranscribeDictation), vm =>
            {
                // Transcribing opens the dictation stopped, not playing.
                Assert.Equal(AudioState.Stop, vm.State);
                Assert.Equal(length, vm.SoundLength);
                // 96 is four of the 24 ms blocks noted in the index-mark test, so the position
                // lands on a block boundary.
                vm.SoundPosition = 96;
                vm.PlayCommand.Execute(null);
                Assert.Equal(AudioState.Playback, vm.State);
                Thread.Sleep(200);
                vm.StopCommand.Execute(null);
                stopped = vm.SoundPosition;
                vm.FinishCommand.Execute(null);
            });
            // Playback starts at 96 and runs about 200 ms, so the stop position must be at least
            // 200 and cannot pass the dictation's length.
            Assert.InRange(stopped, 200, length);
            Assert.Equal(enDictationState.TranscriptionFinished, Properties(dictation).State);
            // Finishing hands the stop position over to the Worklist as the transcription
            // position.
            Assert.Equal(stopped, Properties(dictation).TranscriptionPosition);
        }

        [Fact]
        public void AnIndexMarkSetWhileContinuingTheSelectedDictation_IsSavedWithIt_AndFinishingReachesTheWorklist()
        {
            string dictation = DictationInAFolder(300, out _);
            CommandOnSelected(dictation, Click(MainFunctionality.Continue), vm =>
            {
                // Standard Play is stored in blocks of 24 ms
                vm.SoundPosition = 96;
                // Unlike during a new recording, index marks can be set while continuing.
                Assert.True(vm.RecordIndexMarkerCommand.CanExecute(null));
                vm.RecordIndexMarkerCommand.Execute(null);
                vm.FinishCommand.Execute(null);
            });
            Assert.Equal(enDictationState.DictationFinished, Properties(dictation).State);
            var reopened = new AudioManager();
            reopened.Open(dictation);
            // The reopened file holds exactly one mark, at 96, which is kept exactly because it
            // lies on a block boundary.
            Assert.Equal(new[] { 96 }, reopened.IndexMarkers);
        }

        [Fact]
        public void ASpokenInstructionRecordedWhileContinuing_IsThereWhenTheDictationIsOpenedToTranscribe()
        {
            string dictation = DictationInAFolder(300, out _);
            CommandOnSelected(dictation, Click(MainFunctionality.Continue), vm =>
            {
                // 192 is eight 24 ms blocks, so the instruction's start should read back unchanged
                // at 235.
                vm.SoundPosition = 192;
                vm.RecordSpokenInstructionCommand.Execute(null);
                Assert.Equal(AudioState.SpokenInstructionRecording, vm.State);
                Thread.Sleep(200);
                vm.StopCommand.Execute(null);
                Assert.Equal(AudioState.Stop, vm.State);
                Assert.True(vm.HasSpokenInstruction);
                // Suspending saves the spoken instruction with the dictation before the second
                // command opens it for transcription.
                vm.SuspendCommand.Execute(null);
            });
            CommandOnSelected(dictation, Click(MainFunctionality.TranscribeDictation), vm =>
            {
                Assert.True(vm.HasSpokenInstruction);
                // The instruction keeps the start position it was recorded at.
                Assert.Equal(192, vm.SpokenInstructions[0].Start);
                vm.CloseCommand.Execute(null);
            });
        }

        /// <summary>Open of a dictation whose extension is in capitals gives the player its special instruction.</summary>
        [Fact]
        public void OpenDictation_WithItsExtensionInCapitals_OffersItsSpecialInstruction()
        {
            string recorded = DictationInAFolder(300, out _);
            // For example, name.ext becomes name.EXT, and at 247 its copy namei.EXT is placed
            // beside it as the special instruction.
            string extension = Path.GetExtension(recorded).ToUpperInvariant(), dictation = Path.ChangeExtension(recorded, extension);
            File.Move(recorded, dictation);
            // The special instruction file is the dictation's base name with "i" appended and the
            // dictation's extension.
            File.Copy(dictation, Path.ChangeExtension(recorded, null) + "i" + extension);
            CommandOnSelected(dictation, Click(MainFunctionality.OpenDictation), vm =>
            {
                // The play special instruction tool being enabled shows that the upper-case
                // instruction file was found.
                Assert.True(vm.PlaySpecialInstructionCommand.CanExecute(null));
                vm.CloseCommand.Execute(null);
            });
        }

        [Fact]
        public void ASpecialInstructionStoppedWithItsToolOrTheStopTool_HoldsTheTimeRecorded_AndFilePlaySpecialInstructionPlaysIt()
        {
            string dictation = DictationInAFolder(300, out _);
            // The instruction file is expected in the dictation's folder, named after its base
            // name plus "i" with the same extension.
            string instruction = Path.Combine(Path.GetDirectoryName(dictation), Path.GetFileNameWithoutExtension(dictation) + "i" + Path.GetExtension(dictation));
            CommandOnSelected(dictation, Click(MainFunctionality.Continue), vm =>
            {
                vm.RecordSpecialInstructionCommand.Execute(null);
                Assert.Equal(AudioState.SpecialInstructionRecording, vm.State);
                Thread.Sleep(800);
                // A second press of the record special instruction tool stops the recording.
                vm.RecordSpecialInstructionCommand.Execute(null);
                Assert.Equal(AudioState.Stop, vm.State);
                // A third press starts recording again, and this time the Stop tool ends it.
                vm.RecordSpecialInstructionCommand.Execute(null);
                Thread.Sleep(400);
                Assert.True(vm.StopCommand.CanExecute(null));
                vm.StopCommand.Execute(null);
                Assert.Equal(AudioState.Stop, vm.State);
                Assert.True(vm.PlaySpecialInstructionCommand.CanExecute(null));
                // This wait comes after stopping, so it must not be recorded; 800 plus 400 ms
                // makes about 1200, while adding these 1000 ms would exceed the 1900 bound at 278.
                Thread.Sleep(1000);
                vm.SuspendCommand.Execute(null);
            });
            var sound = new AudioManager();
            sound.Open(instruction);
            Assert.InRange(sound.SoundLength, 1100, 1900);

            Select(dictation);
            try
            {
                // Plays the instruction through the File menu's play special instruction item; no
                // result may be reported from the click.
                Assert.Empty(m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_FILE_TOP, FunctionalityID.MNU_FILE_PLAY_SPEC_INSTR)));
                Assert.Equal(instruction, m_worklist.Run(() => PlayRecController.I.OpenedFileName), ignoreCase: true);
                Assert.Equal(enAudioState.PLAY, m_worklist.Run(() => PlayRecController.I.Dictation.State));
                // The player opened the instruction file itself, since its length matches the
                // length read from disk.
                Assert.Equal(sound.SoundLength, m_worklist.Run(() => PlayRecController.I.Dictation.FileLength));
            }
            finally
            {
                // Stops playback even when an assertion fails, so the next test does not find a
                // file open.
                m_worklist.Run(() => { PlayRecController.I.stop(); return 0; });
            }
        }

        [Fact]
        public void APedalPressedInTheOpenRecorder_ReachesTheWorklist_AndItsCancelButtonGivesTheDictationBackItsState()
        {
            string dictation = DictationInAFolder(100, out _);
            var pedals = new FootControlDevice(2330);
            // Inserted first in the list of connected devices, so this device is found before any
            // other.
            FootControlDevice.Connected.Insert(0, pedals);
            // Pedal 3 gets the Insert event; the test then expects overwrite mode in the recorder
            // and PRESSED_OVERWRITE in the Worklist.
            pedals.SetPedalEvent((int)SpeechMikeDeviceID.FootControlNormal, 3, (int)SpeechMikeControlDeviceEvent.Insert);
            enAudioControlDeviceEvent? pressed = null;
            CommonDeviceButtonEventHandler onPressed = e => pressed = e;
            // Observes what reaches the Worklist when the pedal is released; removed in finally so
            // later tests are not affected.
            PlayRecController.I.HotkeyableDeviceButtonReleased += onPressed;
            try
            {
                CommandOnSelected(dictation, Click(MainFunctionality.Continue), vm =>
                {
                    // While the recorder is open for continuing, the Worklist shows the dictation
                    // as in progress.
                    Assert.Equal(enDictationState.DictationInProgress, Properties(dictation).State);
                    pedals.PressPedal(3);
                    Assert.Equal(RecordMode.Overwrite, vm.RecordMode);
                    // Closing without finishing or suspending is the cancel path, which at 320
                    // returns the dictation to suspended.
                    vm.CloseCommand.Execute(null);
                });
            }
            finally
            {
                PlayRecController.I.HotkeyableDeviceButtonReleased -= onPressed;
                // Removed again so no later test sees this device as connected.
                FootControlDevice.Connected.Remove(pedals);
            }
            Assert.Equal(enAudioControlDeviceEvent.PRESSED_OVERWRITE, pressed);
            Assert.Equal(enDictationState.DictationSuspended, Properties(dictation).State);
        }

        [Fact]
        public void TheUsersHotkeys_PlayAndStopTheDictationInTheOpenRecorder()
        {
            string dictation = DictationInAFolder(600, out _);
            // Play needs Ctrl+F9, while stop is F10 alone, so the test can show that a modifier
            // must match.
            var play = new HotkeyItem(new HotkeyableFunctionID(enHotkeyableFunctionIDs.ePlay)) { ScanCode = (int)Keys.F9, Ctrl = true };
            var stop = new HotkeyItem(new HotkeyableFunctionID(enHotkeyableFunctionIDs.eStop)) { ScanCode = (int)Keys.F10 };
            Action<HotkeyItem[]> setHotkeys = hotkeys => m_worklist.Run(() =>
            {
                // The hotkeys are written for the user's current role.
                UserSettController.I.SettingsObject.setAllHotkeyItems(hotkeys, true, UserSettController.I.SettingsObject.RoleID);
                return 0;
            });
            setHotkeys(new[] { play, stop });
            try
            {
                CommandOnSelected(dictation, Click(MainFunctionality.TranscribeDictation), vm =>
                {
                    // F9 without Ctrl is not a configured hotkey: the key is left unhandled and
                    // the recorder stays stopped.
                    Assert.False(ScriptedWindow.Open.Press(Keys.F9));
                    Assert.Equal(AudioState.Stop, vm.State);
                    Assert.True(ScriptedWindow.Open.Press(Keys.Control | Keys.F9));
                    Assert.Equal(AudioState.Playback, vm.State);
                    Thread.Sleep(150);
                    Assert.True(ScriptedWindow.Open.Press(Keys.F10));
                    Assert.Equal(AudioState.Stop, vm.State);
                    // After about 150 ms of playback from the start, the position must lie between
                    // 100 and 600.
                    Assert.InRange(vm.SoundPosition, 100, 600);
                    vm.CloseCommand.Execute(null);
                });
            }
            finally
            {
                // An empty array clears the hotkeys again, even when an assertion failed.
                setHotkeys(new HotkeyItem[0]);
            }
        }

        [Fact]
        public void ANewSequence_FinishesTheDictationRecordedSoFar_AndRecordsOnInTheNextNewDictation()
        {
            Func<SequencedRecordingVM, object> createPanel = SequencedRecorder.CreatePanel;
            // The panel factory returns the view model itself, so the script can cast the extended
            // custom control back to SequencedRecordingVM at 372.
            SequencedRecorder.CreatePanel = viewModel => viewModel;
            Action<bool> sequenced = on => m_worklist.Run(() =>
            {
                // Sequenced recording is driven by the setting that starts the next dictation
                // automatically.
                UserSettController.I.setBoolItemValue(SettingIDs.Dict_AutoStartNextDictation, on);
                return 0;
            });
            sequenced(true);
            string first = null, second = null;
            try
            {
                Command(Click(MainFunctionality.CreateNewDigitalDictation), vm =>
                {
                    var panel = (SequencedRecordingVM)ScriptedWindow.Open.Dictation.ExtendedCustomControl;
                    first = PlayRecController.I.OpenedFileName;
                    Assert.Equal(AudioState.Record, vm.State);
                    // In sequenced recording the dictation cannot be suspended.
                    Assert.False(vm.SuspendCommand.CanExecute(null));
                    // About 5.2 s are recorded; the first file is then checked to lie between 5000
                    // and 8000 ms.
                    Thread.Sleep(5200);
                    vm.StopCommand.Execute(null);
                    Assert.True(panel.StartNewSequenceCommand.CanExecute(null));
                    // Starting a new sequence finishes the first dictation and opens a second one
                    // that is already recording.
                    panel.StartNewSequenceCommand.Execute(null);
                    second = PlayRecController.I.OpenedFileName;
                    Assert.Equal(AudioState.Record, vm.State);
                    Assert.Equal(1, panel.NumberOfSequences);
                    Thread.Sleep(300);
                    vm.FinishCommand.Execute(null);
                });
            }
            finally
            {
                sequenced(false);
                // Puts the original panel factory back for later tests.
                SequencedRecorder.CreatePanel = createPanel;
            }
            Assert.NotEqual(first, second);
            Assert.Equal(enDictationState.DictationFinished, Properties(first).State);
            Assert.Equal(enDictationState.DictationFinished, Properties(second).State);
            var sound = new AudioManager();
            sound.Open(first);
            // The two files hold separate parts: about 5200 ms in the first and about 300 ms in
            // the second.
            Assert.InRange(sound.SoundLength, 5000, 8000);
            sound.Open(second);
            Assert.InRange(sound.SoundLength, 250, 3000);
        }

        [Fact]
        public void ADictationFinishedWithSendByMailOn_IsQueuedInTheOutbox_WhoseViewShowsIt()
        {
            // Sets the mail profiles, the active profile and the send-on-finish switch in one
            // Worklist call, so they can be reset together.
            Action<string, string, bool> mailWhenFinished = (profiles, active, on) => m_worklist.Run(() =>
            {
                UserSettController.I.setStringItemValue(SettingIDs.WL_EMailProfiles, profiles);
                UserSettController.I.setStringItemValue(SettingIDs.Dict_ActiveMailProfileIDWhenDictFinished, active);
                UserSettController.I.setBoolItemValue(SettingIDs.Dict_SendByMailWhenDictFinished, on);
                return 0;
            });
            // The profile points at a local SMTP server.
            var office = new SMTPProfile { ProfileName = "Office", SpecialSettingString = "<Settings><SMTPServer>127.0.0.1</SMTPServer><From>author@example.org</From></Settings>" };
            // The profile list is stored as base64 of the serialized profile collection, with
            // Office as the active profile.
            mailWhenFinished(XMLProfileListHelper.toBase64(new ProfileCollection { office }), "Office", true);
            string dictation = null;
            try
            {
                Command(Click(MainFunctionality.CreateNewDigitalDictation), vm =>
                {
                    Thread.Sleep(200);
                    dictation = PlayRecController.I.OpenedFileName;
                    vm.FinishCommand.Execute(null);
                });
            }
            finally
            {
                // Empty profiles and the switch turned off restore the settings, even when an
                // assertion failed.
                mailWhenFinished("", "", false);
            }
            Assert.Equal(enDictationState.DictationFinished, Properties(dictation).State);
            // Finishing puts exactly one item folder into the outbox, and it holds a copy of the
            // dictation file.
            string item = Assert.Single(Directory.GetDirectories(UserSettController.QuickAccess.USER_OUTBOX_PATH));
            Assert.True(File.Exists(Path.Combine(item, Path.GetFileName(dictation))));

            // The outbox folder's view must then list that one item.
            Assert.True(ShowFolder("a_outbox", 1));
        }

        /// <summary>
        /// Implements the recorder window without showing any UI: ShowDialog runs the test's script
        /// synchronously on the recorder's view model, exposes itself through Open while the script
        /// runs, and requires that the window was closed by the time the script returns; Press
        /// raises KeyDown so that hotkey handling can be tested.
        /// </summary>
        internal sealed class ScriptedWindow : IRecorderWindow
        {
            /// <summary>The window while it is open.</summary>
            internal static ScriptedWindow Open;

            private readonly Action<AudioManagerVM> m_user;
            /// <summary>
            /// Set only by Close; ShowDialog asserts it after the script has run.
            /// </summary>
            private bool m_closed;

            public ScriptedWindow(Action<AudioManagerVM> user)
            {
                m_user = user;
            }

            /// <summary>
            /// These events are part of the window interface; of the three, only KeyDown is ever
            /// raised here, through Press.
            /// </summary>
            public event BarcodeScanEventHandler BarcodeScanned;
            public event CancelEventHandler SystemShutdownInitiated;
            public event KeyEventHandler KeyDown;

            /// <summary>The user presses the key in the window; true when the window's host answered it.</summary>
            internal bool Press(Keys keys)
            {
                var args = new KeyEventArgs(keys);
                KeyDown?.Invoke(this, args);
                // Handled is true only when a KeyDown handler marked the key as handled.
                return args.Handled;
            }

            /// <summary>The dictation component whose window this is.</summary>
            internal SpeechExecDictation Dictation { get; private set; }

            public void ShowDialog(AudioManagerVM audioVM, SpeechExecDictation dictation, BarcodeScanArgs barcodeScanArgs)
            {
                // The dictation component must already be visible when the window opens.
                Assert.True(dictation.Visible);
                Dictation = dictation;
                // Device control is activated before the script runs, which the pedal and hotkey
                // tests rely on.
                audioVM.ActivateDeviceControl();
                Open = this;
                m_user(audioVM);
                // Open is cleared after the script, so a later test cannot reach a window that has
                // already closed.
                Open = null;
                Assert.True(m_closed);
            }

            public void UpdateLayout(SpeechExecDictation dictation)
            {
            }

            public void Close()
            {
                m_closed = true;
            }
        }
    }
}

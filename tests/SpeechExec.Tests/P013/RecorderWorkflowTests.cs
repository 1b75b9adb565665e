using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using SpeechMikeDevices;
using SpExec.Recorder.Types.Audio;
using SpExec.Recorder.UI.Wpf.Mvvm;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.AudioManager;
using Zentevik.GALNENIA.SpeechExec.AudioManager.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Audio.SupportedFormats;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Dictation;
using Zentevik.GALNENIA.SpeechExec.RecorderController;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;

namespace SpeechExec.Tests.P013
{
    /// <summary>
    /// The Worklist's recorder, as the program starts it after a granted licence: PlayRecController creates and opens the
    /// dictation and shows the recorder through the recorder controller; a window stand-in clicks what a user would.
    /// (Its record and transcribe commands wait for the modal window manager, which does not load under Mono yet.)
    /// </summary>
    [Collection("Lib user folders")]
    public class RecorderWorkflowTests : IDisposable
    {
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "se-wl-rec-" + Guid.NewGuid().ToString("N"));
        private readonly Func<IRecorderWindow> m_window = RecorderWindowController.CreateWindow;

        public RecorderWorkflowTests()
        {
            Directory.CreateDirectory(m_root);
            DirectoryHelper.USER_ROOT_FOLDER = m_root;
            UserSettController.initialize(m_root, Environment.UserName + StringConstants.SETTINGS_FILE_EXTENSION, enWorklistUserRoleEnum.Author, false);
            PlayRecController.initialize();
        }

        public void Dispose()
        {
            RecorderWindowController.CreateWindow = m_window;
            PlayRecController.deinitialize();
            // the settings stay subscribed to the custom strings after they are deinitialized
            UserCustomStringsController.I.UserCustomStringPropertiesChanged -=
                (VoidDelegate)Delegate.CreateDelegate(typeof(VoidDelegate), UserSettController.I, "OnUserCustomStringPropertiesChanged");
            UserSettController.deinitialize(false);
            DirectoryHelper.USER_ROOT_FOLDER = null;
            Directory.Delete(m_root, true);
        }

        /// <summary>Opens the recorder over the dictation; the window's user does what the action says.</summary>
        private static void Record(string dictation, Action<AudioManagerVM> user)
        {
            RecorderWindowController.CreateWindow = () => new ScriptedWindow(user);
            PlayRecController.I.Dictation.AppMode = enAppMode.RECORDER;
            PlayRecController.I.Dictation.Open(dictation);
            PlayRecController.I.Dictation.ShowDialog(null);
            Assert.False(PlayRecController.I.IsPlayerVisible);
            Assert.False(PlayRecController.I.IsFileOpen);
        }

        [Fact]
        public void ANewDictationIsRecordedMarkedAndSuspended_ThenReopenedWithItsLengthMarksAndInstruction_AndFinished()
        {
            string dictation = Path.Combine(m_root, "0001.dss");
            PlayRecController.I.createNewDictationFile(dictation, SupportedAudioFormats.STANDARDPLAY.WaveFormatEx, "");
            Assert.True(File.Exists(dictation));
            int suspended = 0, finished = 0, length = 0;
            PlayRecController.I.SuspendClicked += e => suspended++;
            PlayRecController.I.FinishClicked += e => finished++;

            Record(dictation, vm =>
            {
                Assert.True(vm.RecordCommand.CanExecute(null));
                vm.RecordCommand.Execute(null);
                Assert.False(vm.RecordIndexMarkerCommand.CanExecute(null));
                Thread.Sleep(300);
                vm.StopCommand.Execute(null);
                // Standard Play is stored in blocks of 24 ms
                vm.SoundPosition = 96;
                Assert.True(vm.RecordIndexMarkerCommand.CanExecute(null));
                vm.RecordIndexMarkerCommand.Execute(null);
                vm.SoundPosition = 192;
                vm.RecordSpokenInstructionCommand.Execute(null);
                Assert.Equal(AudioState.SpokenInstructionRecording, vm.State);
                Thread.Sleep(200);
                vm.StopCommand.Execute(null);
                Assert.Equal(AudioState.Stop, vm.State);
                Assert.True(vm.HasSpokenInstruction);
                length = vm.SoundLength;
                vm.SuspendCommand.Execute(null);
            });
            Assert.Equal(1, suspended);
            Assert.InRange(length, 450, 3000);

            Record(dictation, vm =>
            {
                Assert.Equal(AudioState.Stop, vm.State);
                Assert.Equal(length, vm.SoundLength);
                Assert.Equal(192, vm.SpokenInstructions[0].Start);
                vm.FinishCommand.Execute(null);
            });
            Assert.Equal(1, finished);
            var reopened = new AudioManager();
            reopened.Open(dictation);
            Assert.Equal(length, reopened.SoundLength);
            Assert.Equal(new[] { 96 }, reopened.IndexMarkers);
        }

        [Fact]
        public void APedalPressedInTheOpenRecorder_AndItsCancelButton_ReachTheWorklist()
        {
            string dictation = Path.Combine(m_root, "0002.wav");
            PlayRecController.I.createNewDictationFile(dictation, SupportedAudioFormats.GSM610_11025HzMono.WaveFormatEx, "");
            var pedals = new FootControlDevice(2330);
            FootControlDevice.Connected.Insert(0, pedals);
            pedals.SetPedalEvent((int)SpeechMikeDeviceID.FootControlNormal, 3, (int)SpeechMikeControlDeviceEvent.Insert);
            enAudioControlDeviceEvent? pressed = null;
            int canceled = 0;
            PlayRecController.I.HotkeyableDeviceButtonReleased += e => pressed = e;
            PlayRecController.I.CloseClicked += e => canceled++;
            try
            {
                Record(dictation, vm =>
                {
                    pedals.PressPedal(3);
                    Assert.Equal(RecordMode.Overwrite, vm.RecordMode);
                    vm.CloseCommand.Execute(null);
                });
            }
            finally
            {
                FootControlDevice.Connected.Remove(pedals);
            }
            Assert.Equal(enAudioControlDeviceEvent.PRESSED_OVERWRITE, pressed);
            Assert.Equal(1, canceled);
        }

        private sealed class ScriptedWindow : IRecorderWindow
        {
            private readonly Action<AudioManagerVM> m_user;
            private bool m_closed;

            public ScriptedWindow(Action<AudioManagerVM> user)
            {
                m_user = user;
            }

            public event BarcodeScanEventHandler BarcodeScanned;
            public event CancelEventHandler SystemShutdownInitiated;

            public void ShowDialog(AudioManagerVM audioVM, SpeechExecDictation dictation, BarcodeScanArgs barcodeScanArgs)
            {
                Assert.True(dictation.Visible);
                audioVM.ActivateDeviceControl();
                m_user(audioVM);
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

/*
 * Drives AudioManagerVM over an AudioManager in recorder mode through open, record, stop and
 * finish, checking after each step which transport commands can run. Play stays off until a file
 * is open, and open goes off once one is. Recording turns play off and raises its
 * CanExecuteChanged event, so bound buttons refresh.
 */
using System.IO;
using SpExec.Recorder.Types.Audio;
using SpExec.Recorder.UI.Wpf.Mvvm;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.AudioManager;

namespace SpeechExec.Tests.RecorderUIWpf
{
    public class AudioManagerVMTests
    {
        [Fact]
        public void TransportCommandsFollowTheStatesTheEngineSets()
        {
            var audioManager = new AudioManager { IsRecorder = true };
            var vm = new AudioManagerVM(audioManager, null);
            Assert.False(vm.PlayCommand.CanExecute(null));

            // Open needs a path to an existing file; an empty file in the temp folder is enough.
            vm.FilePath = Path.Combine(Path.GetTempPath(), "dictation.dss");
            File.WriteAllBytes(vm.FilePath, new byte[0]);
            Assert.True(vm.OpenCommand.CanExecute(null));
            vm.OpenCommand.Execute(null);
            Assert.Equal(AudioState.Stop, vm.State);
            Assert.True(vm.PlayCommand.CanExecute(null));
            Assert.True(vm.RecordCommand.CanExecute(null));
            Assert.False(vm.OpenCommand.CanExecute(null));

            bool playChanged = false;
            // The handler is attached after the open, so a true flag can only come from starting
            // to record.
            vm.PlayCommand.CanExecuteChanged += (s, e) => playChanged = true;
            vm.RecordCommand.Execute(null);
            Assert.Equal(AudioState.Record, vm.State);
            Assert.True(playChanged);
            Assert.False(vm.PlayCommand.CanExecute(null));
            Assert.False(vm.RecordCommand.CanExecute(null));
            Assert.True(vm.StopCommand.CanExecute(null));

            vm.StopCommand.Execute(null);
            Assert.True(vm.PlayCommand.CanExecute(null));

            // Finish takes the state to Close, which disables play again, as before the open.
            vm.FinishCommand.Execute(null);
            Assert.Equal(AudioState.Close, vm.State);
            Assert.False(vm.PlayCommand.CanExecute(null));
        }
    }
}

/*
 * Tests the audio engine against a simulated sound card: new and opened files, recording,
 * playback, edits, index marks, spoken instructions, the special instruction file and button and
 * foot control handling. Each test builds its own AudioManager on files in a per-instance temp
 * folder that Dispose deletes. RecordFor starts a record action, sleeps for the given time and
 * stops the engine, so recorded lengths are only checked within ranges. Lengths and positions are
 * milliseconds; with the PCM format, file sizes follow from 32 bytes per millisecond, and Standard
 * Play positions fall on 24 ms blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using SpeechMikeDevices;
using SpExec.Recorder.Types.Audio;
using SpExec.Recorder.Types.UI;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.AudioManager;
using Zentevik.GALNENIA.SpeechExec.AudioManager.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Audio.SupportedFormats;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace SpeechExec.Tests.Recorder
{
    /// <summary>The audio engine (lib AudioManager) over the sound card stand-in: files, recording, edits, marks, instructions.</summary>
    public class AudioEngineTests : IDisposable
    {
        // PCM 16 bit, 16 kHz, mono: 32 bytes a millisecond
        private static readonly WAVEFORMATEX Pcm = SupportedAudioFormat.ParseWaveFormat("1,1,16000,32000,2,16,0");
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-audio-" + Guid.NewGuid().ToString("N"));

        public AudioEngineTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// The start action is passed in so the same timing helper serves normal recording and
        /// spoken-instruction recording.
        /// </summary>
        internal static void RecordFor(AudioManager engine, int milliseconds, Action start)
        {
            start();
            Thread.Sleep(milliseconds);
            engine.Stop();
        }

        [Fact]
        public void ANewFileIsAnEmptyWav_RecordingWritesItsTime_AndTheSavedFileOpensWithThatLength()
        {
            string file = Path.Combine(m_dir, "new.wav");
            var engine = new AudioManager();
            engine.New(file, Pcm);
            // A new file is only the 44-byte WAV header with no sample data.
            Assert.Equal(44, new FileInfo(file).Length);
            Assert.Equal(AudioState.Stop, engine.State);
            Assert.Equal(0, engine.SoundLength);

            RecordFor(engine, 300, engine.Record);
            Assert.InRange(engine.SoundLength, 250, 2000);
            Assert.Equal(engine.SoundLength, engine.SoundPosition);
            Assert.True(engine.IsModified);
            int length = engine.SoundLength;
            engine.Save();
            // The saved file is the header plus 32 bytes per millisecond, for example 300 ms gives
            // 44 + 9600 = 9644 bytes.
            Assert.Equal(44 + length * 32, new FileInfo(file).Length);

            var reopened = new AudioManager();
            reopened.Open(file);
            Assert.Equal(length, reopened.SoundLength);
            Assert.False(reopened.IsModified);
        }

        [Fact]
        public void OpenTakesTheLengthFromTheWavHeader_OrFromTheFormatOfTheExtension_AndPlaybackStopsAtTheEnd()
        {
            string wav = Path.Combine(m_dir, "given.wav");
            using (var writer = new BinaryWriter(File.Create(wav)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                // The RIFF size counts everything after it: 36 bytes of format header, the 8-byte
                // LIST header with its 6 bytes, and the 8000 data bytes.
                writer.Write(36 + 8 + 6 + 8000);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(16);
                writer.Write(new byte[] { 1, 0, 1, 0, 0x40, 0x1F, 0, 0, 0x80, 0x3E, 0, 0, 2, 0, 16, 0 }); // 8 kHz, 16000 bytes/s
                // An extra LIST chunk before the data chunk means Open must walk the chunks rather
                // than assume data follows the format header.
                writer.Write(Encoding.ASCII.GetBytes("LIST"));
                writer.Write(6);
                writer.Write(new byte[6]);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(8000);
                writer.Write(new byte[8000]);
            }
            var engine = new AudioManager();
            engine.Open(wav);
            // 8000 data bytes at 16000 bytes per second give 500 ms.
            Assert.Equal(500, engine.SoundLength);

            string dss = Path.Combine(m_dir, "device.dss");
            File.WriteAllBytes(dss, new byte[3500]); // Standard Play: 1750 bytes/s
            engine.Open(dss);
            // With no header, the length comes from the extension's format: 3500 bytes at 1750
            // bytes per second give 2000 ms.
            Assert.Equal(2000, engine.SoundLength);

            // Starting 200 ms before the end, playback is over well within the 400 ms wait and
            // leaves the position at the end.
            engine.SoundPosition = 1800;
            engine.Play();
            Assert.Equal(AudioState.Playback, engine.State);
            Thread.Sleep(400);
            Assert.Equal(AudioState.Stop, engine.State);
            Assert.Equal(2000, engine.SoundPosition);

            File.WriteAllBytes(Path.Combine(m_dir, "x.mp9"), new byte[10]);
            // An unknown extension and a WAV too short for a header both raise
            // InvalidDataException, and FilePath still names the previous file afterwards.
            Assert.Throws<InvalidDataException>(() => engine.Open(Path.Combine(m_dir, "x.mp9")));
            File.WriteAllBytes(Path.Combine(m_dir, "bad.wav"), new byte[10]);
            Assert.Throws<InvalidDataException>(() => engine.Open(Path.Combine(m_dir, "bad.wav")));
            Assert.Equal(dss, engine.FilePath);
        }

        [Fact]
        public void InsertGrowsTheSound_OverwriteKeepsItsLength_DeleteSelectionShrinksIt_AndUndoBringsItBack()
        {
            string file = Path.Combine(m_dir, "edit.wav");
            var engine = new AudioManager();
            engine.New(file, Pcm);
            RecordFor(engine, 400, engine.Record);
            int length = engine.SoundLength;

            // Overwriting about 100 ms from position 100 stays inside the roughly 400 ms sound, so
            // the length does not change.
            engine.SoundPosition = 100;
            engine.RecordMode = RecordMode.Overwrite;
            RecordFor(engine, 100, engine.Record);
            Assert.Equal(length, engine.SoundLength);

            engine.SoundPosition = 100;
            engine.RecordMode = RecordMode.Insert;
            // Insert mode grows the sound by about the recorded time, checked loosely because it
            // depends on thread timing.
            RecordFor(engine, 100, engine.Record);
            int inserted = engine.SoundLength - length;
            Assert.InRange(inserted, 80, 1000);

            // Start and end are given in reverse; the delete still removes 100 ms and leaves the
            // position at 100, the lower bound.
            engine.SelectionStart = 200;
            engine.SelectionEnd = 100;
            engine.DeleteSelection();
            Assert.Equal(length + inserted - 100, engine.SoundLength);
            Assert.True(engine.DeleteHappened);
            Assert.Equal(100, engine.SoundPosition);
            // Undo restores the full length and clears DeleteHappened.
            engine.UndoDeleteSelection();
            Assert.Equal(length + inserted, engine.SoundLength);
            Assert.False(engine.DeleteHappened);

            // With forced append, recording moves to the end even though the position was set to
            // 0.
            engine.ForceAppendMode = true;
            engine.SoundPosition = 0;
            engine.Record();
            Assert.Equal(engine.SoundLength, engine.SoundPosition);
            engine.Stop();
        }

        [Fact]
        public void IndexMarkersAndSpokenInstructionsAreSavedBesideTheSound_AndTheMarksAreVisitedInOrder()
        {
            string file = Path.Combine(m_dir, "marks.dss");
            var engine = new AudioManager();
            engine.New(file, SupportedAudioFormats.STANDARDPLAY.WaveFormatEx);
            RecordFor(engine, 600, engine.Record);
            // Standard Play is stored in blocks of 24 ms
            engine.SoundPosition = 96;
            engine.RecordIndexMarker();
            // Recording a marker twice at one position still leaves a single marker after saving
            // and reopening.
            engine.RecordIndexMarker();
            engine.SoundPosition = 384;
            RecordFor(engine, 200, engine.RecordSpokenInstruction);
            int[,] instructions = engine.SpokenInstructions;
            // The array holds one column per instruction, with the start in row 0 and the end in
            // row 1.
            Assert.Equal(1, instructions.GetLength(1));
            Assert.Equal(384, instructions[0, 0]);
            Assert.Equal(engine.SoundPosition, instructions[1, 0]);
            engine.Save();

            var reopened = new AudioManager();
            reopened.Open(file);
            Assert.Equal(new[] { 96 }, reopened.IndexMarkers);
            Assert.Equal(instructions, reopened.SpokenInstructions);
            // Forward jumps go through the marker at 96 and then the instruction start at 384, and
            // a backward jump returns to 96.
            reopened.GoToMark(true);
            Assert.Equal(96, reopened.SoundPosition);
            reopened.GoToMark(true);
            Assert.Equal(384, reopened.SoundPosition);
            reopened.GoToMark(false);
            Assert.Equal(96, reopened.SoundPosition);

            reopened.SelectionStart = 48;
            reopened.SelectionEnd = 144;
            // Deleting 48 to 144 ms removes the marker at 96 and moves the instruction start from
            // 384 back by 96 to 288.
            reopened.DeleteSelection();
            Assert.Empty(reopened.IndexMarkers);
            Assert.Equal(288, reopened.SpokenInstructions[0, 0]);
            reopened.Save();
            // The marks are stored in a file beside the sound with the .sin extension, which no
            // longer lists an index marker.
            Assert.DoesNotContain("INDEX", File.ReadAllText(Path.ChangeExtension(file, ".sin")));
        }

        [Fact]
        public void TheSpecialInstructionIsRecordedIntoItsOwnFile_TheEnginesStopLeavesIt_AndItPlaysToItsEnd()
        {
            var engine = new AudioManager();
            engine.New(Path.Combine(m_dir, "0001.dss"), SupportedAudioFormats.STANDARDPLAY.WaveFormatEx);
            var reported = new List<AudioState>();
            engine.AudioStateChanged += reported.Add;
            string instruction = Path.Combine(m_dir, "0001i.dss");
            string existence = null;
            engine.SpecialInstruction.SpecialInstructionFileExistenceChanged += f => existence = f;
            engine.SpecialInstruction.FileName = instruction;
            engine.SpecialInstruction.Record();
            Thread.Sleep(300);
            // Stopping the engine does not stop the special instruction recording, so no state
            // change reaches the engine's listeners yet.
            engine.Stop();
            Assert.Empty(reported);
            Thread.Sleep(300);
            // Only the special instruction's own Stop ends the recording and reports a single Stop
            // state.
            engine.SpecialInstruction.Stop();
            Assert.Equal(AudioState.Stop, Assert.Single(reported));
            Assert.True(File.Exists(instruction));
            Assert.Equal(instruction, existence);
            // Recording ran through both 300 ms waits, hence the lower bound of 550 ms.
            Assert.InRange(engine.SpecialInstruction.FileLength, 550, 2000);

            AudioState state = AudioState.Unknown;
            engine.SpecialInstruction.AudioStateChanged += s => state = s;
            engine.SpecialInstruction.Play();
            Assert.Equal(AudioState.SpecialInstructionPlayback, state);
            // Waiting the file's length plus 300 ms lets playback end by itself and report Stop,
            // which also adds a second entry to the engine's list.
            Thread.Sleep(engine.SpecialInstruction.FileLength + 300);
            Assert.Equal(AudioState.Stop, state);
            Assert.Equal(2, reported.Count);
            engine.SpecialInstruction.Delete();
            Assert.False(File.Exists(instruction));
        }

        [Fact]
        public void TheWindowsButtonsAndTheDevicesButtonsAreAnsweredByTheEngine_OnlyWhileItsDefaultHandlingIsOn()
        {
            string file = Path.Combine(m_dir, "buttons.wav");
            var engine = new AudioManager();
            engine.New(file, Pcm);
            RecordFor(engine, 100, engine.Record);
            // With default handling off for Finish, the call leaves the engine stopped; with it
            // on, Finish closes the file and saves the recording, so the file grows past its
            // header.
            engine.SetDefaultUIControlHandling(UIControlEvent.Finish, false);
            engine.Finish();
            Assert.Equal(AudioState.Stop, engine.State);
            engine.SetDefaultUIControlHandling(UIControlEvent.Finish, true);
            engine.Finish();
            Assert.Equal(AudioState.Close, engine.State);
            Assert.True(new FileInfo(file).Length > 44);

            engine.Open(file);
            var pedals = new FootControlDevice(2330);
            // Inserted at the front of the connected devices so this pedal is the one the engine
            // uses, and removed in the finally block so it does not leak into other tests.
            FootControlDevice.Connected.Insert(0, pedals);
            SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControlNormal, 2, SpeechMikeControlDeviceEvent.Insert);
            AudioControlDeviceEvent? reported = null;
            engine.AudioControlDeviceEventOccured += (e, t) => reported = e;
            // Before ActivateDeviceControl, pedal presses raise no event.
            pedals.PressPedal(2);
            Assert.Null(reported);
            engine.ActivateDeviceControl();
            try
            {
                // With default handling off the event still reaches the handler, and the test
                // expects Insert after this press; with it back on, the next press leaves the mode
                // at Overwrite.
                engine.SetDefaultControlDeviceHandling(AudioControlDeviceEvent.RecordModeChanged, AudioControlDeviceType.Plugged, false);
                pedals.PressPedal(2);
                Assert.Equal(AudioControlDeviceEvent.RecordModeChanged, reported);
                Assert.Equal(RecordMode.Insert, engine.RecordMode);
                engine.SetDefaultControlDeviceHandling(AudioControlDeviceEvent.RecordModeChanged, AudioControlDeviceType.Plugged, true);
                pedals.PressPedal(2);
                Assert.Equal(RecordMode.Overwrite, engine.RecordMode);
            }
            finally
            {
                engine.DeactivateDeviceControl();
                FootControlDevice.Connected.Remove(pedals);
            }
        }
    }
}

/*
 * Drives the correction window as the Worklist workflow opens it for a finished, recognized
 * dictation. The constructor writes three seconds of silent WAV, an RTF whose position bookmarks
 * give alpha, beta and gamma a second of sound each, and a property file; m_root comes from
 * SrWorklistTestBase. Each test passes OpenFromWorkflow a step that RunWithSteps hands forms to.
 * The step tells forms apart by type, clicks toolbar buttons or dialog controls, and closes forms
 * to end the run. The tests check playback highlighting, moving the play position by clicking,
 * finishing with an RTF export, and find.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SpExec.Recorder.Types.Audio;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Managers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.Workflow;
using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;

namespace SpeechExec.Tests.RecognitionUI
{
    /// <summary>
    /// The correction window as the Worklist opens it for a recognized dictation of the author: a WAV of three seconds and
    /// its recognized document, whose position bookmarks give each word a second of the sound.
    /// </summary>
    public class CorrectionWindowTests : SrWorklistTestBase
    {
        private readonly string m_dictation;

        public CorrectionWindowTests()
        {
            m_dictation = Path.Combine(m_root, "letter.wav");
            WriteWav(m_dictation, 3000);
            File.WriteAllText(Path.ChangeExtension(m_dictation, ".rtf"), @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 " +
                @"{\*\bkmkstart position_0_1000}{\*\bkmkend position_0_1000}alpha {\*\bkmkstart position_1000_1000}{\*\bkmkend position_1000_1000}beta " +
                @"{\*\bkmkstart position_2000_1000}{\*\bkmkend position_2000_1000}gamma}");
            File.WriteAllText(Path.ChangeExtension(m_dictation, ".xml"),
                "<NewDataSet><DictationProperties><PropertyIdentifier>Status</PropertyIdentifier><PropertyValue>13</PropertyValue></DictationProperties></NewDataSet>");
        }

        /// <summary>A sound file of silence of the length.</summary>
        internal static void WriteWav(string path, int milliseconds)
        {
            const int rate = 8000;
            // The data size counts 2 bytes per sample at 8000 Hz. For example, 3000 ms gives 8000
            // * 2 * 3 = 48000 bytes.
            int data = rate * 2 * milliseconds / 1000;
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write("RIFF".ToCharArray());
                // The RIFF size counts everything after this field: the 36 header bytes that
                // follow plus the data.
                writer.Write(36 + data);
                writer.Write("WAVEfmt ".ToCharArray());
                writer.Write(16);
                // Format 1 with 1 channel is PCM mono.
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(rate);
                // The byte rate is the rate times the block align of 2, which gives 16000.
                writer.Write(rate * 2);
                writer.Write((short)2);
                writer.Write((short)16);
                writer.Write("data".ToCharArray());
                writer.Write(data);
                writer.Write(new byte[data]);
            }
        }

        /// <summary>The workflow's choice for the dictation (Pro Worklist, author, recognized with its document), opened as the double click does.</summary>
        private void OpenFromWorkflow(Action<Form> step)
        {
            // The workflow must choose the correction window for these inputs, or the test stops
            // here.
            WorkflowDetails details = WorkflowHelper.GetWorkflowDetails(false, true, m_dictation, true, true, enDictationState.Done, false, true);
            Assert.Equal(WorkflowAction.CorrectionWindow, details.Action);
            RunWithSteps(() => WorkflowManager.openCorrectionWindow(m_dictation, details.IsReadOnly), step);
        }

        private static string Selected(Form form)
        {
            return ((FrmCorrection)form).CorrectionControl.GetSelectedText();
        }

        [Fact]
        public void PlayHighlightsTheWordAtThePlayPosition()
        {
            string highlighted = null;
            bool playing = false;
            OpenFromWorkflow(form =>
            {
                var correction = form as FrmCorrection;
                if (correction == null)
                    return;
                // The first call starts playback. Later calls wait until the position is between
                // 1200 and 1800 ms, which lies inside beta's 1000-2000 section.
                if (!playing)
                {
                    correction.CorrectionControl.ClickOnTheToolbar("statePlayPause");
                    playing = true;
                }
                else if (PlayManager.I.AudioManager.SoundPosition > 1200 && PlayManager.I.AudioManager.SoundPosition < 1800)
                {
                    highlighted = Selected(form);
                    form.Close();
                }
            });

            // Trim allows for the space after the word being part of the selection.
            Assert.Equal("beta", highlighted?.Trim());
            // Playing alone leaves the dictation state at Done.
            Assert.Equal(enDictationState.Done, StateOf(m_dictation));
        }

        [Fact]
        public void ClickingAWordMovesThePlayPositionToIt()
        {
            int position = -1;
            bool playing = false;
            OpenFromWorkflow(form =>
            {
                var correction = form as FrmCorrection;
                if (correction == null)
                    return;
                var editor = (RichTextBox)correction.Controls.Find("_tern", true)[0];
                if (!playing)
                {
                    // Placing the caret at the start of gamma before pressing play makes playback
                    // start from gamma's section.
                    editor.Select(editor.Text.IndexOf("gamma"), 0);
                    correction.CorrectionControl.ClickOnTheToolbar("statePlayPause");
                    playing = true;
                }
                else if (PlayManager.I.AudioState == AudioState.Playback)
                {
                    position = PlayManager.I.AudioManager.SoundPosition;
                    form.Close();
                }
            });

            // Gamma's section starts at 2000 ms, and the range allows for playback having moved on
            // before the position is read.
            Assert.InRange(position, 2000, 2600);
        }

        [Fact]
        public void FinishAsksWhatToDo_TheRtfFileChosenGetsTheCorrectedDocument()
        {
            string exported = Path.Combine(m_root, "corrected.rtf");
            OpenFromWorkflow(form =>
            {
                // Finish opens the finish dialog, where the third export option and OK lead to a
                // save dialog. Any other form is taken as that save dialog and saved to exported.
                if (form is FrmCorrection)
                {
                    ((FrmCorrection)form).CorrectionControl.ClickOnTheToolbar("finish");
                }
                else if (form is FrmCorrectionDictFinish)
                {
                    ((ComboBox)form.Controls.Find("cmbExportOptions", true)[0]).SelectedIndex = 2;
                    ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
                }
                else
                {
                    SaveAs(form, exported);
                }
            });

            // The exported RTF keeps both the position bookmarks and the text.
            Assert.Contains("position_1000_1000}", File.ReadAllText(exported));
            Assert.Contains("gamma", File.ReadAllText(exported));
            // Finishing sets the dictation to TranscriptionFinished.
            Assert.Equal(enDictationState.TranscriptionFinished, StateOf(m_dictation));
        }

        [Fact]
        public void FindSelectsTheNextPlaceOfTheText()
        {
            string selected = null;
            OpenFromWorkflow(form =>
            {
                // The selected == null check keeps find from being clicked again once the result
                // is read.
                if (form is FrmCorrection && selected == null)
                {
                    ((FrmCorrection)form).CorrectionControl.ClickOnTheToolbar("find");
                }
                else if (form is FrmRecognizerControlFind)
                {
                    ((FrmRecognizerControlFind)form).TextToFind = "GAMMA";
                    ((Button)form.Controls.Find("btnFindNext", true)[0]).PerformClick();
                    // Find runs in its own dialog, so the selection is read from the one open
                    // correction form. Closing both forms ends the run.
                    Form correction = Application.OpenForms.OfType<FrmCorrection>().Single();
                    selected = Selected(correction);
                    form.Close();
                    correction.Close();
                }
            });

            // "GAMMA" was searched and "gamma" is selected, so the search ignores case.
            Assert.Equal("gamma", selected);
        }
    }
}

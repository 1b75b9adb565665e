using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dragon.Engine;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
using Zentevik.GALNENIA.SpeechExec.Recognition.Models;
using Zentevik.GALNENIA.SpeechExec.Recognition.Resources;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Forms;
using Zentevik.GALNENIA.SpeechExec.SR.DragonPlugIn;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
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
    public class OnlineRecognitionTests : SrWorklistTestBase
    {
        private readonly string m_dictation;

        public OnlineRecognitionTests()
        {
            m_dictation = Path.Combine(m_root, "letter.dra");
            File.WriteAllText(m_dictation, "earlier phrase\n");
            File.WriteAllText(Path.ChangeExtension(m_dictation, ".xml"),
                "<NewDataSet><DictationProperties><PropertyIdentifier>Status</PropertyIdentifier><PropertyValue>1</PropertyValue></DictationProperties></NewDataSet>");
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
            RunWithSteps(() => WorkflowManager.openOnlineRecognizer(m_dictation, details.IsReadOnly), step);
        }

        private enDictationState StateOfDictation()
        {
            return StateOf(m_dictation);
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
            // the closed window's editor no longer hears the engine's correction dialog
            Assert.Null(typeof(OnlineRecognizerModel).GetField("BeforeShowCorrectionDialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(OnlineRecognizerModel.I));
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
                    SaveAs(form, exported);
                }
            });

            Assert.Contains("dear colleague", File.ReadAllText(exported));
            Assert.Equal(enDictationState.SpeechRecognitionFinished, StateOfDictation());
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

        /// <summary>
        /// Training a profile: the engine starts, the microphone of the new user is not set up, so its setup runs first (asked),
        /// then the general training, which hears the text read to it; the profile is marked trained.
        /// </summary>
        [Fact]
        public void TrainingRunsOnTheEngineAfterTheAudioSetup_TheProfileIsTrained()
        {
            InstallEngine("the text read for the training\n");
            bool trainingShown = false;
            RunWithSteps(() => TrainManager.I.TrainUser(null, new DragonProfile("Smith", "", 0, 0, "")), form =>
            {
                if (form is FrmCloseMessageBox)
                    trainingShown |= form.Text == RecognitionErrorStrings.DRAGON_DIALOG_GENERAL_TRAINING;
                else if (!(form is FrmInitSREngine))
                    AllControls(form).OfType<Button>().First(b => b.Text.Contains("Yes")).PerformClick(); // set the microphone up
            });

            Assert.True(trainingShown);
            Assert.True(TrainManager.I.IsProfileTrained("", "Smith", 0));
            Assert.True(File.Exists(Path.Combine(m_root, "users", "Smith", "audiosetup")));
        }

        [Fact]
        public void TrainingWithoutAnInstalledEngine_ShowsTheEnginesError()
        {
            string message = null;
            RunWithSteps(() => TrainManager.I.TrainUser(null, new DragonProfile("Smith", "", 0, 0, "")), form =>
            {
                if (form is FrmMessageWithLink)
                {
                    message = ((FrmMessageWithLink)form).Message;
                    form.Close();
                }
            });

            Assert.Equal(RecognitionErrorStrings.DRAGON_NOT_INSTALLED, message);
        }
    }
}

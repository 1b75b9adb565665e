using System;
using SpExec.Recorder.Extended.UI.Wpf.Interfaces;
using SpExec.Recorder.Extended.UI.Wpf.ViewModels;
using SpExec.Recorder.Extended.UI.Wpf.Views;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    /// <summary>
    /// A sequenced recording (a new dictation while the setting to start the next dictation automatically is on): the
    /// recorder shows 028's panel, and each new sequence asked for there finishes the dictation recorded so far and
    /// records on in the next new dictation.
    /// </summary>
    internal sealed class SequencedRecorder : ISequencedRecorder
    {
        /// <summary>
        /// Creates the panel (028's WPF SequencedRecorderControl) over its view model. The WPF control is made in this
        /// member alone, so that a program without WPF can put another panel in its place.
        /// </summary>
        internal static Func<SequencedRecordingVM, object> CreatePanel = createSequencedRecorderControl;

        internal SequencedRecorder(string dictFileSpec)
        {
            Trace.LogEnter("SequencedRecorder", "SequencedRecorder", "{0}", dictFileSpec);
            DictFileSpec = dictFileSpec;
            ViewModel = new SequencedRecordingVM(PlayRecController.I.Dictation);
            ViewModel.StartNewSequence += (sender, e) => StartNewSequence();
        }

        internal SequencedRecordingVM ViewModel { get; private set; }

        /// <summary>The dictation being recorded.</summary>
        internal string DictFileSpec { get; private set; }

        public void StartNewSequence()
        {
            Trace.LogEnter("SequencedRecorder", "StartNewSequence");
            string finished = DictFileSpec;
            ViewModel.PreviousDictationLength += PlayRecController.I.Dictation.FileLength;
            DictFileSpec = FunctionalityHandlers.newDictationFileSpec();
            PlayRecController.I.recordNextSequence(DictFileSpec);
            ViewModel.NumberOfSequences++;
            DictContWrapper.DictFileMan.CreateXMLFile(DictFileSpec);
            WorkflowManager.setDictationState(DictFileSpec, enDictationState.DictationInProgress, false,
                UserSettController.QuickAccess.Rules_ActiveAuthorProfileName, false);
            FunctionalityHandlers.closeRecordedDictation(finished, enDictationState.DictationFinished, null);
        }

        private static object createSequencedRecorderControl(SequencedRecordingVM viewModel)
        {
            return new SequencedRecorderControl { DataContext = viewModel };
        }
    }
}

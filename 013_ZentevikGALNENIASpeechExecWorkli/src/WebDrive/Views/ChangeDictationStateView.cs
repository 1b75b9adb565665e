/*
 * Applies one preset dictation state to each dictation file it is given. The target state and the
 * position-reset flag are read from a thread parameter object at construction.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;
using SpExec.WebDrive.Client.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views
{
    public class ChangeDictationStateView :
        WebDriveViewBase,
        IChangeDictationStateView
    {
        private enDictationState _newState;
        private bool _resetDictPos;

        /// <summary>
        /// With only a progress callback, both fields keep their defaults: the new state is the
        /// enum's default value and no position reset is requested.
        /// </summary>
        public ChangeDictationStateView(IProgressCallback progressForm) :
            base(progressForm)
        { }

        internal ChangeDictationStateView(
            ChangeDictationStateThreadParam changeDictationStateThreadParam)
            : base(changeDictationStateThreadParam.ProgressCallback)
        {
            _newState = changeDictationStateThreadParam.NewState;
            _resetDictPos = changeDictationStateThreadParam.ResetDictationPosition;
        }

        public void SetDictationState(string dictationFilePath)
        {
            // Fixed arguments true and an empty string are passed alongside the preset state and
            // the reset flag.
            WorkflowManager.setDictationState(dictationFilePath, _newState, true, "", _resetDictPos);
        }
    }
}

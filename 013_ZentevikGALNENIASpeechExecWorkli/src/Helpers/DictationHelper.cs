/*
 * Chooses how a dictation's state changes when its document is detached. Done and
 * TranscriptionPending become DictationFinished, with a warning naming the transcription-pending
 * state and a true flag. Any other state is passed through unchanged.
 */
using System;

using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.Dictation;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    public static class DictationHelper
    {
        public static DocumentDetachOption GetDictationStateOptionForDocumentDetach(enDictationState state)
        {
            if (state == enDictationState.Done || state == enDictationState.TranscriptionPending)
            {
                string warningMessage = string.Format(WLStrings.MESSAGE_WARNING_DETACH_CHANGES_DICT_STATE,
                           UICommonStrings.DICT_STATE_TRANSCRIPTION_PENDING.Replace("&", ""));
                return new DocumentDetachOption(enDictationState.DictationFinished, warningMessage, true);
            }

            return new DocumentDetachOption(state);
        }
    }
}

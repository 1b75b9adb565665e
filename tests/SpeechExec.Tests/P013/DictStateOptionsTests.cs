using System.Linq;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Dictation;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;

namespace SpeechExec.Tests.P013
{
    /// <summary>The states the change-state dialog offers for several selected dictations (DictStateHelper, as ChangeDictationStateVM asks it).</summary>
    public class DictStateOptionsTests
    {
        [Fact]
        public void SeveralDictations_OfferOnlyTheStatesAllAllow_WithTheirWarnings_TranscriptionFinishedLast()
        {
            // An author's speech-recognised dictation and a Dragon dictation, both transcribed, Dragon available.
            var options = DictStateHelper.GetStateOptions(true, new[] { true, false }, true,
                new[] { enDictationState.TranscriptionFinished, enDictationState.TranscriptionFinished },
                new[] { "/tmp/a.dss", "/tmp/b.dra" });

            Assert.Equal(new[] { enDictationState.SpeechRecognitionPending, enDictationState.CorrectionSuspended, enDictationState.TranscriptionFinished },
                options.Select(o => o.State).ToArray());
            Assert.Equal(new[] { true, true, false }, options.Select(o => o.HasWarning).ToArray());
        }
    }
}

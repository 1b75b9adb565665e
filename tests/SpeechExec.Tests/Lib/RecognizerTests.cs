/*
 * Checks that a recognizer run raises Conversion to agree on an audio format. When that handler
 * cancels, the run still ends with RecognitionDone marked cancelled and listing the source file.
 */
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.SR;
using Zentevik.GALNENIA.SpeechExec.SR.SMPlugIn;

namespace SpeechExec.Tests.Lib
{
    public class RecognizerTests
    {
        [Fact]
        public void RunAsksForConversionAndReportsCancelAtTheEnd()
        {
            IRecognizerEngine engine = new SMRecognizer(0);
            RecognitionDoneEventArg done = null;
            engine.Conversion += (ref ConversionEventArg e) =>
            {
                var existing = WAVEFORMATEX.Empty;
                existing.wFormatTag = 2;
                existing.nSamplesPerSec = 22050;
                WAVEFORMATEX accepted;
                // For an input with format tag 2 at 22050 Hz, the engine accepts format tag 1 at
                // the same rate.
                e.RecognizerEngine.GetAcceptedFormat(existing, out accepted, ref e.m_oConversionDataList[0]);
                Assert.Equal(1, accepted.wFormatTag);
                Assert.Equal(22050u, accepted.nSamplesPerSec);
                e.Cancel = true;
            };
            engine.RecognitionDone += e => done = e;

            // Both events must be raised before Recognize returns, because done is read right
            // after it.
            engine.Recognize("Smith", new[] { "a.dss" });

            Assert.True(done.Cancelled);
            Assert.Equal("a.dss", done.Files[0].m_sSourceFileName);
        }
    }
}

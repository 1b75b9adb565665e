/*
 * Checks how correction text relates to sound. Bookmarks named position_start_length get sound
 * sections, and the gaps between them are reported. Pictures get positions in the text that plain
 * selected text skips.
 */
using System.Linq;
using SubSystems.TE;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Managers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Controls;
using Zentevik.GALNENIA.SpeechExec.Recognition.WordProcessing;

namespace SpeechExec.Tests.RecognitionUI
{
    /// <summary>How the correction ties text to sound: the sound sections of the position bookmarks, the pictures of the text.</summary>
    public class CorrectionTextTests
    {
        [Fact]
        public void BookmarksTakeTheirSoundAndTheGapsBetweenThemAreLeftOver()
        {
            var bookmarks = new[] { new TernBookmark("position_500_1000", 0, 0, 1), new TernBookmark("position_2000_500", 0, 6, 2), new TernBookmark("BM_OTHER", 0, 9, 3) };

            // The bookmarks cover 500 to 1500 and 2000 to 2500 of 3000 ms, so the gaps are 0-500,
            // 1500-2000 and 2500-3000.
            var missing = new TextManager().ProcessSoundSections(bookmarks, 3000).OrderBy(m => m.Start).Select(m => m.Start + "-" + m.End);

            Assert.Equal(new[] { "0-500", "1500-2000", "2500-3000" }, missing);
            // The first section links to the gap that follows it.
            Assert.Equal(1500, bookmarks[0].SoundSection.NextMissingSection.Start);
            // BM_OTHER does not follow the position naming, so it gets no section.
            Assert.Null(bookmarks[2].SoundSection);
        }

        [Fact]
        public void APictureTakesOnePositionOfTheTextThatItsSelectedTextLeavesOut()
        {
            var tern = new Tern();
            tern.SetTerBuffer(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 caf\'e9 {\*\bkmkstart position_0_9}{\*\bkmkend position_0_9}x{\pict\pngblip 0102}y\par z}", "");

            // The picture sits at 6, because "café" takes 0 to 3, the space 4 and x 5.
            Assert.Equal(new[] { 6 }, tern.GetPicturesFromText().Select(p => p.RealPos));
            tern.SelectTerText(0, -1, int.MaxValue, -1, false);
            // The selected text runs x and y together with no mark for the picture, and ends the
            // paragraph with a newline.
            Assert.Equal("café xy\nz", tern.TerGetTextSel());
            Assert.Equal(5, tern.TerRowColToAbs(0, 5));
        }
    }
}

/*
 * Tests the static ToolbarHelper rules by calling each one with fixed arguments. No window or view
 * model is involved.
 */
using SpeechExec.Recognition.Settings.UI.Enums;
using SpeechExec.Recognition.Settings.UI.Toolbar;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums;

namespace SpeechExec.Tests.RecognitionUI
{
    /// <summary>The recognition window's tool rules: what the simple (read-only) window and a running dictation allow.</summary>
    public class RecognitionToolbarRulesTests
    {
        [Fact]
        public void DictationBlocksEditing_TheSimpleWindowNeitherDictatesNorFinishes()
        {
            // With the other arguments unchanged, Paste is refused while Recording and allowed
            // once Stopped. With a true first argument, Copy stays allowed during Recording.
            Assert.False(ToolbarHelper.IsCutCopyPasteMergeEnabled(false, RecognitionState.Recording, RTFToolbarItems.Paste, false, true));
            Assert.True(ToolbarHelper.IsCutCopyPasteMergeEnabled(false, RecognitionState.Stopped, RTFToolbarItems.Paste, false, true));
            Assert.True(ToolbarHelper.IsCutCopyPasteMergeEnabled(true, RecognitionState.Recording, RTFToolbarItems.Copy, true, false));
            Assert.False(ToolbarHelper.IsUndoRedoEnabled(true, RecognitionState.Stopped, RTFToolbarItems.Undo, true, true));

            // With a true first argument, Record and Finish are off while Close is on. Stop is off
            // when the state is already Stopped.
            Assert.False(ToolbarHelper.IsItemEnabled(true, RecognitionState.Stopped, RecorderToolbarItems.Record, false));
            Assert.False(ToolbarHelper.IsItemEnabled(true, RecognitionState.Stopped, RecorderToolbarItems.Finish, false));
            Assert.True(ToolbarHelper.IsItemEnabled(true, RecognitionState.Stopped, RecorderToolbarItems.Close, false));
            Assert.False(ToolbarHelper.IsItemEnabled(false, RecognitionState.Stopped, RecorderToolbarItems.Stop, false));
        }
    }
}

using System.Windows.Forms;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using RecognitionTextBox = Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls.RichTextBox;

namespace SpeechExec.Tests.RecognitionUI
{
    /// <summary>The recognition window's text editor: edits pushed on its undo stack are undone and redone, Ctrl shortcuts format the selection.</summary>
    public class RecognitionEditorTests
    {
        [Fact]
        public void EngineEditsAreUndoneAndRedoneStepByStep()
        {
            using (var box = new RecognitionTextBox())
            {
                box.Initialize();
                box.Text = "hello world";

                // Mono's text box ends a document restored from RTF with a line break, hence TrimEnd.
                // As the engine's MakeChanges does: push the document, then replace a range.
                box.AddToUndoStack();
                box.SelStart = 0;
                box.SelLength = 5;
                box.SelText = "goodbye";
                box.AddToUndoStack();
                box.SelStart = box.Text.Length;
                box.SelText = "!";

                Assert.Equal("goodbye world!", box.Text);
                box.Undo();
                Assert.Equal("goodbye world", box.Text.TrimEnd());
                box.Undo();
                Assert.Equal("hello world", box.Text.TrimEnd());
                Assert.False(box.CanUndo);
                box.Redo();
                Assert.Equal("goodbye world", box.Text.TrimEnd());
                Assert.True(box.CanRedo);

                box.Reset(box.TextRTF);
                Assert.False(box.CanUndo);
                Assert.False(box.CanRedo);
            }
        }

        [Fact]
        public void CtrlBoldFormatsTheSelectionAndIsReportedAsFormattingShortcut()
        {
            using (var form = new Form())
            using (var box = new RecognitionTextBox())
            {
                form.Controls.Add(box);
                box.Initialize();
                box.Text = "word";
                box.SelStart = 0;
                box.SelLength = 4;
                bool? reported = null;
                box.CustomKeyDown += (s, e, isFormatting) => reported = isFormatting;

                typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(box, new object[] { new KeyEventArgs(Keys.Control | Keys.B) });

                Assert.True(reported);
                Assert.True(box.SelBold);
                box.Undo();
                box.SelStart = 0;
                box.SelLength = 4;
                Assert.False(box.SelBold);
            }
        }
    }

    /// <summary>The engine's progress window runs its task once it is on screen and returns what the task set.</summary>
    public class EngineProgressWindowTests
    {
        [Fact]
        public void TheTaskRunsAfterTheWindowIsShownAndClosesIt()
        {
            using (var progress = new FrmInitSREngine())
            {
                int runs = 0;
                progress.SecondPaint += (s, e) =>
                {
                    runs++;
                    progress.DialogResult = DialogResult.OK;
                    progress.Close();
                };

                Assert.Equal(DialogResult.OK, progress.ShowDialog(null));
                Assert.Equal(1, runs);
            }
        }
    }
}

/*
 * Drives FrmTaskDialog modally, doing all the work in its Shown handler because ShowDialog blocks
 * until the form closes. CreateDialog sets up two tiles whose results are 5 and 7. The tests check
 * that clicking a tile returns its result, that CancelForm only closes once IsCancelable is set,
 * and that a tile function returning 0 leaves the dialog open.
 */
using System.Windows.Forms;
using SpeechExec.Core.UI.WinForms.Forms;
using Xunit;

namespace SpeechExec.Tests.CoreUIWinForms
{
    /// <summary>The task dialog as 004 and 013 use it: shown modally, closed by a tile or a key, returning the choice.</summary>
    public class FrmTaskDialogTests
    {
        private static FrmTaskDialog CreateDialog()
        {
            var dialog = new FrmTaskDialog { Title = "Delete", Message = "Delete the dictation?" };
            // The arguments are tile index, caption, description and the value ShowDialog returns
            // when that tile is chosen.
            dialog.SetButtonOptions(0, "Delete", "The file is removed.", 5);
            dialog.SetButtonOptions(1, "Keep", "Nothing changes.", 7);
            return dialog;
        }

        [Fact]
        public void ClickingATileClosesTheDialogWithItsResult()
        {
            using (var dialog = CreateDialog())
            {
                // The test expects "btn2" to be the tile set up at index 1, whose result 7 is what
                // ShowDialog returns.
                dialog.Shown += (sender, e) => ((Button)dialog.Controls.Find("btn2", true)[0]).PerformClick();

                Assert.Equal(7, dialog.ShowDialog());
                Assert.Equal("Delete the dictation?", dialog.Message);
            }
        }

        [Fact]
        public void EscapeCancelsOnlyACancelableDialog()
        {
            using (var dialog = CreateDialog())
            {
                dialog.Shown += (sender, e) =>
                {
                    // While the dialog is not cancelable, CancelForm leaves it open. After
                    // IsCancelable is set, the same call closes it with CancelID.
                    dialog.CancelForm();
                    Assert.True(dialog.Visible);
                    dialog.IsCancelable = true;
                    dialog.CancelForm();
                };

                Assert.Equal(FrmTaskDialog.CancelID, dialog.ShowDialog());
            }
        }

        [Fact]
        public void AFunctionalityReturningZeroKeepsTheDialogOpen()
        {
            using (var dialog = CreateDialog())
            {
                int calls = 0;
                // This overload replaces tile 0 with a function whose return value decides the
                // outcome. The first call returns 0 and the dialog stays open. The second returns
                // 3 and closes it with that result.
                dialog.SetButtonOptions(0, "Check", "", "", () => ++calls == 1 ? 0 : 3);
                dialog.Shown += (sender, e) =>
                {
                    dialog.ExecuteButtonFunctionality(0);
                    Assert.True(dialog.Visible);
                    dialog.ExecuteButtonFunctionality(0);
                };

                Assert.Equal(3, dialog.ShowDialog());
            }
        }
    }
}

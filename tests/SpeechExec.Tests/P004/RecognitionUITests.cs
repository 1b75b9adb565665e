/*
 * Tests recognition-window pieces that need no engine: the quick-commands parser, the finish
 * dialogs with their view models, and the stopping strip. The quick-commands tests fill an
 * UltraTree from the English resource list or from an inline list. The finish tests check that the
 * online and correction view models offer the same export list, and that the form and its view
 * model share the selected option.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTree;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Forms;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using UIResources = Zentevik.GALNENIA.SpeechExec.Recognition.UI.Properties.Resources;

namespace SpeechExec.Tests.RecognitionUI
{
    /// <summary>The quick-commands tree of the recognition window: the language's command list from the resources, parsed into groups and commands.</summary>
    public class QuickCommandsTests
    {
        [Fact]
        public void TheCommandListFillsTheTreeWithGroupsAndCommands()
        {
            var tree = new UltraTree();

            // The English resource parses into a single group with 17 commands, and its key is the
            // group index, an underscore and the name.
            QuickCommandsXml.Parse(UIResources.ResourceManager.GetString("QuickCommandsEN"), tree.Nodes);

            Assert.Equal(1, tree.Nodes.Count);
            Assert.Equal("Pro formats", tree.Nodes[0].Text);
            Assert.Equal("0_Pro formats", tree.Nodes[0].Key);
            Assert.Equal(17, tree.Nodes[0].Nodes.Count);
            Assert.Equal("Pro Date", tree.Nodes[0].Nodes[1].Text);
        }

        [Fact]
        public void EveryGroupGetsItsOwnCommands()
        {
            var tree = new UltraTree();

            // Each group's key prefix is its index, so the second group (index 1) keys its
            // commands "1_b1" and "1_b2".
            QuickCommandsXml.Parse("<groups><group name=\"A\"><command name=\"a1\"/></group><group name=\"B\"><command name=\"b1\"/><command name=\"b2\"/></group></groups>", tree.Nodes);

            Assert.Equal(new[] { "a1" }, tree.Nodes[0].Nodes.Select(n => n.Text).ToArray());
            Assert.Equal(new[] { "1_b1", "1_b2" }, tree.Nodes[1].Nodes.Select(n => n.Key).ToArray());
        }
    }

    /// <summary>The finish dialogs: the export choices the recognition and correction windows offer.</summary>
    public class FinishDialogTests
    {
        [Fact]
        public void BothFinishDialogsOfferTheFourExportsWithTheirTexts()
        {
            var online = new FinishDialogViewModel().ExportOptionList;
            var correction = new CorrectionFinishDialogViewModel().ExportOptionList;

            var expected = new[] { SRFinishExportMode.None, SRFinishExportMode.Clipboard, SRFinishExportMode.RtfFile, SRFinishExportMode.DocFile };
            // Both models list the same four modes in this order, which puts RtfFile at index 2
            // and DocFile at index 3.
            Assert.Equal(expected, online.Select(o => o.ID).ToArray());
            Assert.Equal(expected, correction.Select(o => o.ID).ToArray());
            Assert.Equal("Save as an RTF file", correction[2].Name);
            Assert.All(online, o => Assert.False(string.IsNullOrEmpty(o.Name)));
        }

        [Fact]
        public void ChoosingAnExportInTheFormSelectsItInTheViewModel()
        {
            var vm = new FinishDialogViewModel();
            using (var form = new FrmSrDictFinish(vm))
            {
                // Only the form's direct controls are searched, and exactly one combo editor must
                // be among them.
                var combo = form.Controls.OfType<ExecUltraComboEditor>().Single();

                combo.SelectedIndex = 3;

                // Choosing index 3 in the combo selects the view model's own option object, not a
                // copy.
                Assert.Same(vm.ExportOptionList[3], form.SelectedExportOption);
                // The form asks for the file to export to when the choice is a file.
                Assert.Equal(SRFinishExportMode.DocFile, form.SelectedExportOption.ID);
            }
        }

        [Fact]
        public void OkWithoutAFileExportClosesTheDialogAtOnce()
        {
            var vm = new FinishDialogViewModel();
            using (var form = new FrmSrDictFinish(vm))
            {
                // OK is clicked once the dialog is shown. The default choice is None, so the
                // dialog returns OK without a file step.
                form.Shown += (sender, e) => form.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();

                Assert.Equal(DialogResult.OK, form.ShowDialog());
                Assert.Equal(SRFinishExportMode.None, form.SelectedExportOption.ID);
            }
        }
    }

    /// <summary>The strip shown over the status bar while the recording stops.</summary>
    public class StoppingRecognitionTests
    {
        [Fact]
        public void TheStripCoversTheGivenPlaceAndSaysTheRecordingStops()
        {
            using (var form = new FrmStoppingRecognition(new Point(40, 50), 500, 23))
            {
                Assert.Equal(new Point(40, 50), form.Location);
                Assert.Equal(500, form.Width);
                Assert.Equal("Stopping the recording...", form.Controls.OfType<UltraStatusBar>().Single().Text);
                var progress = form.Controls.OfType<ProgressBar>().Single();
                // The progress bar ends 5 pixels inside the strip's right edge: 500 − 5 = 495.
                Assert.Equal(500 - 5, progress.Right);
            }
        }
    }
}

/*
 * Drives the started Worklist through its View menu to build, save, apply and remove filters on
 * the dictation list, then checks which rows stay visible. Each test first waits for the
 * dictations folder to load and list its three rows. It then opens the Filters page with a
 * callback that fills the page in through controls found by name or by button text. Visibility,
 * not row count, tells filtered rows apart, because the grid keeps hidden rows in Rows. One test
 * reuses a single user folder across two starts to check that a saved filter persists.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using UserSettingsClass = Zentevik.GALNENIA.SpeechExec.Common.UserSettings.UserSettings;

namespace SpeechExec.Tests.P013
{
    /// <summary>
    /// The dictation list's filters, made on the Filters page that View › Edit filter opens in the started Worklist, whose
    /// folder of dictations holds two by JS and one by SMITH.
    /// </summary>
    [Collection("Lib user folders")]
    public class FilterTests
    {
        /// <summary>Adds SMITH's dictation to the user's folder of dictations.</summary>
        private static void SmithsDictation(UserSettingsClass settings)
        {
            // The sound is 64 zero bytes, which is enough for the file to be listed; the author
            // comes from the property file beside it.
            string sound = Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, "Dictations", "third.wav");
            File.WriteAllBytes(sound, new byte[64]);
            // The property file has the same base name with .xml and holds one property, Author =
            // SMITH, which becomes the third row beside the two JS dictations.
            File.WriteAllText(Path.ChangeExtension(sound, ".xml"), "<NewDataSet><DictationProperties><PropertyIdentifier>Author</PropertyIdentifier>"
                + "<PropertyValue>SMITH</PropertyValue></DictationProperties></NewDataSet>");
        }

        /// <summary>
        /// Single throws when no control or more than one carries the name, so a renamed or
        /// duplicated control fails the test at once rather than acting on the wrong one.
        /// </summary>
        private static Control Named(Form form, string name)
        {
            return PreferencesTests.Descendants(form).Single(c => c.Name == name);
        }

        private static void Press(Form form, string text)
        {
            // Buttons are matched on their visible text, which must be unique among the form's
            // descendants for Single to succeed.
            PreferencesTests.Descendants(form).OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        /// <summary>
        /// The item must be one the combo holds: the Filters combo is given a filter name string
        /// and LogicalOperator an enum value, so their items must equal those values.
        /// </summary>
        private static void Choose(Form form, string comboName, object item)
        {
            ((ComboBox)Named(form, comboName)).SelectedItem = item;
        }

        /// <summary>Adds the condition to the new filter on the open Filters page.</summary>
        private static void AddCondition(Form preferences, string columnID, string value)
        {
            // The Column combo's items are GridColumn objects, so the wanted one is picked by
            // UniqueID, for example "Author" or "WL_FILENAME".
            var column = (ComboBox)Named(preferences, "Column");
            column.SelectedItem = column.Items.Cast<GridColumn>().Single(c => c.UniqueID == columnID);
            Named(preferences, "Value").Text = value;
            // The condition is added only on the button press, after both the column and the value
            // have been set.
            Press(preferences, "Add condition");
        }

        /// <summary>Saves the new filter of the open Filters page and chooses it as the default.</summary>
        private static void SaveAsDefault(Form preferences, string name)
        {
            // The name is typed before Save filter, and the filter can be chosen in the Filters
            // combo only once it has been saved; Set as default then acts on the chosen one.
            Named(preferences, "FilterName").Text = name;
            Press(preferences, "Save filter");
            Choose(preferences, "Filters", name);
            Press(preferences, "Set as default");
        }

        /// <summary>
        /// Opens a tool of the View top menu through the shared click helper; the answers handle
        /// the forms the click opens.
        /// </summary>
        private static void ClickView(StartedWorklist worklist, FunctionalityID tool, params Action<Form>[] answers)
        {
            SettingsCommandsTests.Click(worklist, MainToolbarInitHelper.MNU_VIEW_TOP, tool, answers);
        }

        private static void SelectDictations(StartedWorklist worklist)
        {
            // Selection waits for the node's DictationList, and the three rows awaited are the two
            // JS dictations plus SMITH's.
            Assert.True(worklist.WaitFor(() => FolderTreeController.getNode(StartedWorklist.DictationsFolderID).DictationList != null));
            worklist.Run(() => FolderTreeController.getNode(StartedWorklist.DictationsFolderID).Selected = true);
            Assert.True(worklist.WaitFor(() => MainGridController.ActiveGrid.Rows.Count == 3));
        }

        /// <summary>The authors of the rows the list shows.</summary>
        private static string[] ShownAuthors(StartedWorklist worklist)
        {
            // Rows the filter hides stay in Rows, so each row is kept only if the row at the same
            // index of the grid, seen as a DataGridView, is visible. Authors are sorted so
            // comparisons ignore list order: with Author is SMITH applied, three rows give just {
            // "SMITH" }.
            return worklist.Run(() => MainGridController.ActiveGrid.Rows.Where(row => ((DataGridView)MainGridController.ActiveGrid).Rows[row.Index].Visible)
                .Select(row => row.Cells["Author"].Value.ToString()).OrderBy(author => author).ToArray());
        }

        private static bool FilteredViewEnabled(StartedWorklist worklist)
        {
            // The test expects this to be false with no default filter and true once one is set;
            // Enabled is read on the UI thread through Run.
            return worklist.Run(() => worklist.Form.ToolbarMan.Tools[FunctionalityID.MNU_VIEW_FILTERED_VIEW.ID].SharedProps.Enabled);
        }

        [Fact]
        public void AFilterMadeAsDefault_FiltersTheListInFilteredView_AndIsThereAtTheNextStart()
        {
            // A fresh folder under the temp path, shared by both starts below, so the second start
            // sees the filter the first one saved.
            string userFolder = Path.Combine(Path.GetTempPath(), "se-wlfilter-" + Guid.NewGuid().ToString("N"));
            try
            {
                // SmithsDictation is handed to the first start only; the second start still waits
                // for three rows, so the files written here are expected to remain in the user's
                // folder.
                using (var worklist = new StartedWorklist(userFolder, false, SmithsDictation))
                {
                    SelectDictations(worklist);
                    Assert.False(FilteredViewEnabled(worklist));

                    ClickView(worklist, FunctionalityID.MNU_VIEW_EDIT_FILTER, preferences =>
                    {
                        // Edit filter is expected to open the Preferences form.
                        Assert.IsType<FrmPreferences>(preferences);
                        AddCondition(preferences, "Author", "SMITH");
                        SaveAsDefault(preferences, "Author is SMITH");
                        Press(preferences, "OK");
                    });
                    // Saving a default enables Filtered view but does not apply it yet, so all
                    // three rows stay visible.
                    Assert.True(FilteredViewEnabled(worklist));
                    Assert.Equal(new[] { "JS", "JS", "SMITH" }, ShownAuthors(worklist));

                    // Each click toggles Filtered view: on shows only SMITH, off shows all three,
                    // and the third click leaves it on as the first Worklist closes.
                    ClickView(worklist, FunctionalityID.MNU_VIEW_FILTERED_VIEW);
                    Assert.Equal(new[] { "SMITH" }, ShownAuthors(worklist));
                    ClickView(worklist, FunctionalityID.MNU_VIEW_FILTERED_VIEW);
                    Assert.Equal(new[] { "JS", "JS", "SMITH" }, ShownAuthors(worklist));
                    ClickView(worklist, FunctionalityID.MNU_VIEW_FILTERED_VIEW);
                }
                using (var worklist = new StartedWorklist(userFolder, false))
                {
                    SelectDictations(worklist);
                    // Right after the second start the list shows only SMITH, without any click on
                    // Filtered view.
                    Assert.Equal(new[] { "SMITH" }, ShownAuthors(worklist));

                    // the filter removed, there is no default: the list shows all and Filtered view is off
                    ClickView(worklist, FunctionalityID.MNU_VIEW_EDIT_FILTER, preferences =>
                    {
                        Choose(preferences, "Filters", "Author is SMITH");
                        Press(preferences, "Remove filter");
                        Press(preferences, "OK");
                    });
                    Assert.False(FilteredViewEnabled(worklist));
                    Assert.Equal(new[] { "JS", "JS", "SMITH" }, ShownAuthors(worklist));
                    // The saved filter list itself is empty, not just the default cleared.
                    Assert.Empty(worklist.Run(() => UserSettController.I.getFilterList().Filters));
                }
            }
            finally
            {
                // Runs whether or not the assertions pass, so the temp folder is removed either
                // way.
                Directory.Delete(userFolder, true);
            }
        }

        /// <summary>A dictation of the author arrives in the user's folder of dictations (written beside, then moved in, as a delivery puts it).</summary>
        private static void Arrives(string name, string author)
        {
            // GetTempFileName creates an empty file elsewhere; the property XML is written there
            // and moved in first, so the folder gets the complete .xml before the sound exists.
            string sound = Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, "Dictations", name + ".wav"), written = Path.GetTempFileName();
            File.WriteAllText(written, "<NewDataSet><DictationProperties><PropertyIdentifier>Author</PropertyIdentifier><PropertyValue>" + author
                + "</PropertyValue></DictationProperties></NewDataSet>");
            File.Move(written, Path.ChangeExtension(sound, ".xml"));
            // After the move the temporary path is free again, so it is reused for the 64-byte
            // sound, which is then moved in under the .wav name.
            File.WriteAllBytes(written, new byte[64]);
            File.Move(written, sound);
        }

        [Fact]
        public void DictationsArrivingInFilteredView_AreShownOnlyWhenTheyMeetTheFilter()
        {
            using (var worklist = new StartedWorklist(SmithsDictation))
            {
                SelectDictations(worklist);
                ClickView(worklist, FunctionalityID.MNU_VIEW_EDIT_FILTER, preferences =>
                {
                    AddCondition(preferences, "Author", "SMITH");
                    SaveAsDefault(preferences, "Author is SMITH");
                    Press(preferences, "OK");
                });
                // Filtered view is switched on right after the filter is saved, so the dictations
                // below arrive while the list is filtered.
                ClickView(worklist, FunctionalityID.MNU_VIEW_FILTERED_VIEW);
                Assert.Equal(new[] { "SMITH" }, ShownAuthors(worklist));

                Arrives("jones", "JONES");
                // A count of four means JONES's dictation was listed even though it stays hidden;
                // on timeout the message lists every file name the grid holds.
                Assert.True(worklist.WaitFor(() => MainGridController.ActiveGrid.Rows.Count == 4), "listed: "
                    + worklist.Run(() => string.Join(", ", MainGridController.ActiveGrid.Rows.Select(row => row.Cells["WL_FILENAME"].Value))));
                Assert.Equal(new[] { "SMITH" }, ShownAuthors(worklist));
                Arrives("smith2", "SMITH");
                Assert.True(worklist.WaitFor(() => MainGridController.ActiveGrid.Rows.Count == 5));
                // The new SMITH dictation meets the filter and shows at once, beside the first
                // one.
                Assert.Equal(new[] { "SMITH", "SMITH" }, ShownAuthors(worklist));

                ClickView(worklist, FunctionalityID.MNU_VIEW_FILTERED_VIEW);
                // Turning Filtered view off reveals every arrival, JONES included.
                Assert.Equal(new[] { "JONES", "JS", "JS", "SMITH", "SMITH" }, ShownAuthors(worklist));
            }
        }

        [Fact]
        public void AFilterOfAnyCondition_ShowsTheRowsThatMeetOneOfItsConditionsOnDifferentColumns()
        {
            using (var worklist = new StartedWorklist(SmithsDictation))
            {
                SelectDictations(worklist);
                // File name of the first listed row; the expected result below assumes it is one
                // of JS's dictations, since SMITH's row meets the Author condition anyway.
                string first = worklist.Run(() => MainGridController.ActiveGrid.Rows.First().Cells["WL_FILENAME"].Value.ToString());
                ClickView(worklist, FunctionalityID.MNU_VIEW_EDIT_FILTER, preferences =>
                {
                    // Or is chosen before any condition is added.
                    Choose(preferences, "LogicalOperator", FilterLogicalOperatorEnum.Or);
                    AddCondition(preferences, "Author", "SMITH");
                    AddCondition(preferences, "WL_FILENAME", first);
                    SaveAsDefault(preferences, "SMITH or the first");
                    Press(preferences, "OK");
                });
                ClickView(worklist, FunctionalityID.MNU_VIEW_FILTERED_VIEW);

                // Trace: SMITH's row meets Author = SMITH, the first JS row meets its file name,
                // and the other JS row meets neither, so { "JS", "SMITH" } is shown.
                Assert.Equal(new[] { "JS", "SMITH" }, ShownAuthors(worklist));
            }
        }
    }
}

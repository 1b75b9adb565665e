/*
 * Checks three parts of the shared Worklist UI code. The filtering tests turn a GridFilter into a
 * DataView row filter over a small in-memory table and check which authors it selects. They also
 * round-trip a filter list through Base64. The priority list tests check which level a priority
 * value falls in, both for the defaults and for a list read back from XML. The preferences test
 * stores values per role through one manager and reads them back through a second manager on the
 * same file.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using Infragistics.Win.UltraWinGrid;
using SpeechExec.Core.UI.WinForms.Styling;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Filtering;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.PriorityList;
using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;

namespace SpeechExec.Tests.Lib
{
    public class UICommonFilteringTests
    {
        /// <summary>
        /// Author keeps the default column type, while Priority and Created are typed so the
        /// factory can treat them as numbers and dates.
        /// </summary>
        private static GridColumnCollection columns()
        {
            return new GridColumnCollection
            {
                new GridColumn("AUTHOR", "Author"),
                new GridColumn("PRIORITY", "Priority") { Datatype = enGridColumnDataTypes.Integer },
                new GridColumn("CREATED", "Created") { Datatype = enGridColumnDataTypes.DateTime },
            };
        }

        private static DataTable table()
        {
            var t = new DataTable();
            t.Columns.Add("AUTHOR", typeof(string));
            t.Columns.Add("PRIORITY", typeof(int));
            t.Columns.Add("CREATED", typeof(DateTime));
            // This author holds a quote, brackets and a percent sign, which are all special in
            // DataView filter expressions. A match therefore shows they were escaped.
            t.Rows.Add("O'Brien [50%]", 15, new DateTime(2020, 1, 2));
            t.Rows.Add("Smith", 3, new DateTime(2021, 5, 6));
            t.Rows.Add("Jones", 0, new DateTime(2019, 3, 4));
            return t;
        }

        /// <summary>
        /// Builds the filter expression, applies it to a fresh table and returns the matching
        /// authors sorted by name. numeric receives the columns the factory reports as numeric.
        /// </summary>
        private static string[] authorsMatching(GridFilter filter, out StringCollection numeric)
        {
            numeric = new StringCollection();
            string expression = GridFilterStringFactory.createGridFilterString(filter, columns(), ref numeric);
            return new DataView(table(), expression, "AUTHOR", DataViewRowState.CurrentRows).Cast<DataRowView>().Select(r => (string)r["AUTHOR"]).ToArray();
        }

        [Fact]
        public void FilterStringSelectsTheRowsItsItemsDescribe()
        {
            var filter = new GridFilter
            {
                LogicalOperator = FilterLogicalOperatorEnum.Or,
                FilterItems = new[]
                {
                    new GridFilterItem { UniqueID = "AUTHOR", Operator = FilterComparisionOperator.Contains, Value = "'Brien [50%" },
                    new GridFilterItem { UniqueID = "PRIORITY", Operator = FilterComparisionOperator.Equals, Value = "3" },
                    new GridFilterItem { UniqueID = "NOT_A_COLUMN", Operator = FilterComparisionOperator.Equals, Value = "x" },
                }
            };
            // With Or, the Contains item picks O'Brien and Priority 3 picks Smith. The unknown
            // column adds nothing and raises no error. Sorting by author puts O'Brien before
            // Smith.
            Assert.Equal(new[] { "O'Brien [50%]", "Smith" }, authorsMatching(filter, out StringCollection numeric));
            // Only Priority is reported as numeric, not the text column and not the unknown one.
            Assert.Equal(new[] { "PRIORITY" }, numeric.Cast<string>().ToArray());

            filter.LogicalOperator = FilterLogicalOperatorEnum.And;
            filter.FilterItems = new[]
            {
                new GridFilterItem { UniqueID = "CREATED", Operator = FilterComparisionOperator.GreaterThan, Value = "2019-12-31" },
                new GridFilterItem { UniqueID = "PRIORITY", Operator = FilterComparisionOperator.LessThan, Value = "10" },
            };
            // With And, "created after 2019-12-31" drops Jones and "priority below 10" drops
            // O'Brien at 15. That leaves only Smith, at 3.
            Assert.Equal(new[] { "Smith" }, authorsMatching(filter, out numeric));
        }

        [Fact]
        public void FilterListKeepsItsDefaultFilterThroughBase64()
        {
            var list = new FilterList();
            var urgent = new GridFilter { Name = "Urgent", FilterItems = new[] { new GridFilterItem { UniqueID = "PRIORITY", Operator = FilterComparisionOperator.Equals, Value = "15" } } };
            list.Filters.Add(urgent);
            // Adding a filter does not make it the default; the default is found only through
            // DefaultFilterGuid.
            Assert.Null(list.DefaultFilter);
            list.DefaultFilterGuid = urgent.Guid;

            var read = new FilterList();
            // A fresh list reads the Base64 text, so the default must survive through its GUID
            // alone.
            read.FromBase64(list.ToBase64());

            Assert.Equal("Urgent", read.DefaultFilter.Name);
            Assert.Equal("15", read.DefaultFilter.FilterItems.Single().Value);
            // The quick filter is its own object, not the default that was read back.
            Assert.NotSame(read.QuickFilter, read.DefaultFilter);
            read.DefaultFilterGuid = read.QuickFilter.Guid;
            // Pointing the GUID at the quick filter makes DefaultFilter return that very object,
            // so the lookup covers the quick filter as well as the stored filters.
            Assert.Same(read.QuickFilter, read.DefaultFilter);
        }
    }

    public class UICommonPriorityListTests
    {
        [Fact]
        public void PriorityLevelsCoverTheValuesUpToTheNextLevel()
        {
            var list = new PriorityList();
            list.InitializeDefaults();
            // With the defaults, 0 and 14 are not urgent while 15 is, and 7 takes the middle
            // colour.
            Assert.False(list.IsUrgent(0));
            Assert.False(list.IsUrgent(14));
            Assert.True(list.IsUrgent(15));
            Assert.Equal(CommonFileListGridStyleConstants2019.PrioMidForeColor.ToArgb(), list.GetColor(7).ToArgb());

            // The higher level is listed first, yet each value must still land in the right level
            // after reading.
            var stored = new PriorityList
            {
                Items = new List<PriorityItem>
                {
                    new PriorityItem { Value = 5, Name = "High", ColorArgb = unchecked((int)0xFF102030), IsUrgent = true },
                    new PriorityItem { Value = 0, Name = "Normal", ColorArgb = unchecked((int)0xFF000000) },
                }
            };
            var read = new PriorityList();
            read.fromBase64(Base64Helper.ToBase64WithXmlSerializer(stored));
            // 4 lies in the Normal level, which runs from 0 to below 5 and is not urgent. 9 lies
            // in the High level from 5 up, so it is urgent and takes High's colour.
            Assert.False(read.IsUrgent(4));
            Assert.True(read.IsUrgent(9));
            Assert.Equal(unchecked((int)0xFF102030), read.GetColor(9).ToArgb());
        }
    }

    public class UICommonLocalPreferencesTests
    {
        [Fact]
        public void StoredPreferencesLoadBackFromTheFileAndStayPerRole()
        {
            // The folder is not created here, so the stores below must create it for the second
            // manager to read anything. finally removes it only if it exists.
            string dir = Path.Combine(Path.GetTempPath(), "uicommon-prefs-" + Guid.NewGuid().ToString("N"));
            string file = Path.Combine(dir, "LocalPreferences.xml");
            try
            {
                var prefs = new LocalPreferencesManager(file);
                // Nothing is stored yet, so the lookup gives null rather than a default.
                Assert.Null(prefs.loadUIItemInfo(1, "TREE"));
                prefs.storeUIItemInfo(1, "TREE", false);
                prefs.storeSelectedFolderInfo(1, FolderType.AUTH_ARCHIVE_FOLDER, @"C:\dict\archive");
                prefs.storeFolderExpandedStateInfo(1, WorklistAppType.Standard, "node1", true);
                prefs.storeFolderExpandedStateInfo(1, WorklistAppType.Pro, "node1", false);
                DateTime lastRun = new DateTime(2024, 2, 3, 4, 5, 6);
                prefs.storeUpdaterInfo(1, "APP", lastRun);
                prefs.storeFilteringInfo(1, true, new GridFilter { Name = "Mine" });
                // Only the Pro expanded states are cleared; the Standard state for the same node
                // stays.
                prefs.clearFolderExpandedStateInfo(1, WorklistAppType.Pro);

                // A second manager on the same file sees every store, so each store call writes
                // the file without a separate save.
                var read = new LocalPreferencesManager(file);
                Assert.False(read.loadUIItemInfo(1, "TREE").Visible);
                // Values are kept per role, and role 2 has nothing stored.
                Assert.Null(read.loadUIItemInfo(2, "TREE"));
                // Assert.Same requires the loaded folder type to be the same instance as the
                // stored one, not just an equal copy.
                Assert.Same(FolderType.AUTH_ARCHIVE_FOLDER, read.loadSelectedFolderInfo(1).StoredFolderType);
                Assert.Equal(@"C:\dict\archive", read.loadSelectedFolderInfo(1).StoredFolderPath);
                Assert.True(read.loadFolderExpandedStateInfo(1, WorklistAppType.Standard, "node1").IsExpanded);
                Assert.Null(read.loadFolderExpandedStateInfo(1, WorklistAppType.Pro, "node1"));
                Assert.Equal(lastRun, read.loadUpdaterInfo(1, "APP").LastRunDateTime);
                Assert.True(read.loadFilteringInfo(1).FilterActive);
                Assert.Equal("Mine", read.loadFilteringInfo(1).Filter.Name);
                // Hidden properties were never stored, yet the result is an empty list rather than
                // null.
                Assert.Empty(read.loadHiddenDictationPropertiesInfo(1).HiddenPropertyIDs);
            }
            finally
            {
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
        }
    }
}

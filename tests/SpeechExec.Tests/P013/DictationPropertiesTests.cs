/*
 * Exercises the dictation property layer against a temporary root folder that the current user's
 * registry names as SEERoot. Each test writes a property configuration and dictations with their
 * XML, then initialises GroupSettingsManager and then DictContWrapper. Dispose removes the
 * registry value, deinitialises both in reverse order, clears USER_ROOT_FOLDER and deletes the
 * folder, so the static state of one test does not reach the next. The tests check, in turn, the
 * recorder panel fields, the properties dialog driven through a timer on a WinForms thread, and
 * the property cache saved and reloaded.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using SpeechExec.Tests.P022;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.DictPropUI;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;

namespace SpeechExec.Tests.P013
{
    /// <summary>
    /// A dictation's properties as the Worklist reads them: the group settings find the property configuration,
    /// DictContWrapper loads it and gives the recorder panel its fields from the dictation's XML file; the property
    /// cache is kept from one start to the next.
    /// </summary>
    [Collection("Lib user folders")]
    public class DictationPropertiesTests : IDisposable
    {
        /// <summary>
        /// Registry path under the current user where the SEERoot value is set and later removed.
        /// </summary>
        private const string KEY = @"SOFTWARE\Zentevik Speech\SpeechExec";
        /// <summary>
        /// Each test gets its own instance and so its own uniquely named folder.
        /// </summary>
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "se-wl-props-" + Guid.NewGuid().ToString("N"));

        public DictationPropertiesTests()
        {
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            // OpenSubKey returns null when the key is missing, hence the null check; DeleteValue
            // with false does not throw if the value is already gone.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KEY, true))
                key?.DeleteValue("SEERoot", false);
            DictContWrapper.deinitialize();
            GroupSettingsManager.Deinitialize();
            // Cleared so that later tests do not inherit this root.
            DirectoryHelper.USER_ROOT_FOLDER = null;
            Directory.Delete(m_root, true);
        }

        [Fact]
        public void TheRecorderPanelFields_AreTypedByTheConfiguration_AndCarryTheDictationsValues()
        {
            // The English configuration embedded in the DictController assembly is copied in under
            // the file name the group settings look for.
            using (Stream config = typeof(DictationPropertyControl).Assembly.GetManifestResourceStream("Zentevik.GALNENIA.SpeechExec.DictController.DictPropConfig_en.xml"))
            using (FileStream file = File.Create(Path.Combine(m_root, GroupSettingsManager.DICT_PROP_CONFIG_FILE_NAME)))
                config.CopyTo(file);
            // CreateSubKey opens the key, or creates it if it is missing.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
                key.SetValue("SEERoot", m_root);
            string dictation = Path.Combine(m_root, "letter.dss");
            File.WriteAllBytes(dictation, new byte[16]);
            File.WriteAllText(Path.ChangeExtension(dictation, ".xml"),
                "<NewDataSet>" +
                "<DictationProperties><PropertyIdentifier>Priority</PropertyIdentifier><PropertyValue>12</PropertyValue></DictationProperties>" +
                "<DictationProperties><PropertyIdentifier>Status</PropertyIdentifier><PropertyValue>2</PropertyValue></DictationProperties>" +
                "<DictationProperties><PropertyIdentifier>Department</PropertyIdentifier><PropertyValue>Cardiology</PropertyValue></DictationProperties>" +
                "</NewDataSet>");

            GroupSettingsManager.Initialize();
            DictContWrapper.initialize();
            // Four identifiers are requested, one of them unknown to the configuration.
            SpExec.Property.Interface.IDictationProperty[] fields = DictContWrapper.GetProperties(DictContWrapper.getDictationPropertyObject(dictation),
                new[] { "Department", "NoSuchProperty", "Priority", "Status" });

            // The unknown identifier is dropped and the rest come back in the order they were
            // asked for.
            Assert.Equal(new[] { "Department", "Priority", "Status" }, fields.Select(f => f.PropertyId).ToArray());
            Assert.Equal("Cardiology", fields[0].Value);
            Assert.False(fields[0].IsReadOnly);
            // Priority comes back as the number 12, not the string, with two constraints whose
            // validation values are 0 and 15.
            Assert.Equal(12, fields[1].Value);
            Assert.Equal(new object[] { 0d, 15d }, fields[1].Constraints.Select(c => c.ValidationValue).ToArray());
            Assert.True(fields[2].IsReadOnly);
            // Status "2" is shown through the configuration's enum as its display text.
            Assert.Equal("Dictation suspended", ((SpExec.Property.UI.ViewModels.EnumDictationProperty)fields[2]).EnumValue.DisplayValue);
        }

        [Fact]
        public void ThePropertiesDialog_OffersTheConfiguredChoices_AndStoresTheChosenOnesValue()
        {
            // A minimal configuration: Worktype as an enum, 1 Letter and 2 Report, that the author
            // can edit, and a free Comments string.
            File.WriteAllText(Path.Combine(m_root, GroupSettingsManager.DICT_PROP_CONFIG_FILE_NAME),
                "<DictationPropertyConfiguration>" +
                "<Property Identifier='Worktype' Type='Enum' DisplayName='Worktype' EditableByAuthor='true' EditableByTranscriptionist='false' RequiredByAuthor='false' RequiredByTranscriptionist='false'>" +
                "<EnumValue Value='1' Identifier='Letter' /><EnumValue Value='2' Identifier='Report' /></Property>" +
                "<Property Identifier='Comments' Type='String' DisplayName='Comments' EditableByAuthor='true' EditableByTranscriptionist='true' RequiredByAuthor='false' RequiredByTranscriptionist='false' />" +
                "</DictationPropertyConfiguration>");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
                key.SetValue("SEERoot", m_root);
            string dictation = Path.Combine(m_root, "letter.dss");
            File.WriteAllBytes(dictation, new byte[16]);
            File.WriteAllText(Path.ChangeExtension(dictation, ".xml"),
                "<NewDataSet><DictationProperties><PropertyIdentifier>Worktype</PropertyIdentifier><PropertyValue>1</PropertyValue></DictationProperties></NewDataSet>");
            GroupSettingsManager.Initialize();
            DictContWrapper.initialize();

            // as WorkflowManager opens it for a new dictation
            DictationPropertyUI ui = DictContWrapper.DictPropUI;
            // The author role is the one this configuration lets edit Worktype.
            ui.Role = Zentevik.GALNENIA.SpeechExec.Shared.enWorklistUserRoleEnum.Author;
            ui.OKButtonCaption = "Start";
            ui.PrepareDialogBox(new[] { dictation }, false, false);
            string okText = null;
            object[] offered = null;
            object shown = null;
            // The timer ticks every 100 ms while ShowDialogBox's modal loop runs, until the
            // properties form exists.
            WinFormsTestThread.Run(() =>
            {
                using (var timer = new Timer { Interval = 100 })
                {
                    timer.Tick += (s, e) =>
                    {
                        FrmPropertyList form = Application.OpenForms.OfType<FrmPropertyList>().FirstOrDefault();
                        if (form == null)
                            return;
                        // Stopped first so the handler acts on the form only once.
                        timer.Stop();
                        okText = form.OKButton.Text;
                        // Rows carry their Property in Tag; the Worktype row is found by UniqueID.
                        DataGridViewRow worktype = form.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>()
                            .First(r => ((Property)r.Tag).UniqueID == "Worktype");
                        // as gives null for a cell that is not a combo box, which leaves offered
                        // null.
                        var choice = worktype.Cells[1] as DataGridViewComboBoxCell;
                        offered = choice?.Items.Cast<object>().ToArray();
                        shown = worktype.Cells[1].Value;
                        // Set by display text; the save below is expected to store its value "2".
                        worktype.Cells[1].Value = "Report";
                        form.CloseWithOK();
                    };
                    timer.Start();
                    ui.ShowDialogBox(null);
                }
            });

            Assert.Equal("Start", okText);
            Assert.Equal(new object[] { "Letter", "Report" }, offered);
            Assert.Equal("Letter", shown);
            Assert.False(ui.DialogCanceled);
            ui.SaveDictationProperties();
            // A fresh DictationProperty reads the XML again, so this checks what was written to
            // disk.
            Assert.Equal("2", new Zentevik.GALNENIA.SpeechExec.DictController.DictationProperty(dictation).Worktype);
        }

        private string WriteDictation(string name, string author)
        {
            // A DSS dictation of 16 zero bytes whose XML holds only the author.
            string dictation = Path.Combine(m_root, name + ".dss");
            File.WriteAllBytes(dictation, new byte[16]);
            File.WriteAllText(Path.ChangeExtension(dictation, ".xml"),
                "<NewDataSet><DictationProperties><PropertyIdentifier>Author</PropertyIdentifier><PropertyValue>" + author + "</PropertyValue></DictationProperties></NewDataSet>");
            return dictation;
        }

        [Fact]
        public void TheSavedPropertyCache_IsTakenBackAtTheNextStart_ButNotForADictationChangedSince()
        {
            // The user root sets where the cache is saved, under its local preference folder.
            DirectoryHelper.USER_ROOT_FOLDER = m_root;
            Directory.CreateDirectory(DirectoryHelper.LOCAL_USER_PREF_FOLDER);
            string kept = WriteDictation("kept", "JS"), changed = WriteDictation("changed", "JS");
            // Set only in memory, not in the XML, so the cache alone holds this value.
            DictContWrapper.getDictationPropertyObject(kept).Author = "in the cache";
            DictContWrapper.getDictationPropertyObject(changed).Author = "in the cache";
            DictContWrapper.saveDictationCache();

            WriteDictation("changed", "on disk");
            // The rewritten XML is dated one minute ahead, so it is surely newer than the saved
            // cache.
            File.SetLastWriteTimeUtc(Path.ChangeExtension(changed, ".xml"), DateTime.UtcNow.AddMinutes(1));
            DictContWrapper.initDictationCaching();

            // The kept dictation's XML still holds the other author, so this value can only have
            // come from the cache.
            Assert.Equal("in the cache", DictContWrapper.getDictationPropertyObject(kept).Author);
            Assert.Equal("on disk", DictContWrapper.getDictationPropertyObject(changed).Author);
        }
    }
}

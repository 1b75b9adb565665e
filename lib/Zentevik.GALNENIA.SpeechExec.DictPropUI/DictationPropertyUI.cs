/*
 * Runs one edit of dictation properties through three calls in order. PrepareDialogBox builds
 * PreparedProperties from the configuration and the files, and ShowDialogBox copies the visible
 * ones into m_shown, shows them in a FrmPropertyList and keeps the result in m_edited only on OK.
 * SaveDictationProperties then writes the properties whose text differs from m_shown. m_files,
 * m_shown and m_edited carry state between these calls, and each PrepareDialogBox clears m_edited,
 * so saving without a later OK writes nothing. Values are formatted for display and parsed back on
 * save through PropertyValueFormatter.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

namespace Zentevik.GALNENIA.SpeechExec.DictPropUI
{
    /// <summary>
    /// The dictation properties dialog. PrepareDialogBox reads the properties of one or more dictations (the
    /// configured properties, the value where all dictations agree), ShowDialogBox lets the user edit them (the
    /// CloseDialogBox handlers may keep it open), and SaveDictationProperties writes the edits to the dictations.
    /// </summary>
    public class DictationPropertyUI
    {
        /// <summary>
        /// Matched against configuration identifiers: ShowAuthorAsLocked makes this property
        /// read-only, and MAIN_DOCUMENT_PROPERTY is left out unless showMainDocument is set.
        /// </summary>
        private const string AUTHOR_PROPERTY = "Author";
        private const string MAIN_DOCUMENT_PROPERTY = "MainDocumentFileName";

        private DictationPropertyConfiguration m_configuration;
        /// <summary>
        /// Empty rather than null until PrepareDialogBox, so the title and save paths see no files.
        /// </summary>
        private string[] m_files = new string[0];
        /// <summary>
        /// The values as first shown, the baseline that SaveDictationProperties compares edits
        /// against.
        /// </summary>
        private PropertyColl m_shown;
        /// <summary>
        /// Set only when the dialog ends with OK; null means there is nothing to save.
        /// </summary>
        private PropertyColl m_edited;

        public event DictPropDialogButtonPressedEventHandler CloseDialogBox;
        /// <summary>Raised by the dialog's visibility button; the handler gives the properties to hide and their order.</summary>
        public event EditDictationPropertiesVisibilityAndOrderEventHandler EditDictationPropertiesVisibilityAndOrder;
        /// <summary>Each dictation's properties as they are read, before the dialog takes their values.</summary>
        public event Action<IDictationProperty> PropertiesLoaded;
        /// <summary>The audio panel's play button; true for the special instruction.</summary>
        public event Action<bool> AudioCommonPlayButtonClick;
        public event Action AudioStopPlayback;

        public enWorklistUserRoleEnum Role { get; set; }
        /// <summary>The properties offered; null for all the configuration holds.</summary>
        public StringCollection AllowedDictPropIDs { get; set; }
        public string[] HiddenPropertyIDs { get; set; }
        public string[] PropertiesOrder { get; set; }
        public bool ShowAsLocked { get; set; }
        public bool ShowAuthorAsLocked { get; set; }
        public bool DisplayDictPropsOnly { get; set; }
        public bool DisplayFileNameInTitle { get; set; } = true;
        public string EditedPropertyID { get; set; }
        public bool EnableCopyToClipboard { get; set; } = true;
        public bool EnableEditVisibility { get; set; } = true;
        public string OKButtonCaption { get; set; }
        public bool OKButtonVisible { get; set; } = true;
        public bool ShowWelcomeHelp { get; set; }
        public bool SkipAllVisible { get; set; }
        public bool CurrentDictHasMandatoryProperty { get; set; }
        public bool RemainingDictsHaveMandatoryProperty { get; set; }
        /// <summary>
        /// Starts true and is set true again by each PrepareDialogBox, so it reads canceled until a
        /// show ends with OK.
        /// </summary>
        public bool DialogCanceled { get; private set; } = true;
        /// <summary>Set when the dialog was left with Skip all.</summary>
        public bool SkipAllCanceled { get; private set; }
        private bool AudioPanelVisible { get; set; }

        /// <summary>The properties PrepareDialogBox read, with their stored values.</summary>
        public PropertyColl PreparedProperties { get; private set; }

        public void SetAudioPanelVisible(bool visible)
        {
            AudioPanelVisible = visible;
            // Hiding the panel also stops any playback.
            if (!visible)
                AudioStopPlayback?.Invoke();
        }

        /// <summary>Whether the property is one this dialog offers.</summary>
        public bool IsPropertyEnabled(string propertyID)
        {
            // A property is offered only if the configuration defines it and, when an allow list
            // is set, the list names it.
            return Configuration.Properties.Any(p => p.PropertyIdentifier == propertyID)
                && (AllowedDictPropIDs == null || AllowedDictPropIDs.Contains(propertyID));
        }

        public void PrepareDialogBox(string dictFile, bool showMainDocument)
        {
            // A single file is prepared without bypassing locks.
            PrepareDialogBox(new[] { dictFile }, showMainDocument, false);
        }

        /// <param name="bypassLock">Edit the dictations even if one of them is locked.</param>
        public void PrepareDialogBox(string[] dictFiles, bool showMainDocument, bool bypassLock)
        {
            // Clears the outcome of any earlier dialog, so stale edits are not saved to these
            // files.
            m_files = dictFiles;
            m_edited = null;
            DialogCanceled = true;
            SkipAllCanceled = false;
            // Each file is read now, and PropertiesLoaded sees each dictation before its values
            // are taken below.
            List<IDictationProperty> dicts = dictFiles.Select(f => (IDictationProperty)new DictationProperty(f)).ToList();
            foreach (IDictationProperty dict in dicts)
                PropertiesLoaded?.Invoke(dict);
            // One locked dictation, unless bypassed, makes every property read-only for the whole
            // set.
            bool locked = ShowAsLocked || (!bypassLock && dicts.Any(d => d.Locked));
            // Every role other than Transcriptioninst uses the author's editable and required
            // flags.
            bool author = Role != enWorklistUserRoleEnum.Transcriptioninst;

            var properties = new PropertyColl();
            foreach (IDictationPropertyInformation info in Configuration.Properties)
            {
                string id = info.PropertyIdentifier;
                if (!IsPropertyEnabled(id) || (!showMainDocument && id == MAIN_DOCUMENT_PROPERTY))
                    continue;
                // Example: values A, A, B give two distinct values, so the field shows empty; A,
                // A, A show A.
                string[] values = dicts.Select(d => ValueOf(d, id)).Distinct().ToArray();
                properties.Add(new Property(id)
                {
                    Name = info.DisplayName,
                    Value = values.Length == 1 ? values[0] : "",
                    Type = info.Type,
                    Editable = !locked && (author ? info.EditableByAuthor : info.EditableByTranscriptionist)
                               && !(ShowAuthorAsLocked && id == AUTHOR_PROPERTY),
                    Required = author ? info.RequiredByAuthor : info.RequiredByTranscriptionist,
                    EnumValues = info.EnumValues == null ? null : Choices(info.EnumValues),
                });
            }
            PreparedProperties = properties;
        }

        public void ShowDialogBox(IWin32Window owner)
        {
            ShowDialogBox(owner, false);
        }

        public void ShowDialogBox(IWin32Window owner, bool topMost)
        {
            // Built anew on each show, so hidden IDs and order set since the prepare take effect.
            m_shown = Shown();
            // Judged on the formatted shown values, before the user edits anything.
            bool filledBeforeShow = m_shown.All(p => !p.Required || !string.IsNullOrEmpty(p.Value));

            using (var form = new FrmPropertyList())
            {
                // The file name appears only for a single dictation; several files get the generic
                // title.
                form.Text = DisplayFileNameInTitle && m_files.Length == 1 ? Path.GetFileName(m_files[0]) : "Dictation properties";
                form.TopMost = topMost;
                form.Properties = m_shown;
                if (!string.IsNullOrEmpty(OKButtonCaption))
                    form.OKButton.Text = OKButtonCaption;
                form.OKButton.Visible = OKButtonVisible;
                form.Controls.Add(CreateExtraButtons(form));
                string hint = Hint();
                if (hint.Length > 0)
                    form.Controls.Add(new Label { Dock = DockStyle.Top, Height = 40, Text = hint });
                // Runs once the form has been shown, handing the requested property ID to the
                // form.
                if (!string.IsNullOrEmpty(EditedPropertyID))
                    form.Shown += (s, e) => form.editProperty(EditedPropertyID);
                // OK goes to the CloseDialogBox handlers with the form's edited properties;
                // setting Cancel there keeps the dialog open.
                form.OKButtonClick += e =>
                {
                    var args = new DictPropDialogButtonPressedEventArgs(enDictPropDialogPressedButtonEnum.OK, e.Properties, filledBeforeShow);
                    CloseDialogBox?.Invoke(args);
                    e.Cancel = args.Cancel;
                };
                form.FormClosing += (s, e) =>
                {
                    // An OK close was already judged by the OKButtonClick handler, so only other
                    // closes are checked here.
                    if (form.DialogResult == DialogResult.OK)
                        return;
                    var args = new DictPropDialogButtonPressedEventArgs(enDictPropDialogPressedButtonEnum.CloseNoOK, m_shown, filledBeforeShow);
                    CloseDialogBox?.Invoke(args);
                    e.Cancel = args.Cancel;
                    // A refused close clears SkipAllCanceled, so a Skip all that the handler
                    // rejected does not carry into a later close.
                    if (e.Cancel)
                        SkipAllCanceled = false;
                };
                // Anything but OK, including Skip all and the close box, counts as canceled and
                // leaves m_edited as PrepareDialogBox left it.
                DialogCanceled = form.ShowDialog(owner) != DialogResult.OK;
                if (!DialogCanceled)
                    m_edited = form.Properties;
            }
            // Playback is stopped once the dialog is gone, whatever the result.
            if (AudioPanelVisible)
                AudioStopPlayback?.Invoke();
        }

        public void SaveDictationProperties()
        {
            SaveDictationProperties(enPropertySaveMode.ForceSave);
        }

        public void SaveDictationProperties(enPropertySaveMode saveMode)
        {
            // Saves to every file the last PrepareDialogBox read.
            SaveDictationProperties(saveMode, m_files.ToList());
        }

        /// <summary>
        /// Writes the edited properties to the dictations. A property is written where it was edited: with several
        /// dictations, a property left as shown keeps each dictation's own value.
        /// </summary>
        public void SaveDictationProperties(enPropertySaveMode saveMode, List<string> dictFiles)
        {
            // Nothing is written unless the last dialog ended with OK.
            if (m_edited == null)
                return;
            PropertyValueFormatter formatter = PropertyCollectionValueFormatter.I.Formatter;
            foreach (string file in dictFiles)
            {
                IDictationProperty dict = new DictationProperty(file);
                // Compared as formatted text against m_shown, which EditVisibility rebuilds in
                // step with the form; Parse turns the shown text back into the stored form, for
                // example a boolean's true text into True.
                foreach (Property p in m_edited.Where(p => p.Editable && p.Value != (m_shown[p.UniqueID].Value ?? "")))
                    dict.SetCustomProperty(p.UniqueID, formatter.Parse(p.Value, p.Type));
                // Each file is saved once, after all its changed properties are set, even when
                // none changed.
                dict.SaveDictationProperties(saveMode);
            }
        }

        private DictationPropertyConfiguration Configuration
        {
            // Loaded on first use from the group settings' configuration file and kept for this
            // object's lifetime.
            get { return m_configuration ?? (m_configuration = new DictationPropertyConfiguration(GroupSettingsManager.I.DictPropConfigFile)); }
        }

        private static string ValueOf(IDictationProperty dict, string id)
        {
            object value = null;
            dict.GetCustomProperty(id, ref value);
            // A value that is not a string reads as empty, so it matches other empty values.
            return value as string ?? "";
        }

        /// <summary>The properties in PropertiesOrder first, then the others in the configuration's order.</summary>
        private IEnumerable<Property> Ordered(PropertyColl properties)
        {
            if (PropertiesOrder == null)
                return properties;
            // Example: with PropertiesOrder B, A and properties A, B, C the keys are A 1, B 0, C
            // 2, giving B, A, C; unlisted properties share the key Length, and OrderBy is stable,
            // so they keep configuration order.
            return properties.OrderBy(p => Array.IndexOf(PropertiesOrder, p.UniqueID) is int i && i >= 0 ? i : PropertiesOrder.Length);
        }

        /// <summary>The prepared properties that are not hidden, in their order, with their values as the dialog shows them.</summary>
        private PropertyColl Shown()
        {
            PropertyValueFormatter formatter = PropertyCollectionValueFormatter.I.Formatter;
            var shown = new PropertyColl();
            // Each property is copied, so edits in the form leave PreparedProperties untouched;
            // values are formatted for display here.
            foreach (Property p in Ordered(PreparedProperties).Where(p => HiddenPropertyIDs == null || !HiddenPropertyIDs.Contains(p.UniqueID)))
            {
                shown.Add(new Property(p.UniqueID)
                {
                    Name = p.Name, Value = formatter.Format(p.Value, p.Type), Type = p.Type,
                    Editable = p.Editable, Required = p.Required, EnumValues = p.EnumValues
                });
            }
            return shown;
        }

        private static EnumValueCollection Choices(IEnumDescription[] values)
        {
            var choices = new EnumValueCollection();
            choices.AddRange(values.Select(v => new EnumValue(v.Value, v.Identifier)));
            return choices;
        }

        /// <summary>What the dialog tells above the properties: the welcome help and what cancelling does to missing required properties.</summary>
        private string Hint()
        {
            var lines = new List<string>();
            if (ShowWelcomeHelp)
                lines.Add("Enter the properties of the dictation, then press " + (string.IsNullOrEmpty(OKButtonCaption) ? "OK" : OKButtonCaption) + ".");
            if (CurrentDictHasMandatoryProperty)
                lines.Add("A required property is empty: without it the dictation is not downloaded.");
            // Shown only when the Skip all button is visible too.
            if (RemainingDictsHaveMandatoryProperty && SkipAllVisible)
                lines.Add("Skip all leaves the remaining dictations with empty required properties on the device.");
            // With no flag set this is empty text, and ShowDialogBox then adds no label.
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// The buttons above the properties: the audio panel (unless only the properties are shown), Skip all, copying
        /// the properties to the clipboard and choosing the visible properties and their order.
        /// </summary>
        private FlowLayoutPanel CreateExtraButtons(FrmPropertyList form)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
            if (AudioPanelVisible && !DisplayDictPropsOnly)
            {
                var play = new Button { Text = "Play" };
                // Asks the host to play the normal recording (false), not the special instruction.
                play.Click += (s, e) => AudioCommonPlayButtonClick?.Invoke(false);
                var stop = new Button { Text = "Stop" };
                stop.Click += (s, e) => AudioStopPlayback?.Invoke();
                panel.Controls.AddRange(new Control[] { play, stop });
            }
            if (SkipAllVisible)
            {
                // Skip all closes like Cancel through its DialogResult; its click also sets
                // SkipAllCanceled.
                var skipAll = new Button { Text = "Skip all", DialogResult = DialogResult.Cancel };
                skipAll.Click += (s, e) => SkipAllCanceled = true;
                panel.Controls.Add(skipAll);
            }
            if (EnableCopyToClipboard)
            {
                var copy = new Button { Text = "Copy", AutoSize = true };
                // Copies one "Name: value" line per property as currently edited; an enum value
                // whose id matches the text is copied as its display text, other values as they
                // are.
                copy.Click += (s, e) => Clipboard.SetText(string.Join(Environment.NewLine,
                    form.EditedProperties().Select(p => p.Name + ": " + (p.EnumValues?.FirstOrDefault(v => v.Value.Id.ToString() == p.Value)?.ToString() ?? p.Value))));
                panel.Controls.Add(copy);
            }
            if (EnableEditVisibility)
            {
                var visibility = new Button { Text = "Visibility...", AutoSize = true };
                visibility.Click += (s, e) => EditVisibility(form);
                panel.Controls.Add(visibility);
            }
            // With no button enabled, the empty panel is hidden.
            panel.Visible = panel.Controls.Count > 0;
            return panel;
        }

        /// <summary>Lets the handler choose the visible properties and their order and shows the list anew, keeping the edits.</summary>
        private void EditVisibility(FrmPropertyList form)
        {
            // Without a handler the button does nothing.
            if (EditDictationPropertiesVisibilityAndOrder == null)
                return;
            var e = new EditDictationPropertiesVisibilityAndOrderEventArgs
            {
                HiddenProperties = HiddenPropertyIDs == null ? "" : string.Join(",", HiddenPropertyIDs),
                PropertiesOrder = PropertiesOrder == null ? "" : string.Join(",", PropertiesOrder)
            };
            EditDictationPropertiesVisibilityAndOrder(e);
            if (e.Cancel)
                return;
            // Empty strings split to empty arrays, not null: an empty order gives every property
            // key 0 and keeps configuration order, and an empty hidden list hides nothing.
            HiddenPropertyIDs = e.HiddenProperties.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            PropertiesOrder = e.PropertiesOrder.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Edits are taken before the list is replaced, so they survive the new layout.
            PropertyColl edited = form.EditedProperties();
            // m_shown gets its own fresh copy with the prepared values, so carrying edits into the
            // form's list does not move the save baseline.
            m_shown = Shown();
            PropertyColl list = Shown();
            foreach (Property p in list)
                p.Value = edited.FirstOrDefault(c => c.UniqueID == p.UniqueID)?.Value ?? p.Value;
            form.Properties = list;
        }
    }
}

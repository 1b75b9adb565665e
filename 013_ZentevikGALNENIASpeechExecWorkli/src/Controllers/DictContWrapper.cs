/*
 * Gives the Worklist a single set of dictation controller objects and the shared rules built on
 * them. The file manager, the property controller and the property dialog are created lazily on
 * first use and then reused. initialize must run before any property lookup, because it loads the
 * property configuration that every lookup, display name and panel field reads. Property objects
 * come from the controller's cache; the delete, move and copy operations remove the affected
 * entries so later reads go back to disk. Lock, restriction and deletability checks combine a
 * dictation's state, its last user and the file manager's read-only rules.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.DictPropUI;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    /// <summary>
    /// The Worklist's access to the dictation controller: one file manager, one property controller
    /// (with its cache) and one property dialog for the whole program, and the rules on locks,
    /// rights, priorities and property values that the lists and dialogs share.
    /// </summary>
    internal static class DictContWrapper
    {
        /// <summary>
        /// Separator of the stored multi-enum values, as in "1,3,4".
        /// </summary>
        private const string MULTI_ENUM_SEPARATOR = ",";
        /// <summary>
        /// Lowest priority that counts as urgent; see isUrgent and getPriorityColor.
        /// </summary>
        private const int URGENT_PRIORITY = 15;
        /// <summary>
        /// Folder-name prefix that ExcludeDpmVoicePromptDirectories compares case-insensitively.
        /// </summary>
        private const string DPM_VOICE_PROMPT_DIRECTORY_PREFIX = "VOICE";

        private static DictFileMan m_dictFileMan;
        private static DictationPropertyControl m_dictPropController;
        private static DictationPropertyUI m_dictPropUI;
        /// <summary>
        /// Starts as an empty array, so before initialize every lookup finds nothing and callers
        /// get null or the raw identifier back.
        /// </summary>
        private static IDictationPropertyInformation[] m_allDictPropInfos = new IDictationPropertyInformation[0];

        internal static DictFileMan DictFileMan
        {
            // Created on first access and kept for the rest of the run; DictFileManEx returns this
            // same instance.
            get { return m_dictFileMan ?? (m_dictFileMan = new DictFileMan()); }
        }

        /// <summary>The file manager's document operations (attach/detach).</summary>
        internal static DictFileMan DictFileManEx
        {
            get { return DictFileMan; }
        }

        internal static DictationPropertyControl DictPropController
        {
            get { return m_dictPropController ?? (m_dictPropController = new DictationPropertyControl()); }
        }

        internal static DictationPropertyUI DictPropUI
        {
            // Unlike the controller, deinitialize resets this field, so the next access after it
            // builds a new dialog.
            get { return m_dictPropUI ?? (m_dictPropUI = createDictPropUI()); }
        }

        /// <summary>The folder of the connected DPM, handed on to the file manager.</summary>
        internal static string DPM2Path
        {
            get { return DictFileMan.DPM2Path; }
            // A null value is stored as an empty string, and isDPMFile treats an empty path as
            // having no DPM connected.
            set { DictFileMan.DPM2Path = value ?? ""; }
        }

        internal static IDictationPropertyInformation[] AllDictPropInfos
        {
            get { return m_allDictPropInfos; }
        }

        internal static string[] AllDictPropIDs
        {
            get { return m_allDictPropInfos.Select(info => info.PropertyIdentifier).ToArray(); }
        }

        /// <summary>The properties of the configuration that are not fixed properties of IDictationProperty.</summary>
        internal static string[] CustomPropertyIdentifiers
        {
            get
            {
                // Collects the public property names of the IDictationProperty type by reflection
                // and ignores case, so a configured ID such as "author" matches a fixed property
                // named Author.
                var fixedNames = new HashSet<string>(typeof(IDictationProperty).GetProperties().Select(p => p.Name), StringComparer.OrdinalIgnoreCase);
                return AllDictPropIDs.Where(id => !fixedNames.Contains(id)).ToArray();
            }
        }

        internal static string AuthorDisplayText
        {
            get { return getDisplayName("Author"); }
        }

        internal static string StateDisplayText
        {
            get { return getDisplayName("Status"); }
        }

        internal static string LastModifiedTimeDisplayText
        {
            get { return getDisplayName("LastModificationDateTime"); }
        }

        internal static void initialize()
        {
            Trace.LogEnter("DictContWrapper", "initialize");

            // The configuration file has to be loaded before PropertyInformations is read on the
            // next line.
            DictPropController.Initialize(GroupSettingsManager.I.DictPropConfigFile);
            m_allDictPropInfos = DictPropController.PropertyInformations;
        }

        internal static void deinitialize()
        {
            Trace.LogEnter("DictContWrapper", "deinitialize");

            m_dictPropUI = null;
            // Clears the cache only when a controller already exists, so shutting down does not
            // create a new one.
            if (m_dictPropController != null)
                m_dictPropController.ClearCache();
        }

        /// <summary>The file that keeps the dictation property cache from one run to the next.</summary>
        private static string DictationCacheFile
        {
            get { return Common.Utility.DirectoryHelper.LOCAL_USER_PREF_FOLDER + "DictationCache.xml"; }
        }

        /// <summary>Starts the property cache with what saveDictationCache kept of the last run.</summary>
        internal static void initDictationCaching()
        {
            Trace.LogEnter("DictContWrapper", "initDictationCaching");

            // Clears first so that entries from the current session are not mixed with the file's
            // contents.
            DictPropController.ClearCache();
            DictPropController.LoadCache(DictationCacheFile);
        }

        /// <summary>Saves the property cache for the next start (initDictationCaching).</summary>
        internal static void saveDictationCache()
        {
            Trace.LogEnter("DictContWrapper", "saveDictationCache");

            DictPropController.SaveCache(DictationCacheFile);
        }

        internal static DictationPropertyUI createDictPropUI()
        {
            return new DictationPropertyUI();
        }

        internal static IDictationProperty getDictationPropertyObject(string dictFileSpec)
        {
            return getDictationPropertyObject(dictFileSpec, false);
        }

        /// <summary>The properties of a dictation; <paramref name="reload"/> reads them from disk instead of the cache.</summary>
        internal static IDictationProperty getDictationPropertyObject(string dictFileSpec, bool reload)
        {
            // Deleting the cache entry first makes GetDictationProperty read the properties from
            // disk again.
            if (reload)
                DictPropController.DeleteFileFromCache(dictFileSpec);

            IDictationProperty dictProp = null;
            DictPropController.GetDictationProperty(dictFileSpec, ref dictProp);
            return dictProp;
        }

        internal static IDictationProperty GetDictationPropertyObjectWithSoundFileReloaded(string dictFileSpec)
        {
            // Reads fresh properties, writes the sound file's information into their XML file,
            // then reloads once more so the returned object includes that update.
            IDictationProperty dictProp = getDictationPropertyObject(dictFileSpec, true);
            DictFileMan.UpdateDictationPropertiesWithSoundfileInformation(dictProp.XMLFileName, dictFileSpec, false);
            return getDictationPropertyObject(dictFileSpec, true);
        }

        internal static IDictationPropertyInformation getDictationPropertyInfoObject(string propertyID)
        {
            // Case-insensitive match on the identifier; returns null before initialize or for an
            // unknown ID.
            return m_allDictPropInfos.FirstOrDefault(info => string.Equals(info.PropertyIdentifier, propertyID, StringComparison.OrdinalIgnoreCase));
        }

        internal static IDictationFileAudioInformation getDictationAudioInfoObject(string dictFileSpec)
        {
            // Returns null when the property object does not also implement the audio information
            // interface.
            return getDictationPropertyObject(dictFileSpec) as IDictationFileAudioInformation;
        }

        internal static bool isExistingDictPropertyID(string propertyID)
        {
            return getDictationPropertyInfoObject(propertyID) != null;
        }

        /// <summary>
        /// The recorder panel's fields for the given property IDs, in their order: each property of the configuration
        /// with the dictation's value, typed by its kind, editable and required as the configuration says for the role.
        /// </summary>
        internal static SpExec.Property.Interface.IDictationProperty[] GetProperties(IDictationProperty dictProp, string[] propertyIDs)
        {
            // IDs that have no configuration entry are skipped, so the result can be shorter than
            // propertyIDs.
            var result = new List<SpExec.Property.Interface.IDictationProperty>();
            foreach (string id in propertyIDs)
            {
                IDictationPropertyInformation info = getDictationPropertyInfoObject(id);
                if (info == null)
                    continue;
                object stored = null;
                // A null dictProp leaves stored as null, so every field starts from an empty text
                // and the parsing defaults below.
                dictProp?.GetCustomProperty(id, ref stored);
                string text = (stored as string) ?? "";
                var pairs = (info.EnumValues ?? new IEnumDescription[0]).Select(e => new SpExec.Property.Interface.SelectableEnumValuePair(e.Identifier, e.Value)).ToArray();
                // Numbers and dates are parsed with the invariant culture, so the stored text does
                // not depend on the user's locale settings.
                var inv = System.Globalization.CultureInfo.InvariantCulture;
                SpExec.Property.UI.ViewModels.DictationProperty prop;
                object value = text;
                switch (info.Type)
                {
                    case enBasicTypes.ENUM:
                        prop = new SpExec.Property.UI.ViewModels.EnumDictationProperty(id, pairs);
                        break;
                    case enBasicTypes.MULTIENUM:
                        prop = new SpExec.Property.UI.ViewModels.MultiEnumDictationProperty(id, pairs, new SpExec.Common.Utility.PropertyValueFormatter());
                        break;
                    case enBasicTypes.INTEGER:
                        prop = new SpExec.Property.UI.ViewModels.DictationProperty(id, new SpExec.Property.DataTypes.IntPropertyDataType());
                        // A stored "42" becomes 42; empty or unparsable text becomes 0.
                        value = int.TryParse(text, System.Globalization.NumberStyles.Integer, inv, out int i) ? i : 0;
                        break;
                    case enBasicTypes.FLOAT:
                        prop = new SpExec.Property.UI.ViewModels.DictationProperty(id, new SpExec.Property.DataTypes.FloatPropertyDataType());
                        value = double.TryParse(text, System.Globalization.NumberStyles.Float, inv, out double d) ? d : 0.0;
                        break;
                    case enBasicTypes.BOOLEAN:
                        prop = new SpExec.Property.UI.ViewModels.DictationProperty(id, new SpExec.Property.DataTypes.BoolPropertyDataType());
                        // Only "1" or "true" in any casing gives true; every other text, including
                        // empty, gives false.
                        value = text == "1" || string.Equals(text, bool.TrueString, StringComparison.OrdinalIgnoreCase);
                        break;
                    case enBasicTypes.DATE:
                    case enBasicTypes.DATETIME:
                        prop = new SpExec.Property.UI.ViewModels.DictationProperty(id, info.Type == enBasicTypes.DATE
                            ? (SpExec.Property.Interface.IPropertyDataType)new SpExec.Property.DataTypes.DatePropertyDataType()
                            : new SpExec.Property.DataTypes.DateTimePropertyDataType());
                        // Text that does not parse becomes DateTime.MinValue.
                        value = DateTime.TryParse(text, inv, System.Globalization.DateTimeStyles.None, out DateTime t) ? t : DateTime.MinValue;
                        break;
                    case enBasicTypes.PATH:
                        prop = new SpExec.Property.UI.ViewModels.DictationProperty(id, new SpExec.Property.DataTypes.PathPropertyDataType());
                        break;
                    default:
                        prop = new SpExec.Property.UI.ViewModels.DictationProperty(id, new SpExec.Property.DataTypes.StringPropertyDataType());
                        // A string property restricted to a set of strings shows the enum display
                        // values as an editable list of choices.
                        if (info.StringSimpleEdit == enStringEditTypes.SET_OF_STRINGS)
                        {
                            prop.PreDefinedValues = pairs.Select(p => p.DisplayValue).ToList();
                            prop.IsEditableList = true;
                        }
                        break;
                }
                // Range limits are added only when Max is greater than Min, so a configuration
                // with Min 0 and Max 0 sets no constraint at all.
                if ((info.Type == enBasicTypes.INTEGER || info.Type == enBasicTypes.FLOAT) && info.Max > info.Min)
                    prop.Constraints = new List<SpExec.Property.Interface.ValidationConstraint>
                    {
                        new SpExec.Property.Interface.ValidationConstraint(SpExec.Property.Interface.ValidationKey.MinValue, info.Min),
                        new SpExec.Property.Interface.ValidationConstraint(SpExec.Property.Interface.ValidationKey.MaxValue, info.Max)
                    };
                prop.PropertyName = info.DisplayName;
                prop.IsEnabled = true;
                // Editability and the required flag come from the author or the transcriptionist
                // columns of the configuration, depending on the current role.
                prop.IsReadOnly = !(RoleInfo.IsAuthor ? info.EditableByAuthor : info.EditableByTranscriptionist);
                prop.IsMandatory = RoleInfo.IsAuthor ? info.RequiredByAuthor : info.RequiredByTranscriptionist;
                prop.Value = value;
                result.Add(prop);
            }
            return result.ToArray();
        }

        internal static bool isMultiEnum(string propertyID)
        {
            IDictationPropertyInformation info = getDictationPropertyInfoObject(propertyID);
            return info != null && info.Type == enBasicTypes.MULTIENUM;
        }

        internal static string getEnumText(string propertyID, int value)
        {
            IDictationPropertyInformation info = getDictationPropertyInfoObject(propertyID);
            // Returns the identifier of the enum entry whose Value matches, or the number as text
            // when no entry or configuration matches; for example 7 gives "7".
            IEnumDescription desc = info?.EnumValues?.FirstOrDefault(e => e.Value == value);
            return desc != null ? desc.Identifier : value.ToString();
        }

        /// <summary>The texts of the values of a multi-enum property stored as "1,3,4".</summary>
        internal static string[] getMultiEnumTextArray(string propertyID, string values)
        {
            // Empty items are dropped and each item is trimmed; a numeric item becomes its enum
            // text and a non-numeric one is kept as written, so "1, x" yields the text for 1
            // followed by "x".
            return (values ?? "").Split(new[] { MULTI_ENUM_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => int.TryParse(v.Trim(), out int i) ? getEnumText(propertyID, i) : v.Trim())
                .ToArray();
        }

        /// <summary>A multi-enum value as one number (the bits of its values), so that the list sorts and filters by it.</summary>
        internal static int getMultiEnumIntValue(string values)
        {
            int result = 0;
            foreach (string v in (values ?? "").Split(new[] { MULTI_ENUM_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Only values 0 to 30 set a bit and all others are ignored, so the result stays a
                // non-negative int: "1,3,4" gives 2 + 8 + 16 = 26.
                if (int.TryParse(v.Trim(), out int i) && i >= 0 && i < 31)
                    result |= 1 << i;
            }
            return result;
        }

        internal static bool isUrgent(int priority)
        {
            // With the threshold at 15, a priority of 15 or higher is urgent.
            return priority >= URGENT_PRIORITY;
        }

        internal static Color getPriorityColor(int priority)
        {
            // Urgent priorities show in red, priorities 1 to 14 in dark orange, and 0 or negative
            // priorities in black.
            return isUrgent(priority) ? Color.Red : (priority > 0 ? Color.DarkOrange : Color.Black);
        }

        /// <summary>A dictation locked by its state is locked for everyone but the user who last had it.</summary>
        internal static bool isLockedForCurrentUser(bool locked, enDictationState state, string lastUserName)
        {
            // An explicit lock applies to every user, including the current one.
            if (locked)
                return true;

            // A dictation in progress counts as locked only when its last user is known and is
            // someone other than the current user, compared without regard to case.
            return Utilities.isDictationInProgress(state)
                && !string.IsNullOrEmpty(lastUserName)
                && !string.Equals(lastUserName, SpeechExecEnvironment.I.UserName, StringComparison.OrdinalIgnoreCase);
        }

        internal static enRestriction getRestrictions(bool lockedByState, enDictationState state, string userName, string roleUserName)
        {
            // A dictation locked by its state gets every restriction, and the remaining checks are
            // skipped.
            if (lockedByState)
                return enRestriction.All;

            enRestriction restriction = enRestriction.None;
            // Finished states block sound editing; for example, a Done dictation whose role user
            // "a" differs from the current user "b" gets NoSoundEdit combined with NoDelete.
            if (state == enDictationState.Archived || state == enDictationState.Done || state == enDictationState.Sent)
                restriction |= enRestriction.NoSoundEdit;
            if (!string.IsNullOrEmpty(roleUserName) && !string.Equals(roleUserName, userName, StringComparison.OrdinalIgnoreCase))
                restriction |= enRestriction.NoDelete;
            return restriction;
        }

        internal static string getRestrictionText(enRestriction restriction)
        {
            // None and All each have a single tooltip; any other value is built from its set flags
            // below.
            switch (restriction)
            {
                case enRestriction.None: return WLStrings.TOOLTIP_RESTRICTION_NONE;
                case enRestriction.All: return WLStrings.TOOLTIP_RESTRICTION_ALL;
            }

            var texts = new List<string>();
            if ((restriction & enRestriction.NoSoundEdit) != 0) texts.Add(WLStrings.TOOLTIP_RESTRICTION_NO_SOUND_EDIT);
            if ((restriction & enRestriction.NoDictPropEdit) != 0) texts.Add(WLStrings.TOOLTIP_RESTRICTION_NO_DICT_PROP_EDIT);
            if ((restriction & enRestriction.NoDelete) != 0) texts.Add(WLStrings.TOOLTIP_RESTRICTION_NO_DELETE);
            // One line per set flag; a value that has none of the three flags gives an empty
            // string.
            return string.Join(Environment.NewLine, texts);
        }

        internal static bool isDeletableForCurrentUser(IDictationProperty dictProp)
        {
            // A dictation without properties can never be deleted.
            if (dictProp == null)
                return false;
            if (isLockedForCurrentUser(dictProp.Locked, dictProp.State, dictProp.LastUserName))
                return false;
            // A read-only dictation can be deleted only when the file manager allows deleting
            // read-only files.
            return DictFileMan.CanDeleteReadOnlyFiles || !DictFileMan.IsDictationReadOnly(dictProp.DictationFileName);
        }

        internal static bool isDeletableForCurrentUser(string dictFileSpec)
        {
            return isDeletableForCurrentUser(getDictationPropertyObject(dictFileSpec));
        }

        internal static string[] getDeletableDictForCurrentUser(string[] dictFileSpecs)
        {
            return (dictFileSpecs ?? new string[0]).Where(isDeletableForCurrentUser).ToArray();
        }

        internal static string[] getNotLockedDictsForCurrentUser(string[] dictFileSpecs)
        {
            return (dictFileSpecs ?? new string[0]).Where(f =>
            {
                IDictationProperty p = getDictationPropertyObject(f);
                // Files whose properties cannot be read are left out along with the locked ones.
                return p != null && !isLockedForCurrentUser(p.Locked, p.State, p.LastUserName);
            }).ToArray();
        }

        internal static bool isDictPropEditableByUser(string dictFileSpec)
        {
            return isDictPropEditableByUser(getDictationPropertyObject(dictFileSpec));
        }

        internal static bool isDictPropEditableByUser(IDictationProperty p)
        {
            // Unlike deletion, nothing here overrides a read-only file, so read-only dictations
            // are never editable.
            return p != null && !isLockedForCurrentUser(p.Locked, p.State, p.LastUserName) && !DictFileMan.IsDictationReadOnly(p.DictationFileName);
        }

        /// <summary>Whether a file or folder lies on the connected DPM.</summary>
        internal static bool isDPMFile(string fileSpec)
        {
            string dpm = DPM2Path;
            // A plain prefix test: with the DPM at "E:\" any path starting "e:\" matches, and
            // nothing matches while no DPM is connected.
            return !string.IsNullOrEmpty(dpm) && !string.IsNullOrEmpty(fileSpec)
                && fileSpec.StartsWith(dpm, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The DPM's voice prompt folders hold no dictations.</summary>
        internal static string[] ExcludeDpmVoicePromptDirectories(string[] directories)
        {
            // The trailing separator is trimmed so that GetFileName returns the last folder name;
            // "E:\VOICE1\" yields "VOICE1" and is removed.
            return directories.Where(d => !Path.GetFileName(d.TrimEnd('\\', '/')).StartsWith(DPM_VOICE_PROMPT_DIRECTORY_PREFIX, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        internal static bool isSpecInstrFile(string fileSpec)
        {
            // the special instruction of the dictation beside it whose name lacks the last letter
            string name = Path.GetFileNameWithoutExtension(fileSpec), specInstr = null;
            // For "C:\d\abcx.dss" the dictation candidate is "C:\d\abc.dss"; a one-letter name
            // leaves only the extension.
            string dictation = Path.Combine(Path.GetDirectoryName(fileSpec), name.Substring(0, Math.Max(0, name.Length - 1)) + Path.GetExtension(fileSpec));
            DictFileMan.GetSpecialInstructionFileName(ref specInstr, dictation);
            // True only when that dictation exists and the file manager names this very file as
            // its special instruction file.
            return File.Exists(dictation) && string.Equals(fileSpec, specInstr, StringComparison.OrdinalIgnoreCase);
        }

        internal static bool isSpecialInstructionExistsForDictation(IDictationProperty dictProp)
        {
            return !string.IsNullOrEmpty(dictProp.SpecialInstructionFileName) && File.Exists(dictProp.SpecialInstructionFileName);
        }

        internal static bool HasExistingAttachedDocument(IDictationProperty dictProp)
        {
            return HasExistingAttachedDocument(dictProp.DictationFileName, dictProp.MainDocumentFileName);
        }

        internal static bool HasExistingAttachedDocument(string dictFileSpec, string mainDocumentFileName)
        {
            if (string.IsNullOrEmpty(mainDocumentFileName))
                return false;
            // A relative document name is resolved against the dictation's own folder.
            string document = Path.IsPathRooted(mainDocumentFileName)
                ? mainDocumentFileName
                : Path.Combine(Path.GetDirectoryName(dictFileSpec) ?? "", mainDocumentFileName);
            return File.Exists(document);
        }

        internal static void deleteDictation(string dictFileSpec)
        {
            DictFileMan.Delete(dictFileSpec);
            // Removes the cache entry after deleting, so the deleted dictation's properties are
            // not served again.
            DictPropController.DeleteFileFromCache(dictFileSpec);
        }

        /// <summary>Moves a dictation with its property and instruction files.</summary>
        internal static void moveDictation(string sourceFileSpec, string destinationFileSpec)
        {
            forEachDictationFile(sourceFileSpec, destinationFileSpec, File.Move);
            // Both cache entries are dropped: the source no longer exists and the destination must
            // be read fresh.
            DictPropController.DeleteFileFromCache(sourceFileSpec);
            DictPropController.DeleteFileFromCache(destinationFileSpec);
        }

        /// <summary>Copies a dictation with its companions under a new name in its own folder or at a full path.</summary>
        internal static void copyDictationWithNewName(string sourceFileSpec, string targetFileSpec, enDictationRefreshMode refreshMode)
        {
            string destDir = Path.GetDirectoryName(targetFileSpec);
            // A bare name such as "new" keeps the source's folder.
            if (string.IsNullOrEmpty(destDir)) destDir = Path.GetDirectoryName(sourceFileSpec);
            // The extension always comes from the source, so copying "C:\d\a.dss" to "new" gives
            // "C:\d\new.dss".
            string target = Path.Combine(destDir, Path.GetFileNameWithoutExtension(targetFileSpec) + Path.GetExtension(sourceFileSpec));
            // Existing target files are overwritten.
            forEachDictationFile(sourceFileSpec, target, (source, copy) => File.Copy(source, copy, true));
            DictPropController.DeleteFileFromCache(target);
        }

        /// <summary>Hands each existing file of the source dictation on with the target's file of the same role (a web-drive folder names the properties &lt;sound&gt;.xml, a local one &lt;name&gt;.xml).</summary>
        private static void forEachDictationFile(string sourceFileSpec, string targetFileSpec, Action<string, string> transfer)
        {
            // Source and target files are paired by index, so GetDictationFilesByRole must list
            // the roles in the same order for both paths.
            string[] sources = DictFileMan.GetDictationFilesByRole(sourceFileSpec), targets = DictFileMan.GetDictationFilesByRole(targetFileSpec);
            for (int i = 0; i < sources.Length; i++)
                if (File.Exists(sources[i]))
                    transfer(sources[i], targets[i]);
        }

        private static string getDisplayName(string propertyID)
        {
            IDictationPropertyInformation info = getDictationPropertyInfoObject(propertyID);
            // Falls back to the property ID itself when the property is not configured or has no
            // display name.
            return info != null && !string.IsNullOrEmpty(info.DisplayName) ? info.DisplayName : propertyID;
        }
    }
}

/*
 * A static table maps each MainFunctionality to a FunctionalityBinding that pairs a
 * FunctionalityID string with a handler from FunctionalityHandlers. Several entries reuse one
 * handler; for example, three properties entries all use showActiveFolderNodeProperties. The two
 * methods look up in reverse, from the ID string back to the MainFunctionality key, by scanning
 * the whole table. Callers are meant to test HasFunctionalityBinding before GetFunctionality,
 * because the latter throws on an ID with no binding.
 */
using SpExec.Functionality.Main;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
    /// <summary>
    /// Only static members are used, so the table is built once for the type and shared.
    /// </summary>
    public class FolderToolbarFunctionalityBindings 
    {
        /// <summary>
        /// Main functionality HW Definition
        /// </summary>
        public static readonly Dictionary<MainFunctionality, FunctionalityBinding> FunctionalityBindings = new Dictionary<MainFunctionality, FunctionalityBinding>
        {           
             { MainFunctionality.DisplayDpmSettings, new FunctionalityBinding(FunctionalityID.MNU_SETT_DPM_SETTINGS.ID , FunctionalityHandlers.ShowDpmOrSpeechAirSettings)},
             { MainFunctionality.DisplayTreeDpmFolderProperties, new FunctionalityBinding(FunctionalityID.MNU_TREE_DPM_FOLDER_PROPERTIES.ID , FunctionalityHandlers.showActiveFolderNodeProperties)},
             { MainFunctionality.NewSubfolder, new FunctionalityBinding(FunctionalityID.MNU_FOLDER_CREATE_SUB_FOLDER.ID , FunctionalityHandlers.createSubFolderUnderActiveFolderNode)},           
             { MainFunctionality.HideFolder, new FunctionalityBinding(FunctionalityID.MNU_FOLDER_REMOVE_FROM_TREE.ID , FunctionalityHandlers.removeActiveFolderNodeFromList)},           
             { MainFunctionality.HideTreeFolder, new FunctionalityBinding(FunctionalityID.MNU_TREE_REMOVE_FOLDER_FROM_TREE.ID , FunctionalityHandlers.removeActiveFolderNodeFromList)},           
             { MainFunctionality.DeleteFolder, new FunctionalityBinding(FunctionalityID.MNU_FOLDER_DELETE.ID , FunctionalityHandlers.deleteActiveFolderNodeFromDisk)},           
             { MainFunctionality.DisplayFolderProperties, new FunctionalityBinding(FunctionalityID.MNU_FOLDER_PROPERTIES.ID , FunctionalityHandlers.showActiveFolderNodeProperties)},           
             { MainFunctionality.DisplayTreeFolderProperties, new FunctionalityBinding(FunctionalityID.MNU_TREE_FOLDER_PROPERTIES.ID , FunctionalityHandlers.showActiveFolderNodeProperties)},           
             { MainFunctionality.RenameFolder, new FunctionalityBinding(FunctionalityID.MNU_FOLDER_RENAME.ID , FunctionalityHandlers.renameActiveFolderNode)},           
             { MainFunctionality.DisplayFolderSettings, new FunctionalityBinding(FunctionalityID.MNU_SETT_FOLDER_SETTINGS.ID , FunctionalityHandlers.showFolderSettings)},           
             { MainFunctionality.COPY_FOLDERS_FILES, new FunctionalityBinding(FunctionalityID.MNU_EDIT_COPY.ID , FunctionalityHandlers.clipboardCopySelectedDictation)},
             { MainFunctionality.PASTE_FOLDERS_FILES, new FunctionalityBinding(FunctionalityID.MNU_EDIT_PASTE.ID , FunctionalityHandlers.clipboardPasteSelectedDictation)},
        };

        public static bool HasFunctionalityBinding(string functionalityID)
        {
            // Logs the entry with the ID before the scan.
            Trace.LogEnter(nameof(FolderToolbarFunctionalityBindings), nameof(HasFunctionalityBinding), "{0}", functionalityID);
            // Compares each binding's ID with == on strings, which is ordinal and case-sensitive,
            // so "X" and "x" do not match. Count() > 0 visits every entry.
            return FunctionalityBindings.Where(x => x.Value.FunctionalityID == functionalityID).Count() > 0;
        }

        /// <summary>
        /// Returns the MainFunctionality key whose binding carries the given ID string.
        /// </summary>
        public static SpExec.Functionality.Main.MainFunctionality GetFunctionality(string functionalityID)
        {
            Trace.LogEnter(nameof(FolderToolbarFunctionalityBindings), nameof(GetFunctionality), "{0}", functionalityID);
            // First() throws InvalidOperationException when no binding matches; when several
            // match, the first in dictionary enumeration order is returned.
            return FunctionalityBindings.Where(x => x.Value.FunctionalityID == functionalityID).First().Key;
        }
    }
}

/*
 * Shows a checkbox-list dialog where the user picks and orders dictation property IDs, then writes
 * the choice back into the request event args as a comma-separated ID string. Subclasses fill
 * AllowedDictPropIDs. The candidate entries are the DictContWrapper property infos filtered by
 * that collection, plus an optional "WL_FILENAME" entry. The incoming ID string sets both the
 * display order and which entries start checked. On OK the checked entries are joined back into
 * the same string format, and rename/edit args also carry a separator through the dialog.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    using Zentevik.GALNENIA.SpeechExec.Common.Utility;
    using Zentevik.GALNENIA.SpeechExec.Core;
    using Zentevik.GALNENIA.SpeechExec.DictController;
    using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
    using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
    using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;
    using System;
    using System.Collections;
    using System.Collections.Specialized;

    /// <summary>
    /// This is a helper class which exposes methods to show a dialog for selecting
    /// dictation properties.
    /// </summary>
    internal abstract class DictPropSelectorHelperBase
    {
        // members
        protected StringCollection AllowedDictPropIDs = new StringCollection();
        /// <summary>
        /// Sets the visibility of the dialog's navigation buttons; it is true unless a subclass
        /// changes it before showing the dialog.
        /// </summary>
        protected bool m_bShowUpDownButtonsInDialog = true;

        protected DictPropSelectorHelperBase()
        {
        }

        /// <summary>
        /// Passes -1 as the maximum checkable count, with no select-all context menu, no
        /// original-file-name entry and an editable dialog.
        /// </summary>
        protected void showSelectDictationProperties(string sFormTitle, SpeechExec.UICommon.Controls.SettingsClasses.RequestDictationPropertiesEventArgs e)
        {
            this.showSelectDictationProperties(sFormTitle, e, -1, false, false);
        }

        protected void showSelectDictationProperties(string sFormTitle, SpeechExec.UICommon.Controls.SettingsClasses.RequestDictationPropertiesEventArgs e, bool bShowDPMFileNameProperty)
        {
            this.showSelectDictationProperties(sFormTitle, e, -1, false, bShowDPMFileNameProperty);
        }

        protected void showSelectDictationProperties(string sFormTitle, SpeechExec.UICommon.Controls.SettingsClasses.RequestDictationPropertiesEventArgs e, int iNumOfMaxCheckableItems, bool bShowSelectAllButtons, bool bShowDPMFileNameProperty)
        {
            this.showSelectDictationProperties(sFormTitle, e, iNumOfMaxCheckableItems, bShowSelectAllButtons, bShowDPMFileNameProperty, true);
        }

        /// <summary>
        /// Builds the entry list once and reuses it for both Items and CheckedItems, so the checked
        /// objects are the same instances the form lists. On Cancel, e.DictPropIDs and any
        /// separator are left untouched. Any other dialog result counts as acceptance.
        /// </summary>
        protected void showSelectDictationProperties(string sFormTitle, RequestDictationPropertiesEventArgs e, int iNumOfMaxCheckableItems, bool bShowSelectAllButtons, bool bShowDPMFileNameProperty, bool bEditable)
        {
            using (FrmCheckBoxListWithSeparator frm = new FrmCheckBoxListWithSeparator())
            {
                VisPropCheckItem[] allowedPropEntries = this.getAllAllowedPropEntries(bShowDPMFileNameProperty);
                frm.NumOfMaxCheckableItems = iNumOfMaxCheckableItems;
                frm.Items = this.createOrderedEntryArray(allowedPropEntries, e.DictPropIDs);
                // e.DictPropIDs is split here without a null check, so callers must supply a
                // non-null string; an empty string yields no checked entries.
                frm.CheckedItems = this.getCheckedPropEntries(e.DictPropIDs, allowedPropEntries);

                // Plain request args give null here, and the separator controls then stay hidden.
                var eRenameEdit = e as SpeechExec.UICommon.Controls.SettingsClasses.EditRenameByDictationPropertiesEventArgs;
                frm.SeparatorControlsVisible = false;
                if (eRenameEdit != null && eRenameEdit.NeedSeparator)
                {
                    frm.SeparatorControlsVisible = eRenameEdit.NeedSeparator;
                }

                frm.NavigationButtonsVisible = m_bShowUpDownButtonsInDialog;

                frm.Text = sFormTitle;
                frm.HelpWrapperObject = Help.I;
                frm.CheckOnClick = false;
                frm.ContextMenuVisible = bShowSelectAllButtons;
                frm.Editable = bEditable;
                if (eRenameEdit != null && eRenameEdit.NeedSeparator)
                {
                    frm.Separator = eRenameEdit.Separator;
                }

                // The dialog is modal and owned by FormManager's top-most form, so this call
                // blocks until the user closes it.
                e.Cancel = (frm.ShowDialog(Forms.FormManager.I.TopMostForm) == System.Windows.Forms.DialogResult.Cancel);
                if (!e.Cancel)
                {
                    // The dialog's checked entries are turned back into the comma-separated form
                    // that createOrderedEntryArray and getCheckedPropEntries read on the next
                    // call.
                    e.DictPropIDs = this.getPropIDsFromCheckedItems(frm.CheckedItems);

                    if (eRenameEdit != null && eRenameEdit.NeedSeparator)
                    {
                        eRenameEdit.Separator = frm.Separator;
                    }
                }
            }
        }

        /// <summary>
        /// Indexes entries by UniqueID for lookup by ID. Hashtable.Add throws ArgumentException if
        /// two entries share a UniqueID, and a null array returns null rather than an empty table.
        /// </summary>
        protected Hashtable createEntryHashtable(VisPropCheckItem[] arrEntries)
        {
            if (arrEntries == null)
            {
                return null;
            }

            Hashtable result = new Hashtable();
            foreach (VisPropCheckItem check in arrEntries)
            {
                result.Add(check.UniqueID, check);
            }
            return result;
        }

        /// <summary>
        /// This method takes an array of available entries and
        /// creates a new one where entries are arranged in the following order:
        /// 1st - the same order as it's defined by sOrderedIDs;
        /// 2nd - other entries.
        /// </summary>
        protected object[] createOrderedEntryArray(VisPropCheckItem[] arrItems, string sOrderedIDs)
        {
            // This method takes an array of available entries and
            // creates a new one where entries are arranged in the following order:
            // 1st - the same order as it's defined by sOrderedIDs;
            // 2nd - other entries.

            if (sOrderedIDs == null || sOrderedIDs == "")
            {
                // A null or empty ordering returns the input array itself, not a copy.
                return arrItems;
            }

            string[] arrOrderedIDs = sOrderedIDs.Split(',');
            if (arrOrderedIDs.Length == 0)
            {
                return arrItems;
            }
            else
            {
                StringCollection orderedIDs = new StringCollection();
                ArrayList list = new ArrayList(arrItems.Length);
                Hashtable entries = createEntryHashtable(arrItems);
                VisPropCheckItem item = null;
                foreach (string sOrderedID in arrOrderedIDs)
                {
                    // IDs with no matching entry are skipped, including unknown IDs and pieces
                    // padded with spaces. Example: entries A,B,C with "C,X,A" place C then A, and
                    // the second loop appends B.
                    if (entries.ContainsKey(sOrderedID))
                    {
                        item = entries[sOrderedID] as VisPropCheckItem;
                        orderedIDs.Add(item.UniqueID);
                        list.Add(item);
                    }
                }
                // Entries not named in sOrderedIDs follow in their original relative order.
                foreach (VisPropCheckItem orderedItem in arrItems)
                {
                    if (!orderedIDs.Contains(orderedItem.UniqueID))
                    {
                        list.Add(orderedItem);
                    }
                }
                return list.ToArray();
            }
        }

        /// <summary>
        /// The result follows the order of arrAllPropEntries, not the order in sDictPropIDs. An
        /// entry is checked only if its ID appears in the string and is either allowed or the
        /// "WL_FILENAME" entry. Example: "B,A" with entries A,B returns A,B.
        /// </summary>
        protected object[] getCheckedPropEntries(string sDictPropIDs, VisPropCheckItem[] arrAllPropEntries)
        {
            string[] uniqueIDs = sDictPropIDs.Split(',');

            StringCollection checkedIDs = new StringCollection();
            checkedIDs.AddRange(uniqueIDs);

            ArrayList list = new ArrayList(uniqueIDs.Length);
            foreach (VisPropCheckItem entry in arrAllPropEntries)
            {
                if (checkedIDs.Contains(entry.UniqueID))
                {
                    // "WL_FILENAME" never comes from AllowedDictPropIDs, because
                    // getAllAllowedPropEntries adds it separately, so it needs this explicit
                    // exemption.
                    if (this.AllowedDictPropIDs.Contains(entry.UniqueID) || (entry.UniqueID == "WL_FILENAME"))
                    {
                        list.Add(entry);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Entries appear in the order of DictContWrapper.AllDictPropInfos, not of
        /// AllowedDictPropIDs. The capacity has one extra slot for the optional file-name entry.
        /// </summary>
        protected VisPropCheckItem[] getAllAllowedPropEntries(bool bShowDPMFileNameProperty)
        {
            ArrayList list = new ArrayList(this.AllowedDictPropIDs.Count + 1);
            foreach (IDictationPropertyInformation information in DictContWrapper.AllDictPropInfos)
            {
                if (this.AllowedDictPropIDs.Contains(information.PropertyIdentifier))
                {
                    list.Add(new VisPropCheckItem(information.PropertyIdentifier, information.DisplayName));
                }
            }
            if (bShowDPMFileNameProperty)
            {
                list.Add(new VisPropCheckItem("WL_FILENAME", Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings.DPM_ORIGINAL_FILE_NAME));
            }
            return list.ToArray(typeof(VisPropCheckItem)) as VisPropCheckItem[];
        }

        /// <summary>
        /// Appends each item's UniqueID after applying StringHelper.addPostfixIfNotEmpty with a
        /// comma. Elements that are not VisPropCheckItem are skipped, and an empty array gives "".
        /// </summary>
        protected string getPropIDsFromCheckedItems(object[] checkItems)
        {
            string str = "";
            VisPropCheckItem item = null;
            for (int i = 0; i < checkItems.Length; i++)
            {
                item = checkItems[i] as VisPropCheckItem;
                if (item != null)
                {
                    StringHelper.addPostfixIfNotEmpty(ref str, ",");
                    str = str + item.UniqueID;
                }
            }
            return str;
        }
    }
}

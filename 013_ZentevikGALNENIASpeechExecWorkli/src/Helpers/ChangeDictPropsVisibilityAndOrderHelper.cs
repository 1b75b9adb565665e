/*
 * Lets the user choose which dictation properties or worklist grid columns are visible and in what
 * order, and writes the choice back into the event args. Each entry point gathers the candidate
 * items and merges the saved comma-separated order with any items missing from it. It loads them
 * into a checkbox-list form, pre-checking every item not listed as hidden. The state is then
 * transferred either at once (ShowUI false) or only after the dialog returns OK; otherwise Cancel
 * is set. TransferOrderFromList is the shared exit that turns the list back into HiddenProperties,
 * PropertiesOrder and the array of shown items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

using Infragistics.Win.UltraWinToolbars;

using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.ToolbarTools;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
  internal sealed class ChangeDictPropsVisibilityAndOrderHelper
  {
    static ChangeDictPropsVisibilityAndOrderHelper m_I;

    private ChangeDictPropsVisibilityAndOrderHelper()
    {
    }

    internal static ChangeDictPropsVisibilityAndOrderHelper I
    {
      get
      {
        if (m_I == null)
        {
          m_I = new ChangeDictPropsVisibilityAndOrderHelper();
        }

        return m_I;
      }
    }

    /// <summary>
    /// Only properties that DictPropUI reports as enabled are offered, so hidden or order entries
    /// for disabled properties never reach the form.
    /// </summary>
    internal void OnEditDictationPropertiesVisibilityAndOrder(EditDictationPropertiesVisibilityAndOrderEventArgs e)
    {
      List<IDictationPropertyInformation> dictPropInfosOfShownProps = new List<IDictationPropertyInformation>();

      foreach (IDictationPropertyInformation dictPropInfo in DictContWrapper.AllDictPropInfos)
      {
        if (DictContWrapper.DictPropUI.IsPropertyEnabled(dictPropInfo.PropertyIdentifier))
        {
          dictPropInfosOfShownProps.Add(dictPropInfo);
        }
      }

      IDictationPropertyInformation[] arrShownDictPropInfos = dictPropInfosOfShownProps.ToArray();

      StringCollection scPropGList = new StringCollection();

      // Duplicate IDs are dropped so each property has one position. An empty PropertiesOrder
      // splits into one empty entry, which GetOrderedPropertyCheckItems treats like a trailing
      // slot that takes the next unordered property.
      string[] arrProps = e.PropertiesOrder.Split(new char[] { ',' });

      foreach (string prop in arrProps)
      {
        if (!scPropGList.Contains(prop))
        {
          scPropGList.Add(prop);
        }
      }

      StringCollection scHiddenProps = new StringCollection();

      // Splitting "" would give one empty entry, so an empty hidden list is turned into an empty
      // collection instead.
      scHiddenProps.AddRange(e.HiddenProperties == "" ? new string[0] : e.HiddenProperties.Split(new char[] { ',' }));

      using (var frmResult = new FrmCheckBoxListWithSeparator())
      {
        frmResult.Text = UICommonStrings.TITLE_SELECT_VISIBLE_DICTATION_PROPERTIES_WITH_EYE;
        frmResult.NavigationButtonsVisible = true;
        frmResult.CheckOnClick = false;
        frmResult.Items = GetOrderedPropertyCheckItems(arrShownDictPropInfos, scPropGList);
        frmResult.SeparatorControlsVisible = false;

        // An item is checked unless its ID is listed as hidden, so a property missing from both
        // saved strings starts out visible.
        for (int itemNum = 0; itemNum < frmResult.Items.Length; itemNum++)
        {
          if (!scHiddenProps.Contains(((VisPropCheckItem)frmResult.Items[itemNum]).UniqueID))
          {
            frmResult.SetItemChecked(itemNum, true);
          }
        }

        // Without UI the form is still built, so the returned strings are normalised to the
        // currently available items.
        if (e.ShowUI == false)
        {
          TransferOrderFromList(ref e, frmResult);
        }
        else
        {
          if (DialogResult.OK == frmResult.ShowDialog(FormManager.I.TopMostForm))
          {
            TransferOrderFromList(ref e, frmResult);
          }
          else
          {
            e.Cancel = true;
          }
        }
      }
    }

    /// <summary>
    /// Columns come from the active grid controller, else the last used one, else e.GridColumns
    /// supplied by the caller.
    /// </summary>
    internal void OnEditDictationListColumnsVisibilityAndOrder(EditDictationPropertiesVisibilityAndOrderEventArgs e)
    {
      StringCollection scPropGList = new StringCollection();
      StringCollection scHiddenProps = new StringCollection();

      GridControllerBase controller = MainGridController.ActiveController;
      if (controller == null)
      {
        controller = MainGridController.LastUsedController;
        if (controller == null || controller.ColumnMenuItems == null)
        {
          // With no column source at all the edit is cancelled. If nothing was saved yet,
          // PropertiesOrder is still filled with the default visible column IDs, so the caller
          // gets a usable default.
          if (e.GridColumns == null || e.GridColumns.Count == 0)
          {
            e.Cancel = true;
            if (e.PropertiesOrder == "" && e.HiddenProperties == "")
            {
              for (int defaultVisibleColumnIDs = 0; defaultVisibleColumnIDs < FileListController.Instance.DefaultVisibleColumnIDs.Count; defaultVisibleColumnIDs++)
              {
                scPropGList.Add(FileListController.Instance.DefaultVisibleColumnIDs[defaultVisibleColumnIDs] as string);
              }
              e.PropertiesOrder = StringCollectionToCommaSeparatedString(scPropGList);
            }

            return;
          }
        }
      }

      // A controller's column menu tools take precedence over e.GridColumns whenever both exist.
      GridColumnCollection gridColumns = (controller != null && controller.ColumnMenuItems != null) ? GetGridColumns(controller.ColumnMenuItems) : e.GridColumns;

      // With nothing saved, the default visible IDs form the order and every other known column is
      // marked hidden.
      if (e.PropertiesOrder == "" && e.HiddenProperties == "")
      {
        for (int defaultVisibleColumnIDs = 0; defaultVisibleColumnIDs < FileListController.Instance.DefaultVisibleColumnIDs.Count; defaultVisibleColumnIDs++)
        {
          scPropGList.Add(FileListController.Instance.DefaultVisibleColumnIDs[defaultVisibleColumnIDs] as string);
        }
        GridColumn gridColumn;
        for (int gridColNum = 0; gridColNum < gridColumns.Count; gridColNum++)
        {
          gridColumn = gridColumns[gridColNum];
          if (!scPropGList.Contains(gridColumn.UniqueID))
          {
            scHiddenProps.Add(gridColumn.UniqueID);
          }
        }
      }
      else
      {
        scPropGList.AddRange(e.PropertiesOrder.Split(new char[] { ',' }));
        scHiddenProps.AddRange(e.HiddenProperties.Split(new char[] { ',' }));
      }

      using (var frmResult = new FrmCheckBoxListWithSeparator())
      {
        frmResult.Text = WLStrings.FORM_TITLE_COLUMN_SETTINGS;
        frmResult.NavigationButtonsVisible = true;
        frmResult.CheckOnClick = false;
        frmResult.Items = GetOrderedColumnsCheckItems(gridColumns, scPropGList);
        frmResult.SeparatorControlsVisible = false;

        for (int itemNum = 0; itemNum < frmResult.Items.Length; itemNum++)
        {
          var visProp = frmResult.Items[itemNum] as VisPropCheckItem;

          // Always-hidden columns are left unchecked even when not in the hidden list; this
          // matters when GetOrderedColumnsCheckItems takes its unordered branch, which does not
          // filter them out.
          frmResult.SetItemChecked(itemNum, !scHiddenProps.Contains(visProp.UniqueID) && !FileListController.Instance.AlwaysHiddenColumnIDs.Contains(visProp.UniqueID));
        }

        if (e.ShowUI == false)
        {
          TransferOrderFromList(ref e, frmResult);
        }
        else
        {
          if (DialogResult.OK == frmResult.ShowDialog(FormManager.I.TopMostForm))
          {
            TransferOrderFromList(ref e, frmResult);
          }
          else
          {
            e.Cancel = true;
          }
        }
      }
    }

    /// <summary>
    /// Every tool except the one keyed "ColEditProperties" becomes a column, using the tool's
    /// column key as ID and its caption as text.
    /// </summary>
    private GridColumnCollection GetGridColumns(VisibleColumnStateButtonTool[] arrColTools)
    {
      GridColumnCollection gridColumns = new GridColumnCollection();

      foreach (VisibleColumnStateButtonTool colTool in arrColTools)
      {
        if (colTool.ColumnKey != "ColEditProperties")
        {
          gridColumns.Add(new GridColumn(colTool.ColumnKey, colTool.SharedProps.Caption));
        }
      }

      return gridColumns;
    }

    /// <summary>
    /// Joins the items in collection order with commas; an empty collection gives "".
    /// </summary>
    private string StringCollectionToCommaSeparatedString(StringCollection coll)
    {
      string result = "";

      for (int num = 0; num < coll.Count; num++)
      {
        StringHelper.addPostfixIfNotEmpty(ref result, ",");
        result += coll[num];
      }

      return result;
    }

    /// <summary>
    /// In the ordered branch, a column found in propertiesOrder is keyed by its first matching
    /// position there, and the SortedList then yields items by key. Always-hidden columns are
    /// skipped in this branch only.
    /// </summary>
    private VisPropCheckItem[] GetOrderedColumnsCheckItems(GridColumnCollection gridColumns, StringCollection propertiesOrder)
    {
      VisPropCheckItem[] arrShownDictPropInfos = new VisPropCheckItem[gridColumns.Count];

      SortedList<int, VisPropCheckItem> sortedVisPropInfos = new SortedList<int, VisPropCheckItem>(gridColumns.Count);

      GridColumn gridColumn = null;

      if (propertiesOrder.Count > 0)
      {
        bool foundOrderIndex = false;

        for (int num = 0; num < gridColumns.Count; num++)
        {
          gridColumn = gridColumns[num];

          foundOrderIndex = false;

          for (int orderNum = 0; orderNum < propertiesOrder.Count; orderNum++)
          {
            if (propertiesOrder[orderNum] == gridColumn.UniqueID && (!FileListController.Instance.AlwaysHiddenColumnIDs.Contains(gridColumn.UniqueID)))
            {
              sortedVisPropInfos[orderNum] = new VisPropCheckItem(gridColumn.UniqueID, gridColumn.Text);

              foundOrderIndex = true;
              break;
            }
          }

          // Columns absent from the order get keys starting at gridColumns.Count and rising with
          // each item added. They therefore follow the ordered ones in grid order. Example:
          // columns A,B,C with order "C,A": C gets 0, A gets 1, B gets 3+1=4, giving C,A,B.
          if (!foundOrderIndex && (!FileListController.Instance.AlwaysHiddenColumnIDs.Contains(gridColumn.UniqueID)))
          {
            sortedVisPropInfos[gridColumns.Count + sortedVisPropInfos.Count] = new VisPropCheckItem(gridColumn.UniqueID, gridColumn.Text);
          }
        }

        arrShownDictPropInfos = sortedVisPropInfos.Values.ToArray();
      }
      else
      {
        for (int num = 0; num < gridColumns.Count; num++)
        {
          gridColumn = gridColumns[num];
          arrShownDictPropInfos[num] = new VisPropCheckItem(gridColumn.UniqueID, gridColumn.Text);
        }
      }

      return arrShownDictPropInfos;
    }

    /// <summary>
    /// Runs propertiesOrder.Count + arrDictPropInfos.Length slots. Each order slot adds the
    /// property with that ID; an ID with no matching property adds nothing. Each remaining or empty
    /// slot adds the first property that is neither in the order nor already added. There are as
    /// many extra slots as properties, so every unordered property is appended in its original
    /// sequence.
    /// </summary>
    private VisPropCheckItem[] GetOrderedPropertyCheckItems(IDictationPropertyInformation[] arrDictPropInfos, StringCollection propertiesOrder)
    {
      List<string> alreadyHandledProperties = new List<string>(arrDictPropInfos.Length);
      List<VisPropCheckItem> sortedVisPropInfos = new List<VisPropCheckItem>();

      IDictationPropertyInformation dictPropInfo = null;

      if (propertiesOrder.Count > 0)
      {
        string propertyToHandle = "";

        for (int orderNum = 0; orderNum < propertiesOrder.Count + arrDictPropInfos.Length; orderNum++)
        {
          if (orderNum < propertiesOrder.Count)
          {
            propertyToHandle = propertiesOrder[orderNum];
          }
          else
          {
            propertyToHandle = "";
          }

          for (int dictPropNum = 0; dictPropNum < arrDictPropInfos.Length; dictPropNum++)
          {
            dictPropInfo = arrDictPropInfos[dictPropNum];

            // Example: properties A,B,C with order C,A: slot "C" adds C, slot "A" adds A, the
            // first empty slot adds B, and later empty slots find nothing left, giving C,A,B.
            if ((propertyToHandle != "" && propertyToHandle == dictPropInfo.PropertyIdentifier) || (propertyToHandle == "" && (!propertiesOrder.Contains(dictPropInfo.PropertyIdentifier)) && (!alreadyHandledProperties.Contains(dictPropInfo.PropertyIdentifier))))
            {
              alreadyHandledProperties.Add(dictPropInfo.PropertyIdentifier);
              sortedVisPropInfos.Add(new VisPropCheckItem(dictPropInfo.PropertyIdentifier, dictPropInfo.DisplayName));
              break;
            }
          }
        }
      }
      else
      {
        for (int num = 0; num < arrDictPropInfos.Length; num++)
        {
          dictPropInfo = arrDictPropInfos[num];
          sortedVisPropInfos.Add(new VisPropCheckItem(dictPropInfo.PropertyIdentifier, dictPropInfo.DisplayName));
        }
      }

      return sortedVisPropInfos.ToArray();
    }

    /// <summary>
    /// Reads the form's final item sequence and check states. PropertiesOrder lists every item,
    /// hidden ones included, in list order; HiddenProperties lists the unchecked ones;
    /// VisPropCheckItemPropOrder holds only the checked items, in the same order.
    /// </summary>
    private void TransferOrderFromList(ref EditDictationPropertiesVisibilityAndOrderEventArgs e, FrmCheckBoxList frmchk)
    {
      StringCollection scHiddenProps = new StringCollection();
      StringCollection scPropOrder = new StringCollection();
      ArrayList arlShownProps = new ArrayList();

      for (int itemNum = 0; itemNum < frmchk.Items.Length; itemNum++)
      {
        string uniqueProperty = ((VisPropCheckItem)frmchk.Items[itemNum]).UniqueID;

        if (!frmchk.GetItemChecked(itemNum))
        {
          scHiddenProps.Add(uniqueProperty);
        }
        else
        {
          arlShownProps.Add(frmchk.Items[itemNum]);
        }

        scPropOrder.Add(uniqueProperty);
      }

      // When every item is unchecked, an empty array is stored rather than leaving the previous
      // value.
      if (arlShownProps.Count > 0)
      {
        e.VisPropCheckItemPropOrder = new VisPropCheckItem[arlShownProps.Count];
        arlShownProps.CopyTo(e.VisPropCheckItemPropOrder, 0);
      }
      else
      {
        e.VisPropCheckItemPropOrder = new VisPropCheckItem[] { };
      }

      e.HiddenProperties = StringCollectionToCommaSeparatedString(scHiddenProps);
      e.PropertiesOrder = StringCollectionToCommaSeparatedString(scPropOrder);
    }
  }
}

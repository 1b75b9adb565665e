/*
 * A static controller drives one toolbars manager, stored in TM, and keeps its tools in step with
 * the functionality layer. attach drops any earlier manager, stores the new one and subscribes to
 * toolbar and functionality events; detach undoes this. Many members read TM without a null check,
 * so attach must run first. Clicks on state buttons go to the active grid controller for column
 * visibility and sorting, and to the functionality controller for anything else. Before a popup
 * opens, it rebuilds the sort menu, re-asks listeners for checked states and re-applies shortcuts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using SpExec.Common.Profiles;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using System.Drawing;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.ToolbarTools;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
	#region MainToolbarController
	/// <summary>
	/// Provides a Controller class to controll the UI of the main toolbar
	/// </summary>
	internal sealed class MainToolbarController
	{
        #region private const
        /// <summary>
        /// Captions longer than 40 characters are cut to 35 characters plus "...", so a
        /// 50-character text becomes 38 characters.
        /// </summary>
        private static int MaxAdditionalToolTextLength = 40;
        #endregion

        #region static member

        /// <summary>
        /// member variable TM
        /// </summary>
        private static UltraToolbarsManager TM = null;
		#endregion

        #region events
        /// <summary>
        /// Raised once for each state button in a popup that is about to open. A handler may change
        /// NewChecked, and that value is then applied to the tool with no click event.
        /// </summary>
        internal static event DelRequestStateButtonCheckedState RequestStateButtonCheckedState;
        /// <summary>
        /// Raised only when MNU_VIEW_TOP is about to open. Handlers return the new sort entries, a
        /// flag to clear the old ones and the last sorted position.
        /// </summary>
        internal static event DelRequestSortMenuItems RequestSortMenuItems;
        #endregion

        #region Static class methods

        /// <summary>
        /// Every member is static, so no instances are created.
        /// </summary>
        private MainToolbarController()
		{
		}
		#endregion

        #region properties

        internal static UltraToolbar MainMenu
        {
            get
            {
                // Reads TM without a check, so this needs an earlier attach.
                return TM.Toolbars["TB_MNU"];
            }
        }

        internal static bool IsAttached
        {
            get
            {
                // True between attach and detach. After reset the manager is still attached even
                // though it has no tools.
                return null != TM;
            }
        }

		#endregion

        #region methods
        /// <summary>
        /// false calls BeginUpdate and true calls EndUpdate, so callers must pair the two.
        /// Otherwise the toolbar's update nesting is left unbalanced.
        /// </summary>
        internal static void enableToolbarRepaint(bool bEnable)
        {

            Trace.LogEnter("MainToolbarController", "enableToolbarRepaint", "{0}", bEnable);

            if (!bEnable)
            {
                TM.BeginUpdate();
                return;
            }

            TM.EndUpdate();
        }
		internal static void attach(UltraToolbarsManager tm)
		{
            Trace.LogEnter("MainToolbarController", "attach");
			// Detaching first unsubscribes every handler from the previous manager. Attaching the
			// same manager twice therefore never leaves two subscriptions on it.
			detach();
			TM = tm;
			registerEventHandlers();
		}

		internal static void detach()
		{
            Trace.LogEnter("MainToolbarController", "detach");
			// Handlers are removed while TM is still set, because unregisterEventHandlers does
			// nothing once TM is null.
			if (null != TM)
			{
				unregisterEventHandlers();
				TM = null;
			}
		}

		internal static void reset()
		{
            Trace.LogEnter("MainToolbarController", "reset");
			// Removes every tool from the manager but keeps it attached. Does nothing when not
			// attached.
			if (null != TM)
            {
				TM.Tools.Clear();                
            }
		}

		// refreshes the author profile comboBoxTool and its ValueList
		internal static void refreshAuthorProfileComboBoxTool(string key)
		{
            Trace.LogEnter("MainToolbarController", "refreshAuthorProfileComboBoxTool", "{0}", key);
			if (null != TM)
			{
				ComboBoxTool cb = TM.Tools[key] as ComboBoxTool;
				if (null != cb)
				{					
					ValueList vl = new ValueList();

					// Without a user settings controller the combo box keeps its old list and
					// text.
					if( UserSettController.I != null )
					{
						ProfileCollection ap = UserSettController.I.getAllAuthorProfiles();

						foreach( AuthorProfile a in ap )
						{
							// The entry that matches the active profile is added with the active
							// profile's name as stored in the settings. The Text set below then
							// matches a list item exactly.
							if( StringHelper.compare( a.AuthorName, UserSettController.QuickAccess.Rules_ActiveAuthorProfileName, true ) )
							{
								vl.ValueListItems.Add( UserSettController.QuickAccess.Rules_ActiveAuthorProfileName );
							}
							else
							{
								vl.ValueListItems.Add( a.AuthorName );
							}
						}

						cb.ValueList = vl;
						cb.Text = UserSettController.QuickAccess.Rules_ActiveAuthorProfileName;
						// Enabled only when there are at least two profiles to choose from. With
						// zero or one profile the combo box is disabled.
						cb.SharedProps.Enabled = ap.Count > 1;
					}
				}
			}
		}

        internal static bool getStateToolVisibleState(string sKey)
        {
            Trace.LogEnter("MainToolbarController", "getStateToolVisibleState", "{0}", sKey);

            // A missing key, or a tool that is not a state button, gives false.
            StateButtonTool tool = TM.Tools[sKey] as StateButtonTool;
            return ((null != tool) && tool.SharedProps.Visible);
        }
		internal static void setStateToolVisibleState(string sKey, bool bVisible)
		{
            Trace.LogEnter("MainToolbarController", "setStateToolVisibleState", "{0}, {1}", sKey, bVisible);
			// Keys that do not name a state button are ignored.
			StateButtonTool tool = TM.Tools[sKey] as StateButtonTool;
			if (null != tool)
			{
				tool.SharedProps.Visible = bVisible;
			}
		}

        internal static void setStateToolCheckedState(string sKey, bool bChecked)
        {
            Trace.LogEnter("MainToolbarController", "setStateToolCheckedState", "{0}, {1}", sKey, bChecked);
            // Shortcut for changing the checked state with no click event, on hidden and visible
            // tools alike.
            setStateToolCheckedState(sKey, bChecked, false);
        }

        internal static bool getStateToolCheckedState(string sKey)
        {
            Trace.LogEnter("MainToolbarController", "getStateToolCheckedState", "{0}", sKey);

            // A missing key, or a tool that is not a state button, reads as unchecked.
            StateButtonTool tool = TM.Tools[sKey] as StateButtonTool;
            return ((null != tool) && tool.Checked);
        }

        internal static void setStateToolCheckedState(string sKey, bool bChecked, bool bWithEvent)
        {
            Trace.LogEnter("MainToolbarController", "setStateToolCheckedState", "{0}, {1}, {2}", sKey, bChecked, bWithEvent);
            // Keeps the no-event path when bWithEvent is false, and applies to hidden tools as
            // well.
            setStateToolCheckedState(sKey, bChecked, bWithEvent, false);
        }

        internal static void setStateToolCheckedState(string sKey, bool bChecked, bool bWithEvent, bool bOnlyVisible)
        {
            // The functionality controller is told about the change first, even when the tool is
            // missing or skipped because it is hidden.
            Trace.LogEnter("MainToolbarController", "setStateToolCheckedState", "{0}, {1}, {2}, {3}", sKey, bChecked, bWithEvent, bOnlyVisible );
            //Derive all the parent items based on the state of child item
            FunctionalityController.UpdateToolbarItemCheckedState( sKey, bChecked );

			// Unsubscribing onToolClick means that writing Checked below is not handled as a user
			// click. A click would toggle the state again and run the functionality.
			if ( !bWithEvent ) 
			{
				disableToolClickHandler();	// performance: try NOT to use disable/enable ...
			}

			StateButtonTool tool = TM.Tools[sKey] as StateButtonTool;
			if (null != tool)
			{
				// With bOnlyVisible set, a hidden tool keeps its current Checked value.
				if ( !bOnlyVisible || tool.SharedProps.Visible )
				{
					tool.Checked = bChecked;
				}
			}

			if ( !bWithEvent ) 
			{
				// Restores the subscription removed above, so the handler is attached exactly once
				// again.
				enableToolClickHandler();
			}
		}

		internal static void setStateToolAdditionalText(FunctionalityID funcID, string sAdditionalText, bool addBracket)
		{
            Trace.LogEnter("MainToolbarController", "setStateToolAdditionalText", "{0}, {1}", sAdditionalText, addBracket);
			// Looks the button up by the functionality ID.
			StateButtonTool buttonTool = TM.Tools[funcID.ID] as StateButtonTool;

            if (sAdditionalText.Length > MaxAdditionalToolTextLength)
            {
                // Example: a 41-character text becomes its first 35 characters plus "...".
                sAdditionalText = (sAdditionalText.Substring(0, (MaxAdditionalToolTextLength - 5)) + "...");
            }

            // Empty text never gets brackets, so the caption is then just the localized base text.
            if (sAdditionalText != "" & addBracket)
            {
                sAdditionalText = " (" + sAdditionalText + ")";
            }

			// The caption is the localized text for the functionality followed by the optional
			// suffix. Each call rebuilds it from the base text rather than appending to the
			// current caption.
			buttonTool.SharedProps.Caption = WLStrings.ResourceManager.GetString(funcID.LocalizationID) + sAdditionalText;
		}

		internal static void setStateToolEnabledState( FunctionalityID funcID, bool bEnabled)
		{
            Trace.LogEnter("MainToolbarController", "setStateToolEnabledState", "{0}", bEnabled);
            // A missing key, or a tool that is not a state button, is ignored.
            StateButtonTool tool = TM.Tools[funcID.ID] as StateButtonTool;
            if (null != tool)
            {
                tool.SharedProps.Enabled = bEnabled;
            }
		}

		internal static void showPopupMenu( System.Windows.Forms.Control control, Point controlRelativeClientCoordinates, string popupToolKey )
		{
            Trace.LogEnter("MainToolbarController", "showPopupMenu", "{0}", popupToolKey);
            // Returns quietly for unknown keys, tools that are not popups, or popups with no
            // usable item.
            if (!TM.Tools.Exists(popupToolKey))
            {
                return;
            }
			PopupMenuTool tool = TM.Tools[popupToolKey] as PopupMenuTool;
            if ( tool != null && hasEnabledItems (tool))
            {
                // The point comes in the control's client coordinates and is converted to screen
                // coordinates for ShowPopup.
                tool.ShowPopup(control.PointToScreen(controlRelativeClientCoordinates), control);
            }
		}

        /// <summary>
        /// Returns true at the first child that is both enabled and visible after resolving. A null
        /// or empty popup gives false.
        /// </summary>
        private static bool hasEnabledItems(PopupMenuTool popup)
        {
            Trace.LogEnter("MainToolbarController", "hasEnabledItems");
            if (null != popup)
            {
                foreach (ToolBase tool in popup.Tools)
                {
                    if(tool.EnabledResolved && tool.VisibleResolved)
                        return true;
                }
            }
            return false;
        }

        internal static void setStringFormattedToolCaption(FunctionalityID funcID, string formatParameter)
        {
            if (null != TM)
            {
                // The localized string is used as a format string with one argument. Does nothing
                // when not attached.
                TM.Tools[funcID.ID].SharedProps.Caption = string.Format(WLStrings.ResourceManager.GetString(funcID.LocalizationID), formatParameter);
            }
        }
        #endregion

        #region eventhandlers
		private static void onBeforeToolbarListDropdown(object sender, BeforeToolbarListDropdownEventArgs e)
		{
            Trace.LogEnter("MainToolbarController", "onBeforeToolbarListDropdown");
			// Every request for the toolbar list drop-down is cancelled, so users cannot open that
			// list.
			e.Cancel = true;
		}

		private static void onBeforeDisplayCustomizeDialog(object sender, BeforeDisplayCustomizeDialogEventArgs e)
		{
            Trace.LogEnter("MainToolbarController", "onBeforeDisplayCustomizeDialog");
			// Every request for the customize dialog is cancelled.
			e.Cancel = true;
		}

		private static void onBeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
		{
            Trace.LogEnter("MainToolbarController", "onBeforeToolDropdown");
			PopupMenuTool popup = e.Tool as PopupMenuTool;
			if (null != popup)
			{
                // The sort popup's entries are built by OnRequestSortMenuItems when MNU_VIEW_TOP
                // opens, so its own drop-down needs no refresh.
                if (FunctionalityID.MNU_VIEW_SORT_TOP.ID == popup.Key)      // no special handling needed for 'sort items' popuptool
                {
                    return;
                }

                try
                {
                    // EndUpdate runs in the finally block, so the early return when creating a top
                    // folder is locked still leaves the update count balanced.
                    TM.BeginUpdate();
                    if ("MNU_VIEW_TOP" == popup.Key)
                    {
                        // Rebuilds the sort submenu before the View menu shows it.
                        OnRequestSortMenuItems(e);
                    }

                    if ("MNU_EDIT_TOP" == popup.Key || "MNU_CONTEXT_TOP" == popup.Key)
                    {
                        // The Edit and context menus show tree copy and paste entries, so those
                        // entries are refreshed first.
                        CopyPasteController.I.UpdateTreeRelatedOperations();
                    }

                    // which tools are visible for a popup has changed
                    foreach (ToolBase innerTool in popup.Tools)
                    {
                        if (innerTool.Key == FunctionalityID.MNU_TREE_CREATE_TOP_FOLDER.ID)
                        {
                            // When the folder override setting is locked, the whole drop-down is
                            // cancelled. Tools after this one are then not processed.
                            if (UserSettController.I.getBoolItem(SettingIDs.Folder_OverrideSettingsItem).Locked)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                        // Runs for each child tool before it is shown. See reAssignToolShortCut.
                        reAssignToolShortCut(innerTool);
                        
                        StateButtonTool stateButtonTool = innerTool as StateButtonTool;
                        if (null != stateButtonTool)
                        {
                            // Lets listeners correct the checked state before the menu becomes
                            // visible.
                            OnRequestStateButtonCheckedState(stateButtonTool);
                        }
                    }
                    return;

                }
                finally
                {
                    TM.EndUpdate();
                }
			}
		}

		private static void onToolClick(object sender, ToolClickEventArgs e)
		{
            Trace.LogEnter("MainToolbarController", "onToolClick");
			StateButtonTool sbTool = e.Tool as StateButtonTool;
			// With onToolClick unsubscribed, the Checked value is inverted without being handled
			// as another click.
			if (null != sbTool)                                 // performance: try NOT to use disable/enable ...           
			{
				disableToolClickHandler();
				sbTool.Checked = ! sbTool.Checked;
				enableToolClickHandler();
			}

            string key = e.Tool.Key;
            // Prefixes are tested in order, so a key matching the column visibility prefix never
            // reaches the sort check or the functionality controller.
            if (key.StartsWith(VisibleColumnStateButtonTool.KeyPrefixString))
            {
                onVisibleColumnStateButtonToolClick(e);
                return;
            }
            if (key.StartsWith(SortedColumnStateButtonTool.KeyPrefixString))
            {   
                onSortedColumnStateButtonToolClick(e);
                return;
            }
            // Keys starting with "LABEL" do nothing.
            if (key.StartsWith("LABEL"))
            {
                return;
            }

			// Every remaining key is passed on as a functionality ID.
			FunctionalityController.executeFunctionality(key);
		}

        private static void onVisibleColumnStateButtonToolClick(ToolClickEventArgs e)
        {
            Trace.LogEnter("MainToolbarController", "onVisibleColumnStateButtonToolClick");
            // getRootTool maps the clicked menu instance to its root tool, which carries
            // ColumnKey. If there is no active grid, the click has no effect.
            VisibleColumnStateButtonTool tool = ToolbarHelper.getRootTool(e.Tool) as VisibleColumnStateButtonTool;
            if (null != MainGridController.ActiveController)
            {
                MainGridController.ActiveController.toggleColumnVisibility(tool.ColumnKey);
            }
        }

        private static void onSortedColumnStateButtonToolClick(ToolClickEventArgs e)
        {
            Trace.LogEnter("MainToolbarController", "onSortedColumnStateButtonToolClick");
            SortedColumnStateButtonTool tool = ToolbarHelper.getRootTool(e.Tool) as SortedColumnStateButtonTool;
            if (null != MainGridController.ActiveController)
            {
                // The comparison needs Shift alone; Shift together with another modifier takes the
                // toggle path.
                if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift)
                {
                    // remove the specified column only (keep the others)
                    MainGridController.ActiveController.clearColumnSorting(tool.ColumnKey);
                    return;
                }

                // toggle the clicked column (and keep the others, too)
                MainGridController.ActiveController.toggleColumnSorting(tool.ColumnKey);
            }
        }

        private static void OnRequestStateButtonCheckedState(StateButtonTool stateButtonTool)
        {
            Trace.LogEnter("MainToolbarController", "OnRequestStateButtonCheckedState");
            // Does nothing without subscribers. Otherwise the handlers' NewChecked is applied
            // through the no-event overload, so no click fires.
            if (null != RequestStateButtonCheckedState)
            {
                RequestStateButtonCheckedStateEventArgs e = new RequestStateButtonCheckedStateEventArgs(stateButtonTool.Key, stateButtonTool.Checked);
                RequestStateButtonCheckedState(e);
                setStateToolCheckedState(e.ToolKey, e.NewChecked);
            }
        }

        private static void OnRequestSortMenuItems(BeforeToolDropdownEventArgs parentEventArgs)
        {
            Trace.LogEnter("MainToolbarController", "OnRequestSortMenuItems");
            // The sort popup is looked up before the event is raised. When nobody handles the
            // event, only its enabled state is refreshed at the end.
            PopupMenuTool sortMenuItems = TM.Tools[FunctionalityID.MNU_VIEW_SORT_TOP.ID] as PopupMenuTool;

            if (null != RequestSortMenuItems)
            {
                RequestSortMenuItemsEventArgs e = new RequestSortMenuItemsEventArgs();
                RequestSortMenuItems(e);

                // Old entries are dropped both from the popup and from the manager, so the new
                // instances do not pile up alongside them.
                if (e.ClearOldItems)
                {
                    string[] prevToolKeys = ToolbarHelper.getToolKeysArray(sortMenuItems.Tools);
                    sortMenuItems.Tools.Clear();
                    ToolbarHelper.removeTools(TM, prevToolKeys);  // to prevent anonymous tools due to new tool instances (menuentries can be changed in createsortmenuitems anytime)
                }

                // With no new items the sort menu stays enabled only if it still holds entries,
                // which happens when old items were not cleared.
                if ((null == e.Items) || (e.Items.Length == 0))
                {
                    FunctionalityController.setFunctionalityEnabledState(FunctionalityID.MNU_VIEW_SORT_TOP, sortMenuItems.Tools.Count != 0, true);
                    return;
                }

                // The new tools are added to the manager before their keys are placed in the
                // popup.
                TM.Tools.AddRange(e.Items);
                sortMenuItems.Tools.AddToolRange(ToolbarHelper.getToolKeysArray(e.Items));

                // Draws a separator after the last sorted entry. Example: position 2 in a
                // five-item menu marks item 3 as first in its group. -1, or the last index, adds
                // no separator.
                if ((-1 != e.LastSortedToolPos) && (e.LastSortedToolPos < sortMenuItems.Tools.Count - 1))
                {
                    sortMenuItems.Tools[e.LastSortedToolPos + 1].InstanceProps.IsFirstInGroup = true;
                }
            }
            // Also reached when nobody handled the event. The sort menu is disabled when it is
            // empty.
            FunctionalityController.setFunctionalityEnabledState(FunctionalityID.MNU_VIEW_SORT_TOP, sortMenuItems.Tools.Count != 0, true);
        }

        #region functionality
		private static void onFunctionalityEnabledChanged( FunctionalityID funcID, bool bNewEnabledState )
		{
			// Functionalities with no matching tool are ignored.
			if( TM.Tools.Exists( funcID.ID ) )
			{
				TM.Tools[funcID.ID].SharedProps.Enabled = bNewEnabledState;
			}
		}

		private static void onFunctionalityLockedChanged( FunctionalityID funcID, bool bNewLockedState )
		{
			if( TM.Tools.Exists( funcID.ID ) )
			{
				ToolBase tool = TM.Tools[funcID.ID];

				// Locking overlays the lock image on the small and large images. Unlocking
				// restores the plain resource images for the functionality.
				if( bNewLockedState )
				{
                    tool.SharedProps.AppearancesSmall.Appearance.Image = ImageHelper.MergeImages(WLResourcesHelper.GetSmallImage(funcID.LocalizationID), WLResources.locked_s);
                    tool.SharedProps.AppearancesLarge.Appearance.Image = ImageHelper.MergeImages(WLResourcesHelper.GetLargeImage(funcID.LocalizationID), WLResources.locked_l);
					
					// The filtered view button has a separate "on" image for its pressed state, so
					// that image is used instead of the normal icon.
					if( funcID == FunctionalityID.MNU_VIEW_FILTERED_VIEW )
					{
						tool.SharedProps.AppearancesSmall.PressedAppearance.Image = ImageHelper.MergeImages(WLResources.mnu_view_filtered_view_on_s, WLResources.locked_s);
						tool.SharedProps.AppearancesLarge.PressedAppearance.Image = ImageHelper.MergeImages(WLResources.mnu_view_filtered_view_on_l, WLResources.locked_l);
					}
					else
					{
						tool.SharedProps.AppearancesSmall.PressedAppearance.Image = ImageHelper.MergeImages(WLResourcesHelper.GetSmallImage(funcID.LocalizationID), WLResources.locked_s);
						tool.SharedProps.AppearancesLarge.PressedAppearance.Image = ImageHelper.MergeImages(WLResourcesHelper.GetLargeImage(funcID.LocalizationID), WLResources.locked_l);
					}
				}
				else
				{
					tool.SharedProps.AppearancesSmall.Appearance.Image = WLResourcesHelper.GetSmallImage(funcID.LocalizationID);
					tool.SharedProps.AppearancesLarge.Appearance.Image = WLResourcesHelper.GetLargeImage(funcID.LocalizationID);
					
					if( funcID == FunctionalityID.MNU_VIEW_FILTERED_VIEW )
					{
						tool.SharedProps.AppearancesSmall.PressedAppearance.Image = WLResources.mnu_view_filtered_view_on_s;
						tool.SharedProps.AppearancesLarge.PressedAppearance.Image = WLResources.mnu_view_filtered_view_on_l;
					}
					else
					{
						tool.SharedProps.AppearancesSmall.PressedAppearance.Image = WLResourcesHelper.GetSmallImage(funcID.LocalizationID);
						tool.SharedProps.AppearancesLarge.PressedAppearance.Image = WLResourcesHelper.GetLargeImage(funcID.LocalizationID);
					}
				}
			}
		}

		private static void onFunctionalityAdded( FunctionalityID funcID )
		{
            Trace.LogEnter("MainToolbarController", "onFunctionalityAdded");
			// Creates the toolbar tool for a functionality added at runtime.
			MainToolbarInitHelper.addToolForFunctionality( TM, funcID );
		}

		private static void onFunctionalityRemoved( FunctionalityID funcID )
		{
            Trace.LogEnter("MainToolbarController", "onFunctionalityRemoved");
			// Removes the tool of a functionality that has been taken away.
			MainToolbarInitHelper.removeToolForFunctionality( TM, funcID );
		}
		#endregion

        #region eventHandler registration
		private static void registerEventHandlers()
		{
            Trace.LogEnter("MainToolbarController", "registerEventHandlers");
			if (null != TM)
			{
				// ToolClick is hooked through enableToolClickHandler, the same path the
				// checked-state code uses to unsubscribe and resubscribe temporarily.
				enableToolClickHandler();
				TM.BeforeToolDropdown +=new BeforeToolDropdownEventHandler(onBeforeToolDropdown);
				TM.BeforeDisplayCustomizeDialog +=new BeforeDisplayCustomizeDialogEventHandler(onBeforeDisplayCustomizeDialog);
				TM.BeforeToolbarListDropdown +=new BeforeToolbarListDropdownEventHandler(onBeforeToolbarListDropdown);

				// Functionality changes reach the toolbar only while it is attached, through these
				// four subscriptions.
				FunctionalityController.FunctionalityEnabledChanged += new DelFunctionalityEnabledChanged(onFunctionalityEnabledChanged);
				FunctionalityController.FunctionalityLockedChanged += new DelFunctionalityLockedChanged(onFunctionalityLockedChanged);
				FunctionalityController.FunctionalityAdded += new DelFunctionalityAdded(onFunctionalityAdded);
				FunctionalityController.FunctionalityRemoved += new DelFunctionalityRemoved(onFunctionalityRemoved);
			}
		}

		private static void unregisterEventHandlers()
		{
            Trace.LogEnter("MainToolbarController", "unregisterEventHandlers");
			if ( null != TM )
			{
				// Each removal sits in its own empty try/catch, so one failure does not stop the
				// rest.
				disableToolClickHandler();
				try{TM.BeforeToolDropdown -= new BeforeToolDropdownEventHandler(onBeforeToolDropdown);}catch{}
				try{TM.BeforeDisplayCustomizeDialog -= new BeforeDisplayCustomizeDialogEventHandler(onBeforeDisplayCustomizeDialog);}catch{}
				try{TM.BeforeToolbarListDropdown -= new BeforeToolbarListDropdownEventHandler(onBeforeToolbarListDropdown);}catch{}

				try{FunctionalityController.FunctionalityLockedChanged -= new DelFunctionalityLockedChanged(onFunctionalityLockedChanged);}catch{}
				try{FunctionalityController.FunctionalityEnabledChanged -= new DelFunctionalityEnabledChanged(onFunctionalityEnabledChanged);}catch{}
				try{FunctionalityController.FunctionalityAdded -= new DelFunctionalityAdded(onFunctionalityAdded);}catch{}
				try{FunctionalityController.FunctionalityRemoved -= new DelFunctionalityRemoved(onFunctionalityRemoved);}catch{}
			}
		}

		/// <summary>
		/// Removing an equal, newly created delegate works because delegate equality compares the
		/// target method. Each enable must be matched by one disable, or onToolClick would run more
		/// than once per click.
		/// </summary>
		private static void enableToolClickHandler()
		{
            Trace.LogEnter("MainToolbarController", "enableToolClickHandler");
            if (null != TM)
            {
                TM.ToolClick += new ToolClickEventHandler(onToolClick);
            }
		}

		private static void disableToolClickHandler()
		{
            Trace.LogEnter("MainToolbarController", "disableToolClickHandler");
			if ( null != TM )
			{
				// Removing a handler that is not subscribed has no effect, so an extra disable is
				// harmless.
				TM.ToolClick -= new ToolClickEventHandler(onToolClick);
			}
		}

        #endregion

        #region event logic
        // Shortcuts are deleted after BeforeToolDropdown is called. 
        // Reason: PopupMenuTool is released. 
        // Reset shortcut using backupShortcut does not fix it, because SharedProperties are freezed after
        // initial setup. (Release would unfreeze it)
        // As a last workaround, Shortcut is set to None and to the correct value once again
        // when BeforeToolDropdown is called to make it work again.
        private static void reAssignToolShortCut(ToolBase tool)
        {
            Trace.LogEnter("MainToolbarController", "reAssignToolShortCut");
            // The value is captured before it is cleared. Setting None and then the same value
            // again are both needed to rebind the shortcut.
            Shortcut scTmp = tool.SharedProps.Shortcut;
            tool.SharedProps.Shortcut = Shortcut.None;
            tool.SharedProps.Shortcut = scTmp;
        }
        #endregion
		#endregion
	}
    #endregion
}

/*
 * Builds an Infragistics toolbar manager holding a main menu bar and recording, workflow, edit,
 * format and settings toolbars, and turns user actions on them into events. The constructor builds
 * the recording-side tools and menus first and the text-editing tools second, because the second
 * step places menus and buttons made by the first; event handlers are hooked only after both.
 * Clicks arrive through _tm_ToolClick, which parses the tool key first as a RecorderToolbarItems
 * name and then as an RTFToolbarItems name to choose the event to raise. Host code changes tool
 * state through the Set methods, which raise _fromModel so clicks fired meanwhile are ignored, and
 * ApplyHotkeys turns configured hotkeys into tool shortcuts.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Resources;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers;
using SpeechExec.Recognition.Settings.UI.Enums;
using SpeechExec.Recognition.Settings.UI.Toolbar;

#endregion

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Toolbar
{
	#region public class RecognitionToolbar

	/// <summary>
	/// A class for representing the speechexec toolbar 
	/// </summary>
    public partial class RecognitionToolbar : UserControl
	{
		#region -- events --

        /// <summary>
        /// Raised with the parsed item for any tool whose key is a RecorderToolbarItems name. This
        /// includes the mark-word tools built in CreateRtfToolbar, because their keys come from
        /// RecorderToolbarItems. Only the item is passed, never the checked state.
        /// </summary>
        public event Action<RecorderToolbarItems> RecordingToolClick;
        /// <summary>
        /// Raised for text-editing tools. The bool is false for plain buttons and is the Checked
        /// value for state buttons. The font name, font size and font color tools never raise it.
        /// </summary>
        public event RTFToolClickedHandler RtfToolClick;
        /// <summary>
        /// Raised with FontName or FontSize and the tool's current value as a string, either after
        /// its dropdown closes or when Enter is pressed in it.
        /// </summary>
        public event RTFFontChangedHandler FontChanged;
        /// <summary>
        /// Raised with the picker's selected color, both when the picker's value changes and when
        /// the color tool itself is clicked.
        /// </summary>
        public event Action<Color> FontColorChanged;
        /// <summary>
        /// Raised only by the priority state button's own click handler: 8 when the button is
        /// checked and 1 when it is not.
        /// </summary>
        public event Action<int> PriorityChanged;

		#endregion

		#region -- constructors --

		public RecognitionToolbar()
		{
			Trace.LogEnter("RecognitionToolbar", "RecognitionToolbar");
			// InitializeComponent must run first because it creates _tm, which every later step
			// uses.
			InitializeComponent();

			try
			{
				// All tool and toolbar building happens between BeginUpdate and EndUpdate. The
				// finally makes sure EndUpdate runs even if a build step throws, so the manager is
				// not left suspended.
				_tm.BeginUpdate();
				
				InitializeToolbar();

				// Order matters here. CreateRecordingToolbar creates _menuEdit, _btnPrintRecorder,
				// _btnNewWord, _btnTrainWord and _btnHelp, and CreateRtfToolbar then places them.
				// Swapping the two calls would place null tools.
				CreateRecordingToolbar();
				CreateRtfToolbar();
			    // The workflow, edit, format and settings toolbars are handed to the helper in
			    // this order. The menu bar and the recording toolbar are not passed, because
			    // CreateRecordingToolbar already gives them docked rows.
			    ToolbarHelper.SetToolbarPositions(new[] {
				    _workflowToolbar, 
					_editToolbar,
					_formatToolbar,
					_settingsToolbar
				});
			}
			finally
			{
				_tm.EndUpdate();
			}

			// Events are wired after EndUpdate and after both build steps. The handlers hang off
			// _fltFontName, _cbFontSize and _pcpFontColor, which exist only once CreateRtfToolbar
			// has run, so calling this earlier would dereference null fields.
			InitializeEvents();
		}

		#endregion

		#region other members -- InitializeEvents()

		/// <summary>
		/// Method for initializing Events.
		/// </summary>
		private void InitializeEvents()
		{
			Trace.LogEnter("RecognitionToolbar", "InitializeEvents");

			// A single manager-level handler receives clicks from every tool. The priority button
			// also has a handler of its own, attached in CreateRecordingToolbar.
			_tm.ToolClick += _tm_ToolClick;

            // Font name and size are reported only when the dropdown closes or Enter is pressed,
            // not on every keystroke. Their ToolClick is dropped in HandleRTFToolbarClicked, so
            // these handlers are the only path by which their values reach the host.
            _fltFontName.AfterToolCloseup += OnFontNameAfterToolCloseup;
            _fltFontName.ToolKeyDown += OnFontNameToolKeyDown;
            _cbFontSize.AfterToolCloseup += OnFontSizeAfterToolCloseup;
            _cbFontSize.ToolKeyDown += OnFontSizeToolKeyDown;
			// The color picker reports on every value change and refreshes its toolbar icon each
			// time.
			_pcpFontColor.ToolValueChanged += OnFontColorToolValueChanged;
		}

		#endregion

		#region other members -- InitializeToolbar()

		private void InitializeToolbar()
		{
			Trace.LogEnter("RecognitionToolbar", "InitializeToolbar");

			// applying some general settings to all the toolbars
			_tm.ShowQuickCustomizeButton = false;
			// These manager-wide defaults keep every toolbar fixed in place. Each toolbar created
			// later repeats the same restrictions in its own Settings.
			_tm.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			_tm.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			_tm.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			_tm.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			_tm.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;

			// Runs after the docking defaults, so the shared helper and the style name are applied
			// on top of them.
			customControlInitialize();
		}

		#endregion

		#region other members -- customControlInitialize()

		private void customControlInitialize()
		{
			Trace.LogEnter("RecognitionToolbar", "customControlInitialize");

		    ToolbarHelper.CustomToolbarInitialize(_tm);

			#region	-- set the style appropriately --

			// The style set name is assigned after the shared helper call.
			_tm.StyleSetName = "ULTRATOOLBARMAN_TRANSPARENT_MENU"; 
		
			#endregion
		}

		#endregion
		
		#region other members -- AttachVolumeMeterControlToToolbar(Control volumeMeter)

		/// <summary>
		/// Attaches the volume meter control to toolbar.
		/// </summary>
		/// <param name="volumeMeter">The volume meter.</param>
		internal void AttachVolumeMeterControlToToolbar(Control volumeMeter)
		{
			Trace.LogEnter("RecognitionToolbar", "AttachVolumeMeterControlToToolbar");

			((ControlContainerTool)_tm.Tools[RecorderToolbarItems.VolumeMeterContainer.ToString()]).Control = volumeMeter;
		}

		#endregion

        #region other members -- ClickOnAToolbarItem(string key)

        /// <summary>
        /// Clicks a toolbar item
        /// </summary>
        /// <param name="key">Item's key</param>
        public void ClickOnAToolbarItem(string key)
        {
            // Lets host code trigger a tool by its key. Unlike _tm_ToolClick, it does not check
            // _fromModel, so it raises events even while a Set call is running.
            Trace.LogEnter("RecognitionToolbar", "ClickOnAToolbarItem", "{0}", key);

            var item = _tm.Tools[key];
            // A null lookup result means there is no such tool, and nothing is raised.
            if (item != null)
            {
                // Recording names take precedence. A key is tried as an RTFToolbarItems name only
                // when it is not a RecorderToolbarItems name, so a name present in both enums
                // always goes to RecordingToolClick. For example, the key "Stop" parses to
                // RecorderToolbarItems.Stop and raises RecordingToolClick. A key that matches
                // neither enum raises nothing.
                RecorderToolbarItems item1 = GetRecordingToolbarItem(key);
                if (item1 == RecorderToolbarItems.Nothing)
                {
                    var item2 = GetRTFToolbarItem(key);
                    if (item2 != RTFToolbarItems.Nothing)
                        HandleRTFToolbarClicked(item2, item);
                }
                else
                    HandleRecordingToolbarClicked(item1, item);
            }
        }

        #endregion

		#region event handlers

		#region _tm_ToolClick

		private void _tm_ToolClick(object sender, ToolClickEventArgs e)
		{
			Trace.LogEnter("RecognitionToolbar", "_tm_ToolClick");

			// Clicks that fire while SetVisible or SetCheckedOrEnabled is changing a tool are
			// dropped. This keeps programmatic state changes from being reported back to the host
			// as user actions.
			if (_fromModel)
				return;

			// Uses the same two-step lookup as ClickOnAToolbarItem, with the key taken from the
			// clicked tool.
			RecorderToolbarItems item1 = GetRecordingToolbarItem(e.Tool.Key);
            if (item1 == RecorderToolbarItems.Nothing)
            {
                RTFToolbarItems item2 = GetRTFToolbarItem(e.Tool.Key);
                if (item2 != RTFToolbarItems.Nothing)
                    HandleRTFToolbarClicked(item2, e.Tool);
            }
            else
            {
                HandleRecordingToolbarClicked(item1, e.Tool);
            }
		}

		#endregion

        #region OnFontName

        private void OnFontNameToolKeyDown(object sender, ToolKeyEventArgs e)
        {
            Trace.LogEnter("RecognitionToolbar", "OnFontNameToolKeyDown");
            
            // Only Enter commits a typed font name. Other keys are ignored, so partial input is
            // never reported.
            if (e.KeyCode == Keys.Return && FontChanged != null)
                FontChanged(RTFToolbarItems.FontName, _fltFontName.Value.ToString());
        }

        private void OnFontNameAfterToolCloseup(object sender, ToolDropdownEventArgs e)
        {
            Trace.LogEnter("RecognitionToolbar", "OnFontNameAfterToolCloseup");
            
            // Fires every time the list closes and reports whatever value the tool holds, whether
            // or not the user picked a new one.
            if (FontChanged != null)
                FontChanged(RTFToolbarItems.FontName, _fltFontName.Value.ToString());
        }

        #endregion

        #region OnFontSize

        private void OnFontSizeToolKeyDown(object sender, ToolKeyEventArgs e)
        {
            Trace.LogEnter("RecognitionToolbar", "OnFontSizeToolKeyDown");

            // Follows the same Enter rule as the font name. Because the combo also accepts typed
            // text, a size outside the 8 to 30 list is passed on just as it was typed.
            if (e.KeyCode == Keys.Return && FontChanged != null)
                FontChanged(RTFToolbarItems.FontSize, _cbFontSize.Value.ToString());
        }

        private void OnFontSizeAfterToolCloseup(object sender, ToolDropdownEventArgs e)
        {
            Trace.LogEnter("RecognitionToolbar", "OnFontSizeAfterToolCloseup");
            
            // Reports the current size text each time the size list closes.
            if (FontChanged != null)
                FontChanged(RTFToolbarItems.FontSize, _cbFontSize.Value.ToString());
        }

        #endregion

        #region OnFontColor

        private void OnFontColorToolValueChanged(object sender, ToolEventArgs e)
        {
            Trace.LogEnter("RecognitionToolbar", "OnFontColorToolValueChanged");

            // The icon is redrawn before the event is raised, so the toolbar already shows the new
            // color when handlers run.
            UpdateFontColorToolbarIcon();
            RtfFontColorChanged(_pcpFontColor.SelectedColor);
        }

        #endregion

        #region HandleRecordingToolbarClicked

        // item represents the toolbar's key
        // this decides whether it's a button tool or a state button tool and acts accordingly
        private void HandleRecordingToolbarClicked(RecorderToolbarItems item, ToolBase tool)
        {
            Trace.LogEnter("RecognitionToolbar", "HandleRecordingToolbarClicked");
            // State buttons and plain buttons raise RecordingToolClick in the same way. Handlers
            // that need the checked state read it through GetChecked.
            var stateTool = tool as StateButtonTool;
            if (stateTool != null)
            {
                if (RecordingToolClick != null)
                    RecordingToolClick(item);
            }
            else
            {
                if (RecordingToolClick != null)
                    RecordingToolClick(item);
            }
        }

        #endregion

        #region HandleRTFToolbarClicked

        private void HandleRTFToolbarClicked(RTFToolbarItems item, ToolBase tool)
        {
            Trace.LogEnter("RecognitionToolbar", "HandleRTFToolbarClicked");

            // Font name and size are reported by their closeup and Enter handlers, so their clicks
            // stop here.
            if (tool.Key == RTFToolbarItems.FontName.ToString() ||
                tool.Key == RTFToolbarItems.FontSize.ToString())
                return;

            // A click on the color tool reports its current color through FontColorChanged instead
            // of raising RtfToolClick.
            if (tool.Key == RTFToolbarItems.FontColor.ToString())
            {
                var pcp = tool as PopupColorPickerTool;
                if (pcp != null)
                    RtfFontColorChanged(pcp.SelectedColor);
                return;
            }

            // Plain buttons always report false. Any other tool that reaches this point is treated
            // as a state button and reports its Checked value.
            if (tool is ButtonTool)
            {
                if (RtfToolClick != null)
                    RtfToolClick(item, false);
            }
            else
            {
                var stateTool = tool as StateButtonTool;
                if (RtfToolClick != null)
                    RtfToolClick(item, stateTool.Checked);
            }
        }

        #endregion

        #region _btnPriority_ToolClick

        private void _btnPriority_ToolClick(object sender, ToolClickEventArgs e)
        {
            Trace.LogEnter("RecognitionToolbar", "_btnPriority_ToolClick");

            // The value comes from the button's Checked state when its own ToolClick fires:
            // checked gives 8 and unchecked gives 1.
            if (PriorityChanged != null)
                PriorityChanged(
                    _btnPriority.Checked
                        ? 8
                        : 1);
        }
        #endregion

        #endregion        

        #region -- CreateRtfToolbar -- 

        private void CreateRtfToolbar()
        {
            Trace.LogEnter("RecognitionToolbar", "CreateRtfToolbar");

            #region create toolbars
            
            #region _editToolbar
            
            // The edit, format and settings toolbars get no DockedRow here, unlike the three
            // toolbars built in CreateRecordingToolbar.
            _editToolbar = new UltraToolbar(Toolbars.EditToolbar.ToString());
            _editToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            _editToolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            _editToolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            _editToolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            _editToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            _editToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            
            #endregion
            #region _formatToolbar
            
            _formatToolbar = new UltraToolbar(Toolbars.FormatToolbar.ToString());
            _formatToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            _formatToolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            _formatToolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            _formatToolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            _formatToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            _formatToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            
            #endregion
            #region _settingsToolbar
            
            _settingsToolbar = new UltraToolbar(Toolbars.SettingsToolbar.ToString());
            _settingsToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            _settingsToolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            _settingsToolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            _settingsToolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            _settingsToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            _settingsToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            _settingsToolbar.Settings.UseLargeImages = Infragistics.Win.DefaultableBoolean.Default;

            #endregion
            
            #endregion

            #region create buttons

            // edit toolbar

            _btnPrint = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.Print);
            // Each helper-built tool is keyed by its enum member name. The menu lookups below
            // depend on this key, such as _menuEdit.Tools[RTFToolbarItems.Cut.ToString()], and so
            // does _tm_ToolClick, which parses the key back into an enum.
            _btnPrintPreview = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.PrintPreview);
            _btnCut = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.Cut);
            _btnCopy = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.Copy);
            _btnPaste = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.Paste);
            _btnUndo = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.Undo);
            _btnRedo = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.Redo);

            // format toolbar

            _stateBtnBold = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.Bold);
            _stateBtnItalic = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.Italic);
            _stateBtnUnderline = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.Underline);
            _stateBtnStrikeout = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.Strikeout);
            _stateBtnBullet = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.Bullet);
            _stateBtnLeftAlign = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.AlignLeft);
            _stateBtnCenterAlign = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.AlignCenter);
            _stateBtnRightAlign = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.AlignRight);
            // FontName, FontSize and FontColor are built directly rather than through the helper.
            // Their keys are still the enum names, so HandleRTFToolbarClicked can recognise these
            // tools and skip them.
            _fltFontName = new FontListTool(RTFToolbarItems.FontName.ToString());
            _fltFontName.SharedProps.Caption = ToolbarStrings.TOOL_CAPTION_FONTNAME;
            _cbFontSize = new ComboBoxTool(RTFToolbarItems.FontSize.ToString());
            _cbFontSize.DropDownStyle = Infragistics.Win.DropDownStyle.Default;
            _cbFontSize.SharedProps.Caption = ToolbarStrings.TOOL_CAPTION_FONTSIZE;
            Infragistics.Win.ValueList vl = new Infragistics.Win.ValueList(0);
            // Fills the size list with the strings "8" through "30". The loop stops before 31,
            // which gives 23 entries, each with the same string as stored value and shown text.
            for (int i = 8; i < 31; ++i)
            {
                Infragistics.Win.ValueListItem vli = new Infragistics.Win.ValueListItem();
                vli.DataValue = i.ToString();
                vli.DisplayText = i.ToString();
                vl.ValueListItems.Add(vli);
            }
            _cbFontSize.ValueList = vl;
            _pcpFontColor = new PopupColorPickerTool(RTFToolbarItems.FontColor.ToString());
            // Black is the starting color. UpdateFontColorToolbarIcon reads it straight away to
            // paint the color bar on the icon.
            _pcpFontColor.SelectedColor = Color.Black;
            _pcpFontColor.SharedProps.Caption = ToolbarStrings.TOOL_CAPTION_FONTCOLOR;
            _pcpFontColor.InstanceProps.ButtonGroup = ButtonGroup_Font;
            _pcpFontColor.ShowTransparentColor = false;
            UpdateFontColorToolbarIcon();

            _btnCap = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.Cap);
            _btnMerge = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.Merge);

            // settings toolbar

            _btnMarkPreviousWord = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.MarkPreviousWord);
            // The mark-word tools are keyed by RecorderToolbarItems, so even though they are built
            // here, their clicks go out through RecordingToolClick.
            _btnMarkNextWord = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.MarkNextWord);
            _btnMarkPreviousWordContinously = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.MarkPreviousWordContinously);
            
            #endregion
            
            #region add toolbars and buttons to manager's collections

            // The toolbars join the manager here, before any tools are placed into them.
            _tm.Toolbars.Add(_formatToolbar);
            _tm.Toolbars.Add(_editToolbar);
            _tm.Toolbars.Add(_settingsToolbar);

            // Every tool is registered with the manager before the placement steps below add it to
            // toolbars and menus.
            _tm.Tools.Add(_btnPrint);
            _tm.Tools.Add(_btnPrintPreview);
            _tm.Tools.Add(_btnCut);
            _tm.Tools.Add(_btnCopy);
            _tm.Tools.Add(_btnPaste);
            _tm.Tools.Add(_btnUndo);
            _tm.Tools.Add(_btnRedo);
            _tm.Tools.Add(_stateBtnBold);
            _tm.Tools.Add(_stateBtnItalic);
            _tm.Tools.Add(_stateBtnUnderline);
            _tm.Tools.Add(_stateBtnStrikeout);
            _tm.Tools.Add(_stateBtnBullet);
            _tm.Tools.Add(_stateBtnLeftAlign);
            _tm.Tools.Add(_stateBtnCenterAlign);
            _tm.Tools.Add(_stateBtnRightAlign);
            _tm.Tools.Add(_fltFontName);
            _tm.Tools.Add(_cbFontSize);
            _tm.Tools.Add(_pcpFontColor);
            _tm.Tools.Add(_btnCap);
            _tm.Tools.Add(_btnMerge);
            _tm.Tools.Add(_btnMarkPreviousWord);
            _tm.Tools.Add(_btnMarkNextWord);
            _tm.Tools.Add(_btnMarkPreviousWordContinously);

            #endregion

            #region add buttons to toolbars

            // edit toolbar

            _editToolbar.Tools.Add(_btnPrintRecorder);
            _editToolbar.Tools.Add(_btnCut);
            _editToolbar.Tools.Add(_btnCopy);
            _editToolbar.Tools.Add(_btnPaste);
            _editToolbar.Tools.Add(_btnUndo);
            _editToolbar.Tools.Add(_btnRedo);
            // IsFirstInGroup is an instance property, so these separators apply only to the edit
            // toolbar. The same tools in the edit menu get separators of their own.
            _editToolbar.Tools[_btnCut.Key].InstanceProps.IsFirstInGroup = true;
            _editToolbar.Tools[_btnUndo.Key].InstanceProps.IsFirstInGroup = true;

            // format toolbar

            _formatToolbar.Tools.Add(_fltFontName);
            _formatToolbar.Tools.Add(_cbFontSize);
            _formatToolbar.Tools.Add(_pcpFontColor);
            _formatToolbar.Tools.Add(_stateBtnBold);
            _formatToolbar.Tools.Add(_stateBtnItalic);
            _formatToolbar.Tools.Add(_stateBtnUnderline);
            _formatToolbar.Tools.Add(_stateBtnStrikeout);
            _formatToolbar.Tools.Add(_stateBtnBullet);
            _formatToolbar.Tools.Add(_stateBtnLeftAlign);
            _formatToolbar.Tools.Add(_stateBtnCenterAlign);
            _formatToolbar.Tools.Add(_stateBtnRightAlign);
            // The separators split the format toolbar into three groups: font name, size and
            // color; the character styles and bullet; and the three alignments.
            _formatToolbar.Tools[_stateBtnBold.Key].InstanceProps.IsFirstInGroup = true;
            _formatToolbar.Tools[_stateBtnLeftAlign.Key].InstanceProps.IsFirstInGroup = true;

            // settings toolbar
            
            _settingsToolbar.Tools.Add(_btnNewWord);
            // New word, train word and help were built in CreateRecordingToolbar. Help starts its
            // own group.
            _settingsToolbar.Tools.Add(_btnTrainWord);
            _settingsToolbar.Tools.Add(_btnHelp);
            _settingsToolbar.Tools[_btnHelp.Key].InstanceProps.IsFirstInGroup = true;
            
            #endregion

            #region add buttons to the popup menu
            
            // edit
            
            _menuEdit.Tools.Add(_btnUndo);
            _menuEdit.Tools.Add(_btnRedo);
            _menuEdit.Tools.Add(_btnCut);
            _menuEdit.Tools.Add(_btnCopy);
            _menuEdit.Tools.Add(_btnPaste);
            // MarkNextWord and MarkPreviousWord are not placed on any toolbar, so this menu is the
            // only place they appear on screen.
            _menuEdit.Tools.Add(_btnMarkNextWord);
            _menuEdit.Tools.Add(_btnMarkPreviousWord);
            
            _menuEdit.Tools.Add(_btnCap);
            _menuEdit.Tools.Add(_btnMerge);
            
            // Menu entries share SharedProps with the same tools on the edit toolbar. A Set call
            // on Cut, Copy or Undo therefore affects both places, while these IsFirstInGroup
            // values apply only inside the menu.
            _menuEdit.Tools[RTFToolbarItems.Cut.ToString()].InstanceProps.IsFirstInGroup = true;
            _menuEdit.Tools[RecorderToolbarItems.MarkNextWord.ToString()].InstanceProps.IsFirstInGroup = true;
            _menuEdit.Tools[RTFToolbarItems.Cap.ToString()].InstanceProps.IsFirstInGroup = true;
            _menuEdit.Tools[RTFToolbarItems.Merge.ToString()].InstanceProps.IsFirstInGroup = true;
            
           // Called once the edit menu holds all of its entries.
           ToolbarHelper.ApplySmallImagesForMenuAppearance(_menuEdit);

            #endregion
        
        }
        #endregion

		#region -- CreateRecordingToolbar() --
		/// <summary>
		/// Creates the recording toolbar.
		/// </summary>
		private void CreateRecordingToolbar()
		{
			Trace.LogEnter("RecognitionToolbar", "CreateRecordingToolbar");
			
			#region create toolbars
			
			#region _menuBar
			
			_menuBar = new UltraToolbar(Toolbars.MenuBar.ToString());
			_menuBar.Settings.CaptionPlacement = Infragistics.Win.TextPlacement.RightOfImage;
			// The menu bar, the recording toolbar and the workflow toolbar sit in column 0 at rows
			// 0, 1 and 2, which fixes their top-to-bottom order.
			_menuBar.DockedColumn = 0;
			_menuBar.DockedRow = 0;
			_menuBar.IsMainMenuBar = true;
			_menuBar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			_menuBar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			_menuBar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			_menuBar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			_menuBar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			_menuBar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			_menuBar.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Hidden;
			// FillEntireRow stretches the menu bar across its whole row. The recording toolbar
			// below sets the same.
			_menuBar.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			
			#endregion

			#region _recordingToolbar
			
			_recordingToolbar = new UltraToolbar(Toolbars.RecordingToolbar.ToString());
			_recordingToolbar.DockedColumn = 0;
			_recordingToolbar.DockedRow = 1;
			_recordingToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			_recordingToolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			_recordingToolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			_recordingToolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			_recordingToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			_recordingToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			_recordingToolbar.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			_recordingToolbar.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Hidden;
			// The recording controls use large images, while the workflow and settings toolbars
			// leave UseLargeImages at its default.
			_recordingToolbar.Settings.UseLargeImages = Infragistics.Win.DefaultableBoolean.True;			
			
			#endregion
			
			#region _workflowToolbar
			
			_workflowToolbar = new UltraToolbar(Toolbars.WorkflowToolbar.ToString());
			_workflowToolbar.DockedColumn = 0;
			_workflowToolbar.DockedRow = 2;
			_workflowToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			_workflowToolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			_workflowToolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			_workflowToolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			_workflowToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			_workflowToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			_workflowToolbar.Settings.UseLargeImages = Infragistics.Win.DefaultableBoolean.Default;		
			_workflowToolbar.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Hidden;
            
			#endregion

            #region _menuBar
            
            // Popup menus are keyed by PopupMenus names. _menuEdit is only created here and gets
            // its entries in CreateRtfToolbar.
            _menuFile = new PopupMenuTool(PopupMenus.FileMenu.ToString());
            _menuFile.SharedProps.Caption = ToolbarStrings.MENU_CAPTION_FILE;

            _menuEdit = new PopupMenuTool(PopupMenus.EditMenu.ToString());
            _menuEdit.SharedProps.Caption = ToolbarStrings.MENU_CAPTION_EDIT;

            _menuDictation = new PopupMenuTool(PopupMenus.DictationMenu.ToString());
            _menuDictation.SharedProps.Caption = ToolbarStrings.MENU_CAPTION_DICTATION;

            _menuSR = new PopupMenuTool(PopupMenus.CommandAndVocMenu.ToString());
            _menuSR.SharedProps.Caption = ToolbarStrings.MENU_CAPTION_SR;

            _menuHelp = new PopupMenuTool(PopupMenus.HelpMenu.ToString());
            _menuHelp.SharedProps.Caption = ToolbarStrings.MENU_CAPTION_HELP;

            // The volume menu becomes a submenu of the dictation menu, not an entry on the menu
            // bar. Its icon and separator flag are set on the menu tool itself.
            _menuVolume = new PopupMenuTool(PopupMenus.VolumeMenu.ToString());
            _menuVolume.SharedProps.Caption = ToolbarStrings.TOOL_CAPTION_VOLUME;
            _menuVolume.SharedProps.AppearancesSmall.Appearance.Image = ToolbarImages.Volume_s;
            _menuVolume.InstanceProps.IsFirstInGroup = true;

            #endregion
            
            #endregion
            
            #region create buttons
            #region _stateBtnRecord
            
            _stateBtnRecord = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RecorderToolbarItems.Record);
            #endregion
            #region _stateBtnPlayPause			
			
			_stateBtnPlayPause = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RecorderToolbarItems.PlayPause);
			#endregion			
			#region _btnStop			
			
			_btnStop = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.Stop);
			#endregion			
			#region _btnHome			
			
			// The Home button is built from RecorderToolbarItems.Start, so lookups and events use
			// the Start key.
			_btnHome = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.Start);
			#endregion			
			#region _stateBtnFastRewind			
			
			_stateBtnFastRewind = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RecorderToolbarItems.FastRewind);
			#endregion			
			#region _stateBtnFastForward			
			
			_stateBtnFastForward = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RecorderToolbarItems.FastForward);
			#endregion			
			#region _btnMoveToEnd			
			
			_btnEnd = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.End);
			#endregion			
			#region _btnVolume			
			
			_btnVolume = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.Volume);
			#endregion			
			#region _btnIncreaseVolume			
			
			// Increase and decrease volume are passed Volume as a second helper argument. They are
			// placed only in the volume submenu.
			_btnVolumeIncrease = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.IncreaseVolume, RecorderToolbarItems.Volume);
			#endregion			
			#region _btnDecreaseVolume			
			
			_btnVolumeDecrease = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.DecreaseVolume, RecorderToolbarItems.Volume);
			#endregion			
			#region _btnSave			
						
			_btnSave = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.SaveDocument);
			#endregion			
			#region _btnSend			
			
			_btnSendToCorrection = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.Send);
			#endregion			
			#region _btnFinish			
			
			_btnFinish = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.Finish, RecorderToolbarItems.Finish);
			#endregion			
			#region _btnSuspend			
			
			_btnSuspend = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.Suspend);
			#endregion			
			#region _btnClose			
			
			_btnClose = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.Close);
			#endregion			
			#region _btnQuickSend			
			
			_btnQuickSend = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.QuickSend);
			#endregion


            #region _btnPrintRecorder			
			
            _btnPrintRecorder = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.PrintRecorder);
            #endregion
            
            #region _btnSaveDocumentAs			

            _btnSaveDocumentAs = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.SaveDocumentAs);
            #endregion
            
            #region _btnDictationProperties
            
			_btnDictationProperties = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RecorderToolbarItems.DictationProperties);
			#endregion
            #region _btnPriority

            // The priority button gets a pressed appearance and its own ToolClick handler, which
            // raises PriorityChanged. The manager-level _tm_ToolClick also sees the same click.
            _btnPriority = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RecorderToolbarItems.DictationPriority);
            ToolbarHelper.SetPressedToolAppearance(_btnPriority, _btnPriority.Key);
            _btnPriority.ToolClick += _btnPriority_ToolClick;
            #endregion
			#region _btnHelp			
			
			_btnHelp = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.Help);
			#endregion			
			#region _containerVolumeMeter
			
			// The volume meter container starts empty. AttachVolumeMeterControlToToolbar fills it
			// later, finding it by this key.
			_contVolumeMeter = new ControlContainerTool(RecorderToolbarItems.VolumeMeterContainer.ToString());
			#endregion			
						
			#region _btnTWK			
			
			_btnTrainWord = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.TrainWord);
			#endregion			
			#region _btnNWK			
			
			_btnNewWord = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.NewWord);
			#endregion			
			#region _btnCorrectionDialog			
			
			_btnCorrectionDialog = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.CorrectionDialog);
			#endregion			
			#region _btnSpellDialog			
			
			_btnSpellDialog = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.SpellDialog);
			#endregion
			#region _btnAudioSetup			
			
			_btnAudioSetup = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.AudioSetup);
			#endregion
			#region _btnVocDialog			
			
			_btnVocEditorDialog = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.VocEditorDialog);
			#endregion
			#region _btnNewCommand			
			
			_btnNewCommand = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.NewCommand);
			#endregion
			#region _btnCommandBrowser			
			
			_btnCommandBrowser = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.CommandBrowser);
			#endregion
			#region _btnAutoFormatOptions			
			
			_btnAutoFormatOptions = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.AutoFormatOptions);
			#endregion
			#region _btnDragonOptions			
			
			_btnDragonOptions = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.DragonOptions);
			#endregion
            #endregion
            #region add toolbars and buttons to manager's collections

            // The menus are registered as tools first. The menu bar below then adds them through
            // NonInheritedTools.
            _tm.Tools.Add(_menuFile);
            _tm.Tools.Add(_menuEdit);
            _tm.Tools.Add(_menuDictation);
            _tm.Tools.Add(_menuSR);
            _tm.Tools.Add(_menuHelp);
            _tm.Tools.Add(_menuVolume);
            
            _tm.Tools.Add(_btnSave);
			_tm.Tools.Add(_btnFinish);

			_tm.Tools.Add(_btnSendToCorrection);
			_tm.Tools.Add(_btnSuspend);
			_tm.Tools.Add(_btnClose);
			_tm.Tools.Add(_btnQuickSend);
			_tm.Tools.Add(_btnPrintRecorder);
			_tm.Tools.Add(_btnSaveDocumentAs);

			_tm.Tools.Add(_stateBtnRecord);
			_tm.Tools.Add(_stateBtnPlayPause);
			_tm.Tools.Add(_btnStop);
			_tm.Tools.Add(_btnHome);
			_tm.Tools.Add(_stateBtnFastRewind);
			_tm.Tools.Add(_stateBtnFastForward);
			_tm.Tools.Add(_btnEnd);
			_tm.Tools.Add(_btnVolume);
			_tm.Tools.Add(_btnVolumeIncrease);
			_tm.Tools.Add(_btnVolumeDecrease);
			_tm.Tools.Add(_btnDictationProperties);
            _tm.Tools.Add(_btnPriority);
			_tm.Tools.Add(_btnHelp);
			_tm.Tools.Add(_contVolumeMeter);
			_tm.Tools.Add(_btnCorrectionDialog);
			_tm.Tools.Add(_btnNewWord);
			_tm.Tools.Add(_btnTrainWord);
			_tm.Tools.Add(_btnSpellDialog);
			_tm.Tools.Add(_btnAudioSetup);
			_tm.Tools.Add(_btnVocEditorDialog);
			_tm.Tools.Add(_btnNewCommand);
			_tm.Tools.Add(_btnCommandBrowser);
			_tm.Tools.Add(_btnAutoFormatOptions);
			_tm.Tools.Add(_btnDragonOptions);

			#endregion
			#region add buttons to toolbars
            
			#region _menuBar

            #region add popup collections
            // Only the File, Edit, Dictation, SR and Help menus go on the menu bar. Volume is
            // nested inside Dictation.
            _menuBar.NonInheritedTools.AddRange(new[] {
	            _menuFile, 
	            _menuEdit, 
	            _menuDictation,
	            _menuSR,
	            _menuHelp	            
            });
			#region file menu
			
			_menuFile.Tools.Add(_btnFinish);
			_menuFile.Tools.Add(_btnSendToCorrection);
			_menuFile.Tools.Add(_btnSuspend);
			_menuFile.Tools.Add(_btnSave);
			_menuFile.Tools.Add(_btnSaveDocumentAs);
			_menuFile.Tools.Add(_btnQuickSend);
			_menuFile.Tools.Add(_btnPrintRecorder);
			_menuFile.Tools.Add(_btnClose);
			
			// The separators before Save, Print and Close give four groups: finish, send and
			// suspend; the saving and quick-send items; print; and close.
			_menuFile.Tools[RecorderToolbarItems.SaveDocument.ToString()].InstanceProps.IsFirstInGroup = true;
			_menuFile.Tools[RecorderToolbarItems.PrintRecorder.ToString()].InstanceProps.IsFirstInGroup = true;
			_menuFile.Tools[RecorderToolbarItems.Close.ToString()].InstanceProps.IsFirstInGroup = true;
            
           ToolbarHelper.ApplySmallImagesForMenuAppearance(_menuFile);
            
            #endregion
            #region dictation menu
            
            _menuDictation.Tools.Add(_stateBtnRecord);
            _menuDictation.Tools.Add(_stateBtnPlayPause);
            _menuDictation.Tools.Add(_btnStop);
            _menuDictation.Tools.Add(_btnHome);
            _menuDictation.Tools.Add(_stateBtnFastRewind);
            _menuDictation.Tools.Add(_stateBtnFastForward);
            _menuDictation.Tools.Add(_btnEnd);
            _menuDictation.Tools.Add(_menuVolume);
            _menuDictation.Tools.Add(_btnDictationProperties);
            
            // Dictation menu groups are: record, play and stop; the position controls starting at
            // Start; the volume submenu; and dictation properties. _btnHome is looked up as Start
            // because that is the item it was built from.
            _menuDictation.Tools[RecorderToolbarItems.Start.ToString()].InstanceProps.IsFirstInGroup = true;
            _menuDictation.Tools[PopupMenus.VolumeMenu.ToString()].InstanceProps.IsFirstInGroup = true;
            _menuDictation.Tools[RecorderToolbarItems.DictationProperties.ToString()].InstanceProps.IsFirstInGroup = true;
            
           ToolbarHelper.ApplySmallImagesForMenuAppearance(_menuDictation);
            
            #endregion
            #region volume menu
            
            // The volume submenu holds only the increase and decrease entries.
            _menuVolume.Tools.Add(_btnVolumeIncrease);
            _menuVolume.Tools.Add(_btnVolumeDecrease);
            
           ToolbarHelper.ApplySmallImagesForMenuAppearance(_menuVolume);
            
            #endregion
            #region help
            
            _menuHelp.Tools.Add(_btnHelp);
            ToolbarHelper.ApplySmallImagesForMenuAppearance(_menuHelp);
            #endregion
            #region sr menu
            
            _menuSR.Tools.Add(_btnCorrectionDialog);
            _menuSR.Tools.Add(_btnSpellDialog);
            _menuSR.Tools.Add(_btnTrainWord);
            _menuSR.Tools.Add(_btnNewWord);
            _menuSR.Tools.Add(_btnVocEditorDialog);
            _menuSR.Tools.Add(_btnAudioSetup);
            _menuSR.Tools.Add(_btnNewCommand);
            _menuSR.Tools.Add(_btnCommandBrowser);
            _menuSR.Tools.Add(_btnAutoFormatOptions);
            _menuSR.Tools.Add(_btnDragonOptions);

            // SR menu groups are: correction and spelling; train word, new word and vocabulary
            // editor; audio setup on its own; the two command tools; and the last two options
            // entries.
            _menuSR.Tools[RecorderToolbarItems.TrainWord.ToString()].InstanceProps.IsFirstInGroup = true;
            _menuSR.Tools[RecorderToolbarItems.AudioSetup.ToString()].InstanceProps.IsFirstInGroup = true;
            _menuSR.Tools[RecorderToolbarItems.NewCommand.ToString()].InstanceProps.IsFirstInGroup = true;
            _menuSR.Tools[RecorderToolbarItems.AutoFormatOptions.ToString()].InstanceProps.IsFirstInGroup = true;
            
           ToolbarHelper.ApplySmallImagesForMenuAppearance(_menuSR);
            
            #endregion

            #endregion
			
			// The menu bar is added to the manager only after its popups are filled. IsMainMenuBar
			// is set again once the menu bar belongs to the manager.
			_tm.Toolbars.Add(_menuBar);
			_menuBar.IsMainMenuBar = true;
			#endregion

			// The recording and workflow toolbars join the manager before their tools are placed.
			_tm.Toolbars.AddRange(new[] {_recordingToolbar, _workflowToolbar});

			#region _workflowToolbar
			
			// Workflow groups are: suspend and close; save and save as; then quick send together
			// with dictation properties and priority.
			_workflowToolbar.Tools.Add(_btnSuspend);
			_workflowToolbar.Tools.Add(_btnClose);			
			_workflowToolbar.Tools.Add(_btnSave);
			_workflowToolbar.Tools.Add(_btnSaveDocumentAs);
			_workflowToolbar.Tools.Add(_btnQuickSend);
			_workflowToolbar.Tools.Add(_btnDictationProperties);
            _workflowToolbar.Tools.Add(_btnPriority);
			
			_workflowToolbar.Tools[RecorderToolbarItems.SaveDocument.ToString()].InstanceProps.IsFirstInGroup = true;
			_workflowToolbar.Tools[RecorderToolbarItems.QuickSend.ToString()].InstanceProps.IsFirstInGroup = true;
			
			#endregion
	
			#region _recordingToolbar
			
			// The recording toolbar's order differs from the dictation menu: Start and fast rewind
			// sit before play, and the volume meter and volume button come last.
			_recordingToolbar.Tools.Add(_stateBtnRecord);
			_recordingToolbar.Tools.Add(_btnHome);
			_recordingToolbar.Tools.Add(_stateBtnFastRewind);			
			_recordingToolbar.Tools.Add(_stateBtnPlayPause);
			_recordingToolbar.Tools.Add(_btnStop);
			_recordingToolbar.Tools.Add(_stateBtnFastForward);
			_recordingToolbar.Tools.Add(_btnEnd);
			_recordingToolbar.Tools.Add(_contVolumeMeter);
			_recordingToolbar.Tools.Add(_btnVolume);
					
			#endregion
			#endregion

			
			
		}

		#endregion

		#region -- GetRecordingToolbarItem(string name) --

	    private RecorderToolbarItems GetRecordingToolbarItem(string name)
	    {
	        try
	        {
                Trace.LogEnter("RecognitionToolbar", "GetRecordingToolbarItem", "{0}", name);
	            // Enum.Parse here is case-sensitive. It throws ArgumentException, or
	            // ArgumentNullException, which derives from it, for a name outside the enum, and
	            // both map to Nothing, which callers treat as no match. A numeric string also
	            // parses, to the matching value.
	            return (RecorderToolbarItems) Enum.Parse(typeof (RecorderToolbarItems), name);
	        }
	        catch (ArgumentException ex)
	        {
	            return RecorderToolbarItems.Nothing;
	        }
	    }

		#endregion		
		#region -- GetRTFToolbarItem(string name) --

        private RTFToolbarItems GetRTFToolbarItem(string name)
        {
            try
            {
                Trace.LogEnter("RecognitionToolbar", "GetRTFToolbarItem", "{0}", name);
                // Follows the same parsing rule for RTFToolbarItems. Nothing means the key is not
                // a text-editing tool.
                return (RTFToolbarItems) Enum.Parse(typeof (RTFToolbarItems), name);
            }
            catch (ArgumentException ex)
            {
                return RTFToolbarItems.Nothing;
            }
        }
		#endregion

		#region -- GetCheckedStateByKey(string key) --

		private bool GetCheckedStateByKey(string key)
		{
			Trace.LogEnter("RecognitionToolbar", "GetCheckedStateByKey", "{0}", key);

			var tool = _tm.Tools[key] as StateButtonTool;
			// Returns false when the key is missing or the tool is not a state button, so plain
			// buttons always read as unchecked.
			return tool != null && tool.Checked;
		}

		#endregion
		#region -- GetEnabledByKey(string key) --

		private bool GetEnabledByKey(string key)
		{
			Trace.LogEnter("RecognitionToolbar", "GetEnabledByKey", "{0}", key);
			
			var tool = _tm.Tools[key];
			// A missing tool reads as disabled.
			return tool != null && tool.SharedProps.Enabled;
		}

		#endregion

		#region -- GetVisible(string key) --

		public bool GetVisible(string key)
		{
			Trace.LogEnter("RecognitionToolbar", "GetVisible", "{0}", key);
			
			var tool = _tm.Tools[key];
			// A missing tool reads as hidden. The value is the shared Visible flag, so it does not
			// say which toolbar or menu placement is showing.
			return tool != null && tool.SharedProps.Visible;
		}

		#endregion
        
        #region -- UpdateFontColorToolbarIcon --

        private void UpdateFontColorToolbarIcon()
        {
            Trace.LogEnter("RecognitionToolbar", "UpdateFontColorToolbarIcon");
            // Draws a 4-pixel-wide line in the selected color from (0,14) to (15,14) on the font
            // color image. The result is then set as both the large and the small toolbar image.
            Bitmap icon = (Bitmap)ToolbarImages.FontColor;				// default icon
            using (Pen pen = new Pen(_pcpFontColor.SelectedColor, 4))			// draw a pen
            using (var g = Graphics.FromImage(icon))
            {
                g.DrawLine(pen, 0, 14, 15, 14);				// with selected color
            }

            _pcpFontColor.SharedProps.AppearancesLarge.AppearanceOnToolbar.Image = icon;
            _pcpFontColor.SharedProps.AppearancesSmall.AppearanceOnToolbar.Image = icon;
        }

        #endregion

        private void RtfFontColorChanged(Color color)
        {
           // The delegate is copied first, so an unsubscribe between the null check and the call
           // cannot leave a null to invoke.
           var handler = FontColorChanged;
            if (handler != null)
                handler(color);
        }

		#region public members

		#region method SetActive
		
        /// <summary>
        /// Switches the item between active and inactive (ToolBase.IsActiveTool).
        /// </summary>
        /// <remarks>Used when a popup menu is clicked and you want the button or state button to stand out.</remarks>
		/// <param name="item">The Enum of the recording toolbar member</param>
        /// <param name="value">The value to set it to.</param>
		public void SetActive(object item, bool value)
		{
			Trace.LogEnter("RecognitionToolbar", "SetActive", "{0}", value);

			#region Validate

			// The key comes from item.ToString(), so any enum value whose name matches a tool key
			// works. An unknown name is ignored.
			var tool = _tm.Tools[item.ToString()];
			if (tool == null)
				return;

			#endregion

			tool.IsActiveTool = value;
		}

		#endregion
        
        #region method SetVisible
		
        /// <summary>
        /// Hides or shows the item in the toolbar (ToolBase.SharedProps.Visible).
        /// </summary>
		/// <param name="item">The Enum of the recording toolbar member</param>
        /// <param name="value">if set to <c>true</c> it is visible.</param>
		public void SetVisible(object item, bool value)
		{
			Trace.LogEnter("RecognitionToolbar", "SetVisible", "{0}", value);
			// _fromModel is set around the change so that any ToolClick it raises is ignored by
			// _tm_ToolClick.
			_fromModel = true;

			var tool = _tm.Tools.Exists(item.ToString()) ? _tm.Tools[item.ToString()] : null;
			if (tool != null)
				tool.SharedProps.Visible = value;		

			_fromModel = false;
		}

		#endregion

        #region method SetEnable/SetChecked
		
        internal bool GetEnabled(object item)
		{
			Trace.LogEnter("RecognitionToolbar", "GetEnabled");
			// Reads the shared Enabled flag. An unknown item reads as disabled.
			return GetEnabledByKey(item.ToString());
		}
		
        /// <summary>
        /// Enables or disables the item in the toolbar (ToolBase.SharedProps.Enabled).
        /// </summary>
		/// <param name="item">The Enum of the recording toolbar member</param>
        /// <param name="value">if set to <c>true</c> then it is enabled.</param>
		public void SetEnable(object item, bool value)
		{
			Trace.LogEnter("RecognitionToolbar", "SetEnable", "{0}", value);
			// SetEnable and SetChecked both go through SetCheckedOrEnabled. The last flag chooses
			// whether Checked or Enabled is written.
			SetCheckedOrEnabled(item, value, false);
		}
		
        /// <summary>
        /// Checks or unchecks the item in the toolbar (StateButton.Checked).
        /// </summary>
		/// <param name="item">The Enum of the recording toolbar member</param>
        /// <param name="value">if set to <c>true</c> it is checked.</param>
		public void SetChecked(object item, bool value)
		{
			Trace.LogEnter("RecognitionToolbar", "SetChecked", "{0}", value);
			SetCheckedOrEnabled(item, value, true);
		}

        /// <summary>
        /// Enables or disables an action item.
        /// </summary>
        /// <param name="item">Item. Should be an item in an <see cref="RecorderToolbarItems"/> enumeration.</param>
        /// <param name="value">New state. True if enabled, false otherwise.</param>
	    /// <param name="setCheckedProperty">True to set the checked state, false to set the enabled state.</param>
        protected virtual void SetCheckedOrEnabled(object item, bool value, bool setCheckedProperty)
		{
			Trace.LogEnter("RecognitionToolbar", "SetCheckedOrEnabled", "{0}, {1}", value, setCheckedProperty);
			#region Validate
			// A null item is ignored before _fromModel is touched.
			if (item == null)
				return;
			#endregion

            try
            {
                // _fromModel stays set for the whole change and is cleared in finally. This holds
                // even when the change throws and the empty catch swallows the exception.
                _fromModel = true;
                string key = item.ToString();
                if (_tm.Tools.Exists(key))
                {
                    var tool = _tm.Tools[key];
                    if (tool != null)
                    {
                        if (setCheckedProperty)
                        {
                            // Asking to set Checked on a tool that is not a state button does
                            // nothing. Enabled works for every tool.
                            var tool2 = _tm.Tools[key] as StateButtonTool;
                            if (tool2 != null)
                                tool2.Checked = value;
                        }
                        else
                        {
                            tool.SharedProps.Enabled = value;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                _fromModel = false;
            }
		}

		#endregion

        #region method GetChecked
		
        internal bool GetChecked(object item)
		{
			Trace.LogEnter("RecognitionToolbar", "GetChecked");
			// Unknown items and plain buttons both read as false.
			return GetCheckedStateByKey(item.ToString());
		}

		#endregion

		#region internal method SetFont
        
		internal void SetFont(RTFToolbarItems item, string value)
		{
			Trace.LogEnter("RecognitionToolbar", "SetFont", "{0}", value);
            // Only FontName and FontSize are handled; other items are ignored. Both tools are
            // looked up as ComboBoxTool and given the string directly. FontChanged is not raised,
            // because only the closeup and Enter handlers raise it.
            if (item == RTFToolbarItems.FontName || item == RTFToolbarItems.FontSize)
            {
                var cbTool = _tm.Tools[item.ToString()] as ComboBoxTool;
                cbTool.Value = value;
            }
		}

		#endregion
		#region internal method SetButtonText

        /// <summary>
        /// Sets the text, which is shown beside the icon on items for which it is enabled.
        /// </summary>
        /// <param name="item">set the toolbar item.</param>
        /// <param name="newValue">new text value.</param>
		internal void SetButtonText(RecorderToolbarItems item, string newValue)
		{
			Trace.LogEnter("RecognitionToolbar", "SetButtonText", "{0}", newValue);

			// Caption is shared, so every placement of the tool shows the new text. An unknown
			// item is ignored.
			var tool = _tm.Tools[item.ToString()];
			if (tool != null)
				tool.SharedProps.Caption = newValue;
		}

		#endregion

		#region internal method SetButtonIcon

        /// <summary>
        /// Sets the icon on items for which it is enabled.
        /// </summary>
        /// <param name="item">set the toolbar item.</param>
        /// <param name="icon">new icon.</param>
		internal void SetButtonIcon(RecorderToolbarItems item, Bitmap icon)
		{
			Trace.LogEnter("RecognitionToolbar", "SetButtonIcon");

			// Only the small appearance image is replaced; the large appearance is left unchanged.
			var tool = _tm.Tools[item.ToString()];
			if (tool != null)
				tool.SharedProps.AppearancesSmall.Appearance.Image = icon;
		}

		#endregion

		#region internal method GetButtonText

        /// <summary>
        /// Gets the text of items for which it is enabled.
        /// </summary>
        /// <param name="item">Toolbar item.</param>
        /// <returns>Text if it is shown besides the icon. If the item belongs to a popup menu, the text is always shown.</returns>
		internal string GetButtonText(RecorderToolbarItems item)
		{
			Trace.LogEnter("RecognitionToolbar", "GetButtonText");

			var tool = _tm.Tools[item.ToString()];
			if (tool != null)
				return tool.SharedProps.Caption;

			// An unknown item gives an empty string rather than null.
			return "";
		}

		#endregion

		#region internal method ApplyHotkeys

		internal void ApplyHotkeys(HotkeyItem[] hotkeys)
		{
			Trace.LogEnter("RecognitionToolbar", "ApplyHotkeys");

			// Each hotkey is applied separately. A later entry that maps to the same tool replaces
			// the shortcut set by an earlier one.
			foreach (HotkeyItem hi in hotkeys)
			{
				ApplyHotkey(hi);
			}
		}

		internal void ApplyHotkey(HotkeyItem hi)
		{
			Trace.LogEnter("RecognitionToolbar", "ApplyHotkey");

			// Only hotkeys whose HotkeyTab includes every bit of InModuleActionsAndToolbars become
			// shortcuts. All other hotkeys are skipped.
			if ((hi.HotkeyTab & enHotkeyTab.InModuleActionsAndToolbars) != enHotkeyTab.InModuleActionsAndToolbars)
				return;

            RecorderToolbarItems? recorderToolbarItem;
            RTFToolbarItems? rtfToolbarItem;
            // FuncID is cast to enHotkeyableFunctionIDs. A function with no mapping leaves both
            // outputs null, and the empty-key check below returns.
            GetToolbarItem((enHotkeyableFunctionIDs)hi.Function.FuncID, out recorderToolbarItem, out rtfToolbarItem);

            string toolbarKey = "";
            // GetToolbarItem sets at most one of the two outputs. On a nullable with a value,
            // ToString gives the enum member name, which is also the tool key.
            if (recorderToolbarItem.HasValue)
                toolbarKey = recorderToolbarItem.ToString();
            else if (rtfToolbarItem.HasValue)
                toolbarKey = rtfToolbarItem.ToString();

            if (string.IsNullOrEmpty(toolbarKey)) return;
				
            // A mapped item that has no tool in this control is skipped.
            if (_tm.Tools.Exists(toolbarKey))
                {
                    var toolbarTool = _tm.Tools[toolbarKey];

                    // ScanCode is taken as the key code itself, and the modifier bits are OR-ed
                    // on. For example, a value of 83 (Keys.S) with Ctrl set gives 0x20053, which
                    // is Shortcut.CtrlS.
                    Shortcut key = (Shortcut)hi.ScanCode;

                    if (hi.Alt)
                        key |= (Shortcut)Keys.Alt;
                    if (hi.Ctrl)
                        key |= (Shortcut)Keys.Control;
                    if (hi.Shift)
                        key |= (Shortcut)Keys.Shift;

                    // Shortcut is shared, so it applies wherever the tool is placed.
                    toolbarTool.SharedProps.Shortcut = key;
                }
		}

		#endregion
		#region public static method GetToolbarItem

        /// <summary>
        /// Maps a hotkeyable function to the toolbar item it triggers.
        /// </summary>
        /// <param name="funcID">The hotkeyable function.</param>
        /// <param name="recorderToolbarItem">The recording toolbar item, or null.</param>
        /// <param name="rtfToolbarItem">The text toolbar item, or null.</param>
        public static void GetToolbarItem(enHotkeyableFunctionIDs funcID, out RecorderToolbarItems? recorderToolbarItem, out RTFToolbarItems? rtfToolbarItem)
        {
            Trace.LogEnter("RecognitionToolbar", "GetToolbarItem");

            // Both outputs start as null. Each mapped case then sets exactly one of them, and
            // unmapped functions leave both null.
            recorderToolbarItem = null;
            rtfToolbarItem = null;

            switch (funcID)
            {
                // Functions are split by the enum their tool is keyed with. For example, SR_Cap
                // maps to RTFToolbarItems.Cap, while SR_MarkNextWord maps to
                // RecorderToolbarItems.MarkNextWord.
                case enHotkeyableFunctionIDs.SR_DictationProperties:
                    recorderToolbarItem = RecorderToolbarItems.DictationProperties;
                    break;
                case enHotkeyableFunctionIDs.SR_Stop:
                    recorderToolbarItem = RecorderToolbarItems.Stop;
                    break;
                case enHotkeyableFunctionIDs.SR_PlayPause:
                    recorderToolbarItem = RecorderToolbarItems.PlayPause;
                    break;
                case enHotkeyableFunctionIDs.SR_FastForward:
                    recorderToolbarItem = RecorderToolbarItems.FastForward;
                    break;
                case enHotkeyableFunctionIDs.SR_FastRewind:
                    recorderToolbarItem = RecorderToolbarItems.FastRewind;
                    break;
                case enHotkeyableFunctionIDs.SR_Finish:
                    recorderToolbarItem = RecorderToolbarItems.Finish;
                    break;
                case enHotkeyableFunctionIDs.SR_Send:
                    recorderToolbarItem = RecorderToolbarItems.Send;
                    break;
                case enHotkeyableFunctionIDs.SR_Suspend:
                    recorderToolbarItem = RecorderToolbarItems.Suspend;
                    break;
                case enHotkeyableFunctionIDs.SR_Close:
                    recorderToolbarItem = RecorderToolbarItems.Close;
                    break;
                case enHotkeyableFunctionIDs.SR_Record:
                    recorderToolbarItem = RecorderToolbarItems.Record;
                    break;
                case enHotkeyableFunctionIDs.SR_IncreaseVolume:
                    recorderToolbarItem = RecorderToolbarItems.IncreaseVolume;
                    break;
                case enHotkeyableFunctionIDs.SR_DecreaseVolume:
                    recorderToolbarItem = RecorderToolbarItems.DecreaseVolume;
                    break;
                case enHotkeyableFunctionIDs.SR_Start:
                    recorderToolbarItem = RecorderToolbarItems.Start;
                    break;
                case enHotkeyableFunctionIDs.SR_End:
                    recorderToolbarItem = RecorderToolbarItems.End;
                    break;
                case enHotkeyableFunctionIDs.SR_Help:
                    recorderToolbarItem = RecorderToolbarItems.Help;
                    break;
                case enHotkeyableFunctionIDs.SR_Copy:
                    rtfToolbarItem = RTFToolbarItems.Copy;
                    break;
                case enHotkeyableFunctionIDs.SR_Cut:
                    rtfToolbarItem = RTFToolbarItems.Cut;
                    break;
                case enHotkeyableFunctionIDs.SR_Paste:
                    rtfToolbarItem = RTFToolbarItems.Paste;
                    break;
                case enHotkeyableFunctionIDs.SR_VocEditorDialog:
                    recorderToolbarItem = RecorderToolbarItems.VocEditorDialog;
                    break;
                case enHotkeyableFunctionIDs.SR_NewWord:
                    recorderToolbarItem = RecorderToolbarItems.NewWord;
                    break;
                case enHotkeyableFunctionIDs.SR_TrainWord:
                    recorderToolbarItem = RecorderToolbarItems.TrainWord;
                    break;
                case enHotkeyableFunctionIDs.SR_MarkPreviousWord:
                    recorderToolbarItem = RecorderToolbarItems.MarkPreviousWord;
                    break;
                case enHotkeyableFunctionIDs.SR_MarkNextWord:
                    recorderToolbarItem = RecorderToolbarItems.MarkNextWord;
                    break;
                case enHotkeyableFunctionIDs.SR_MarkPreviousWordContinously:
                    recorderToolbarItem = RecorderToolbarItems.MarkPreviousWordContinously;
                    break;
                case enHotkeyableFunctionIDs.SR_CorrectionDialog:
                    recorderToolbarItem = RecorderToolbarItems.CorrectionDialog;
                    break;
                case enHotkeyableFunctionIDs.SR_SpellDialog:
                    recorderToolbarItem = RecorderToolbarItems.SpellDialog;
                    break;
                case enHotkeyableFunctionIDs.SR_QuickSend:
                    recorderToolbarItem = RecorderToolbarItems.QuickSend;
                    break;
                case enHotkeyableFunctionIDs.SR_PrintRecorder:
                    recorderToolbarItem = RecorderToolbarItems.PrintRecorder;
                    break;
                case enHotkeyableFunctionIDs.SR_Merge:
                    rtfToolbarItem = RTFToolbarItems.Merge;
                    break;
                case enHotkeyableFunctionIDs.SR_Cap:
                    rtfToolbarItem = RTFToolbarItems.Cap;
                    break;
                case enHotkeyableFunctionIDs.SR_Bold:
                    rtfToolbarItem = RTFToolbarItems.Bold;
                    break;
                case enHotkeyableFunctionIDs.SR_Italic:
                    rtfToolbarItem = RTFToolbarItems.Italic;
                    break;
                case enHotkeyableFunctionIDs.SR_Underline:
                    rtfToolbarItem = RTFToolbarItems.Underline;
                    break;
                // No tool in this control has the SelectAll key, so ApplyHotkey finds nothing to
                // attach this shortcut to.
                case enHotkeyableFunctionIDs.SR_SelectAll:
                    rtfToolbarItem = RTFToolbarItems.SelectAll;
                    break;
            }
        }

		#endregion
		#region internal method RemoveFocusFromMenuBar
		
        /// <summary>
        /// Removes the focus from menu bar.
        /// </summary>
		public void RemoveFocusFromMenuBar()
		{
			Trace.LogEnter("RecognitionToolbar", "RemoveFocusFromMenuBar");

			#region validate
			// Does nothing before the menu bar exists.
			if (_menuBar == null || _menuBar.NonInheritedTools == null)
				return;
			#endregion

			// Only the menu bar's own popups are visited.
			foreach (var item in _menuBar.NonInheritedTools)
			{
				var menu = item as PopupMenuTool;
				if (menu != null)
				{
                    // release mouse capture if pressed on menu bar
					if (menu.IsOpen)
						menu.ClosePopup();
                    // remove focus from the toolbar if tool is still active
					if (menu.IsActiveTool)
						menu.IsActiveTool = false;
				}
			}
		}
		#endregion

        #region internal methods

        internal bool IsDictationPropertiesButtonChecked
        {
            set
            {
                try
                {
                    // The manager-level handler is detached while Checked is set, so a click
                    // raised by the change never reaches _tm_ToolClick. This is a different guard
                    // from _fromModel, which the Set methods use.
                    _tm.ToolClick -= _tm_ToolClick;
                }
                catch
                {
                }

                _btnDictationProperties.Checked = value;

                // The handler is attached again straight after the change.
                _tm.ToolClick += _tm_ToolClick;
            }
        }

        internal bool IsPriorityButtonChecked
        {
            set
            {
                try
                {
                    // Follows the same detach, set and reattach pattern for the priority button;
                    // the button's own handler is detached as well.
                    _tm.ToolClick -= _tm_ToolClick;
                    _btnPriority.ToolClick -= _btnPriority_ToolClick;
                }
                catch
                {
                }

                _btnPriority.Checked = value;

                _tm.ToolClick += _tm_ToolClick;
                _btnPriority.ToolClick += _btnPriority_ToolClick;
            }
        }

        internal void UncheckDictPropToolbarButton()
        {
            Trace.LogEnter("RecognitionToolbar", "UncheckDictPropToolbarButton");

            try
            {
                // Has the same effect as setting IsDictationPropertiesButtonChecked to false.
                _tm.ToolClick -= _tm_ToolClick;
            }
            catch
            {
            }

            _btnDictationProperties.Checked = false;

            _tm.ToolClick += _tm_ToolClick;
        }

        internal void BeginUpdate()
        {
            Trace.LogEnter("RecognitionToolbar", "BeginUpdate");

            try
            {
                // Each BeginUpdate needs a matching EndUpdate. Any exception from the manager is
                // swallowed.
                _tm.BeginUpdate();
            }
            catch
            {
            }
        }

        internal void EndUpdate()
        {
            Trace.LogEnter("RecognitionToolbar", "EndUpdate");
            
            try
            {
                // Ends an update begun by BeginUpdate. An exception here is swallowed as well.
                _tm.EndUpdate();
            }
            catch
            {
            }
        }
        
        #endregion
		#endregion
	}
	#endregion

}

/*
 * Builds an Infragistics toolbar manager that holds a main menu bar, a playback toolbar, a
 * workflow toolbar and two rich-text toolbars, then turns the manager's clicks and the font tools'
 * events into this control's own typed events. Each tool is created once and registered under its
 * enum-name key in both the manager and _dictToolbarItems. Instances of it are then placed on
 * toolbars and popup menus, so one tool can show in several places and share its enabled, visible,
 * checked and shortcut state. Clicks are routed by parsing the tool key, first as a
 * RecorderToolbarItems name and then as an RTFToolbarItems name. The host drives state through
 * SetVisible, SetEnable, SetChecked and SetFont, which raise _fromModel so that clicks caused by
 * those changes are not echoed back. ApplyHotkeys maps hotkey settings onto tool shortcuts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Resources;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Styling;
using SpeechExec.Recognition.Settings.UI.Toolbar;
using SpeechExec.Recognition.Settings.UI.Enums;

namespace Zentevik.GALNENIA.SpeechExec.Correction.UI.Toolbar
{
  /// <summary>
  /// Custom ultra toolbar manager control.
  /// A wrapper around UltraToolbarManager to simplify the passing of delegates.
  /// </summary>
  /// <remarks>UltraToolbars don't have tags so to get around this we've added a key to each toolbar item
  /// Text, ToolTipText, Hotkeys are set from the settings/resources.</remarks>
  public class CorrectionToolbar : UserControl
  {
    #region Constants
    /// <summary>
    /// Infragistics UltraToolbar component button group for print items.
    /// </summary>
    private const string ButtonGroup_Print = "ButtonGroup_Print"; // button group for the print items

    /// <summary>
    /// Infragistics UltraToolbar component button group for cut/copy/paste tools of the RTF Editor.
    /// </summary>
    private const string ButtonGroup_CutCopyPaste = "ButtonGroup_CutCopyPaste";  // button group for the copy items

    /// <summary>
    /// Infragistics UltraToolbar component button group undo/redo tools of the RTF Editor.
    /// </summary>
    private const string ButtonGroup_UndoRedo = "ButtonGroup_UndoRedo"; // button group for the undo related items

    /// <summary>
    /// Infragistics UltraToolbar component button group for bold, italic, underline and strikethrough buttons of the RTF Editor.
    /// </summary>
    private const string ButtonGroup_BoldItalicUnderlineStrikethrough = "ButtonGroup_BoldItalicUnderlineStrikethrough"; // button group for the bold/italic/underline/strikethrough buttons

    /// <summary>
    /// Infragistics UltraToolbar component button group for bullet/numbering buttons of the RTF Editor.
    /// </summary>
    private const string ButtonGroup_BulletNumbering = "ButtonGroup_BulletNumbering"; // button group for the bullet/numbering buttons

    /// <summary>
    /// Infragistics UltraToolbar component button group for alignment buttons of the RTF Editor.
    /// </summary>
    private const string ButtonGroup_Align = "ButtonGroup_Align"; // button group for the align buttons

    /// <summary>
    /// Infragistics UltraToolbar component button group for font tools of the RTF Editor.
    /// </summary>
    private const string ButtonGroup_Font = "ButtonGroup_Font"; // button group for the font buttons
    #endregion

    #region Private Members
    /// <summary>
    /// Ignore updating a button if the update comes from the model.
    /// </summary>
    private bool _fromModel = false;

    /// <summary>
    /// Ultra Toolbar component. Main menu bar of the RTF editor.
    /// </summary>
    private UltraToolbar _menuBar = null;

    /// <summary>
    /// Popup menu tool component. File menu. Collection of menu items.
    /// </summary>
    private  PopupMenuTool _menuFile = null; // File menu

    /// <summary>
    /// Popup menu tool component. Edit menu. Collection of menu items
    /// </summary>
    private PopupMenuTool _menuEdit = null; // edit menu

    /// <summary>
    /// Popup menu tool component. Dictation control menu. Collection of menu items.
    /// </summary>
    private PopupMenuTool _menuDictation = null; // dictation menu

    /// <summary>
    /// Popup menu tool component. Settings menu. Collection of menu items.
    /// </summary>
    private PopupMenuTool _menuSettings = null; // settings menu

    /// <summary>
    /// Popup menu tool component. Help menu. Collection of menu items.
    /// </summary>
    private PopupMenuTool _menuHelp = null; // help menu

    /// <summary>
    /// Popup menu tool component. Volume menu. Collection of menu items.
    /// </summary>
    private PopupMenuTool _menuVolume = null; // volume menu

    /// <summary>
    /// Popup menu tool component. Speed menu. Collection of menu items.
    /// </summary>
    private PopupMenuTool _menuSpeed = null; // speed menu

    /// <summary>
    /// Popup menu tool component. Tone menu. Collection of menu items.
    /// </summary>
    private PopupMenuTool _menuTone = null; // tone menu

    /// <summary>
    /// Ultra Toolbar component. Main workflow Speech Exec toolbar with save, cancel, pause buttons.
    /// </summary>
    private UltraToolbar _workflowToolbar = null; // toolbar for log in/out and pause

    /// <summary>
    /// Ultra Toolbar component. Main dictation control toolbar of correction speech recognition editor.
    /// </summary>
    private UltraToolbar _recordingToolbar = null; // main mic control toolbar

    /// <summary>
    /// Button tool component. Save button.
    /// </summary>
    private ButtonTool _btnSave = null;  // save button

    /// <summary>
    /// Button tool component. Finish button.
    /// </summary>
    private ButtonTool _btnFinish = null; // finish button

    /// <summary>
    /// Button tool component. Suspend button.
    /// </summary>
    private ButtonTool _btnSuspend = null; // suspend button

    /// <summary>
    /// Button tool component. Close window button.
    /// </summary>
    private ButtonTool _btnClose = null; // close app button

    /// <summary>
    /// State Button tool component. Play/pause sound clip toggle button.
    /// </summary>
    private StateButtonTool _stateBtnPlayPause = null; // play/pause state button

    /// <summary>
    /// Button tool component. Stop key button.
    /// </summary>
    private ButtonTool _btnStop = null; // stop button

    /// <summary>
    /// Button tool component. Home key button.
    /// </summary>
    private ButtonTool _btnHome = null; // home button

    /// <summary>
    /// StateButtonTool component. Fast Rewind key button.
    /// </summary>
    private StateButtonTool _stateBtnFastRewind = null; // fast rewind state button

    /// <summary>
    /// StateButtonTool component. Fast Forward key button.
    /// </summary>
    private StateButtonTool _stateBtnFastForward = null; // fast forward state button

    /// <summary>
    /// Button tool component. End key button.
    /// </summary>
    private ButtonTool _btnEnd = null; // end button

    /// <summary>
    /// Button tool component. Show/hide volume bar key button.
    /// </summary>
    private ButtonTool _btnVolume = null; // volume button

    /// <summary>
    /// Button tool component. Volume increase key button.
    /// </summary>
    private ButtonTool _btnVolumeIncrease = null; // volume increase button

    /// <summary>
    /// Button tool component. Volume decrease key button.
    /// </summary>
    private ButtonTool _btnVolumeDecrease = null; // volume decrease button

    /// <summary>
    /// Button tool component. Show/hide speed key button.
    /// </summary>
    private ButtonTool _btnSpeed = null; // speed button

    /// <summary>
    /// Button tool component. Speech speed increase key button.
    /// </summary>
    private ButtonTool _btnSpeedIncrease = null; // speed increase button

    /// <summary>
    /// Button tool component. Speech speed decrease key button.
    /// </summary>
    private ButtonTool _btnSpeedDecrease = null; // speed decrease button

    /// <summary>
    /// Button tool component. Show tone key button.
    /// </summary>
    private ButtonTool _btnTone = null; // tone button

    /// <summary>
    /// Button tool component. Increase tone key button.
    /// </summary>
    private ButtonTool _btnToneIncrease = null; // tone increase button

    /// <summary>
    /// Button tool component. Decrease tone key button.
    /// </summary>
    private ButtonTool _btnToneDecrease = null; // tone decrease button

    /// <summary>
    /// State Button tool component. Show properties dialog key button.
    /// </summary>
    private StateButtonTool _btnDictationProperties = null; // dictation properties button

    /// <summary>
    /// Button tool component. Help key button.
    /// </summary>
    private ButtonTool _btnHelp = null; // help button

    /// <summary>
    /// Container tool component. Maps VU meter WPF control into a ultra toolbar item. 
    /// </summary>
    private ControlContainerTool _contVolumeMeter = null; // container for playback level

    ///<summary>
    /// Ultra Toolbar component. Second toolbar of correction speech recognition editor.
    /// </summary>
    private UltraToolbar _editToolbar; // Toolbar that is shown when using the rich text editor

    /// <summary>
    /// Ultra Toolbar component. Third toolbar of correction speech recognition editor..
    /// </summary>
    private UltraToolbar _formatToolbar; // Toolbar that is shown when using the rich text editor

    /// <summary>
    /// Button tool component. Print key button.
    /// </summary>
    private ButtonTool _btnPrint; // Print is in 2 toolbars so can't rely on Infragistics.
    
    /// <summary>
    /// Button tool component. Print preview key button.
    /// </summary>
    private ButtonTool _btnPrintPreview; // Print Preview is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// Button tool component. Cut key button.
    /// </summary>
    private ButtonTool _btnCut; // Cut is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// Button tool component. Copy key button.
    /// </summary>
    private ButtonTool _btnCopy; // Copy is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// Button tool component. Paste key button.
    /// </summary>
    private ButtonTool _btnPaste; // Paste is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// Button tool component. Find and Replace key button.
    /// </summary>
    private ButtonTool _btnFind; // Find is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// Button tool component. Undo last action key button.
    /// </summary>
    private ButtonTool _btnUndo; // Undo is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// Button tool component. Redo previous action key button.
    /// </summary>
    private ButtonTool _btnRedo; // Redo is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// State Button tool component. Bold text key button.
    /// </summary>
    private StateButtonTool _stateBtnBold; // bold is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// State Button tool component. Italic text key button.
    /// </summary>
    private StateButtonTool _stateBtnItalic; // italic is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// State Button tool component. Toggle button for underlining selected text key button.
    /// </summary>
    private StateButtonTool _stateBtnUnderline; // underline is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// State Button tool component. Strikethrough selected text key button.
    /// </summary>
    private StateButtonTool _stateBtnStrikeout; // strikeout is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// State Button tool component. Adds bullet list key button.
    /// </summary>
    private StateButtonTool _stateBtnBullet; // bullet is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// State Button tool component. Adds Numbering list key button.
    /// </summary>
    private StateButtonTool _stateBtnNumbering; // numbering is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// State Button tool component. Align left toggle key button.
    /// </summary>
    private StateButtonTool _stateBtnLeftAlign; // left align is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// State Button tool component. Align center toggle key button.
    /// </summary>
    private StateButtonTool _stateBtnCenterAlign; // center align is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// State Button tool component. Align right key button.
    /// </summary>
    private StateButtonTool _stateBtnRightAlign; // right align is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// Font List Tool component. Font Name selector.
    /// </summary>
    private FontListTool _fltFontName; // font name is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// Combo Box tool component. Font Size selector.
    /// </summary>
    private ComboBoxTool _cbFontSize; // font size is in 2 toolbars so can't rely on Infragistics.

    /// <summary>
    /// Popup ColorPickerTool component. Font Color selector.
    /// </summary>
    private PopupColorPickerTool _pcpFontColor; // font color is in 2 toolbars so can't rely on Infragistics.
    
    /// <summary>
    /// IContainer double dispose guarded component container.  
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// Infragistics toolbar manager. Holds the toolbars, menus and tool items of the RTF editor.
    /// </summary>
    private UltraToolbarsManager _tm;

    /// <summary>
    /// Ultra toolbar manager fill panel.  
    /// </summary>
    private Panel CorrectionToolbar_Fill_Panel;
    
    /// <summary>
    /// Ultra toolbar manager left dock area component.  
    /// </summary>
    private UltraToolbarsDockArea _CorrectionToolbar_Toolbars_Dock_Area_Left;

    /// <summary>
    /// Ultra toolbar manager right dock area component.  
    /// </summary>
    private UltraToolbarsDockArea _CorrectionToolbar_Toolbars_Dock_Area_Right;

    /// <summary>
    /// Ultra toolbar manager top dock area component.  
    /// </summary>
    private UltraToolbarsDockArea _CorrectionToolbar_Toolbars_Dock_Area_Top;

    /// <summary>
    /// Ultra toolbar manager bottom dock area component.  
    /// </summary>
    private UltraToolbarsDockArea _CorrectionToolbar_Toolbars_Dock_Area_Bottom;
    
    /// <summary>
    /// Dictionary of ultratoolbarmanager tools and their ID (as string).
    /// </summary>
    private Dictionary<string, ToolBase> _dictToolbarItems = new Dictionary<string, ToolBase>();
    #endregion

    #region Events

    /// <summary>
    /// This event is fired when one of the recorder tools is clicked/chosen. A value from the a
    /// RecorderToolbarItems enum is sent as a parameter. OnRecordingToolClick is the delegate used.
    /// </summary>
    public event System.Action<RecorderToolbarItems> RecordingToolClick;

    /// <summary>
    /// The event that is fired when one of the tools in the RTF editor toolbars is clicked.
    /// </summary>
    public event RTFToolClickedHandler RtfToolClick;

    /// <summary>
    /// The event that is fired when the font name is changed.
    /// </summary>
    public event RTFFontChangedHandler FontChanged;

    /// <summary>
    /// The event that is fired when the font color is changed.
    /// </summary>
    public event System.Action<Color> FontColorChanged;

    /// <summary>
    /// The event that is fired when the user changes the font from the toolbar
    /// </summary>
    public event VoidDelegate FontChangedFromToolbar;
    #endregion

    #region Constructor
    /// <summary>
    /// Constructor. Construct Infragistics toolbar with main menu, two toolbars and submenus.
    /// </summary>
    public CorrectionToolbar()
    {
      // Construction order matters. InitializeComponent creates _tm and the dock areas.
      // CreateCorrectionToolbar must run before CreateRtfToolbar, because the latter places
      // _btnPrint, _btnFind and _btnHelp and fills _menuFile and _menuEdit, all created by the
      // former. InitializeEvents runs last because it subscribes to the font tools that
      // CreateRtfToolbar creates.
      Trace.LogEnter("CorrectionToolbar", "CorrectionToolbar");

      // required for Windows Form Designer support
      InitializeComponent();

      try
      {
        // BeginUpdate defers the manager's layout work until EndUpdate. The finally block makes
        // EndUpdate run even if building a toolbar throws, so the manager is not left in update
        // mode.
        _tm.BeginUpdate();
        // Docking and floating are switched off manager-wide before any toolbar exists. The
        // ribbon, which InitializeComponent turned on, is hidden again on the next line.
        InitializeToolbar();
        // We don't use the ribbon
        _tm.Ribbon.Visible = false;

        CreateCorrectionToolbar();
        CreateRtfToolbar();

        // Only the workflow, edit and format toolbars are positioned by the helper. The menu bar
        // and the playback toolbar already received fixed DockedRow values 0 and 1 in
        // CreateCorrectionToolbar.
        ToolbarHelper.SetToolbarPositions(new UltraToolbar[] { _workflowToolbar, _editToolbar, _formatToolbar });
      }
      finally
      {
        _tm.EndUpdate();
      }
      // Handlers are attached only after all tools exist, because InitializeEvents dereferences
      // _fltFontName, _cbFontSize and _pcpFontColor, which stay null until CreateRtfToolbar has
      // run.
      InitializeEvents();
    }
    #endregion

    #region Static Functions
    /// <summary>
    /// Converts the FuncID to a toolbar item.
    /// </summary>
    /// <param name="funcID">Speech Exec function.</param>
    /// <param name="recorderToolbarItem">returns the correct recorder toolbar item for the enum</param>
    /// <param name="rtfToolbarItem">returns the correct rtf toolbar item for the enum</param>
    public static void GetToolbarItem(enHotkeyableFunctionIDs funcID, out RecorderToolbarItems? recorderToolbarItem, out RTFToolbarItems? rtfToolbarItem)
    {
      // Both outputs start null and at most one of them is set, so a caller tells recorder
      // functions from rich-text functions by HasValue. ApplyHotkey uses this to turn a hotkey's
      // function into a tool key. For example, B_PlayPause yields recorderToolbarItem =
      // statePlayPause and rtfToolbarItem = null.
      Trace.LogEnter("CorrectionToolbar", "GetToolbarItem");

      recorderToolbarItem = null;
      rtfToolbarItem = null;

      switch (funcID)
      {
        case enHotkeyableFunctionIDs.B_DocumentProps:
          recorderToolbarItem = RecorderToolbarItems.infodictation;
          break;
        case enHotkeyableFunctionIDs.B_Forward:
          recorderToolbarItem = RecorderToolbarItems.ffwd;
          break;
        case enHotkeyableFunctionIDs.B_Rewind:
          recorderToolbarItem = RecorderToolbarItems.rwd;
          break;
        case enHotkeyableFunctionIDs.B_PlayPause:
          recorderToolbarItem = RecorderToolbarItems.statePlayPause;
          break;
        case enHotkeyableFunctionIDs.B_VolIncrease:
          recorderToolbarItem = RecorderToolbarItems.volumeIncrease;
          break;
        case enHotkeyableFunctionIDs.B_VolDecrease:
          recorderToolbarItem = RecorderToolbarItems.volumeDecrease;
          break;
        case enHotkeyableFunctionIDs.B_Finish:
          recorderToolbarItem = RecorderToolbarItems.finish;
          break;
        case enHotkeyableFunctionIDs.B_Suspend:
          recorderToolbarItem = RecorderToolbarItems.suspend;
          break;
        case enHotkeyableFunctionIDs.B_Exit:
          recorderToolbarItem = RecorderToolbarItems.close;
          break;
        case enHotkeyableFunctionIDs.B_Help:
          recorderToolbarItem = RecorderToolbarItems.help;
          break;
        case enHotkeyableFunctionIDs.B_Home:
          recorderToolbarItem = RecorderToolbarItems.home;
          break;
        case enHotkeyableFunctionIDs.B_End:
          recorderToolbarItem = RecorderToolbarItems.end;
          break;
        // B_Escape is accepted but leaves both outputs null, so ApplyHotkey skips it instead of
        // reaching the throwing default branch.
        case enHotkeyableFunctionIDs.B_Escape:
          // no toolbar item is assigned
          break;
        case enHotkeyableFunctionIDs.B_Stop:
          recorderToolbarItem = RecorderToolbarItems.stop;
          break;
        case enHotkeyableFunctionIDs.B_ToneIncrease:
          recorderToolbarItem = RecorderToolbarItems.toneIncrease;
          break;
        case enHotkeyableFunctionIDs.B_ToneDecrease:
          recorderToolbarItem = RecorderToolbarItems.toneDecrease;
          break;
        case enHotkeyableFunctionIDs.B_SpeedIncrease:
          recorderToolbarItem = RecorderToolbarItems.speedIncrease;
          break;
        case enHotkeyableFunctionIDs.B_SpeedDecrease:
          recorderToolbarItem = RecorderToolbarItems.speedDecrease;
          break;
        // Of the rich-text tools, only cut, copy, paste, bold, italic and underline can be reached
        // through a hotkey function. Print and find get their shortcuts from the hard-coded
        // assignments in ApplyHotkeys.
        case enHotkeyableFunctionIDs.TFC_Cut:
          rtfToolbarItem = RTFToolbarItems.cut;
          break;
        case enHotkeyableFunctionIDs.TFC_Copy:
          rtfToolbarItem = RTFToolbarItems.copy;
          break;
        case enHotkeyableFunctionIDs.TFC_Paste:
          rtfToolbarItem = RTFToolbarItems.paste;
          break;
        case enHotkeyableFunctionIDs.TFC_Bold:
          rtfToolbarItem = RTFToolbarItems.bold;
          break;
        case enHotkeyableFunctionIDs.TFC_Italic:
          rtfToolbarItem = RTFToolbarItems.italic;
          break;
        case enHotkeyableFunctionIDs.TFC_Underline:
          rtfToolbarItem = RTFToolbarItems.underline;
          break;

        // A function the correction window has no tool for leaves both outputs null.
        default:
          break;
      }
    }
    #endregion

    #region Events Handling

    /// <summary>
    /// Initializes the events.
    /// </summary>
    private void InitializeEvents()
    {
      // Every button and state button reports through the manager's single ToolClick event. Font
      // name and size report on list close-up and on Return, and the colour picker reports on
      // value change. DeinitializeEvents removes exactly these subscriptions, and the UseRibbon
      // setter calls this method again after DeInitToolbar.
      Trace.LogEnter("CorrectionToolbar", "InitializeEvents");
      _tm.ToolClick += new ToolClickEventHandler(_tm_ToolClick);
      _fltFontName.AfterToolCloseup += OnFontNameAfterToolCloseup;
      _fltFontName.ToolKeyDown += OnFontNameToolKeyDown;
      _cbFontSize.AfterToolCloseup += OnFontSizeAfterToolCloseup;
      _cbFontSize.ToolKeyDown += OnFontSizeToolKeyDown;
      _pcpFontColor.ToolValueChanged += OnFontColorToolValueChanged;
    }

    /// <summary>
    /// Deinitializes the events.
    /// </summary>
    private void DeinitializeEvents()
    {
      // Each removal sits in its own empty catch, so a failure on one subscription does not leave
      // the later ones attached.
      Trace.LogEnter("CorrectionToolbar", "DeinitializeEvents");
      try
      {
        // A new delegate instance still removes the earlier subscription, because delegates
        // compare equal by target object and method.
        _tm.ToolClick -= new ToolClickEventHandler(_tm_ToolClick);
      }
      catch { }
      try
      {
        _fltFontName.AfterToolCloseup -= OnFontNameAfterToolCloseup;
      }
      catch { }
      try
      {
        _fltFontName.ToolKeyDown -= OnFontNameToolKeyDown;
      }
      catch { }
      try
      {
        _cbFontSize.AfterToolCloseup -= OnFontSizeAfterToolCloseup;
      }
      catch { }
      try
      {
        _cbFontSize.ToolKeyDown -= OnFontSizeToolKeyDown;
      }
      catch { }
      try
      {
        _pcpFontColor.ToolValueChanged -= OnFontColorToolValueChanged;
      }
      catch { }
    }
    /// <summary>
    /// Initialize Infragistics toolbar.
    /// </summary>
    private void InitializeToolbar()
    {
      // These are manager-wide settings: the quick-customize button is hidden and no toolbar may
      // float or dock on any side. Each toolbar created later repeats the same Allow flags in its
      // own Settings.
      Trace.LogEnter("CorrectionToolbar", "InitializeToolbar");
      _tm.ShowQuickCustomizeButton = false;
      _tm.ToolbarSettings.AllowFloating = DefaultableBoolean.False;
      _tm.ToolbarSettings.AllowDockBottom = DefaultableBoolean.False;
      _tm.ToolbarSettings.AllowDockTop = DefaultableBoolean.False;
      _tm.ToolbarSettings.AllowDockLeft = DefaultableBoolean.False;
      _tm.ToolbarSettings.AllowDockRight = DefaultableBoolean.False;
      customControlInitialize();
    }

    /// <summary>
    /// Initialize control. Set toolbar position in control.
    /// </summary>
    private void customControlInitialize()
    {
      Trace.LogEnter("CorrectionToolbar", "customControlInitialize");
      ToolbarHelper.CustomToolbarInitialize(_tm);
      // Because it is assigned after CustomToolbarInitialize, this style set name wins over any
      // the helper may have set.
      _tm.StyleSetName = RecognitionUIStyleConstants.ULTRATOOLBARMAN_CORRED_TRANSPARENT_MENU;
    }

    /// <summary>
    /// Adds a wpf based volume bar control to an infragistics toolbar item.
    /// </summary>
    /// <param name="volumeMeter">VU meter control</param>
    internal void AttachVolumeMeterControlToToolbar(Control volumeMeter)
    {
      // Must be called after construction. The cast looks up the ControlContainerTool registered
      // under the volumeBar key in CreateCorrectionToolbar and hands it the meter, so the meter
      // appears wherever that tool has an instance, here the playback toolbar.
      Trace.LogEnter("CorrectionToolbar", "AttachVolumeMeterControlToToolbar");
      ((ControlContainerTool)_tm.Tools[RecorderToolbarItems.volumeBar.ToString()]).Control = volumeMeter;
    }
    #endregion

    #region Click Support / Handlers

    /// <summary>
    /// Simulate clicking on a toolbar item.
    /// Used by Hotkeys.
    /// </summary>
    /// <param name="key">name of tool</param>
    public void ClickOnAToolbarItem(string key)
    {
      // Replays a click for hotkeys using the same routing as _tm_ToolClick but without the
      // _fromModel check, so it raises RecordingToolClick or RtfToolClick even while the host is
      // updating the toolbar. It does not toggle a state button, so RtfToolClick carries the
      // Checked value the button already has.
      Trace.LogEnter("CorrectionToolbar", "ClickOnAToolbarItem", "{0}", key);

      ToolBase tool = _tm.Tools[key];
      if (tool != null)
      {
        RecorderToolbarItems recorderItem = GetRecordingToolbarItem(key);

        // 0 marks a key that is not a recorder item name. A name defined in both enums is always
        // routed as a recorder item, because that parse comes first.
        if (recorderItem == 0)
        {
          RTFToolbarItems rtfItem = GetRTFToolbarItem(key);

          if (rtfItem != 0)
          {
            // not recording items, so must be rtf items
            HandleRTFToolbarClicked(rtfItem, tool);
          }
        }
        else
        {
          HandleRecordingToolbarClicked(recorderItem, tool);
        }
      }
    }

    /// <summary>
    /// The event that is fire when the user clicks on a an item in the Infragistics toolbar.
    /// </summary>
    /// <param name="sender">UltraToolbarsManager.</param>
    /// <param name="e">Event arguments.</param>
    private void _tm_ToolClick(object sender, ToolClickEventArgs e)
    {
      // This is the single entry point for clicks from toolbars and menus alike. Because tools are
      // shared by key, a click on Cut in the Edit menu and a click on the edit toolbar's Cut both
      // arrive here with the key cut.
      Trace.LogEnter("CorrectionToolbar", "_tm_ToolClick");

      // _fromModel is true only while SetVisible, SetEnable or SetChecked is changing a tool, so
      // only clicks raised during those calls are dropped.
      if (_fromModel)
      {
        // this toolbar is updated because something else has happened in the
        // application so don't send out click events
        return;
      }

      // Same two-step parse as ClickOnAToolbarItem, with recorder names first and rich-text names
      // second. A key found in neither enum falls through without raising anything.
      RecorderToolbarItems recorderItem = GetRecordingToolbarItem(e.Tool.Key);

      if (recorderItem == 0)
      {
        // not a recorder item
        RTFToolbarItems rtfItem = GetRTFToolbarItem(e.Tool.Key);

        if (rtfItem != 0)
        {
          // not recording items, so must be rtf items
          HandleRTFToolbarClicked(rtfItem, e.Tool);
        }
      }
      else
      {
        HandleRecordingToolbarClicked(recorderItem, e.Tool);
      }
    }

    /// <summary>
    /// Deals with the font name changing
    /// </summary>
    /// <param name="sender">The object sending the event</param>
    /// <param name="e">The arguments for the event</param>
    public void OnFontNameToolKeyDown(object sender, ToolKeyEventArgs e)
    {
      // Typing in the font name box is reported only on Return; other keys leave the text
      // uncommitted. FontChanged carries the current Value as text. FontChangedFromToolbar then
      // tells listeners the change came from the user, since SetFont raises only FontChanged.
      Trace.LogEnter("CorrectionToolbar", "OnFontNameToolKeyDown");

      if (e.KeyCode == Keys.Return)
      {
        if (FontChanged != null)
        {
          FontChanged(RTFToolbarItems.fontname, _fltFontName.Value.ToString());
        }

        if (FontChangedFromToolbar != null)
        {
          FontChangedFromToolbar();
        }
      }
    }

    /// <summary>
    /// Deals with the font name changing
    /// </summary>
    /// <param name="sender">The object sending the event</param>
    /// <param name="e">The arguments for the event</param>
    public void OnFontNameAfterToolCloseup(object sender, ToolDropdownEventArgs e)
    {
      // Raised on every close of the font list, whether or not a different font was picked, so
      // listeners can receive the unchanged name.
      Trace.LogEnter("CorrectionToolbar", "OnFontNameAfterToolCloseup");
      if (FontChanged != null)
      {
        FontChanged(RTFToolbarItems.fontname, _fltFontName.Value.ToString());
      }

      if (FontChangedFromToolbar != null)
      {
        FontChangedFromToolbar();
      }
    }

    /// <summary>
    /// Deals with the font size changing
    /// </summary>
    /// <param name="sender">The object sending the event</param>
    /// <param name="e">The arguments for the event</param>
    public void OnFontSizeToolKeyDown(object sender, ToolKeyEventArgs e)
    {
      // Mirrors OnFontNameToolKeyDown for the size box. The size travels as text, for example size
      // 12 arrives as the string "12".
      Trace.LogEnter("CorrectionToolbar", "OnFontSizeToolKeyDown");
      if (e.KeyCode == Keys.Return)
      {
        if (FontChanged != null)
        {
          FontChanged(RTFToolbarItems.fontsize, _cbFontSize.Value.ToString());
        }

        if (FontChangedFromToolbar != null)
        {
          FontChangedFromToolbar();
        }
      }
    }

    /// <summary>
    /// Deals with the font size changing
    /// </summary>
    /// <param name="sender">The object sending the event</param>
    /// <param name="e">The arguments for the event</param>
    public void OnFontSizeAfterToolCloseup(object sender, ToolDropdownEventArgs e)
    {
      // Closing the size list reports the size with the same pair of events as pressing Return in
      // the box.
      Trace.LogEnter("CorrectionToolbar", "OnFontSizeAfterToolCloseup");
      if (FontChanged != null)
      {
        FontChanged(RTFToolbarItems.fontsize, _cbFontSize.Value.ToString());
      }

      if (FontChangedFromToolbar != null)
      {
        FontChangedFromToolbar();
      }
    }

    /// <summary>
    /// Deals with the font color changing
    /// </summary>
    /// <param name="sender">The object sending the event</param>
    /// <param name="e">The arguments for the event</param>
    private void OnFontColorToolValueChanged(object sender, ToolEventArgs e)
    {
      // The icon is redrawn from SelectedColor first, then FontColorChanged carries the same
      // colour to listeners.
      Trace.LogEnter("CorrectionToolbar", "OnFontColorToolValueChanged");

      UpdateFontColorToolbarIcon();
      RtfFontColorChanged(_pcpFontColor.SelectedColor);
    }

    /// <summary>
    /// Deals with the write recording toolbar item being clicked.
    /// </summary>
    /// <param name="item">The item that was clicked.</param>
    private void HandleRecordingToolbarClicked(RecorderToolbarItems item, ToolBase tool)
    {
      // Both branches raise RecordingToolClick with the item alone. Unlike rich-text clicks, no
      // checked state is passed, so a listener that needs the state of play/pause, rewind, forward
      // or dictation properties must ask GetChecked.
      Trace.LogEnter("CorrectionToolbar", "HandleRecordingToolbarClicked");

      if (tool is StateButtonTool)
      {
        if (RecordingToolClick != null)
        {
          RecordingToolClick(item);
        }
      }
      else // assume button tool otherwise
      {
        if (RecordingToolClick != null)
        {
          RecordingToolClick(item);
        }
      }
    }

    /// <summary>
    /// Deals with the rtf recording toolbar item being clicked.
    /// </summary>
    /// <param name="item">The item that was clicked.</param>
    private void HandleRTFToolbarClicked(RTFToolbarItems item, ToolBase tool)
    {
      // Routes a rich-text click by tool kind. Font name and size are ignored here, and the font
      // colour becomes FontColorChanged. A ButtonTool gives RtfToolClick(item, false), and any
      // other tool is taken as a StateButtonTool whose Checked value is passed, for example bold
      // switched on gives RtfToolClick(bold, true).
      Trace.LogEnter("CorrectionToolbar", "HandleRTFToolbarClicked");

      // Font name and size are reported by their own close-up and Return handlers, so a manager
      // click on them raises nothing here.
      if (tool.Key == RTFToolbarItems.fontname.ToString() ||
        tool.Key == RTFToolbarItems.fontsize.ToString())
      {
        // this is handled in the font events
        return;
      }

      // A click on the colour picker sends its current SelectedColor. The same event is also
      // raised by OnFontColorToolValueChanged when the colour changes.
      if (tool.Key == RTFToolbarItems.fontcolor.ToString())
      {
        PopupColorPickerTool pcp = tool as PopupColorPickerTool;
        if (pcp != null)
        {
          RtfFontColorChanged(pcp.SelectedColor);
        }
        return;
      }

      // Plain buttons such as cut, undo or preview have no checked state, so false is always sent
      // for them.
      if (tool is ButtonTool)
      {
        if (RtfToolClick != null)
        {
          RtfToolClick(item, false);
        }
      }
      else // assume state button tool otherwise
      {
        StateButtonTool stateBtn = tool as StateButtonTool;

        if (RtfToolClick != null)
        {
          RtfToolClick(item, stateBtn.Checked);
        }
      }
    }
    #endregion

    #region Toolbar Setup/Layout/Position

    /// <summary>
    /// Create Infragistics editor toolbar and associated tool items.
    /// Place them on dock toolbars.
    /// </summary>
    private void CreateRtfToolbar()
    {
      // Needs CreateCorrectionToolbar to have run, because it places _btnPrint, _btnFind and
      // _btnHelp and fills _menuFile and _menuEdit, all made there. It first creates the tools and
      // records them in _dictToolbarItems, then registers toolbars and tools with the manager,
      // then adds instances to the edit toolbar, the format toolbar and the File and Edit menus,
      // setting group starts per instance.
      Trace.LogEnter("CorrectionToolbar", "CreateRtfToolbar");

      #region toolbar, menubar and submenu allocation
      // Field names and keys do not line up. _editToolbar holds the print, edit and find tools but
      // is keyed RTF_Format, while _formatToolbar holds the font and paragraph tools under
      // RTF_Ribbon_Base.
      _editToolbar = new UltraToolbar(Toolbars.RTF_Format.ToString()); // Toolbar that is shown when using the rich text editor
      _editToolbar.Settings.AllowCustomize = DefaultableBoolean.False;
      _editToolbar.Settings.AllowDockBottom = DefaultableBoolean.False;
      _editToolbar.Settings.AllowDockLeft = DefaultableBoolean.False;
      _editToolbar.Settings.AllowDockRight = DefaultableBoolean.False;
      _editToolbar.Settings.AllowFloating = DefaultableBoolean.False;
      _editToolbar.Settings.AllowHiding = DefaultableBoolean.False;

      _formatToolbar = new UltraToolbar(Toolbars.RTF_Ribbon_Base.ToString()); // Toolbar that is shown when using the rich text editor
      _formatToolbar.Settings.AllowDockBottom = DefaultableBoolean.False;
      _formatToolbar.Settings.AllowDockLeft = DefaultableBoolean.False;
      _formatToolbar.Settings.AllowDockRight = DefaultableBoolean.False;
      _formatToolbar.Settings.AllowFloating = DefaultableBoolean.False;
      _formatToolbar.Settings.AllowHiding = DefaultableBoolean.False;
      #endregion

      #region creating toolbar items
      // creating button tools for "edit" and "format" menu
      _btnPrintPreview = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.preview);
      // Tools that share a ButtonGroup name stay together when the toolbar wraps. Preview shares
      // ButtonGroup_Print with _btnPrint, which CreateCorrectionToolbar put in the same group.
      _btnPrintPreview.InstanceProps.ButtonGroup = ButtonGroup_Print;
      AddToolBaseToDictionary(_btnPrintPreview);

      _btnCut = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.cut);
      _btnCut.InstanceProps.ButtonGroup = ButtonGroup_CutCopyPaste;
      AddToolBaseToDictionary(_btnCut);

      _btnCopy = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.copy);
      _btnCopy.InstanceProps.ButtonGroup = ButtonGroup_CutCopyPaste;
      AddToolBaseToDictionary(_btnCopy);

      _btnPaste = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.paste);
      _btnPaste.InstanceProps.ButtonGroup = ButtonGroup_CutCopyPaste;
      AddToolBaseToDictionary(_btnPaste);

      _btnUndo = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.undo);
      _btnUndo.InstanceProps.ButtonGroup = ButtonGroup_UndoRedo;
      AddToolBaseToDictionary(_btnUndo);

      _btnRedo = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.redo);
      _btnRedo.InstanceProps.ButtonGroup = ButtonGroup_UndoRedo;
      AddToolBaseToDictionary(_btnRedo);

      _stateBtnBold = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.bold);
      _stateBtnBold.InstanceProps.ButtonGroup = ButtonGroup_BoldItalicUnderlineStrikethrough;
      AddToolBaseToDictionary(_stateBtnBold);

      _stateBtnItalic = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.italic);
      _stateBtnItalic.InstanceProps.ButtonGroup = ButtonGroup_BoldItalicUnderlineStrikethrough;
      AddToolBaseToDictionary(_stateBtnItalic);

      _stateBtnUnderline = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.underline);
      _stateBtnUnderline.InstanceProps.ButtonGroup = ButtonGroup_BoldItalicUnderlineStrikethrough;
      AddToolBaseToDictionary(_stateBtnUnderline);

      _stateBtnStrikeout = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.strikethrough);
      _stateBtnStrikeout.InstanceProps.ButtonGroup = ButtonGroup_BoldItalicUnderlineStrikethrough;
      AddToolBaseToDictionary(_stateBtnStrikeout);

      _stateBtnNumbering = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.numbering);
      _stateBtnNumbering.InstanceProps.ButtonGroup = ButtonGroup_BulletNumbering;
      AddToolBaseToDictionary(_stateBtnNumbering);

      _stateBtnBullet = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.bullet);
      _stateBtnBullet.InstanceProps.ButtonGroup = ButtonGroup_BulletNumbering;
      AddToolBaseToDictionary(_stateBtnBullet);

      _stateBtnLeftAlign = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.alignleft);
      _stateBtnLeftAlign.InstanceProps.ButtonGroup = ButtonGroup_Align;
      AddToolBaseToDictionary(_stateBtnLeftAlign);

      _stateBtnCenterAlign = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.aligncenter);
      _stateBtnCenterAlign.InstanceProps.ButtonGroup = ButtonGroup_Align;
      AddToolBaseToDictionary(_stateBtnCenterAlign);

      _stateBtnRightAlign = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RTFToolbarItems.alignright);
      _stateBtnRightAlign.InstanceProps.ButtonGroup = ButtonGroup_Align;
      AddToolBaseToDictionary(_stateBtnRightAlign);

      // The font name, size and colour tools are built directly instead of through ToolbarHelper.
      // They are added to _dictToolbarItems without AddToolBaseToDictionary, which differs only by
      // its trace call.
      _fltFontName = new FontListTool(RTFToolbarItems.fontname.ToString());
      _fltFontName.SharedProps.Caption = ToolbarStrings.TOOL_CAPTION_FONTNAME;
      _fltFontName.InstanceProps.ButtonGroup = ButtonGroup_Font;
      // Gives the name list a fixed instance width of 140; the size box gets 45 below.
      _fltFontName.InstanceProps.Width = 140;

      _dictToolbarItems.Add(_fltFontName.Key, _fltFontName);

      _cbFontSize = new ComboBoxTool(RTFToolbarItems.fontsize.ToString());
      _cbFontSize.DropDownStyle = DropDownStyle.Default;
      _cbFontSize.SharedProps.Caption = ToolbarStrings.TOOL_CAPTION_FONTSIZE;
      // Fills the size list with the strings 8 through 30. The loop stops before 31, giving 23
      // entries, and DataValue and DisplayText both hold the text, so SetFont and the size events
      // exchange sizes as strings.
      ValueList fontValues = new ValueList(0);
      for (int i = 8; i < 31; i++)
      {
        ValueListItem valueListItem = new ValueListItem();
        valueListItem.DataValue = i.ToString();
        valueListItem.DisplayText = i.ToString();
        fontValues.ValueListItems.Add(valueListItem);
      }
      _cbFontSize.ValueList = fontValues;
      _cbFontSize.InstanceProps.ButtonGroup = ButtonGroup_Font;
      _cbFontSize.InstanceProps.Width = 45;

      _dictToolbarItems.Add(_cbFontSize.Key, _cbFontSize);

      _pcpFontColor = new PopupColorPickerTool(RTFToolbarItems.fontcolor.ToString());
      // Black is the starting colour. UpdateFontColorToolbarIcon, called below, paints it into the
      // button icon.
      _pcpFontColor.SelectedColor = Color.Black;
      _pcpFontColor.SharedProps.Caption = ToolbarStrings.TOOL_CAPTION_FONTCOLOR;
      _pcpFontColor.InstanceProps.ButtonGroup = ButtonGroup_Font;
      _pcpFontColor.ShowTransparentColor = false;

      _dictToolbarItems.Add(_pcpFontColor.Key, _pcpFontColor);

      // setup the initial color - black
      UpdateFontColorToolbarIcon();

      #region add menu toolbars to Infragistics toolbar

      // Toolbars and root tools are both registered with the manager before the instance lists of
      // toolbars and menus below are filled.
      _tm.Toolbars.Add(_formatToolbar);
      _tm.Toolbars.Add(_editToolbar);

      #region Add Infra items to tools for the correction/RTF toolbar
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
      _tm.Tools.Add(_stateBtnNumbering);
      _tm.Tools.Add(_stateBtnBullet);
      _tm.Tools.Add(_stateBtnLeftAlign);
      _tm.Tools.Add(_stateBtnCenterAlign);
      _tm.Tools.Add(_stateBtnRightAlign);

      _tm.Tools.Add(_fltFontName);
      _tm.Tools.Add(_cbFontSize);
      _tm.Tools.Add(_pcpFontColor);
      #endregion


      #region fill in editing menu items for each tool (by calling the tool's key)
      // The edit toolbar shows print, preview, cut, copy, paste, undo, redo and find.
      // InstanceProps belong to a single instance, so the IsFirstInGroup settings below put
      // separators on this toolbar only, before cut and undo.
      _editToolbar.Tools.Add(_btnPrint);
      _editToolbar.Tools.Add(_btnPrintPreview);
      _editToolbar.Tools.Add(_btnCut);
      _editToolbar.Tools.Add(_btnCopy);
      _editToolbar.Tools.Add(_btnPaste);
      _editToolbar.Tools.Add(_btnUndo);
      _editToolbar.Tools.Add(_btnRedo);
      _editToolbar.Tools.Add(_btnFind);

      _editToolbar.Tools[_btnCut.Key].InstanceProps.IsFirstInGroup = true;
      _editToolbar.Tools[_btnUndo.Key].InstanceProps.IsFirstInGroup = true;
      #endregion

      #region fill in formatting menus items for each tool (by calling the tool's key)
      // Format toolbar order is font name, size and colour, then bold to strikeout, numbering and
      // bullet, the three alignments, and help. New groups start at bold, left align and help.
      _formatToolbar.Tools.Add(_fltFontName);
      _formatToolbar.Tools.Add(_cbFontSize);
      _formatToolbar.Tools.Add(_pcpFontColor);
      _formatToolbar.Tools.Add(_stateBtnBold);
      _formatToolbar.Tools.Add(_stateBtnItalic);
      _formatToolbar.Tools.Add(_stateBtnUnderline);
      _formatToolbar.Tools.Add(_stateBtnStrikeout);
      _formatToolbar.Tools.Add(_stateBtnNumbering);
      _formatToolbar.Tools.Add(_stateBtnBullet);
      _formatToolbar.Tools.Add(_stateBtnLeftAlign);
      _formatToolbar.Tools.Add(_stateBtnCenterAlign);
      _formatToolbar.Tools.Add(_stateBtnRightAlign);
      _formatToolbar.Tools.Add(_btnHelp);

      _formatToolbar.Tools[_stateBtnBold.Key].InstanceProps.IsFirstInGroup = true;
      _formatToolbar.Tools[_stateBtnLeftAlign.Key].InstanceProps.IsFirstInGroup = true;
      _formatToolbar.Tools[_btnHelp.Key].InstanceProps.IsFirstInGroup = true;

      #endregion

      #region fill in menu trees for menu items for each tool (by calling the tool's key)
      // The File menu reuses the same tool objects as the toolbars. Enabling or relabelling
      // _btnPrint through SharedProps therefore changes the menu entry and the toolbar button
      // together.
      _menuFile.Tools.Add(_btnSave);
      _menuFile.Tools.Add(_btnFinish);
      _menuFile.Tools.Add(_btnSuspend);
      _menuFile.Tools.Add(_btnPrint);
      _menuFile.Tools.Add(_btnPrintPreview);
      _menuFile.Tools.Add(_btnClose);

      ToolbarHelper.ApplySmallImagesForMenuAppearance(_menuFile);

      _menuEdit.Tools.Add(_btnUndo);
      _menuEdit.Tools.Add(_btnRedo);
      _menuEdit.Tools.Add(_btnCut);
      _menuEdit.Tools.Add(_btnCopy);
      _menuEdit.Tools.Add(_btnPaste);
      _menuEdit.Tools.Add(_btnFind);

      ToolbarHelper.ApplySmallImagesForMenuAppearance(_menuEdit);

      // Menu separators: File becomes Save, Finish, Suspend | Print, Preview | Close, and Edit
      // becomes Undo, Redo | Cut, Copy, Paste | Find.
      _menuFile.Tools[RTFToolbarItems.print.ToString()].InstanceProps.IsFirstInGroup = true;
      _menuEdit.Tools[RTFToolbarItems.cut.ToString()].InstanceProps.IsFirstInGroup = true;
      _menuEdit.Tools[RTFToolbarItems.find.ToString()].InstanceProps.IsFirstInGroup = true;
      _menuFile.Tools[RecorderToolbarItems.close.ToString()].InstanceProps.IsFirstInGroup = true;
      #endregion

      #endregion
      #endregion
    }

    /// <summary>
    /// Add a tool to the dictionary, that allows us to get the different toolbar items relating to one tool.
    /// </summary>
    /// <param name="tool">The tool to add to the dictionary.</param>
    private void AddToolBaseToDictionary(ToolBase tool)
    {
      Trace.LogEnter("CorrectionToolbar", "AddToolBaseToDictionary");
      // Records a tool under its Key so that SetVisible, SetEnable, SetChecked and the Get helpers
      // can find it from the caller's enum value. A repeated key makes Dictionary.Add throw
      // ArgumentException, so every key must be unique and setup can fill the dictionary only once
      // until DeInitToolbar clears it.
      _dictToolbarItems.Add(tool.Key, tool);
    }

    /// <summary>
    /// Create Infragistics toolbar, menubar and tool items. Place them on dock toolbars.
    /// </summary>
    private void CreateCorrectionToolbar()
    {
      // Builds the menu bar, the playback toolbar and the workflow toolbar, eight popup menus and
      // every recorder tool, plus print, find and help, which CreateRtfToolbar later reuses. Like
      // the rich-text builder, it first creates and records tools, then registers toolbars and
      // tools with the manager, then fills menus and toolbars with instances.
      Trace.LogEnter("CorrectionToolbar", "CreateCorrectionToolbar");
      #region Prepare toolbar entries and Infra tools

      #region toolbar, menubar and submenu allocation
      // The menu bar takes docked row 0, shows captions left of small images and stretches across
      // the whole row.
      _menuBar = new UltraToolbar(Toolbars.Correction_MenuBar.ToString());
      _menuBar.Settings.CaptionPlacement = TextPlacement.LeftOfImage;
      _menuBar.DockedColumn = 0;
      _menuBar.DockedRow = 0;
      _menuBar.IsMainMenuBar = true;
      _menuBar.Settings.AllowFloating = DefaultableBoolean.False;
      _menuBar.Settings.AllowCustomize = DefaultableBoolean.False;
      _menuBar.Settings.AllowDockBottom = DefaultableBoolean.False;
      _menuBar.Settings.AllowDockLeft = DefaultableBoolean.False;
      _menuBar.Settings.AllowDockRight = DefaultableBoolean.False;
      _menuBar.Settings.AllowHiding = DefaultableBoolean.False;
      _menuBar.Settings.GrabHandleStyle = GrabHandleStyle.Standard;
      _menuBar.Settings.FillEntireRow = DefaultableBoolean.True;
      _menuBar.Settings.UseLargeImages = DefaultableBoolean.False;

      // The playback toolbar sits in docked row 1 under the menu bar and, unlike it, uses large
      // images.
      _recordingToolbar = new UltraToolbar(Toolbars.Correction_Toolbar.ToString()); // main mic control toolbar 
      _recordingToolbar.DockedColumn = 0;
      _recordingToolbar.DockedRow = 1;
      _recordingToolbar.Settings.AllowCustomize = DefaultableBoolean.False;
      _recordingToolbar.Settings.AllowDockBottom = DefaultableBoolean.False;
      _recordingToolbar.Settings.AllowDockLeft = DefaultableBoolean.False;
      _recordingToolbar.Settings.AllowDockRight = DefaultableBoolean.False;
      _recordingToolbar.Settings.AllowFloating = DefaultableBoolean.False;
      _recordingToolbar.Settings.AllowHiding = DefaultableBoolean.False;
      _recordingToolbar.Settings.GrabHandleStyle = GrabHandleStyle.Standard;
      _recordingToolbar.Settings.FillEntireRow = DefaultableBoolean.True;
      _recordingToolbar.Settings.UseLargeImages = DefaultableBoolean.True;

      // The workflow toolbar gets no docked row or column here. Its place comes from
      // ToolbarHelper.SetToolbarPositions in the constructor.
      _workflowToolbar = new UltraToolbar(Toolbars.Correction_WorkFlowToolbar.ToString());
      _workflowToolbar.Settings.AllowCustomize = DefaultableBoolean.False;
      _workflowToolbar.Settings.AllowDockBottom = DefaultableBoolean.False;
      _workflowToolbar.Settings.AllowDockLeft = DefaultableBoolean.False;
      _workflowToolbar.Settings.AllowDockRight = DefaultableBoolean.False;
      _workflowToolbar.Settings.AllowFloating = DefaultableBoolean.False;
      _workflowToolbar.Settings.AllowHiding = DefaultableBoolean.False;
      _workflowToolbar.Settings.GrabHandleStyle = GrabHandleStyle.Standard;

      _menuFile = new PopupMenuTool(PopupMenus.File.ToString()); // File menu 
      _menuFile.SharedProps.Caption = ToolbarStrings.MENU_CAPTION_FILE;

      _menuEdit = new PopupMenuTool(PopupMenus.Edit.ToString());							// edit menu
      _menuEdit.SharedProps.Caption = ToolbarStrings.MENU_CAPTION_EDIT;

      _menuDictation = new PopupMenuTool(PopupMenus.Dictation.ToString());					// dictation menu
      _menuDictation.SharedProps.Caption = ToolbarStrings.MENU_CAPTION_DICTATION;

      _menuSettings = new PopupMenuTool(PopupMenus.Settings.ToString());					// settings menu
      _menuSettings.SharedProps.Caption = ToolbarStrings.MENU_CAPTION_SETTINGS;

      _menuHelp = new PopupMenuTool(PopupMenus.Help.ToString());							// help menu
      _menuHelp.SharedProps.Caption = ToolbarStrings.MENU_CAPTION_HELP;

      // Volume, speed and tone become submenus of Settings, so each carries its own small image.
      _menuVolume = new PopupMenuTool(PopupMenus.Volume.ToString());						// volume menu
      _menuVolume.SharedProps.Caption = ToolbarStrings.TOOL_CAPTION_VOLUME;
      _menuVolume.SharedProps.AppearancesSmall.Appearance.Image = ToolbarImages.Volume_s;
      _menuVolume.InstanceProps.IsFirstInGroup = true;

      _menuSpeed = new PopupMenuTool(PopupMenus.Speed.ToString());							// speed menu
      _menuSpeed.SharedProps.Caption = ToolbarStrings.TOOL_CAPTION_SPEED;
      _menuSpeed.SharedProps.AppearancesSmall.Appearance.Image = ToolbarImages.Speed_s;

      _menuTone = new PopupMenuTool(PopupMenus.Tone.ToString());							// tone menu
      _menuTone.SharedProps.Caption = ToolbarStrings.TOOL_CAPTION_TONE;
      _menuTone.SharedProps.AppearancesSmall.Appearance.Image = ToolbarImages.Tone_s;

      #endregion

      #region creating buttons for each flyout in the different menus

      // Every recorder tool is created from its enum value. The enum name is the tool's key, as
      // the lookups by ToString in ApplyHotkey and the menu code rely on, and _tm_ToolClick parses
      // that key back into RecorderToolbarItems.
      _btnSave = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.save);
      AddToolBaseToDictionary(_btnSave);

      _btnFinish = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.finish);
      AddToolBaseToDictionary(_btnFinish);

      _btnSuspend = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.suspend);
      AddToolBaseToDictionary(_btnSuspend);

      _btnClose = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.close);
      AddToolBaseToDictionary(_btnClose);

      // Play/pause, rewind, forward and dictation properties are state buttons, so SetChecked and
      // GetChecked act on them. For the other recorder tools SetChecked does nothing and
      // GetChecked returns false.
      _stateBtnPlayPause = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RecorderToolbarItems.statePlayPause);
      AddToolBaseToDictionary(_stateBtnPlayPause);

      _btnStop = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.stop);
      AddToolBaseToDictionary(_btnStop);

      _btnHome = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.home);
      AddToolBaseToDictionary(_btnHome);

      _stateBtnFastRewind = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RecorderToolbarItems.rwd);
      AddToolBaseToDictionary(_stateBtnFastRewind);

      _stateBtnFastForward = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RecorderToolbarItems.ffwd);
      AddToolBaseToDictionary(_stateBtnFastForward);

      _btnEnd = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.end);
      AddToolBaseToDictionary(_btnEnd);

      _btnVolume = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.volume);
      AddToolBaseToDictionary(_btnVolume);

      _btnVolumeIncrease = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.volumeIncrease);
      AddToolBaseToDictionary(_btnVolumeIncrease);

      _btnVolumeDecrease = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.volumeDecrease);
      AddToolBaseToDictionary(_btnVolumeDecrease);


      _btnSpeed = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.speed);
      AddToolBaseToDictionary(_btnSpeed);

      _btnSpeedIncrease = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.speedIncrease);
      AddToolBaseToDictionary(_btnSpeedIncrease);

      _btnSpeedDecrease = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.speedDecrease);
      AddToolBaseToDictionary(_btnSpeedDecrease);

      _btnTone = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.tone);
      AddToolBaseToDictionary(_btnTone);

      _btnToneIncrease = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.toneIncrease);
      AddToolBaseToDictionary(_btnToneIncrease);

      _btnToneDecrease = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.toneDecrease);
      AddToolBaseToDictionary(_btnToneDecrease);

      _btnDictationProperties = ToolbarHelper.CreateStateButtonToolForInfraToolbar(RecorderToolbarItems.infodictation);
      AddToolBaseToDictionary(_btnDictationProperties);

      _btnHelp = ToolbarHelper.CreateButtonToolForInfraToolbar(RecorderToolbarItems.help);
      AddToolBaseToDictionary(_btnHelp);

      // The volume meter container starts empty. AttachVolumeMeterControlToToolbar later supplies
      // the control through the volumeBar key.
      _contVolumeMeter = new ControlContainerTool(RecorderToolbarItems.volumeBar.ToString());
      AddToolBaseToDictionary(_contVolumeMeter);
      #endregion

      #region editor buttons
      // Find and print are RTFToolbarItems but are made here, because the File and Edit menus and
      // the edit toolbar built later all need them. Print goes in ButtonGroup_Print beside
      // preview.
      _btnFind = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.find); // Find is in 2 toolbars so can't rely on Infragistics
      AddToolBaseToDictionary(_btnFind);
      _btnPrint = ToolbarHelper.CreateButtonToolForInfraToolbar(RTFToolbarItems.print); // Print is in 2 toolbars so can't rely on Infragistics
      _btnPrint.InstanceProps.ButtonGroup = ButtonGroup_Print;
      AddToolBaseToDictionary(_btnPrint);
      #endregion
      #endregion

      #region add menu toolbars to Infragistics toolbar

      // Toolbars are registered in the order menu bar, playback, workflow here, followed by format
      // and edit in CreateRtfToolbar.
      _tm.Toolbars.Add(_menuBar);
      _tm.Toolbars.Add(_recordingToolbar);
      _tm.Toolbars.Add(_workflowToolbar);
      #endregion

      #region Add Infra items to tools for 2 main toolbars
      // Popup menus are registered as tools like the buttons, which lets the menu bar and the
      // Settings menu hold them by key.
      _tm.Tools.Add(_menuFile);
      _tm.Tools.Add(_menuEdit);
      _tm.Tools.Add(_menuDictation);
      _tm.Tools.Add(_menuSettings);
      _tm.Tools.Add(_menuHelp);
      _tm.Tools.Add(_menuVolume);
      _tm.Tools.Add(_menuSpeed);
      _tm.Tools.Add(_menuTone);

      _tm.Tools.Add(_btnPrint);
      _tm.Tools.Add(_btnFind);
      _tm.Tools.Add(_btnSave);
      _tm.Tools.Add(_btnFinish);
      _tm.Tools.Add(_btnSuspend);
      _tm.Tools.Add(_btnClose);
      _tm.Tools.Add(_stateBtnPlayPause);
      _tm.Tools.Add(_btnStop);
      _tm.Tools.Add(_btnHome);
      _tm.Tools.Add(_stateBtnFastRewind);
      _tm.Tools.Add(_stateBtnFastForward);
      _tm.Tools.Add(_btnEnd);
      _tm.Tools.Add(_btnVolume);
      _tm.Tools.Add(_btnVolumeIncrease);
      _tm.Tools.Add(_btnVolumeDecrease);
      _tm.Tools.Add(_btnSpeed);
      _tm.Tools.Add(_btnSpeedIncrease);
      _tm.Tools.Add(_btnSpeedDecrease);
      _tm.Tools.Add(_btnTone);

      _tm.Tools.Add(_btnToneIncrease);
      _tm.Tools.Add(_btnToneDecrease);
      _tm.Tools.Add(_btnDictationProperties);
      _tm.Tools.Add(_btnHelp);
      _tm.Tools.Add(_contVolumeMeter);
      #endregion

      #region fill in menu items for main menu items for each tool (by calling the tool's key)
      // NonInheritedTools gives the menu bar its top-level menus File, Edit, Dictation, Settings
      // and Help, in that order.
      _menuBar.NonInheritedTools.AddRange(new ToolBase[]
             { _menuFile, _menuEdit, _menuDictation, _menuSettings, _menuHelp });
      #endregion
      #region fill in menu items for dictation item
      // The Dictation menu repeats the playback toolbar's transport tools in a different order,
      // starting with play/pause. Because the tools are shared, the menu and the toolbar keep the
      // same state.
      _menuDictation.Tools.Add(_stateBtnPlayPause);
      _menuDictation.Tools.Add(_btnStop);
      _menuDictation.Tools.Add(_btnHome);
      _menuDictation.Tools.Add(_stateBtnFastRewind);
      _menuDictation.Tools.Add(_stateBtnFastForward);
      _menuDictation.Tools.Add(_btnEnd);

      ToolbarHelper.ApplySmallImagesForMenuAppearance(_menuDictation);
      #endregion
      #region fill in menu items for settings item
      // Settings nests three submenus, each with an increase and a decrease button. The plain
      // volume, speed and tone buttons appear only on the playback toolbar.
      _menuSettings.Tools.Add(_btnDictationProperties);
      _menuSettings.Tools.Add(_menuVolume);
      _menuVolume.Tools.Add(_btnVolumeIncrease);
      _menuVolume.Tools.Add(_btnVolumeDecrease);
      _menuSettings.Tools.Add(_menuSpeed);
      _menuSpeed.Tools.Add(_btnSpeedIncrease);
      _menuSpeed.Tools.Add(_btnSpeedDecrease);
      _menuSettings.Tools.Add(_menuTone);
      _menuTone.Tools.Add(_btnToneIncrease);
      _menuTone.Tools.Add(_btnToneDecrease);

      ToolbarHelper.ApplySmallImagesForMenuAppearance(_menuSettings);
      ToolbarHelper.ApplySmallImagesForMenuAppearance(_menuVolume);
      ToolbarHelper.ApplySmallImagesForMenuAppearance(_menuSpeed);
      ToolbarHelper.ApplySmallImagesForMenuAppearance(_menuTone);
      #endregion

      #region fill in menu items for help item
      _menuHelp.Tools.Add(_btnHelp);

      ToolbarHelper.ApplySmallImagesForMenuAppearance(_menuHelp);
      #endregion
      _menuBar.IsMainMenuBar = true;

      #region fill workflow toolbar items
      // The workflow toolbar holds save and close, then a separate group for the dictation
      // properties state button. Finish and suspend reach the user only through the File menu.
      _workflowToolbar.Tools.Add(_btnSave);
      _workflowToolbar.Tools.Add(_btnClose);
      _workflowToolbar.Tools.Add(_btnDictationProperties);

      _workflowToolbar.Tools[_btnDictationProperties.Key].InstanceProps.IsFirstInGroup = true;
      #endregion

      #region fill player toolbar items
      // Playback toolbar order is home, rewind, play/pause, stop, forward, end, the volume meter
      // container, then the volume, speed and tone buttons.
      _recordingToolbar.Tools.Add(_btnHome);
      _recordingToolbar.Tools.Add(_stateBtnFastRewind);
      _recordingToolbar.Tools.Add(_stateBtnPlayPause);
      _recordingToolbar.Tools.Add(_btnStop);
      _recordingToolbar.Tools.Add(_stateBtnFastForward);
      _recordingToolbar.Tools.Add(_btnEnd);
      // add container item explicitly
      _recordingToolbar.Tools.Add(_contVolumeMeter);

      _recordingToolbar.Tools.Add(_btnVolume);
      _recordingToolbar.Tools.Add(_btnSpeed);
      _recordingToolbar.Tools.Add(_btnTone);
      #endregion
    }

    /// <summary>
    /// Helps convert a toolbar item into a speech exec recorder toolbar item.
    /// </summary>
    /// <param name="name">The name of the toolbar item as a string.</param>
    private RecorderToolbarItems GetRecordingToolbarItem(string name)
    {
      // Enum.Parse throws ArgumentException for a name that is not a member, and that case becomes
      // 0, the value callers treat as not a recorder item. A numeric string such as "3" parses to
      // that value even if no member has it.
      Trace.LogEnter("CorrectionToolbar", "GetRecordingToolbarItem", "{0}", name);
      try
      {
        return (RecorderToolbarItems)Enum.Parse(typeof(RecorderToolbarItems), name);
      }
      catch (ArgumentException)
      {
        return 0;
      }
    }

    /// <summary>
    /// Helps convert a toolbar item into a speech exec rtf toolbar item.
    /// </summary>
    /// <param name="name">The name of the toolbar item as a string.</param>
    private RTFToolbarItems GetRTFToolbarItem(string name)
    {
      // The returned bool is ignored because a failed parse leaves ret at 0, which is the value
      // callers test for.
      Trace.LogEnter("CorrectionToolbar", "GetRTFToolbarItem", "{0}", name);
      RTFToolbarItems ret;
      Enum.TryParse(name, out ret);
      return ret;
    }
    #endregion

    #region Utilities Recorder and Editor controls setter/getter
    /// <summary>
    /// Helper to get checked state of a toolbar item based on the key.
    /// </summary>
    /// <param name="key">Unique key of a toolbar item.</param>
    /// <returns>true if checked elsewise false.</returns>
    private bool GetCheckedStateByKey(string key)
    {
      // Returns false both for an unknown key and for a tool that is not a StateButtonTool, so
      // false does not distinguish unchecked from not found.
      Trace.LogEnter("CorrectionToolbar", "GetCheckedStateByKey", "{0}", key);
      if (_dictToolbarItems.ContainsKey(key))
      {
        StateButtonTool sbt = _dictToolbarItems[key] as StateButtonTool;
        if (null != sbt)
        {
          return sbt.Checked;
        }
      }
      return false;
    }

    ///<summary>
    /// Helper to get enabled state of a toolbar item based on the key.
    /// </summary>
    /// <param name="key">Unique key of a toolbar item.</param>
    /// <returns>true if enabled elsewise false.</returns>
    private bool GetEnabledByKey(string key)
    {
      // Reads SharedProps.Enabled, which is common to every instance of the tool, so the answer
      // covers all toolbars and menus showing it. An unknown key gives false.
      Trace.LogEnter("CorrectionToolbar", "GetEnabledByKey", "{0}", key);
      if (_dictToolbarItems.ContainsKey(key))
      {
        ToolBase toolbase = _dictToolbarItems[key];
        if (null != toolbase)
        {
          return toolbase.SharedProps.Enabled;
        }
      }
      return false;
    }

    /// <summary>
    /// Helper to get visibility of a toolbar item based on the key.
    /// </summary>
    /// <param name="key">Unique key of a toolbar item.</param>
    /// <returns>true if visible elsewise false.</returns>
    public bool GetVisible(string key)
    {
      // Reads SharedProps.Visible by key. False can also mean the key was never registered.
      Trace.LogEnter("CorrectionToolbar", "GetVisible", "{0}", key);
      if (_dictToolbarItems.ContainsKey(key))
      {
        ToolBase toolbase = _dictToolbarItems[key];
        if (null != toolbase)
        {
          return toolbase.SharedProps.Visible;
        }
      }
      return false;
    }
    

    /// <summary>
    /// Sets the icon on the font color button
    /// </summary>
    private void UpdateFontColorToolbarIcon()
    {
      // Draws a 4-pixel-wide horizontal bar in SelectedColor along y = 14, from x = 0 to x = 15,
      // onto ToolbarImages.FontColor. That image is then set for both the large and small toolbar
      // appearances, so with the default black the bar is black.
      Trace.LogEnter("CorrectionToolbar", "UpdateFontColorToolbarIcon");
      Image image = ToolbarImages.FontColor;

      using (Pen pen = new Pen(_pcpFontColor.SelectedColor, 4))
      using (Graphics g = Graphics.FromImage(image))
      {
        g.DrawLine(pen, 0, 14, 15, 14);
      }

      // large
      _pcpFontColor.SharedProps.AppearancesLarge.AppearanceOnToolbar.Image = image;

      // small
      _pcpFontColor.SharedProps.AppearancesSmall.AppearanceOnToolbar.Image = image;

    }

    /// <summary>
    /// Call the event to alert those subscribed to the event
    /// </summary>
    /// <param name="color">The new colour for the selected font</param>
    private void RtfFontColorChanged(Color color)
    {
      // Shared by the colour picker's value change and by a manager click on the picker, so both
      // paths raise the same event.
      if (null != FontColorChanged)
      {
        FontColorChanged(color);
      }
    }

    #endregion

    #region Hotkey Functions

    /// <summary>
    /// Applies the hotkeys in the standard SE manner
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Security", "CA5122:PInvokeDeclarationsShouldBeSafeCriticalRule", Justification = "This method does not run under the context of a SecurityCritical method.")]
    internal void ApplyHotkeys(HotkeyItem[] hotkeys)
    {
      // User hotkeys are applied first. Then Ctrl plus the hard-coded key from RtfHotkeyManager is
      // set for print and find, and because these come last they win over anything the loop
      // assigned to those two tools.
      Trace.LogEnter("CorrectionToolbar", "ApplyHotkeys");
      foreach (HotkeyItem hi in hotkeys)
      {
        ApplyHotkey(hi);
      }

      // hard codes
      _menuFile.Tools[RTFToolbarItems.print.ToString()].SharedProps.Shortcut = (Shortcut)((int)Keys.Control | (int)RtfHotkeyManager.GetHardCodedShortCut(RTFToolbarItems.print.ToString()));
      // Shortcut values are Keys bit combinations, so OR-ing Keys.Control with a key code gives
      // its Ctrl form. For example, a code equal to Keys.F (0x46) would give 0x20046, which is
      // Shortcut.CtrlF.
      _menuEdit.Tools[RTFToolbarItems.find.ToString()].SharedProps.Shortcut = (Shortcut)((int)Keys.Control | (int)RtfHotkeyManager.GetHardCodedShortCut(RTFToolbarItems.find.ToString()));
    }

    /// <summary>
    /// Applies the hotkeys to the toolbar, if they are present in the toolbar.
    /// </summary>
    /// <param name="hi">The hotkey to apply.</param>
    private void ApplyHotkey(HotkeyItem hi)
    {
      // Applies one hotkey only when its tab value has bit 8 set, its function maps to a toolbar
      // item and a tool with that key exists; otherwise it returns without change. For example,
      // HotkeyTab 9 passes the test (9 & 8 = 8) and HotkeyTab 7 does not.
      Trace.LogEnter("CorrectionToolbar", "ApplyHotkey");
      // only hotkeys working in correction
      if (((int)hi.HotkeyTab & 8) != 8)
      {
        return;
      }

      RecorderToolbarItems? recordingItem;
      RTFToolbarItems? rtfItem;

      // At most one of the two outputs gets a value. The nullable's ToString gives the enum member
      // name, which is the tool key.
      GetToolbarItem(hi.Function.FuncID, out recordingItem, out rtfItem);

      string key = "";

      if (recordingItem.HasValue)
      {
        key = recordingItem.ToString();
      }
      else if (rtfItem.HasValue)
      {
        key = rtfItem.ToString();
      }

      // An empty key means the function has no tool, as with B_Escape.
      if (string.IsNullOrEmpty(key))
      {
        return;
      }

      if (_tm.Tools.Exists(key))
      {
        // The hotkey value is cast straight to a Shortcut and the modifiers are OR-ed in as Keys
        // bits. For example, a value of 0x74 (Keys.F5) with Ctrl set gives 0x20074, which is
        // Shortcut.CtrlF5. SharedProps.Shortcut applies to every instance of the tool, in menus
        // and on toolbars.
        Shortcut hotkey = (Shortcut)hi.ScanCode;
        if (hi.Alt) hotkey |= (Shortcut)Keys.Alt;
        if (hi.Ctrl) hotkey |= (Shortcut)Keys.Control;
        if (hi.Shift) hotkey |= (Shortcut)Keys.Shift;
        _tm.Tools[key].SharedProps.Shortcut = hotkey;
      }
    }

    #endregion

    #region Update Toolbar Support <-> can also be private
    #region Public 	methods updating the UI-Elements 
    /// <summary>
    /// Set a toolbar item's visibility
    /// </summary>
    /// <param name="item">toolbar item</param>
    /// <param name="value">visibility setting</param>
    public void SetVisible(object item, bool value)
    {
      // The item is normally an enum value whose ToString name is the key. _fromModel is raised
      // around the change so that _tm_ToolClick ignores clicks it triggers. A null or unknown item
      // changes nothing.
      Trace.LogEnter("CorrectionToolbar", "SetVisible", "{0}", value);
      _fromModel = true;
      if (item != null)
      {
        string key = item.ToString();
        if (_dictToolbarItems.ContainsKey(key))
        {
          ToolBase toolbase = _dictToolbarItems[item.ToString()];
          if (null != toolbase)
          {
            toolbase.SharedProps.Visible = value;
          }
        }
      }
      _fromModel = false;
    }


    ///<summary>
    /// gets a toolbar item's enabled status
    /// </summary>
    /// <param name="item">toolbar item</param>
    internal bool GetEnabled(object item)
    {
      // The item's ToString name is the key passed to GetEnabledByKey.
      Trace.LogEnter("CorrectionToolbar", "GetEnabled");
      return GetEnabledByKey(item.ToString());
    }

    /// <summary>
    /// Set a toolbar item to being enabled or disabled.
    /// </summary>
    /// <param name="item">toolbar item</param>
    /// <param name="value">setting for enabled</param>
    public void SetEnable(object item, bool value)
    {
      // The try/finally resets _fromModel even when the lookup or the assignment throws, for
      // example with a null item, whose ToString throws inside the try.
      Trace.LogEnter("CorrectionToolbar", "SetEnable", "{0}", value);

      try
      {
        _fromModel = true;
        string key = item.ToString();
        if (_dictToolbarItems.ContainsKey(key))
        {
          _dictToolbarItems[item.ToString()].SharedProps.Enabled = value;
        }
      }
      finally
      {
        _fromModel = false;
      }
    }

    /// <summary>
    /// Set a toolbar item to being checked.
    /// </summary>
    /// <param name="item">The toolbar item.</param>
    /// <param name="value">The new value for the toolbar item.</param>
    public void SetChecked(object item, bool value)
    {
      // Changing Checked on a state button can come back through the manager as a tool click,
      // which _fromModel suppresses. Items that are not a StateButtonTool, such as stop or cut,
      // are ignored.
      Trace.LogEnter("CorrectionToolbar", "SetChecked", "{0}", value);
      _fromModel = true;
      if (item != null)
      {
        string key = item.ToString();
        if (_dictToolbarItems.ContainsKey(key))
        {
          StateButtonTool sbt = _dictToolbarItems[key] as StateButtonTool;
          if (null != sbt)
          {
            sbt.Checked = value;
          }
        }
      }
      _fromModel = false;
    }

    /// <summary>
    /// gets a toolbar item's checked state
    /// </summary>
    /// <param name="item">toolbar item</param>
    internal bool GetChecked(object item)
    {
      // Gives false for unknown items and plain buttons as well as for unchecked state buttons.
      Trace.LogEnter("CorrectionToolbar", "GetChecked");
      return GetCheckedStateByKey(item.ToString());
    }

    /// <summary>
    /// Sets the font for the specfied item in the RichTextEditor toolbar (font name item or font size item).
    /// </summary>
    /// <param name="item">Either font name or font size.</param>
    /// <param name="value">The new value to set the font to.</param>
    internal void SetFont(RTFToolbarItems item, string value)
    {
      // Writes value into the tool under the item's key when that tool is a ComboBoxTool, then
      // raises FontChanged with whatever the tool now holds. A programmatic change is thus
      // reported like a user one, but without FontChangedFromToolbar. Any item other than fontname
      // or fontsize is ignored.
      Trace.LogEnter("CorrectionToolbar", "SetFont", "{0}", value);

      if (item == RTFToolbarItems.fontname || item == RTFToolbarItems.fontsize)
      {
        string key = item.ToString();
        if (_dictToolbarItems.ContainsKey(key))
        {
          ComboBoxTool cbt = _dictToolbarItems[key] as ComboBoxTool;
          if (null != cbt)
          {
            cbt.Value = value;
          }
        }
      }

      switch (item)
      {
        case RTFToolbarItems.fontname:
          if (FontChanged != null)
          {
            FontChanged(RTFToolbarItems.fontname, _fltFontName.Value.ToString());
          }
          break;
        case RTFToolbarItems.fontsize:
          if (FontChanged != null)
          {
            FontChanged(RTFToolbarItems.fontsize, _cbFontSize.Value.ToString());
          }
          break;
      }
    }

    /// <summary>
    /// Sets the text of the mic toolbar.
    /// </summary>
    /// <param name="item">The item on the toolbar to set the text for.</param>
    /// <param name="newValue">The new value for the text.</param>
    internal void SetButtonText(RecorderToolbarItems item, string newValue)
    {
      // Changes SharedProps.Caption, so the new text shows on every toolbar and menu instance of
      // the tool, for example play/pause in both the Dictation menu and the playback toolbar.
      Trace.LogEnter("CorrectionToolbar", "SetButtonText", "{0}", newValue);
      ToolBase t = _tm.Tools[item.ToString()];

      if (t != null)
      {
        t.SharedProps.Caption = newValue;
      }
    }

    /// <summary>
    /// Sets the image of the toolbar item.
    /// </summary>
    /// <param name="item">The item to set the image for.</param>
    /// <param name="icon">The icon to apply.</param>
    internal void SetButtonIcon(RecorderToolbarItems item, Bitmap icon)
    {
      // Only the small appearance image is replaced; the large appearance is left unchanged.
      Trace.LogEnter("CorrectionToolbar", "SetButtonIcon");
      ToolBase t = _tm.Tools[item.ToString()];

      if (t != null)
      {
        t.SharedProps.AppearancesSmall.Appearance.Image = icon;
      }
    }

    /// <summary>
    /// gets a toolbar tool's caption/text
    /// </summary>
    /// <param name="item">toolbar item</param>
    internal string GetButtonText(RecorderToolbarItems item)
    {
      // Returns the shared caption, or an empty string when no tool has that key.
      Trace.LogEnter("CorrectionToolbar", "GetButtonText");
      ToolBase t = _tm.Tools[item.ToString()];

      if (t != null)
      {
        return t.SharedProps.Caption;
      }
      return "";
    }
    #endregion
    #endregion

    #region Private methods

    /// <summary>
    /// Removes the event handlers and clears all tools and toolbars.
    /// </summary>
    private void DeInitToolbar()
    {
      // Unsubscribes first, then empties the key dictionary, the manager's tools and toolbars, and
      // the instance lists of the toolbars and popup menus. The fields still reference the removed
      // tools afterwards, and nothing here rebuilds the toolbars.
      Trace.LogEnter("CorrectionToolbar", "DeInitToolbar");
      DeinitializeEvents();

      _dictToolbarItems.Clear();

      _tm.Tools.Clear();
      _tm.Toolbars.Clear();
      _workflowToolbar.Tools.Clear();
      _formatToolbar.Tools.Clear();
      _menuBar.Tools.Clear();
      _editToolbar.Tools.Clear();
      _recordingToolbar.Tools.Clear();
      _menuDictation.Tools.Clear();
      _menuFile.Tools.Clear();
      _menuEdit.Tools.Clear();
      _menuHelp.Tools.Clear();
      _menuSettings.Tools.Clear();
      _menuVolume.Tools.Clear();
      _menuSpeed.Tools.Clear();
      _menuTone.Tools.Clear();
    }
    #endregion

    #region Properties
    /// <summary>
    /// Using the Office 2007 Ribbon for the tools
    /// </summary>
    internal bool UseRibbon
    {
      // Only true has an effect. The toolbars are torn down and the event handlers are attached
      // again on the same tool objects, while false leaves everything as it is. There is no
      // getter.
      set
      {
        if (value)
        {
          DeInitToolbar();
          InitializeEvents();
        }
      }
    }

    /// <summary>
    /// Sets the checked state of the dictation properties toolbar button 
    /// </summary>
    internal bool IsDictationPropertiesButtonChecked
    {
      // Detaches _tm_ToolClick while the state button changes instead of using _fromModel, then
      // attaches it again, so this setter never raises RecordingToolClick for infodictation. The
      // re-attach is unconditional, so calling this while the handler was detached leaves it
      // attached.
      set
      {
        // Unsubscribing _tm_ToolClick so that changing the button state
        // does not raise a click event.
        try
        {
          _tm.ToolClick -= new ToolClickEventHandler(_tm_ToolClick);
        }
        catch { }

        _btnDictationProperties.Checked = value;

        _tm.ToolClick += new ToolClickEventHandler(_tm_ToolClick);
      }
    }

    /// <summary>
    /// Uncheck DictProp. Toolbar button
    /// </summary>
    internal void UncheckDictPropToolbarButton()
    {
      // Uses the same detach, uncheck and re-attach sequence as the
      // IsDictationPropertiesButtonChecked setter with false.
      Trace.LogEnter("CorrectionToolbar", "UncheckDictPropToolbarButton");
      try
      {
        _tm.ToolClick -= new ToolClickEventHandler(_tm_ToolClick);
      }
      catch { }

      _btnDictationProperties.Checked = false;
      _tm.ToolClick += new ToolClickEventHandler(_tm_ToolClick);
    }
    #endregion Properties

    #region Component Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // components owns _tm, which InitializeComponent created with it, so disposing the container
      // also disposes the toolbar manager.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the container, the manager docked within this control, a fill panel and four dock
    /// areas bound to _tm. The ribbon is switched on here but hidden again by the constructor.
    /// SuspendLayout and BeginInit defer layout and manager initialisation until the matching calls
    /// at the end.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._tm = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
      this.CorrectionToolbar_Fill_Panel = new System.Windows.Forms.Panel();
      this._CorrectionToolbar_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      this._CorrectionToolbar_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      this._CorrectionToolbar_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      this._CorrectionToolbar_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      ((System.ComponentModel.ISupportInitialize)(this._tm)).BeginInit();
      this.SuspendLayout();
      // 
      // _tm
      // 
      this._tm.DesignerFlags = 1;
      this._tm.DockWithinContainer = this;
      this._tm.Office2007UICompatibility = false;
      this._tm.Ribbon.ApplicationMenu.Visible = false;
      this._tm.Ribbon.Visible = true;
      // 
      // CorrectionToolbar_Fill_Panel
      // 
      this.CorrectionToolbar_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
      this.CorrectionToolbar_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.CorrectionToolbar_Fill_Panel.Location = new System.Drawing.Point(0, 0);
      this.CorrectionToolbar_Fill_Panel.Name = "CorrectionToolbar_Fill_Panel";
      this.CorrectionToolbar_Fill_Panel.Size = new System.Drawing.Size(150, 150);
      this.CorrectionToolbar_Fill_Panel.TabIndex = 0;
      // 
      // _CorrectionToolbar_Toolbars_Dock_Area_Left
      // 
      this._CorrectionToolbar_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._CorrectionToolbar_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
      this._CorrectionToolbar_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
      this._CorrectionToolbar_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
      this._CorrectionToolbar_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
      this._CorrectionToolbar_Toolbars_Dock_Area_Left.Name = "_CorrectionToolbar_Toolbars_Dock_Area_Left";
      this._CorrectionToolbar_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 150);
      this._CorrectionToolbar_Toolbars_Dock_Area_Left.ToolbarsManager = this._tm;
      // 
      // _CorrectionToolbar_Toolbars_Dock_Area_Right
      // 
      this._CorrectionToolbar_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._CorrectionToolbar_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
      this._CorrectionToolbar_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
      this._CorrectionToolbar_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
      this._CorrectionToolbar_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(150, 0);
      this._CorrectionToolbar_Toolbars_Dock_Area_Right.Name = "_CorrectionToolbar_Toolbars_Dock_Area_Right";
      this._CorrectionToolbar_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 150);
      this._CorrectionToolbar_Toolbars_Dock_Area_Right.ToolbarsManager = this._tm;
      // 
      // _CorrectionToolbar_Toolbars_Dock_Area_Top
      // 
      this._CorrectionToolbar_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._CorrectionToolbar_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
      this._CorrectionToolbar_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
      this._CorrectionToolbar_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
      this._CorrectionToolbar_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
      this._CorrectionToolbar_Toolbars_Dock_Area_Top.Name = "_CorrectionToolbar_Toolbars_Dock_Area_Top";
      this._CorrectionToolbar_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(150, 0);
      this._CorrectionToolbar_Toolbars_Dock_Area_Top.ToolbarsManager = this._tm;
      // 
      // _CorrectionToolbar_Toolbars_Dock_Area_Bottom
      // 
      this._CorrectionToolbar_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._CorrectionToolbar_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
      this._CorrectionToolbar_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
      this._CorrectionToolbar_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
      this._CorrectionToolbar_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 150);
      this._CorrectionToolbar_Toolbars_Dock_Area_Bottom.Name = "_CorrectionToolbar_Toolbars_Dock_Area_Bottom";
      this._CorrectionToolbar_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(150, 0);
      this._CorrectionToolbar_Toolbars_Dock_Area_Bottom.ToolbarsManager = this._tm;
      // 
      // CorrectionToolbar
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.Controls.Add(this.CorrectionToolbar_Fill_Panel);
      this.Controls.Add(this._CorrectionToolbar_Toolbars_Dock_Area_Left);
      this.Controls.Add(this._CorrectionToolbar_Toolbars_Dock_Area_Right);
      this.Controls.Add(this._CorrectionToolbar_Toolbars_Dock_Area_Top);
      this.Controls.Add(this._CorrectionToolbar_Toolbars_Dock_Area_Bottom);
      this.Name = "CorrectionToolbar";
      ((System.ComponentModel.ISupportInitialize)(this._tm)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}

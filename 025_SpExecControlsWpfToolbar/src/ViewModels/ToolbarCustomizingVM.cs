/*
 * Backs a toolbar customization view in which the user moves tools between a visible and a
 * not-visible list, or resets every tool to its standard visibility. The two selection properties
 * exclude each other, and the add and remove commands are tied to them so they run only with a
 * suitable selection. Each of the three actions changes IsVisible on a ToolbarTool, clears both
 * selections and then raises SettingChanged so a listener can pick up the changed setting. Groups
 * must be assigned before ResetToStandard runs, because it walks every tool in every group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core.Interfaces;
using SpExec.Common.Environment;
using SpExec.Common.Tools;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using SpExec.Functionality.Main;
using AudioManager = Zentevik.GALNENIA.SpeechExec.AudioManager;



namespace SpExec.Controls.Wpf.Toolbar.ViewModels
{
  public class ToolbarCustomizingVM : ObservableObject
                                    , ISettingModifier
  {
    private const string ClassName = "ToolbarCustomizingVM";

    /// <summary>
    /// defaultVisibilities supplies the reset value for every tool ID without a special case in
    /// ResetToStandard, and the two flags are the reset values for the SpeechLive send tools.
    /// </summary>
    public ToolbarCustomizingVM(Dictionary<MainFunctionality, bool> defaultVisibilities, bool isSpeechLiveTSEnabled, bool isSpeechLiveSREnabled)
    {
      Trace.LogEnter(ClassName, "ToolbarCustomizingVM");
      _defaultVisibilities = defaultVisibilities;
      _isSpeechLiveTSEnabled = isSpeechLiveTSEnabled;
      _isSpeechLiveSREnabled = isSpeechLiveSREnabled;
      AddToVisibleCommand = new RelayCommand(AddToVisible, () => SelectedNotVisibleItem != null)
        .ListenOn(this, x => x.SelectedNotVisibleItem);
      // Always-visible tools can never be removed, which matches ToolbarTool, whose IsVisible
      // setter ignores writes for them.
      RemoveFromVisibleCommand = new RelayCommand(RemoveFromVisible, () => SelectedVisibleItem != null && !SelectedVisibleItem.IsAlwaysVisible)
        .ListenOn(this, x => x.SelectedVisibleItem);
      ResetToStandardCommand = new RelayCommand(ResetToStandard);
    }

    public event EventHandler SettingChanged;

    public RelayCommand AddToVisibleCommand { get; private set; }
    public RelayCommand RemoveFromVisibleCommand { get; private set; }
    public RelayCommand ResetToStandardCommand { get; private set; }

    public IEnumerable<Group> Groups
    {
      get { return _groups; }
      set
      {
        if (_groups != value)
        {
          _groups = value;
          RaisePropertyChanged(_ToolbarItemsChangedArgs);
        }
      }
    }

    public ToolbarTool SelectedVisibleItem
    {
      get { return _selectedVisibleItem; }
      set
      {
        // Choosing an item in one list clears the other by writing its backing field directly,
        // then notifies both properties so each list's binding and each command's can-execute
        // state update.
        if (_selectedVisibleItem != value)
        {
          _selectedVisibleItem = value;
          _selectedNotVisibleItem = null;
          RaisePropertyChanged(_SelectedVisibleItem);
          RaisePropertyChanged(_SelectedNotVisibleItem);
        }
      }
    }
    public ToolbarTool SelectedNotVisibleItem
    {
      get { return _selectedNotVisibleItem; }
      set
      {
        if (_selectedNotVisibleItem != value)
        {
          _selectedNotVisibleItem = value;
          _selectedVisibleItem = null;
          RaisePropertyChanged(_SelectedNotVisibleItem);
          RaisePropertyChanged(_SelectedVisibleItem);
        }
      }
    }
    public bool IsInAdminMode { get; set; }

    #region Private methods
    private void AddToVisible()
    {
      Trace.LogEnter(ClassName, "AddToVisible");
      // Relies on the command's can-execute check, which allows this only when
      // SelectedNotVisibleItem is non-null.
      SelectedNotVisibleItem.IsVisible = true;
      // Clearing both selections after the visibility change disables both commands until the user
      // picks again.
      SelectedVisibleItem = null;
      SelectedNotVisibleItem = null;
      if (SettingChanged != null)
        SettingChanged(this, EventArgs.Empty);
    }

    private void RemoveFromVisible()
    {
      Trace.LogEnter(ClassName, "RemoveFromVisible");
      SelectedVisibleItem.IsVisible = false;
      SelectedVisibleItem = null;
      SelectedNotVisibleItem = null;
      if (SettingChanged != null)
        SettingChanged(this, EventArgs.Empty);
    }

    private void ResetToStandard()
    {
      Trace.LogEnter(ClassName, "ResetToStandard");
      foreach (var group in _groups)
      {
        foreach (var item in group.Tools)
        {
          // Hardware-dependent tools default to visible only when level and role allow it, admin
          // mode is off and at least one device of the matching SpeechMike type is connected; for
          // example, DisplaySpeechMikeSettings on a non-Enterprise level with admin mode off and
          // zero dictation units resolves to false.
          switch((MainFunctionality)item.ID)
          {
            case MainFunctionality.DisplaySpeechMikeSettings:
            case MainFunctionality.SpeechMicrophoneWithCommandMode:
              item.IsVisible = (ApplicationInfo.I.Level != ApplicationLevel.Enterprise ||
                                ApplicationInfo.I.Role == Role.Author) && !IsInAdminMode && AudioManager.SpeechMikeManager.I.GetNumberOfDevices(AudioManager.Enums.SpeechMikeDeviceType.DictationUnit) > 0;
              break;
            case MainFunctionality.SpeechMicrophoneHD:
              item.IsVisible = (ApplicationInfo.I.Level != ApplicationLevel.Enterprise ||
                                ApplicationInfo.I.Role == Role.Author) && !IsInAdminMode && AudioManager.SpeechMikeManager.I.GetNumberOfDevices(AudioManager.Enums.SpeechMikeDeviceType.PocketMemo) > 0;
              break;
            case MainFunctionality.InsertPreprocessingTags:
              item.IsVisible = ApplicationInfo.I.Level != ApplicationLevel.Enterprise && ApplicationInfo.I.Role == Role.Author && !IsInAdminMode && AudioManager.SpeechMikeManager.I.GetNumberOfDevices(AudioManager.Enums.SpeechMikeDeviceType.All) > 0;
              break;
            case MainFunctionality.EnableWakeUpFromHibernateInAdmin:
              item.IsVisible = ApplicationInfo.I.Level != ApplicationLevel.Enterprise && !IsInAdminMode;
              break;
            case MainFunctionality.WakeHibernatedSMMicrophone:
              item.IsVisible = ApplicationInfo.I.Level != ApplicationLevel.Enterprise && ApplicationInfo.I.Role == Role.Author && !IsInAdminMode && AudioManager.SpeechMikeManager.I.GetNumberOfDevices(AudioManager.Enums.SpeechMikeDeviceType.RemoteControl) > 0;
              break;
            case MainFunctionality.WebDriveSendToTS:
            case MainFunctionality.SendToTranscriptionSystemDrop:
              item.IsVisible = _isSpeechLiveTSEnabled;
              break;
            case MainFunctionality.WebDriveSendToSpeechLiveSR:
              item.IsVisible = _isSpeechLiveSREnabled;
              break;
            default:
              // Any tool ID without its own case must have an entry in defaultVisibilities,
              // otherwise the indexer throws KeyNotFoundException and the reset stops midway with
              // some tools already changed.
              item.IsVisible = _defaultVisibilities[(MainFunctionality)item.ID];
              break;
          }
        }
      }
      // Selections are cleared as in the add and remove actions, then listeners are told once for
      // the whole reset that the setting changed.
      SelectedVisibleItem = null;
      SelectedNotVisibleItem = null;
      if (SettingChanged != null)
        SettingChanged(this, EventArgs.Empty);
    }
    #endregion

    #region Fields
    private IEnumerable<Group> _groups;
    private ToolbarTool _selectedVisibleItem;
    private ToolbarTool _selectedNotVisibleItem;
    private Dictionary<MainFunctionality, bool> _defaultVisibilities;
    private bool _isSpeechLiveTSEnabled;
    private bool _isSpeechLiveSREnabled;

    /// <summary>
    /// Cached event args, so each notification reuses one instance per property name.
    /// </summary>
    private static readonly PropertyChangedEventArgs _ToolbarItemsChangedArgs = CreateArgs<ToolbarCustomizingVM>(o => o.Groups);
    private static readonly PropertyChangedEventArgs _SelectedVisibleItem = CreateArgs<ToolbarCustomizingVM>(o => o.SelectedVisibleItem);
    private static readonly PropertyChangedEventArgs _SelectedNotVisibleItem = CreateArgs<ToolbarCustomizingVM>(o => o.SelectedNotVisibleItem);
    #endregion
  }
}

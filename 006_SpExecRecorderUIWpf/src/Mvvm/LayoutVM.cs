/*
 * Builds and maintains the recorder window's layout state as a WPF view model: command tools that
 * wrap the audio view model's commands, the transport buttons, toolbar buttons, the main menu tree
 * and many visibility flags. Initialize runs a fixed sequence: relay commands first, then command
 * tools that wrap them, then buttons and menu items that wrap those tools, and last the initial
 * visibility, which reads the finished buttons. External callers then switch toolbar buttons, UI
 * elements, commands and menu items by enum through the Get/Set methods, which keep toolbar and
 * menu entries in step. Many branches depend on _audioVM.IsRecorder, UIMode and IsSimplePlayer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Input;

using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;

using SpExec.Common.Tools;
using SpExec.Functionality.Recorder;
using SpExec.Functionality.Recorder.Args;
using SpExec.Recorder.Resources.Properties;
using SpExec.Recorder.Types.Audio;
using SpExec.Recorder.Types.UI;
using SpExec.Recorder.UI.Wpf.Exceptions;
using SpExec.Recorder.UI.Wpf.Interfaces;
using SpExec.Recorder.UI.Wpf.Mvvm.Layout;

using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace SpExec.Recorder.UI.Wpf.Mvvm
{
	/// <summary>
	/// Derives from ObservableObject, so each bindable property below raises PropertyChanged
	/// through a shared, statically cached PropertyChangedEventArgs instead of building a new one
	/// on every change.
	/// </summary>
	public class LayoutVM : ObservableObject
	{
		/// <summary>
		/// WPF pack URI that points at the Images/Audio folder of a referenced resource assembly;
		/// it is a compile-time constant, so it cannot be changed per instance.
		/// </summary>
		private const string RecorderResourcesPath = "pack://application:,,,/SpeechExec.Recorder.Resources;Component/Images/Audio/";

		#region private fields

		/// <summary>
		/// Source of every audio command, of the playback State and RecordMode, and of the
		/// IsRecorder switch; it is assigned once in Initialize and must not be null, since almost
		/// every method reads it.
		/// </summary>
		private AudioManagerVM _audioVM;
		/// <summary>
		/// Window abstraction; only its WindowInteropHelper is used, as the command parameter of
		/// the audio settings tool.
		/// </summary>
		private IRecorderView _recorderView;

		private bool _isPositionControlVisible;
		private bool _isSpecialInstructionGroupVisible;
		private bool _isRecordModeGroupVisible;
		private bool _isVolumeControlVisible;
		private bool _isBalanceControlVisible;
		private bool _isVolumeMeterVisible;
		private bool _isSpeedControlVisible;
		private bool _isSpokenInstructionGroupVisible;
		private bool _isToneControlVisible;
		private bool _isRecordingVolumeControlVisible;
		private bool _isAlwaysOnTop;
		private bool _showInTaskbar;
		private bool _isEditGroupVisible;
		private UIMode _UIMode;
		private bool _isAudioToolbarVisible;
		/// <summary>
		/// Remembers the visibility a caller last asked for on the "to compact view" menu item, so
		/// the UIMode setter can reapply it each time the mode flips back to Expanded.
		/// </summary>
		private bool _viewCompactViewSetToVisible;
		/// <summary>
		/// Counterpart of the field above for the "to expanded view" menu item, reapplied whenever
		/// UIMode becomes Compact.
		/// </summary>
		private bool _viewExpandedViewSetToVisible;
		private bool _isSwitchToCompactModeVisible;
		private bool _isSimplePlayer;
		private string _statusbarLabel;
		private bool _isStatusbarLabelVisible;
		/// <summary>
		/// Raw label array; the UserLabels setter and SetUIElementVisibility both treat null and a
		/// zero-length array the same way, as "nothing to show".
		/// </summary>
		private string[] _userLabels;
		private bool _isUserLabelsVisible;
		private bool _isMainMenuVisible;
		/// <summary>
		/// Gate for the channel-mode menu items: the visibility lambdas attached in CreateMenu read
		/// this field every time IsStereo changes, and the Settings case of SetMenuItemVisibility
		/// overwrites it.
		/// </summary>
		private bool _isVisibleChannelMode;
		private bool _isXVisible;
		private bool _isSequencedRecording;
		/// <summary>
		/// When true (and the UI is expanded), the dictation properties command shows or hides an
		/// inline panel instead of asking the audio view model to open its dialog.
		/// </summary>
		private bool _UseToggleForDictationProperties;
		private bool _isDictationPropertiesPanelVisible;
		private TitleBarInCompactModeType _TitleBarInCompactMode;

		/// <summary>
		/// Stays null when the audio view model is not a recorder, because CreateCommandTools only
		/// creates it in recorder mode; CreateAudioButtons adds its button under the same
		/// condition.
		/// </summary>
		private CommandTool _recordCommandTool;
		private CommandTool _homeCommandTool;
		private CommandTool _fastRewindCommandTool;
		private CommandTool _playCommandTool;
		private CommandTool _stopCommandTool;
		private CommandTool _fastForwardCommandTool;
		private CommandTool _endCommandTool;

		private CommandTool _markBeginningCommandTool;
		private CommandTool _markEndCommandTool;
		private CommandTool _unmarkCommandTool;
		private CommandTool _deleteSelectionCommandTool;
		private CommandTool _undoDeleteSelectionCommandTool;

		private CommandTool _recordModeInsertCommandTool;
		private CommandTool _recordModeOverwriteCommandTool;
		private CommandTool _recordModeAppendCommandTool;

		private CommandTool _specialInstructionRecordCommandTool;
		private CommandTool _specialInstructionPlayCommandTool;
		private CommandTool _specialInstructionDeleteCommandTool;

		private CommandTool _recordSpokenInstructionCommandTool;
		private CommandTool _goToNextSpokenInstructionTool;
		private CommandTool _goToPreviousSpokenInstructionTool;
		private CommandTool _recordIndexMarkerCommandTool;

		private CommandTool _audioSettingsCommandTool;
		private CommandTool _dictationPropertiesCommandTool;
		private CommandTool _helpCommandTool;

		private CommandTool _finishCommandTool;
		private CommandTool _suspendCommandTool;

        /// <summary>
        /// Bound to the audio view model's CloseCommand but labelled Cancel; the File menu shows it
        /// as the FileCancel item, whose text SetUIElementText can replace.
        /// </summary>
        private CommandTool _closeCommandTool;
		private CommandTool _switchToCompactModeCommandTool;
		private CommandTool _switchToExpandedModeCommandTool;

		/// <summary>
		/// The four custom tools are created once with no caption; AddCustomToolbarButton later
		/// fills in icon and tooltip and puts the matching CustomButtonTool into CustomButtons.
		/// </summary>
		private CommandTool _custom1CommandTool;
		private CommandTool _custom2CommandTool;
		private CommandTool _custom3CommandTool;
		private CommandTool _custom4CommandTool;

		private CommandTool _channelModeMonoCommandTool;
		private CommandTool _channelModeStereoCommandTool;
		private CommandTool _channelModeLeftCommandTool;
		private CommandTool _channelModeRightCommandTool;
		#endregion

		/// <summary>
		/// Because Initialize is virtual, an override in a derived class runs from here, before the
		/// derived class's own constructor body has executed.
		/// </summary>
		public LayoutVM(AudioManagerVM audioVM, IRecorderView recorderView)
		{
			Trace.LogEnter("LayoutVM", "LayoutVM");
			Initialize(audioVM, recorderView);
		}

		/// <summary>
		/// The call order matters: command tools wrap the relay commands, buttons and menu items
		/// wrap the command tools, and InitializeControlsVisibility reads the selection buttons, so
		/// moving any step earlier leaves null references behind.
		/// </summary>
		protected virtual void Initialize(AudioManagerVM audioVM, IRecorderView recorderView)
		{
			Trace.LogEnter("LayoutVM", "Initialize");
			_audioVM = audioVM;
			_recorderView = recorderView;
			// The three collections are created here, before anything fills them, so that the
			// Create methods and later callers can Clear and Add without null checks.
			CustomButtons = new ObservableCollection<CustomButtonTool>();
			AudioButtons = new ObservableCollection<AudioButtonTool>();
			MainMenuItems = new ObservableKeyedCollection<MenuItemTool>();

			InitializeCommands();
			CreateCommandTools();
			CreateAudioButtons();
			CreateToolbarButtons();
			CreateMenu();
			InitializeControlsVisibility();
		}

		/// <summary>
		/// Creates the four RelayCommands that belong to the layout itself rather than to the audio
		/// view model; they must exist before CreateCommandTools, which wraps two of them and
		/// DictationPropertiesCommand.
		/// </summary>
		private void InitializeCommands()
		{
			Trace.LogEnter("LayoutVM", "InitializeCommands");

			SwitchToCompactModeCommand = new RelayCommand(SwitchToCompactMode);
			SwitchToExpandedModeCommand = new RelayCommand(SwitchToExpandedMode);

			// Executable only while at least one top-level menu item is visible;
			// SetMenuItemVisibility calls RaiseCanExecuteChanged on it after each change so bound
			// controls pick up the new state.
			ToggleMainMenuVisibilityCommand = new RelayCommand(ToggleMainMenuVisibility, IsToggleMainMenuVisibilityEnabled);

			// ListenOn is chained with the audio view model's State, the same property
			// IsDictationPropertiesEnabled passes on to the recorder functionality, so
			// availability follows the playback state.
			DictationPropertiesCommand = new RelayCommand(DictationProperties, IsDictationPropertiesEnabled).ListenOn(_audioVM, x => x.State);
		}

		/// <summary>
		/// Setting UIMode also reapplies the view-switch menu items and the dictation properties
		/// highlight, even if the mode already was Compact.
		/// </summary>
		private void SwitchToCompactMode()
		{
			Trace.LogEnter("LayoutVM", "SwitchToCompactMode");

			UIMode = UIMode.Compact;
		}

		private void SwitchToExpandedMode()
		{
			Trace.LogEnter("LayoutVM", "SwitchToExpandedMode");

			UIMode = UIMode.Expanded;
		}

		/// <summary>
		/// Flips only the stored user flag; the getter of IsMainMenuVisible still reports false
		/// while every top-level menu item is hidden.
		/// </summary>
		private void ToggleMainMenuVisibility()
		{
			Trace.LogEnter("LayoutVM", "ToggleMainMenuVisibility");

			IsMainMenuVisible = !IsMainMenuVisible;
		}

		/// <summary>
		/// Example: after all seven top-level menu items are hidden, IsMainMenuEmpty is true, this
		/// returns false and the toggle command is disabled.
		/// </summary>
		private bool IsToggleMainMenuVisibilityEnabled()
		{
			Trace.LogEnter("LayoutVM", "IsToggleMainMenuVisibilityEnabled");

			return !IsMainMenuEmpty;
		}

		/// <summary>
		/// Chooses between dialog and inline panel: compact mode, or the toggle turned off, sends
		/// UIControlEvent.DictationProperties to the audio view model; otherwise the panel flag
		/// flips, and its setter lights the tool only when the UI is Expanded.
		/// </summary>
		private void DictationProperties()
		{
			Trace.LogEnter("LayoutVM", "DictationProperties");

			if (UIMode == UIMode.Compact || !UseToggleForDictationProperties)
			{
				// let dialog make problems
				_audioVM.OnCommandExecuting(UIControlEvent.DictationProperties);
			}
			else
			{
				// Example: Expanded, UseToggleForDictationProperties true, panel hidden: this
				// makes the panel visible and sets IsGoingOn on the dictation properties tool.
				IsDictationPropertiesPanelVisible = !IsDictationPropertiesPanelVisible;
			}
		}

		/// <summary>
		/// Looks RecorderFunctionality up through ObjectFactory on every call and hands it the
		/// current audio State wrapped in AudioStateCanExecuteArgs, so no result is cached between
		/// queries.
		/// </summary>
		private bool IsDictationPropertiesEnabled()
		{
			Trace.LogEnter("LayoutVM", "IsDictationPropertiesEnabled");

			return ObjectFactory.GetInstance<RecorderFunctionality>().IsDictationPropertiesEnabled(new AudioStateCanExecuteArgs(_audioVM.State));
		}

		/// <summary>
		/// Runs last in Initialize because UpdateIsEditGroupVisible reads the five selection
		/// buttons built by CreateToolbarButtons.
		/// </summary>
		private void InitializeControlsVisibility()
		{
			Trace.LogEnter("LayoutVM", "InitializeControlsVisibility");

			// These go through the property setters, so each raises PropertyChanged only if the
			// value actually changes from its default of false.
			IsXVisible = true;
			IsPositionControlVisible = true;
			IsVolumeControlVisible = true;
			IsVolumeMeterVisible = true;
			IsSpeedControlVisible = true;
			IsToneControlVisible = true;
			IsBalanceControlVisible = true;
			IsAudioToolbarVisible = true;

			// The recording volume control makes sense only when recording is possible, so it
			// starts hidden for a player.
			IsRecordingVolumeControlVisible = _audioVM.IsRecorder;

			// Needed here because the handlers in CreateSelectionButtons are attached after each
			// button's initial IsVisible, so they never fired for those starting values.
			UpdateIsEditGroupVisible();

			// These three flags are written to the fields directly, raising no notification; they
			// only feed later menu decisions and the channel-mode visibility lambdas.
			_viewCompactViewSetToVisible = true;
			_viewExpandedViewSetToVisible = true;
			_isVisibleChannelMode = true;
		}

		/// <summary>
		/// Rebuilds the whole menu tree: File, Edit, Dictation, Speaking, Settings, View and Help,
		/// in that order, each holding MenuItemGroups of MenuItemTools bound to the command tools
		/// from CreateCommandTools.
		/// </summary>
		private void CreateMenu()
		{
			Trace.LogEnter("LayoutVM", "CreateMenu");

			// Clearing first keeps a repeated call from appending a second copy of every top-level
			// item.
			MainMenuItems.Clear();

			MenuItemGroup cmFile1 = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.FileClose, _finishCommandTool) { IsVisible = true },
				new MenuItemTool(RecorderMenuItem.FileSuspend, _suspendCommandTool) { IsVisible = true },
				new MenuItemTool(RecorderMenuItem.FileCancel, _closeCommandTool) { IsVisible = true }
			});
			MainMenuItems.Add(new MenuItemTool(RecorderMenuItem.File, new MenuItemGroup[] { cmFile1 })
					{ Text = Strings.MenuFile, IsVisible = true });

			// All Edit entries and the Edit item itself start visible only for a recorder; a
			// player can never edit audio.
			MenuItemGroup cmEdit1 = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.EditMarkBeginning, _markBeginningCommandTool) { IsVisible = _audioVM.IsRecorder },
				new MenuItemTool(RecorderMenuItem.EditMarkEnd, _markEndCommandTool) { IsVisible = _audioVM.IsRecorder },
				new MenuItemTool(RecorderMenuItem.EditUnmark, _unmarkCommandTool) { IsVisible = _audioVM.IsRecorder },
				new MenuItemTool(RecorderMenuItem.EditDelete, _deleteSelectionCommandTool) { IsVisible = _audioVM.IsRecorder },
				new MenuItemTool(RecorderMenuItem.EditUndoDelete, _undoDeleteSelectionCommandTool) { IsVisible = _audioVM.IsRecorder },
			});
			MainMenuItems.Add(new MenuItemTool(RecorderMenuItem.Edit, new MenuItemGroup[] { cmEdit1 })
					{ Text = Strings.MenuEdit, IsVisible = _audioVM.IsRecorder });

			// Record is the only recorder-only entry of the first Dictation group; play and stop
			// are always shown.
			MenuItemGroup cmDictation1 = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.DictationRecord, _recordCommandTool) { IsVisible = _audioVM.IsRecorder },
				new MenuItemTool(RecorderMenuItem.DictationPlay, _playCommandTool) { IsVisible = true },
				new MenuItemTool(RecorderMenuItem.DictationStop, _stopCommandTool) { IsVisible = true },
			});
			MenuItemGroup cmDictation2 = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.DictationHome, _homeCommandTool) { IsVisible = true },
				new MenuItemTool(RecorderMenuItem.DictationFastRewind, _fastRewindCommandTool) { IsVisible = true },
				new MenuItemTool(RecorderMenuItem.DictationFastForward, _fastForwardCommandTool) { IsVisible = true },
				new MenuItemTool(RecorderMenuItem.DictationEnd, _endCommandTool) { IsVisible = true }
			});
			// The three record-mode entries sit in their own submenu, built from a one-item group
			// whose single item holds this group as its children.
			MenuItemGroup cmDictationModeInsertOverwriteAppendItems = new MenuItemGroup(new MenuItemTool[] 
			{
				new MenuItemTool(RecorderMenuItem.DictationRecordModeInsert, _recordModeInsertCommandTool) { IsVisible = _audioVM.IsRecorder},
				new MenuItemTool(RecorderMenuItem.DictationRecordModeOverwrite, _recordModeOverwriteCommandTool) { IsVisible = _audioVM.IsRecorder},
				new MenuItemTool(RecorderMenuItem.DictationRecordModeAppend, _recordModeAppendCommandTool) { IsVisible = _audioVM.IsRecorder}
			});
			MenuItemGroup cmDictationModeInsertOverwriteAppend = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.DictationRecordMode, new MenuItemGroup[] { cmDictationModeInsertOverwriteAppendItems }, true) 
					{ Text = Strings.MenuRecordMode, IsVisible = _audioVM.IsRecorder }
			});
			MainMenuItems.Add(new MenuItemTool(RecorderMenuItem.Dictation, new MenuItemGroup[] { cmDictation1, cmDictation2, cmDictationModeInsertOverwriteAppend })
					{ Text = Strings.MenuDictation, IsVisible = true });

			MenuItemGroup cmSpecialInstruction1 = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.SpecialInstructionRecord, _specialInstructionRecordCommandTool) { IsVisible = _audioVM.IsRecorder },
				new MenuItemTool(RecorderMenuItem.SpecialInstructionPlay, _specialInstructionPlayCommandTool) { IsVisible = true },
				new MenuItemTool(RecorderMenuItem.SpecialInstructionDelete, _specialInstructionDeleteCommandTool) { IsVisible = _audioVM.IsRecorder },
			});
			MenuItemGroup cmSpokenInstruction2 = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.SpokenInstructionRecord, _recordSpokenInstructionCommandTool) { IsVisible = _audioVM.IsRecorder },
				new MenuItemTool(RecorderMenuItem.SpokenInstructionGoToPrevious, _goToPreviousSpokenInstructionTool) { IsVisible = true },
				new MenuItemTool(RecorderMenuItem.SpokenInstructionGoToNext, _goToNextSpokenInstructionTool) { IsVisible = true },
			});
			MenuItemGroup cmSpokenInstruction3 = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.RecordIndexMarker, _recordIndexMarkerCommandTool) { IsVisible = _audioVM.IsRecorder }
			});

            // The label is chosen from IsSimplePlayer at build time; the IsSimplePlayer setter
            // rewrites it, together with the previous/next texts, whenever that mode changes.
            MainMenuItems.Add(new MenuItemTool(RecorderMenuItem.Speaking, new MenuItemGroup[] { cmSpokenInstruction2, cmSpokenInstruction3, cmSpecialInstruction1 }) 
					{ Text = IsSimplePlayer? Strings.MenuIndexes : Strings.MenuInstructions, IsVisible = true });
			
			// The dictation properties entry starts hidden, matching DictationPropertiesTool,
			// until SetCommandVisibility or a Settings-level call shows it.
			MenuItemGroup cmSettings1 = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.SettingsDictationProperties, _dictationPropertiesCommandTool) { Text = Strings.DictationProperties, IsVisible = false },
				new MenuItemTool(RecorderMenuItem.SettingsAudioSettings, _audioSettingsCommandTool) { Text = Strings.AudioSettings, IsVisible = true }
			});
			// Volume, speed, tone and recording volume each get fresh CommandTools that share one
			// audio view model command and differ only in the SettingChangeType parameter,
			// Increase or Decrease.
			MenuItemGroup cmSettingsVol = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.SettingsPlayVolumeUp, new CommandTool(RecorderMenuItem.SettingsPlayVolumeUp, Strings.MenuIncrease, _audioVM.VolumeCommand, SettingChangeType.Increase)) 
						{ IsVisible = true },
				new MenuItemTool(RecorderMenuItem.SettingsPlayVolumeDown, new CommandTool(RecorderMenuItem.SettingsPlayVolumeDown, Strings.MenuDecrease, _audioVM.VolumeCommand, SettingChangeType.Decrease)) 
						{ IsVisible = true }
			});
			MenuItemGroup cmSettingsSpeed = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.SettingsPlaySpeedUp, new CommandTool(RecorderMenuItem.SettingsPlaySpeedUp, Strings.MenuIncrease, _audioVM.SpeedCommand, SettingChangeType.Increase))
						{ IsVisible = true },
				new MenuItemTool(RecorderMenuItem.SettingsPlaySpeedDown, new CommandTool(RecorderMenuItem.SettingsPlaySpeedDown, Strings.MenuDecrease, _audioVM.SpeedCommand, SettingChangeType.Decrease))
						{ IsVisible = true }
			});
			MenuItemGroup cmSettingsTone = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.SettingsPlayToneUp, new CommandTool(RecorderMenuItem.SettingsPlayToneUp, Strings.MenuIncrease, _audioVM.ToneCommand, SettingChangeType.Increase)) 
						{ IsVisible = true },
				new MenuItemTool(RecorderMenuItem.SettingsPlayToneDown, new CommandTool(RecorderMenuItem.SettingsPlayToneDown, Strings.MenuDecrease, _audioVM.ToneCommand, SettingChangeType.Decrease)) 
						{ IsVisible = true }
			});
            MenuItemGroup cmSettingsRecordingVolume = new MenuItemGroup(new MenuItemTool[]
            {
                new MenuItemTool(RecorderMenuItem.SettingsRecordingVolumeUp, new CommandTool(RecorderMenuItem.SettingsRecordingVolumeUp, Strings.MenuIncrease, _audioVM.RecordingVolumeCommand, SettingChangeType.Increase))
						{ IsVisible = _audioVM.IsRecorder },
                new MenuItemTool(RecorderMenuItem.SettingsRecordingVolumeDown, new CommandTool(RecorderMenuItem.SettingsRecordingVolumeDown, Strings.MenuDecrease, _audioVM.RecordingVolumeCommand, SettingChangeType.Decrease))
						{ IsVisible = _audioVM.IsRecorder }
            });
			// Every channel-mode entry is tied to IsStereo: the lambda re-evaluates
			// _isVisibleChannelMode && IsStereo whenever IsStereo changes, so a mono device hides
			// the whole channel submenu.
			MenuItemGroup cmSettingsChannelMode = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.SettingsChannelModeMono, _channelModeMonoCommandTool)
						{ IsVisible = true }
						.AttachIsVisibleToProperty(_audioVM, p => p.IsStereo, t => _isVisibleChannelMode && t.IsStereo),
				new MenuItemTool(RecorderMenuItem.SettingsChannelModeStereo, _channelModeStereoCommandTool)
						{ IsVisible = true }
						.AttachIsVisibleToProperty(_audioVM, p => p.IsStereo, t => _isVisibleChannelMode && t.IsStereo),
				new MenuItemTool(RecorderMenuItem.SettingsChannelModeLeft, _channelModeLeftCommandTool)
						{ IsVisible = true }
						.AttachIsVisibleToProperty(_audioVM, p => p.IsStereo, t => _isVisibleChannelMode && t.IsStereo),
				new MenuItemTool(RecorderMenuItem.SettingsChannelModeRight, _channelModeRightCommandTool)
						{ IsVisible = true }
						.AttachIsVisibleToProperty(_audioVM, p => p.IsStereo, t => _isVisibleChannelMode && t.IsStereo),
			});
			// The ChannelMode parent carries the same IsStereo binding as its four children, so
			// the submenu header and its entries appear and disappear together.
			MenuItemGroup cmSettings2 = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.SettingsPlayVolume, new MenuItemGroup[] { cmSettingsVol })
						{ Text = Strings.MenuVolume, IsVisible = true },
				new MenuItemTool(RecorderMenuItem.SettingsPlaySpeed, new MenuItemGroup[] { cmSettingsSpeed })
						{ Text = Strings.MenuSpeed, IsVisible = true },
				new MenuItemTool(RecorderMenuItem.SettingsPlayTone, new MenuItemGroup[] { cmSettingsTone })
						{ Text = Strings.MenuTone, IsVisible = true },
				new MenuItemTool(RecorderMenuItem.SettingsRecordingVolume, new MenuItemGroup[] { cmSettingsRecordingVolume })    
						{ Text = Strings.MenuRecordingVolume, IsVisible = _audioVM.IsRecorder },
				new MenuItemTool(RecorderMenuItem.SettingsChannelMode, new MenuItemGroup[] { cmSettingsChannelMode }, true)
						{ Text = Strings.ChannelMode, IsVisible = true }
					.AttachIsVisibleToProperty(_audioVM, p => p.IsStereo, t => _isVisibleChannelMode && t.IsStereo),
			});
			MainMenuItems.Add(new MenuItemTool(RecorderMenuItem.Settings, new MenuItemGroup[] { cmSettings1, cmSettings2 })
					{ Text = Strings.MenuSettings, IsVisible = true });

			// Only one switch entry is shown, chosen from UIMode at build time; the UIMode setter
			// swaps them whenever the mode changes.
			MenuItemGroup cmView1 = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.ToCompactView, _switchToCompactModeCommandTool) { IsVisible = UIMode == UIMode.Expanded },
				new MenuItemTool(RecorderMenuItem.ToExpandedView, _switchToExpandedModeCommandTool) { IsVisible = UIMode == UIMode.Compact },
			});
			MainMenuItems.Add(new MenuItemTool(RecorderMenuItem.View, new MenuItemGroup[] { cmView1 })
					{ Text = Strings.MenuView, IsVisible = true });

			MenuItemGroup cmHelp1 = new MenuItemGroup(new MenuItemTool[]
			{
				new MenuItemTool(RecorderMenuItem.HelpIndex, _helpCommandTool) { Text = Strings.HelpIndex, IsVisible = true },
			});
			MainMenuItems.Add(new MenuItemTool(RecorderMenuItem.Help, new MenuItemGroup[] { cmHelp1 })
					{ Text = Strings.MenuHelp, IsVisible = true });
		}

		#region controls and buttons

		/// <summary>
		/// Compares each button's ID, cast to the audio functionality enum, with the argument and
		/// returns the default value if none matches, for example Record on a player, where that
		/// button is never added.
		/// </summary>
		public AudioButtonTool GetAudioButton(RecorderAudioFunctionalities functionality)
		{
			Trace.LogEnter("LayoutVM", "GetAudioButton");
			return AudioButtons.FirstOrDefault(y => (RecorderAudioFunctionalities)y.ID == functionality);
		}

		/// <summary>
		/// Searches the whole menu tree, not just the top level; callers in this class use the
		/// result directly, so every id they pass must be one that CreateMenu added.
		/// </summary>
		public MenuItemTool GetMenuItem(RecorderMenuItem functionality)
		{
			Trace.LogEnter("LayoutVM", "GetMenuItem");
			return MainMenuItems.GetItemFromAllChildren(functionality);
		}

		/// <summary>
		/// Creates every CommandTool from a functionality id, a caption and the command it runs;
		/// the AttachIsGoingOnToProperty lambdas recompute the tool's "going on" highlight when the
		/// named audio view model property changes.
		/// </summary>
		private void CreateCommandTools()
		{
			Trace.LogEnter("LayoutVM", "CreateCommandTools");

			// Create special instruction buttons
			_specialInstructionRecordCommandTool = new CommandTool(RecorderFunctionalities.SpecialInstructionRecord, Strings.RecordSpecialInstruction, _audioVM.RecordSpecialInstructionCommand)
				.AttachIsGoingOnToProperty(_audioVM, x => x.State, x => x.State == AudioState.SpecialInstructionsRecording || x.State == AudioState.SpecialInstructionsStopped);
			// Lit only while a special instruction is playing, whereas the record tool above stays
			// lit while recording as well as while its recording is stopped.
			_specialInstructionPlayCommandTool = new CommandTool(RecorderFunctionalities.SpecialInstructionPlay, Strings.PlaySpecialInstruction, _audioVM.PlaySpecialInstructionCommand)
				.AttachIsGoingOnToProperty(_audioVM, x => x.State, x => x.State == AudioState.SpecialInstructionsPlaying);
			_specialInstructionDeleteCommandTool = new CommandTool(RecorderFunctionalities.SpecialInstructionDelete, Strings.DeleteSpecialInstruction, _audioVM.DeleteSpecialInstructionCommand);

			// Create audio buttons
			if (_audioVM.IsRecorder)
			{
				// Stays lit during a pause as long as the pause followed recording, e.g.
				// DictationPaused with PreviousState DictationRecording; a pause after playback
				// leaves it dark.
				_recordCommandTool = new CommandTool(RecorderAudioFunctionalities.Record, Strings.Record, _audioVM.RecordCommand)
					.AttachIsGoingOnToProperty(_audioVM, x => x.State, x => x.State == AudioState.DictationRecording || (x.State == AudioState.DictationPaused && x.PreviousState == AudioState.DictationRecording));
			}

			_homeCommandTool = new CommandTool(RecorderAudioFunctionalities.Home, Strings.Home, _audioVM.HomeCommand);

			_fastRewindCommandTool = new CommandTool(RecorderAudioFunctionalities.FastRewind, Strings.FastRewind, _audioVM.FastRewindCommand)
				.AttachIsGoingOnToProperty(_audioVM, x => x.State, x => x.State == AudioState.DictationFastRewind);

			_playCommandTool = new CommandTool(RecorderAudioFunctionalities.Play, Strings.PlayPause, _audioVM.PlayCommand)
				.AttachIsGoingOnToProperty(_audioVM, x => x.State, x => x.State == AudioState.DictationPlaying);

			_stopCommandTool = new CommandTool(RecorderAudioFunctionalities.Stop, Strings.Stop, _audioVM.StopCommand);

			_fastForwardCommandTool = new CommandTool(RecorderAudioFunctionalities.FastForward, Strings.FastForward, _audioVM.FastForwardCommand)
				.AttachIsGoingOnToProperty(_audioVM, x => x.State, x => x.State == AudioState.DictationFastForward);

			_endCommandTool = new CommandTool(RecorderAudioFunctionalities.End, Strings.End, _audioVM.EndCommand);


			// MenuBar
			_markBeginningCommandTool = new CommandTool(RecorderFunctionalities.MarkBeginning, Strings.MarkBeginning, _audioVM.MarkBeginCommand);
			_markEndCommandTool = new CommandTool(RecorderFunctionalities.MarkEnd, Strings.MarkEnd, _audioVM.MarkEndCommand);
			_unmarkCommandTool = new CommandTool(RecorderFunctionalities.Unmark, Strings.Unmark, _audioVM.UnmarkCommand);
			_deleteSelectionCommandTool = new CommandTool(RecorderFunctionalities.DeleteSelection, Strings.DeleteSelection, _audioVM.DeleteSelectionCommand);
			_undoDeleteSelectionCommandTool = new CommandTool(RecorderFunctionalities.UndoDeleteSelection, Strings.UndoDeleteSelection, _audioVM.UndoDeleteSelectionCommand);

			// will set RecordMode when pressed
			_recordModeInsertCommandTool = new CommandTool(RecordMode.Insert, Strings.RecordModeInsert, _audioVM.RecordModeCommand, RecordMode.Insert)
				.AttachIsGoingOnToProperty(_audioVM, x => x.RecordMode, x => x.RecordMode == RecordMode.Insert);
			_recordModeOverwriteCommandTool = new CommandTool(RecordMode.Overwrite, Strings.RecordModeOverwrite, _audioVM.RecordModeCommand, RecordMode.Overwrite)
				.AttachIsGoingOnToProperty(_audioVM, x => x.RecordMode, x => x.RecordMode == RecordMode.Overwrite);
			_recordModeAppendCommandTool = new CommandTool(RecordMode.Append, Strings.RecordModeAppend, _audioVM.RecordModeCommand, RecordMode.Append)
				.AttachIsGoingOnToProperty(_audioVM, x => x.RecordMode, x => x.RecordMode == RecordMode.Append);

			// Like the record tool, this one stays lit in DictationPaused only when the paused
			// activity was spoken-instruction recording.
			_recordSpokenInstructionCommandTool = new CommandTool(RecorderFunctionalities.RecordSpokenInstruction, Strings.RecordSpokenInstruction, _audioVM.RecordSpokenInstructionCommand)
				.AttachIsGoingOnToProperty(_audioVM, x => x.State, a => a.State == AudioState.SpokenInstructionRecording || (a.State == AudioState.DictationPaused && a.PreviousState == AudioState.SpokenInstructionRecording));
			_goToNextSpokenInstructionTool = new CommandTool(RecorderFunctionalities.GoToNextSpokenInstruction, Strings.GoToNextSpokenInstruction, _audioVM.GoToNextSpokenInstructionCommand);
			_goToPreviousSpokenInstructionTool = new CommandTool(RecorderFunctionalities.GoToPreviousSpokenInstruction, Strings.GoToPreviousSpokenInstruction, _audioVM.GoToPreviousSpokenInstructionCommand);
			_recordIndexMarkerCommandTool = new CommandTool(RecorderFunctionalities.RecordIndexMarker, Strings.RecordIndexMarker, _audioVM.RecordIndexMarkerCommand);

			// The window's interop helper is passed as the command parameter so the audio settings
			// command has access to the owning window.
			_audioSettingsCommandTool = new CommandTool(RecorderFunctionalities.AudioSettings, Strings.AudioSettings, _audioVM.AudioSettingsCommand, _recorderView.WindowInteropHelper);
			// Wraps the layout's own DictationPropertiesCommand, which exists only because
			// InitializeCommands ran first; the UIMode and panel setters drive this tool's
			// IsGoingOn directly.
			_dictationPropertiesCommandTool = new CommandTool(RecorderFunctionalities.DictationProperties, Strings.DictationProperties, DictationPropertiesCommand);
			// Uses WPF's built-in routed ApplicationCommands.Help rather than an audio view model
			// command, so whatever handles that routed command answers it.
			_helpCommandTool = new CommandTool(RecorderFunctionalities.Help, Strings.HelpIndex, ApplicationCommands.Help);

			_finishCommandTool = new CommandTool(RecorderFunctionalities.Finish, Strings.Finish, _audioVM.FinishCommand);
			_suspendCommandTool = new CommandTool(RecorderFunctionalities.Suspend, Strings.Suspend, _audioVM.SuspendCommand);

            _closeCommandTool = new CommandTool(RecorderFunctionalities.Cancel, Strings.Cancel, _audioVM.CloseCommand);
			// Both view-switch tools wrap relay commands from InitializeCommands, which must
			// therefore run before this method.
			_switchToCompactModeCommandTool = new CommandTool(RecorderFunctionalities.SwitchToCompactMode, Strings.CompactMode, SwitchToCompactModeCommand);
			_switchToExpandedModeCommandTool = new CommandTool(RecorderFunctionalities.SwitchToExpandedMode, Strings.ExpandedMode, SwitchToExpandedModeCommand);

			// CustomButtons
			_custom1CommandTool = new CommandTool(CustomButtonId.CustomButton1, _audioVM.Custom1Command);
			_custom2CommandTool = new CommandTool(CustomButtonId.CustomButton2, _audioVM.Custom2Command);
			_custom3CommandTool = new CommandTool(CustomButtonId.CustomButton3, _audioVM.Custom3Command);
			_custom4CommandTool = new CommandTool(CustomButtonId.CustomButton4, _audioVM.Custom4Command);

			// Channels
			_channelModeMonoCommandTool = new CommandTool(RecorderMenuItem.SettingsChannelModeMono, Strings.ChannelModeMono, _audioVM.ChannelModeCommand, AudioChannelMode.Mono)
				.AttachIsGoingOnToProperty(_audioVM, x => x.ChannelMode, a => a.ChannelMode == AudioChannelMode.Mono);
			_channelModeStereoCommandTool = new CommandTool(RecorderMenuItem.SettingsChannelModeStereo, Strings.ChannelModeStereo, _audioVM.ChannelModeCommand, AudioChannelMode.Stereo)
				.AttachIsGoingOnToProperty(_audioVM, x => x.ChannelMode, a => a.ChannelMode == AudioChannelMode.Stereo);
			_channelModeLeftCommandTool = new CommandTool(RecorderMenuItem.SettingsChannelModeLeft, Strings.ChannelModeLeft, _audioVM.ChannelModeCommand, AudioChannelMode.Left)
				.AttachIsGoingOnToProperty(_audioVM, x => x.ChannelMode, a => a.ChannelMode == AudioChannelMode.Left);
			_channelModeRightCommandTool = new CommandTool(RecorderMenuItem.SettingsChannelModeRight, Strings.ChannelModeRight, _audioVM.ChannelModeCommand, AudioChannelMode.Right)
				.AttachIsGoingOnToProperty(_audioVM, x => x.ChannelMode, a => a.ChannelMode == AudioChannelMode.Right);
		}

		/// <summary>
		/// Fills AudioButtons in display order, record first when present; the play button gets
		/// extra pause images because its tool toggles between play and pause.
		/// </summary>
		private void CreateAudioButtons()
		{
			Trace.LogEnter("LayoutVM", "CreateAudioButtons");

			// Clearing first keeps a repeated call from duplicating the transport buttons.
			AudioButtons.Clear();

			if (_audioVM.IsRecorder)
			{
				AudioButtons.Add(new AudioButtonTool(_recordCommandTool, RecorderAudioFunctionalityImages.RecordSelected, RecorderAudioFunctionalityImages.RecordOver, RecorderAudioFunctionalityImages.RecordDisabled, Strings.Record) { IsVisible = _audioVM.IsRecorder });
			}
			AudioButtons.Add(new AudioButtonTool(_homeCommandTool, RecorderAudioFunctionalityImages.HomeSelected, RecorderAudioFunctionalityImages.HomeOver, RecorderAudioFunctionalityImages.HomeDisabled, Strings.Home));
			AudioButtons.Add(new AudioButtonTool(_fastRewindCommandTool, RecorderAudioFunctionalityImages.FastRewindSelected, RecorderAudioFunctionalityImages.FastRewindOver, RecorderAudioFunctionalityImages.FastRewindDisabled, Strings.FastRewind));
			AudioButtons.Add(new AudioButtonTool(_playCommandTool, RecorderAudioFunctionalityImages.PlaySelected, RecorderAudioFunctionalityImages.PlayOver, RecorderAudioFunctionalityImages.PauseSelected, RecorderAudioFunctionalityImages.PauseOver, RecorderAudioFunctionalityImages.PauseDisabled, RecorderAudioFunctionalityImages.PlayDisabled, Strings.PlayPause));
			AudioButtons.Add(new AudioButtonTool(_stopCommandTool, RecorderAudioFunctionalityImages.StopSelected, RecorderAudioFunctionalityImages.StopOver, RecorderAudioFunctionalityImages.StopDisabled, Strings.Stop));
			AudioButtons.Add(new AudioButtonTool(_fastForwardCommandTool, RecorderAudioFunctionalityImages.FastForwardSelected, RecorderAudioFunctionalityImages.FastForwardOver, RecorderAudioFunctionalityImages.FastForwardDisabled, Strings.FastForward));
			AudioButtons.Add(new AudioButtonTool(_endCommandTool, RecorderAudioFunctionalityImages.EndSelected, RecorderAudioFunctionalityImages.EndOver, RecorderAudioFunctionalityImages.EndDisabled, Strings.End));
		}

		#endregion

		#region toolbar buttons

		/// <summary>
		/// Builds the toolbar in six groups; each group's ButtonTools wrap the command tools
		/// created earlier and start visible only where the mode allows.
		/// </summary>
		private void CreateToolbarButtons()
		{
			Trace.LogEnter("LayoutVM", "CreateToolbarButtons");

			CreateSelectionButtons();
			CreateRecordModeButtons();
			CreateSpecialInstructionButtons();
			CreateSpokenInstructionButtons();
			CreateUtilityButtons();
			CreateCustomButtons();
		}

		/// <summary>
		/// Only creates the four tools; none enters CustomButtons, so none is shown, until
		/// AddCustomToolbarButton is called for its id.
		/// </summary>
		private void CreateCustomButtons()
		{
			Trace.LogEnter("LayoutVM", "CreateCustomButtons");

			Custom1Tool = new CustomButtonTool(_custom1CommandTool);
			Custom2Tool = new CustomButtonTool(_custom2CommandTool);
			Custom3Tool = new CustomButtonTool(_custom3CommandTool);
			Custom4Tool = new CustomButtonTool(_custom4CommandTool);
		}

		private void CreateUtilityButtons()
		{
			Trace.LogEnter("LayoutVM", "CreateUtilityButtons");

			SwitchToCompactModeTool = new ButtonTool(_switchToCompactModeCommandTool) { IsVisible = true };
			SwitchToExpandedModeTool = new ButtonTool(_switchToExpandedModeCommandTool) { IsVisible = true };
			AudioSettingsTool = new ButtonTool(_audioSettingsCommandTool) { IsVisible = true };
			// Starts hidden, like the Settings menu entry, so the dictation properties button only
			// appears after a caller enables it.
			DictationPropertiesTool = new ButtonTool(_dictationPropertiesCommandTool) { IsVisible = false };
			HelpTool = new ButtonTool(_helpCommandTool) { IsVisible = true };
			FinishTool = new ButtonTool(_finishCommandTool) { IsVisible = true };
			SuspendTool = new ButtonTool(_suspendCommandTool) { IsVisible = true };

			((ObservableObject)FinishTool).PropertyChanged += (s, e) =>
			{
				if (e.PropertyName == FinishTool.GetPropertyName(x => x.IsVisible))
				{
					RaisePropertyChanged(_IsFinishOrSuspendVisibleChangedArgs);
				}
			};

			((ObservableObject)SuspendTool).PropertyChanged += (s, e) =>
			{
				if (e.PropertyName == SuspendTool.GetPropertyName(x => x.IsVisible))
				{
					RaisePropertyChanged(_IsFinishOrSuspendVisibleChangedArgs);
				}
			};
		}

		/// <summary>
		/// The spoken-instruction group itself is shown even for a player, which still gets the
		/// previous/next navigation buttons; recording and index markers are recorder-only.
		/// </summary>
		private void CreateSpokenInstructionButtons()
		{
			Trace.LogEnter("LayoutVM", "CreateSpokenInstructionButtons");

			RecordSpokenInstructionTool = new ButtonTool(_recordSpokenInstructionCommandTool) { IsVisible = _audioVM.IsRecorder };
			GoToNextSpokenInstructionTool = new ButtonTool(_goToNextSpokenInstructionTool) { IsVisible = true };
			GoToPreviousSpokenInstructionTool = new ButtonTool(_goToPreviousSpokenInstructionTool) { IsVisible = true };
			RecordIndexMarkerTool = new ButtonTool(_recordIndexMarkerCommandTool) { IsVisible = _audioVM.IsRecorder };

			IsSpokenInstructionGroupVisible = true;
		}

		/// <summary>
		/// Play is available to everyone; record and delete exist for recorders only.
		/// </summary>
		private void CreateSpecialInstructionButtons()
		{
			Trace.LogEnter("LayoutVM", "CreateSpecialInstructionButtons");

			RecordSpecialInstructionTool = new ButtonTool(_specialInstructionRecordCommandTool) { IsVisible = _audioVM.IsRecorder };
			PlaySpecialInstructionTool = new ButtonTool(_specialInstructionPlayCommandTool) { IsVisible = true };
			DeleteSpecialInstructionTool = new ButtonTool(_specialInstructionDeleteCommandTool) { IsVisible = _audioVM.IsRecorder };

			IsSpecialInstructionGroupVisible = true;
		}

		/// <summary>
		/// Each of the five selection buttons re-evaluates IsEditGroupVisible when its own
		/// IsVisible changes, so the edit group hides as soon as the last of them hides.
		/// </summary>
		private void CreateSelectionButtons()
		{
			Trace.LogEnter("LayoutVM", "CreateSelectionButtons");

			MarkBeginningTool = new ButtonTool(_markBeginningCommandTool) { IsVisible = _audioVM.IsRecorder };
			((ObservableObject)MarkBeginningTool).PropertyChanged += (o, s) =>
			{
				if (s.PropertyName == MarkBeginningTool.GetPropertyName(x => x.IsVisible))
				{
					UpdateIsEditGroupVisible();
				}
			};
			MarkEndTool = new ButtonTool(_markEndCommandTool) { IsVisible = _audioVM.IsRecorder };
			((ObservableObject)MarkEndTool).PropertyChanged += (o, s) =>
			{
				if (s.PropertyName == MarkEndTool.GetPropertyName(x => x.IsVisible))
				{
					UpdateIsEditGroupVisible();
				}
			};
			UnmarkTool = new ButtonTool(_unmarkCommandTool) { IsVisible = _audioVM.IsRecorder };
			((ObservableObject)UnmarkTool).PropertyChanged += (o, s) =>
			{
				if (s.PropertyName == UnmarkTool.GetPropertyName(x => x.IsVisible))
				{
					UpdateIsEditGroupVisible();
				}
			};
			DeleteSelectionTool = new ButtonTool(_deleteSelectionCommandTool) { IsVisible = _audioVM.IsRecorder };
			((ObservableObject)DeleteSelectionTool).PropertyChanged += (o, s) =>
			{
				if (s.PropertyName == DeleteSelectionTool.GetPropertyName(x => x.IsVisible))
				{
					UpdateIsEditGroupVisible();
				}
			};
			UndoDeleteSelectionTool = new ButtonTool(_undoDeleteSelectionCommandTool) { IsVisible = _audioVM.IsRecorder };
			((ObservableObject)UndoDeleteSelectionTool).PropertyChanged += (o, s) =>
			{
				if (s.PropertyName == UndoDeleteSelectionTool.GetPropertyName(x => x.IsVisible))
				{
					UpdateIsEditGroupVisible();
				}
			};
		}

		/// <summary>
		/// The record-mode group is shown only for recorders, and later requests cannot show it for
		/// a player either.
		/// </summary>
		private void CreateRecordModeButtons()
		{
			Trace.LogEnter("LayoutVM", "CreateRecordModeButtons");

			RecordModeInsertTool = new ButtonTool(_recordModeInsertCommandTool) { IsVisible = _audioVM.IsRecorder };
			RecordModeOverwriteTool = new ButtonTool(_recordModeOverwriteCommandTool) { IsVisible = _audioVM.IsRecorder };
			RecordModeAppendTool = new ButtonTool(_recordModeAppendCommandTool) { IsVisible = _audioVM.IsRecorder };

			IsRecordModeGroupVisible = _audioVM.IsRecorder;
		}

		#endregion

		#region IUI implementation

		/// <summary>
		/// Undefined enum values are ignored silently, while a defined value with no case throws
		/// NotImplementedException. Several cases refuse changes: record mode, recording volume and
		/// index marker for a player, speed, tone and compact switch in simple-player mode.
		/// </summary>
		public virtual void SetToolbarButtonVisibility(RecorderToolbarButton toolbarButton, bool isVisible)
		{
			Trace.LogEnter("LayoutVM", "SetToolbarButtonVisibility", "{0}", isVisible);

			if (!Enum.IsDefined(typeof(RecorderToolbarButton), toolbarButton))
			{
				return;
			}

			switch (toolbarButton)
			{
				case RecorderToolbarButton.RecordMode:
					if (_audioVM.IsRecorder)
					{
						IsRecordModeGroupVisible = isVisible;
					}
					break;
				// Volume and balance are switched as one unit; the getter only reports the volume
				// half.
				case RecorderToolbarButton.Volume:
					IsVolumeControlVisible = isVisible;
					IsBalanceControlVisible = isVisible;
					break;
				case RecorderToolbarButton.Speed:
					if (!IsSimplePlayer)
					{
						IsSpeedControlVisible = isVisible;
					}
					break;
				case RecorderToolbarButton.Tone:
					if (!IsSimplePlayer)
					{
						IsToneControlVisible = isVisible;
					}
					break;
				case RecorderToolbarButton.RecordingVolume:
					if (_audioVM.IsRecorder)
					{
						IsRecordingVolumeControlVisible = isVisible;
					}
					break;
				case RecorderToolbarButton.AudioSettings:
					AudioSettingsTool.IsVisible = isVisible;
					break;
				case RecorderToolbarButton.DictationProperties:
					DictationPropertiesTool.IsVisible = isVisible;
					break;
				case RecorderToolbarButton.Help:
					HelpTool.IsVisible = isVisible;
					break;
				// GotoIndex maps to the index-marker record button, not to a navigation button.
				case RecorderToolbarButton.GotoIndex:
					if (_audioVM.IsRecorder)
					{
						RecordIndexMarkerTool.IsVisible = isVisible;
					}
					break;
				case RecorderToolbarButton.SwitchToCompact:
					if (!IsSimplePlayer)
					{
						SwitchToCompactModeTool.IsVisible = isVisible;
					}
					break;
				default:
					throw new NotImplementedException(toolbarButton.ToString() + " not supported");
			}
		}

		/// <summary>
		/// Mirrors SetToolbarButtonVisibility and returns false for undefined values; the values
		/// come from the stored flags, so a refused set leaves the earlier value visible here.
		/// </summary>
		public virtual bool GetToolbarButtonVisibility(RecorderToolbarButton toolbarButton)
		{
			Trace.LogEnter("LayoutVM", "GetToolbarButtonVisibility");

			if (!Enum.IsDefined(typeof(RecorderToolbarButton), toolbarButton))
			{
				return false;
			}

			switch (toolbarButton)
			{
				case RecorderToolbarButton.Help:
					return HelpTool.IsVisible;
				case RecorderToolbarButton.RecordMode:
					return IsRecordModeGroupVisible;
				case RecorderToolbarButton.RecordingVolume:
					return IsRecordingVolumeControlVisible;
				case RecorderToolbarButton.Volume:
					return IsVolumeControlVisible;
				case RecorderToolbarButton.Speed:
					return IsSpeedControlVisible;
				case RecorderToolbarButton.Tone:
					return IsToneControlVisible;
				case RecorderToolbarButton.AudioSettings:
					return AudioSettingsTool.IsVisible;
				case RecorderToolbarButton.DictationProperties:
					return DictationPropertiesTool.IsVisible;
				case RecorderToolbarButton.GotoIndex:
					return RecordIndexMarkerTool.IsVisible;
				case RecorderToolbarButton.SwitchToCompact:
					return SwitchToCompactModeTool.IsVisible;
				default:
					throw new NotImplementedException(toolbarButton.ToString() + " not supported");
			}
		}

		/// <summary>
		/// Returns false for undefined elements; defined ones without a case, such as
		/// FileCancelText which only SetUIElementText handles, throw NotImplementedException.
		/// </summary>
		public virtual bool GetUIElementVisibility(RecorderUIElement uiElement)
		{
			Trace.LogEnter("LayoutVM", "GetUIElementVisibility");

			if (!Enum.IsDefined(typeof(RecorderUIElement), uiElement))
			{
				return false;
			}

			switch (uiElement)
			{
				case RecorderUIElement.VolumeMeter:
					return IsVolumeMeterVisible;
				case RecorderUIElement.PositionControl:
					return IsPositionControlVisible;
				// Computed live from the five selection buttons, without the IsRecorder condition
				// that IsEditGroupVisible adds.
				case RecorderUIElement.AudioEditGroup:
					return MarkBeginningTool.IsVisible || MarkEndTool.IsVisible || UnmarkTool.IsVisible || DeleteSelectionTool.IsVisible || UndoDeleteSelectionTool.IsVisible;
				case RecorderUIElement.SpecialInstructionGroup:
					return IsSpecialInstructionGroupVisible;
				case RecorderUIElement.SpecialInstructionDelete:
					return DeleteSpecialInstructionTool.IsVisible;
				case RecorderUIElement.SpokenInstructionGroup:
					return IsSpokenInstructionGroupVisible;
				case RecorderUIElement.Finish:
					return FinishTool.IsVisible;
				case RecorderUIElement.Suspend:
					return SuspendTool.IsVisible;
				// Always reported hidden; the matching setter ignores this element.
				case RecorderUIElement.SwitchToCompactButton:
					return false;
				case RecorderUIElement.AudioToolbarRow:
					return IsAudioToolbarVisible;
				case RecorderUIElement.StatusbarLabel:
					return IsStatusbarLabelVisible;
				case RecorderUIElement.UserLabels:
					return IsUserLabelsVisible;
				default:
					throw new NotImplementedException(uiElement.ToString() + " not supported");
			}
		}

		/// <summary>
		/// Each case writes a flag or a button's IsVisible; selection and special-instruction
		/// delete changes are refused for a player, and label elements stay hidden when they have
		/// nothing to show.
		/// </summary>
		public virtual void SetUIElementVisibility(RecorderUIElement uiElement, bool isVisible)
		{
			Trace.LogEnter("LayoutVM", "SetUIElementVisibility", "{0}", isVisible);

			if (!Enum.IsDefined(typeof(RecorderUIElement), uiElement))
			{
				return;
			}

			switch (uiElement)
			{
				case RecorderUIElement.VolumeMeter:
					IsVolumeMeterVisible = isVisible;
					break;
				case RecorderUIElement.PositionControl:
					IsPositionControlVisible = isVisible;
					break;
				case RecorderUIElement.AudioEditGroup:
					if (_audioVM.IsRecorder)
					{
						// Each assignment fires the button's handler from CreateSelectionButtons,
						// so IsEditGroupVisible is recomputed up to five times here.
						MarkBeginningTool.IsVisible = isVisible;
						MarkEndTool.IsVisible = isVisible;
						UnmarkTool.IsVisible = isVisible;
						DeleteSelectionTool.IsVisible = isVisible;
						UndoDeleteSelectionTool.IsVisible = isVisible;
					}
					break;
				case RecorderUIElement.SpecialInstructionGroup:
					IsSpecialInstructionGroupVisible = isVisible;
					break;
				case RecorderUIElement.SpecialInstructionDelete:
					if (_audioVM.IsRecorder)
					{
						DeleteSpecialInstructionTool.IsVisible = isVisible;
					}
					break;
				case RecorderUIElement.SpokenInstructionGroup:
					IsSpokenInstructionGroupVisible = isVisible;
					break;
				case RecorderUIElement.Finish:
					FinishTool.IsVisible = isVisible;
					break;
				case RecorderUIElement.Suspend:
					SuspendTool.IsVisible = isVisible;
					break;
				case RecorderUIElement.AudioToolbarRow:
					IsAudioToolbarVisible = isVisible;
					break;
				case RecorderUIElement.StatusbarLabel:
					// Example: with an empty or null status text, a request to show it still
					// leaves it hidden; the StatusbarLabel setter re-derives this flag whenever
					// the text changes.
					IsStatusbarLabelVisible = isVisible && !string.IsNullOrEmpty(_statusbarLabel);
					break;
				case RecorderUIElement.UserLabels:
					// Example: labels ["A"] and true shows them; null, an empty array or false
					// hides them.
					IsUserLabelsVisible = isVisible && _userLabels != null && _userLabels.Length != 0;
					break;
				case RecorderUIElement.SwitchToCompactButton:
					break;
				default:
					throw new NotImplementedException(uiElement.ToString() + " not supported");
			}
		}

		/// <summary>
		/// Answers from the toolbar state for most commands, from the menu for Cancel, and from
		/// both for dictation properties and index marker, which report visible only when button
		/// and menu entry are visible.
		/// </summary>
		public virtual bool GetCommandVisibility(RecorderCommand command)
		{
			Trace.LogEnter("LayoutVM", "GetCommandVisibility");

			if (!Enum.IsDefined(typeof(RecorderCommand), command))
			{
				return false;
			}

			switch (command)
			{
				case RecorderCommand.RecordMode:
					return IsRecordModeGroupVisible;
				case RecorderCommand.Unmark:
					return UnmarkTool.IsVisible;
				case RecorderCommand.MarkBeginning:
					return MarkBeginningTool.IsVisible;
				case RecorderCommand.MarkEnd:
					return MarkEndTool.IsVisible;
				case RecorderCommand.DeleteSelection:
					return DeleteSelectionTool.IsVisible;
				case RecorderCommand.UndoDeleteSelection:
					return UndoDeleteSelectionTool.IsVisible;
				case RecorderCommand.SpecialInstruction:
					return IsSpecialInstructionGroupVisible;
				case RecorderCommand.SpokenInstruction:
					return IsSpokenInstructionGroupVisible;
				case RecorderCommand.Finish:
					return FinishTool.IsVisible;
				case RecorderCommand.Suspend:
					return SuspendTool.IsVisible;
				case RecorderCommand.Cancel:
					return GetMenuItemVisibility(RecorderMenuItem.FileCancel);
				case RecorderCommand.DictationProperties:
					return IsDictationPropertiesCommandVisible;
				case RecorderCommand.RecordIndexMarker:
					return IsRecordIndexMarkerCommandVisible;
				default:
					throw new NotImplementedException(command.ToString() + " not supported");
			}
		}

		/// <summary>
		/// Called on any selection button change and during initialization; the IsRecorder term
		/// keeps the group hidden for a player even if a button were visible.
		/// </summary>
		private void UpdateIsEditGroupVisible()
		{
			Trace.LogEnter("LayoutVM", "UpdateIsEditGroupVisible");

			//Hide Edit group if all editchildren are hidden -> avoid empty editGroup
			IsEditGroupVisible = (UnmarkTool.IsVisible || MarkBeginningTool.IsVisible || MarkEndTool.IsVisible || UndoDeleteSelectionTool.IsVisible || DeleteSelectionTool.IsVisible) && _audioVM.IsRecorder;
		}

		/// <summary>
		/// Keeps a toolbar button and its menu entry in step; for record mode and spoken
		/// instructions it also tells the audio view model whether a plugged control device should
		/// handle those events.
		/// </summary>
		public virtual void SetCommandVisibility(RecorderCommand command, bool isVisible)
		{
			Trace.LogEnter("LayoutVM", "SetCommandVisibility", "{0}", isVisible);

			if (!Enum.IsDefined(typeof(RecorderCommand), command))
			{
				return;
			}

			switch (command)
			{
				case RecorderCommand.RecordMode:
					if (_audioVM.IsRecorder)
					{
						IsRecordModeGroupVisible = isVisible;
						SetMenuItemVisibility(RecorderMenuItem.DictationRecordMode, isVisible);
                        // Hiding the record-mode controls also turns off the default
                        // control-device handling of record-mode changes.
                        _audioVM.SetDefaultControlDeviceHandling(AudioControlDeviceEvent.RecordModeChanged, AudioControlDeviceType.Plugged, isVisible);
					}
					break;
				case RecorderCommand.Unmark:
					if (_audioVM.IsRecorder)
					{
						UnmarkTool.IsVisible = isVisible;
						SetMenuItemVisibility(RecorderMenuItem.EditUnmark, isVisible);
					}
					break;
				case RecorderCommand.MarkBeginning:
					if (_audioVM.IsRecorder)
					{
						MarkBeginningTool.IsVisible = isVisible;
						SetMenuItemVisibility(RecorderMenuItem.EditMarkBeginning, isVisible);
					}
					break;
				case RecorderCommand.MarkEnd:
					if (_audioVM.IsRecorder)
					{
						MarkEndTool.IsVisible = isVisible;
						SetMenuItemVisibility(RecorderMenuItem.EditMarkEnd, isVisible);
					}
					break;
				case RecorderCommand.DeleteSelection:
					if (_audioVM.IsRecorder)
					{
						DeleteSelectionTool.IsVisible = isVisible;
						SetMenuItemVisibility(RecorderMenuItem.EditDelete, isVisible);
					}
					break;
				case RecorderCommand.UndoDeleteSelection:
					if (_audioVM.IsRecorder)
					{
						UndoDeleteSelectionTool.IsVisible = isVisible;
						SetMenuItemVisibility(RecorderMenuItem.EditUndoDelete, isVisible);
					}
					break;
				case RecorderCommand.SpecialInstruction:
					IsSpecialInstructionGroupVisible = isVisible;
					// SpeakingInstruction is a pseudo id handled in SetMenuItemVisibility; it
					// switches special-instruction play and, for recorders, record and delete.
					SetMenuItemVisibility(RecorderMenuItem.SpeakingInstruction, isVisible);
					break;
				case RecorderCommand.SpokenInstruction:
					IsSpokenInstructionGroupVisible = isVisible;
					SetMenuItemVisibility(RecorderMenuItem.SpeakingInstructionGroup, isVisible);
                    // The device's spoken-instruction record event is enabled only if the group is
                    // visible and the audio view model's CMD setting for spoken instructions is
                    // on; monitoring start/stop follows visibility alone.
                    _audioVM.SetDefaultControlDeviceHandling(AudioControlDeviceEvent.SpokenInstructionRecord, AudioControlDeviceType.Plugged, isVisible && _audioVM.GetEnableCMDForSpokenInstructionSetting());
                    _audioVM.SetDefaultControlDeviceHandling(AudioControlDeviceEvent.SpokenInstructionStartStopMonitoring, AudioControlDeviceType.Plugged, isVisible);
					break;
				case RecorderCommand.Finish:
					FinishTool.IsVisible = isVisible;
					SetMenuItemVisibility(RecorderMenuItem.FileClose, isVisible);
					break;
				case RecorderCommand.Suspend:
					SuspendTool.IsVisible = isVisible;
					SetMenuItemVisibility(RecorderMenuItem.FileSuspend, isVisible);
					break;
				case RecorderCommand.Cancel:
					SetMenuItemVisibility(RecorderMenuItem.FileCancel, isVisible);
					break;
				case RecorderCommand.DictationProperties:
					DictationPropertiesTool.IsVisible = isVisible;
					SetMenuItemVisibility(RecorderMenuItem.SettingsDictationProperties, isVisible);
					break;
				// For a player this case forces the button and menu entry hidden, whatever
				// isVisible asks for.
				case RecorderCommand.RecordIndexMarker:
					if (_audioVM.IsRecorder)
					{
						RecordIndexMarkerTool.IsVisible = isVisible;
						SetMenuItemVisibility(RecorderMenuItem.RecordIndexMarker, isVisible);
					}
					else
					{
						// should not be visible
						RecordIndexMarkerTool.IsVisible = false;
						SetMenuItemVisibility(RecorderMenuItem.RecordIndexMarker, false);
					}
					break;
				default:
					throw new NotImplementedException(command.ToString() + " not supported");
			}
		}

		/// <summary>
		/// Two pseudo ids are computed from their children; the legacy record-volume ids always
		/// report false; any other defined id reads its menu item directly.
		/// </summary>
		public virtual bool GetMenuItemVisibility(RecorderMenuItem menuItem)
		{
			Trace.LogEnter("LayoutVM", "GetMenuItemVisibility");

			if (!Enum.IsDefined(typeof(RecorderMenuItem), menuItem))
			{
				return false;
			}

			switch (menuItem)
			{
				// Example: a recorder with special-instruction play hidden but record visible
				// returns true; for a player only the play entry counts.
				case RecorderMenuItem.SpeakingInstruction:
					bool isSpecialInstructionVisible;
					isSpecialInstructionVisible = GetMenuItem(RecorderMenuItem.SpecialInstructionPlay).IsVisible;
					if (!isSpecialInstructionVisible && _audioVM.IsRecorder)
					{
						isSpecialInstructionVisible |= GetMenuItem(RecorderMenuItem.SpecialInstructionDelete).IsVisible;
						isSpecialInstructionVisible |= GetMenuItem(RecorderMenuItem.SpecialInstructionRecord).IsVisible;
					}
					return isSpecialInstructionVisible;
				// Visible if previous or next is visible; the record entry counts only for
				// recorders and only when both navigation entries are hidden.
				case RecorderMenuItem.SpeakingInstructionGroup:
					bool isSpokenInstructionGroupVisible;
					isSpokenInstructionGroupVisible = GetMenuItem(RecorderMenuItem.SpokenInstructionGoToNext).IsVisible;
					isSpokenInstructionGroupVisible |= GetMenuItem(RecorderMenuItem.SpokenInstructionGoToPrevious).IsVisible;
					if (!isSpokenInstructionGroupVisible && _audioVM.IsRecorder)
					{
						isSpokenInstructionGroupVisible |= GetMenuItem(RecorderMenuItem.SpokenInstructionRecord).IsVisible;
					}
					return isSpokenInstructionGroupVisible;
				case RecorderMenuItem.SettingsRecordVolume:
				case RecorderMenuItem.SettingsRecordVolumeUp:
				case RecorderMenuItem.SettingsRecordVolumeDown:
					return false;
				default:
					return GetMenuItem(menuItem).IsVisible;
			}
		}

		/// <summary>
		/// Group ids push the value into their children, recursing for nested groups; leaf ids set
		/// their own item; after any case the menu-visible and menu-empty notices are raised and
		/// the toggle command re-queried, once per nested call.
		/// </summary>
		public virtual void SetMenuItemVisibility(RecorderMenuItem menuItem, bool isVisible)
		{
			Trace.LogEnter("LayoutVM", "SetMenuItemVisibility", "{0}", isVisible);

			if (!Enum.IsDefined(typeof(RecorderMenuItem), menuItem))
			{
				return;
			}

			switch (menuItem)
			{
				case RecorderMenuItem.File:
					// Only visible as a group if at least one of its child is visible
					GetMenuItem(RecorderMenuItem.FileCancel).IsVisible = isVisible;
					GetMenuItem(RecorderMenuItem.FileClose).IsVisible = isVisible;
					GetMenuItem(RecorderMenuItem.FileSuspend).IsVisible = isVisible;
					break;
				case RecorderMenuItem.Help:
					// Only visible as a group if at least one of its child is visible
					GetMenuItem(RecorderMenuItem.HelpIndex).IsVisible = isVisible;
					break;
				case RecorderMenuItem.Dictation:
					// Only visible as a group if at least one of its child is visible
					GetMenuItem(RecorderMenuItem.DictationPlay).IsVisible = isVisible;
					GetMenuItem(RecorderMenuItem.DictationStop).IsVisible = isVisible;
					GetMenuItem(RecorderMenuItem.DictationHome).IsVisible = isVisible;
					GetMenuItem(RecorderMenuItem.DictationFastRewind).IsVisible = isVisible;
					GetMenuItem(RecorderMenuItem.DictationFastForward).IsVisible = isVisible;
					GetMenuItem(RecorderMenuItem.DictationEnd).IsVisible = isVisible;
					if (_audioVM.IsRecorder)
					{
						GetMenuItem(RecorderMenuItem.DictationRecord).IsVisible = isVisible;
						// Recursion into the record-mode submenu runs only for recorders, matching
						// the Record entry above it.
						SetMenuItemVisibility(RecorderMenuItem.DictationRecordMode, isVisible);
					}
					break;
				case RecorderMenuItem.DictationRecordMode:
					if (_audioVM.IsRecorder)
					{
						GetMenuItem(RecorderMenuItem.DictationRecordModeAppend).IsVisible = isVisible;
						GetMenuItem(RecorderMenuItem.DictationRecordModeInsert).IsVisible = isVisible;
						GetMenuItem(RecorderMenuItem.DictationRecordModeOverwrite).IsVisible = isVisible;
					}
					break;
				case RecorderMenuItem.Edit:
					if (_audioVM.IsRecorder)
					{
						GetMenuItem(RecorderMenuItem.EditDelete).IsVisible = isVisible;
						GetMenuItem(RecorderMenuItem.EditMarkBeginning).IsVisible = isVisible;
						GetMenuItem(RecorderMenuItem.EditMarkEnd).IsVisible = isVisible;
						GetMenuItem(RecorderMenuItem.EditUndoDelete).IsVisible = isVisible;
						GetMenuItem(RecorderMenuItem.EditUnmark).IsVisible = isVisible;
					}
					break;
				case RecorderMenuItem.SpeakingInstruction:
					GetMenuItem(RecorderMenuItem.SpecialInstructionPlay).IsVisible = isVisible;
					if (_audioVM.IsRecorder)
					{
						GetMenuItem(RecorderMenuItem.SpecialInstructionDelete).IsVisible = isVisible;
						GetMenuItem(RecorderMenuItem.SpecialInstructionRecord).IsVisible = isVisible;
					}
					break;
				case RecorderMenuItem.SpeakingInstructionGroup:
					GetMenuItem(RecorderMenuItem.SpokenInstructionGoToNext).IsVisible = isVisible;
					GetMenuItem(RecorderMenuItem.SpokenInstructionGoToPrevious).IsVisible = isVisible;
					if (_audioVM.IsRecorder)
					{
						GetMenuItem(RecorderMenuItem.SpokenInstructionRecord).IsVisible = isVisible;
					}
					break;
				// Speaking fans out to both instruction pseudo groups and the index marker; the
				// marker goes through the default case and so changes only for recorders.
				case RecorderMenuItem.Speaking:
					SetMenuItemVisibility(RecorderMenuItem.SpeakingInstruction, isVisible);
					SetMenuItemVisibility(RecorderMenuItem.SpeakingInstructionGroup, isVisible);
					SetMenuItemVisibility(RecorderMenuItem.RecordIndexMarker, isVisible);
					break;
				// Showing Settings also shows the dictation properties entry, which starts hidden,
				// and the recording volume entries for recorders.
				case RecorderMenuItem.Settings:
					SetMenuItemVisibility(RecorderMenuItem.SettingsDictationProperties, isVisible);
					SetMenuItemVisibility(RecorderMenuItem.SettingsAudioSettings, isVisible);
					SetMenuItemVisibility(RecorderMenuItem.SettingsPlayVolume, isVisible);
					SetMenuItemVisibility(RecorderMenuItem.SettingsPlaySpeed, isVisible);
					SetMenuItemVisibility(RecorderMenuItem.SettingsPlayTone, isVisible);
					// Stored so the IsStereo lambdas from CreateMenu apply it later; the channel
					// items are also set now, since IsStereo may not change again.
					_isVisibleChannelMode = isVisible;
					GetMenuItem(RecorderMenuItem.SettingsChannelModeMono).IsVisible = isVisible && _audioVM.IsStereo;
					GetMenuItem(RecorderMenuItem.SettingsChannelModeStereo).IsVisible = isVisible && _audioVM.IsStereo;
					GetMenuItem(RecorderMenuItem.SettingsChannelModeLeft).IsVisible = isVisible && _audioVM.IsStereo;
					GetMenuItem(RecorderMenuItem.SettingsChannelModeRight).IsVisible = isVisible && _audioVM.IsStereo;
					GetMenuItem(RecorderMenuItem.SettingsChannelMode).IsVisible = isVisible && _audioVM.IsStereo;
					if (_audioVM.IsRecorder)
					{
						SetMenuItemVisibility(RecorderMenuItem.SettingsRecordingVolume, isVisible);
					}
					break;
				case RecorderMenuItem.SettingsPlayVolume:
					GetMenuItem(RecorderMenuItem.SettingsPlayVolumeDown).IsVisible = isVisible;
					GetMenuItem(RecorderMenuItem.SettingsPlayVolumeUp).IsVisible = isVisible;
					break;
				case RecorderMenuItem.SettingsPlaySpeed:
					GetMenuItem(RecorderMenuItem.SettingsPlaySpeedDown).IsVisible = isVisible;
					GetMenuItem(RecorderMenuItem.SettingsPlaySpeedUp).IsVisible = isVisible;
					break;
				case RecorderMenuItem.SettingsPlayTone:
					GetMenuItem(RecorderMenuItem.SettingsPlayToneUp).IsVisible = isVisible;
					GetMenuItem(RecorderMenuItem.SettingsPlayToneDown).IsVisible = isVisible;
					break;
                case RecorderMenuItem.SettingsRecordingVolume:    
                    if (_audioVM.IsRecorder)
                    {
                        GetMenuItem(RecorderMenuItem.SettingsRecordingVolumeUp).IsVisible = isVisible;
                        GetMenuItem(RecorderMenuItem.SettingsRecordingVolumeDown).IsVisible = isVisible;
                    }
                    break;
				// Both remembered flags take the new value, but only the item for the current mode
				// is updated now; the UIMode setter applies the other flag after the next mode
				// switch.
				case RecorderMenuItem.View:
					if (!IsSimplePlayer)
					{
						if (UIMode == UIMode.Expanded)
						{
							// Example: Expanded and false hides ToCompactView at once and clears
							// both flags, so after switching to Compact ToExpandedView is hidden
							// as well.
							_viewCompactViewSetToVisible = isVisible;
							GetMenuItem(RecorderMenuItem.ToCompactView).IsVisible = _viewCompactViewSetToVisible;
							_viewExpandedViewSetToVisible = isVisible;
						}
						if (UIMode == UIMode.Compact)
						{
							_viewExpandedViewSetToVisible = isVisible;
							GetMenuItem(RecorderMenuItem.ToExpandedView).IsVisible = _viewExpandedViewSetToVisible;
							_viewCompactViewSetToVisible = isVisible;
						}
					}
					break;
				// Ignored in simple-player mode and while the UI is Compact, where this item is
				// already hidden by the UIMode setter.
				case RecorderMenuItem.ToCompactView:
					if (!IsSimplePlayer && UIMode == UIMode.Expanded)
					{
						_viewCompactViewSetToVisible = isVisible;
						GetMenuItem(menuItem).IsVisible = _viewCompactViewSetToVisible;
					}
					break;
				// Counterpart for the expanded-view item: effective only while Compact and outside
				// simple-player mode.
				case RecorderMenuItem.ToExpandedView:
					if (!IsSimplePlayer && UIMode == UIMode.Compact)
					{
						_viewExpandedViewSetToVisible = isVisible;
						GetMenuItem(menuItem).IsVisible = _viewExpandedViewSetToVisible;
					}
					break;
				case RecorderMenuItem.SettingsRecordVolume:
				case RecorderMenuItem.SettingsRecordVolumeUp:
				case RecorderMenuItem.SettingsRecordVolumeDown:
					// can't find it anymore
					break;
                // These ids, plus every defined id without its own case, change only for
                // recorders; the default label placed here makes the listed ids share its branch.
                case RecorderMenuItem.SettingsChannelModeMono:
                case RecorderMenuItem.SettingsChannelModeStereo:
                case RecorderMenuItem.SettingsChannelModeLeft:
                case RecorderMenuItem.SettingsChannelModeRight:
                case RecorderMenuItem.RecordIndexMarker:
                case RecorderMenuItem.SettingsRecordingVolumeDown:
                case RecorderMenuItem.SettingsRecordingVolumeUp:
				default:
					// child of a group, visibility dependent on IsRecorder
					if (_audioVM.IsRecorder)
					{
						GetMenuItem(menuItem).IsVisible = isVisible;
					}
					break;
				// These leaf items belong to functions a player also has, so they change
				// regardless of IsRecorder.
				case RecorderMenuItem.FileClose:
				case RecorderMenuItem.FileSuspend:
				case RecorderMenuItem.FileCancel:
				case RecorderMenuItem.DictationHome:
				case RecorderMenuItem.DictationEnd:
				case RecorderMenuItem.DictationFastForward:
				case RecorderMenuItem.DictationFastRewind:
				case RecorderMenuItem.DictationPlay:
				case RecorderMenuItem.DictationStop:
				case RecorderMenuItem.SpecialInstructionPlay:
				case RecorderMenuItem.SpokenInstructionGoToNext:
				case RecorderMenuItem.SpokenInstructionGoToPrevious:
				case RecorderMenuItem.SettingsDictationProperties:
				case RecorderMenuItem.SettingsAudioSettings:
				case RecorderMenuItem.HelpIndex:
                case RecorderMenuItem.SettingsPlayVolumeUp:
                case RecorderMenuItem.SettingsPlayVolumeDown:
                case RecorderMenuItem.SettingsPlaySpeedUp:
                case RecorderMenuItem.SettingsPlaySpeedDown:
                case RecorderMenuItem.SettingsPlayToneUp:
                case RecorderMenuItem.SettingsPlayToneDown:
					// child of a group, visibility independent of IsRecorder
					GetMenuItem(menuItem).IsVisible = isVisible;
					break;
			}

			// Visibility of any menu item can change whether the menu has content, so the computed
			// IsMainMenuVisible and IsMainMenuEmpty are announced after every call.
			RaisePropertyChanged(_IsMainMenuVisibleChangedArgs);
			RaisePropertyChanged(_IsMainMenuEmptyChangedArgs);
			ToggleMainMenuVisibilityCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Only FileCancelText is supported, and it sets the Cancel entry's text; any other element
		/// throws NotSupportedException.
		/// </summary>
		public virtual void SetUIElementText(RecorderUIElement uiElement, string newText)
		{
			Trace.LogEnter("LayoutVM", "SetUIElementText", "{0}", newText);

			if (uiElement == RecorderUIElement.FileCancelText)
			{
				GetMenuItem(RecorderMenuItem.FileCancel).Text = newText;
				return;
			}

			throw new NotSupportedException("This function is not supported for this element: " + uiElement.ToString());
		}

		/// <summary>
		/// Maps the id to one of the four pre-created tools and shows it; adding the same id twice
		/// throws CustomButtonAlreadyExistsException because CustomButtons already contains that
		/// instance.
		/// </summary>
		public virtual void AddCustomToolbarButton(CustomButtonId customButtonId, string caption, string iconFilePath)
		{
			Trace.LogEnter("LayoutVM", "AddCustomToolbarButton", "{0}, {1}", caption, iconFilePath);

			CustomButtonTool buttonTool = null;

			switch (customButtonId)
			{
				case CustomButtonId.CustomButton1:
					buttonTool = Custom1Tool;
					break;
				case CustomButtonId.CustomButton2:
					buttonTool = Custom2Tool;
					break;
				case CustomButtonId.CustomButton3:
					buttonTool = Custom3Tool;
					break;
				case CustomButtonId.CustomButton4:
					buttonTool = Custom4Tool;
					break;
				default:
					break;
			}

			// The same tool instance is reused, so after RemoveCustomToolbarButton the id can be
			// added again with a new icon and caption.
			if (CustomButtons.Contains(buttonTool))
			{
				throw new CustomButtonAlreadyExistsException("Cannot create custom button. Button has already been created.");
			}

			// A null or empty caption becomes an empty tooltip, so the tooltip is never null.
			buttonTool.IconSource = iconFilePath;
			((Tool)buttonTool).ToolTipText = (String.IsNullOrEmpty(caption) ? String.Empty : caption);

			CustomButtons.Add(buttonTool);

			// IsCustomButtonGroupVisible is computed from the count and has no setter, so the
			// change is announced here by hand.
			RaisePropertyChanged(_IsCustomButtonGroupVisibleChangedArgs);
		}

		/// <summary>
		/// Removing an id that was never added is a no-op, yet the group-visibility notice is still
		/// raised.
		/// </summary>
		public virtual void RemoveCustomToolbarButton(CustomButtonId customButtonId)
		{
			Trace.LogEnter("LayoutVM", "RemoveCustomToolbarButton");

			switch (customButtonId)
			{
				case CustomButtonId.CustomButton1:
					CustomButtons.Remove(Custom1Tool);
					break;
				case CustomButtonId.CustomButton2:
					CustomButtons.Remove(Custom2Tool);
					break;
				case CustomButtonId.CustomButton3:
					CustomButtons.Remove(Custom3Tool);
					break;
				case CustomButtonId.CustomButton4:
					CustomButtons.Remove(Custom4Tool);
					break;
				default:
					break;
			}

			RaisePropertyChanged(_IsCustomButtonGroupVisibleChangedArgs);
		}

		#endregion
		/// <summary>
		/// Hands the hotkey list to the MenuItemHotkeys singleton first, because the walk below
		/// reads each menu item's gesture text from it.
		/// </summary>
		public void UpdateHotkeys(HotkeyItem[] hotkeys)
		{
			Trace.LogEnter("LayoutVM", "UpdateHotkeys");

			MenuItemHotkeys.I.SetHotkeyList(hotkeys);

			UpdateMenuItemToolHotkeys(MainMenuItems);
		}

		/// <summary>
		/// Recursive walk over the menu tree: every item, top-level or nested, gets its GestureText
		/// from its RecorderMenuItem id; a null Children collection ends that branch.
		/// </summary>
		private void UpdateMenuItemToolHotkeys(ObservableKeyedCollection<MenuItemTool> menuItemTools)
		{
			Trace.LogEnter("LayoutVM", "UpdateMenuItemToolHotkeys");

			if (menuItemTools == null)
			{
				return;
			}
			foreach (MenuItemTool tool in menuItemTools)
			{
				tool.GestureText = MenuItemHotkeys.I.GetHotkeyString((RecorderMenuItem)tool.ID);
				UpdateMenuItemToolHotkeys(tool.Children);
			}
		}

		#region public properties

		/// <summary>
		/// The commands have private setters and are assigned once in InitializeCommands; being
		/// virtual, a derived class may return different commands.
		/// </summary>
		public virtual RelayCommand SwitchToCompactModeCommand { get; private set; }
		public virtual RelayCommand SwitchToExpandedModeCommand { get; private set; }
		public virtual RelayCommand ToggleMainMenuVisibilityCommand { get; private set; }
		public virtual RelayCommand DictationPropertiesCommand { get; private set; }

		public ObservableCollection<CustomButtonTool> CustomButtons { get; private set; }
		public ObservableCollection<AudioButtonTool> AudioButtons { get; private set; }
		/// <summary>
		/// Keyed so that GetMenuItem can find an item anywhere in the tree by its RecorderMenuItem
		/// id.
		/// </summary>
		public ObservableKeyedCollection<MenuItemTool> MainMenuItems { get; private set; }

		#region toolbar buttons

		// Selection
		public ButtonTool MarkBeginningTool { get; private set; }
		/// <summary>
		/// Each selection ButtonTool below has a handler from CreateSelectionButtons that
		/// re-evaluates IsEditGroupVisible when its IsVisible changes.
		/// </summary>
		public ButtonTool MarkEndTool { get; private set; }
		public ButtonTool UnmarkTool { get; private set; }
		public ButtonTool DeleteSelectionTool { get; private set; }
		public ButtonTool UndoDeleteSelectionTool { get; private set; }

		// Record modes
		public ButtonTool RecordModeInsertTool { get; private set; }
		public ButtonTool RecordModeOverwriteTool { get; private set; }
		public ButtonTool RecordModeAppendTool { get; private set; }

		// Special instructions
		public ButtonTool RecordSpecialInstructionTool { get; private set; }
		public ButtonTool PlaySpecialInstructionTool { get; private set; }
		public ButtonTool DeleteSpecialInstructionTool { get; private set; }

		// Spoken instructions
		public ButtonTool RecordSpokenInstructionTool { get; private set; }
		public ButtonTool GoToNextSpokenInstructionTool { get; private set; }
		public ButtonTool GoToPreviousSpokenInstructionTool { get; private set; }
		/// <summary>
		/// Controlled as the GotoIndex toolbar button and as the RecordIndexMarker command;
		/// IsSequencedRecording hides it as well.
		/// </summary>
		public ButtonTool RecordIndexMarkerTool { get; private set; }

		// Utility buttons
		public ButtonTool SwitchToCompactModeTool { get; private set; }
		/// <summary>
		/// Both switch buttons are hidden by IsSimplePlayer and IsSequencedRecording; only the
		/// compact one is reachable through SetToolbarButtonVisibility.
		/// </summary>
		public ButtonTool SwitchToExpandedModeTool { get; private set; }
		public ButtonTool AudioSettingsTool { get; private set; }
		public ButtonTool DictationPropertiesTool { get; private set; }
		public ButtonTool HelpTool { get; private set; }

		// Finish & suspend
		public ButtonTool FinishTool { get; private set; }
		/// <summary>
		/// Finish and Suspend both notify IsFinishOrSuspendVisible through handlers added in
		/// CreateUtilityButtons.
		/// </summary>
		public ButtonTool SuspendTool { get; private set; }

		// Custom buttons
		public CustomButtonTool Custom1Tool { get; private set; }
		public CustomButtonTool Custom2Tool { get; private set; }
		public CustomButtonTool Custom3Tool { get; private set; }
		public CustomButtonTool Custom4Tool { get; private set; }

		#endregion
		/// <summary>
		/// Computed, with no change notification of its own; callers must query it again after
		/// changing the button or the Settings entry.
		/// </summary>
		public bool IsDictationPropertiesCommandVisible
		{
			get { return DictationPropertiesTool.IsVisible && GetMenuItemVisibility(RecorderMenuItem.SettingsDictationProperties); }
		}

		/// <summary>
		/// True only when both the toolbar button and the Speaking menu entry for index markers are
		/// visible.
		/// </summary>
		public bool IsRecordIndexMarkerCommandVisible
		{
			get { return RecordIndexMarkerTool.IsVisible && GetMenuItemVisibility(RecorderMenuItem.RecordIndexMarker); }
		}

		/// <summary>
		/// Each cached args instance is built from a property expression, so renaming the property
		/// keeps the notified name correct; the setters that follow raise it only on an actual
		/// change.
		/// </summary>
		private static readonly PropertyChangedEventArgs _IsPositionControlVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsPositionControlVisible);
		public bool IsPositionControlVisible
		{
			get { return _isPositionControlVisible; }
			private set { if (_isPositionControlVisible != value) { _isPositionControlVisible = value; RaisePropertyChanged(_IsPositionControlVisibleChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _IsSpecialInstructionGroupVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsSpecialInstructionGroupVisible);
		public bool IsSpecialInstructionGroupVisible
		{
			get { return _isSpecialInstructionGroupVisible; }
			private set { if (_isSpecialInstructionGroupVisible != value) { _isSpecialInstructionGroupVisible = value; RaisePropertyChanged(_IsSpecialInstructionGroupVisibleChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _IsSpokenInstructionGroupVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsSpokenInstructionGroupVisible);
		public bool IsSpokenInstructionGroupVisible
		{
			get { return _isSpokenInstructionGroupVisible; }
			private set { if (_isSpokenInstructionGroupVisible != value) { _isSpokenInstructionGroupVisible = value; RaisePropertyChanged(_IsSpokenInstructionGroupVisibleChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _IsRecordModeGroupVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsRecordModeGroupVisible);
		public bool IsRecordModeGroupVisible
		{
			get { return _isRecordModeGroupVisible; }
			private set { if (_isRecordModeGroupVisible != value) { _isRecordModeGroupVisible = value; RaisePropertyChanged(_IsRecordModeGroupVisibleChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _IsVolumeControlVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsVolumeControlVisible);
		public bool IsVolumeControlVisible
		{
			get { return _isVolumeControlVisible; }
			private set { if (_isVolumeControlVisible != value) { _isVolumeControlVisible = value; RaisePropertyChanged(_IsVolumeControlVisibleChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _IsBalanceControlVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsBalanceControlVisible);
		public bool IsBalanceControlVisible
		{
			get { return _isBalanceControlVisible; }
			private set { if (_isBalanceControlVisible != value) { _isBalanceControlVisible = value; RaisePropertyChanged(_IsBalanceControlVisibleChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _IsSpeedControlVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsSpeedControlVisible);
		public bool IsSpeedControlVisible
		{
			get { return _isSpeedControlVisible; }
			private set { if (_isSpeedControlVisible != value) { _isSpeedControlVisible = value; RaisePropertyChanged(_IsSpeedControlVisibleChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _IsVolumeMeterVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsVolumeMeterVisible);
		public bool IsVolumeMeterVisible
		{
			get { return _isVolumeMeterVisible; }
			private set { if (_isVolumeMeterVisible != value) { _isVolumeMeterVisible = value; RaisePropertyChanged(_IsVolumeMeterVisibleChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _IsToneControlVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsToneControlVisible);
		public bool IsToneControlVisible
		{
			get { return _isToneControlVisible; }
			private set { if (_isToneControlVisible != value) { _isToneControlVisible = value; RaisePropertyChanged(_IsToneControlVisibleChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _IsRecordingVolumeControlVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsRecordingVolumeControlVisible);
		public bool IsRecordingVolumeControlVisible
		{
			get { return _isRecordingVolumeControlVisible; }
			private set { if (_isRecordingVolumeControlVisible != value) { _isRecordingVolumeControlVisible = value; RaisePropertyChanged(_IsRecordingVolumeControlVisibleChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _IsXVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsXVisible);
		public virtual bool IsXVisible
		{
			get { return _isXVisible; }
			set { if (_isXVisible != value) { _isXVisible = value; RaisePropertyChanged(_IsXVisibleChangedArgs); } }
		}

		/// <summary>
		/// Unlike most setters here, the side effects below run on every assignment, even when the
		/// value is unchanged.
		/// </summary>
		private static readonly PropertyChangedEventArgs _UseToggleForDictationPropertiesChangedArgs = CreateArgs<LayoutVM>(o => o.UseToggleForDictationProperties);
		public virtual bool UseToggleForDictationProperties
		{
			get { return _UseToggleForDictationProperties; }
			set
			{
				if (_UseToggleForDictationProperties != value)
				{
					_UseToggleForDictationProperties = value;
					RaisePropertyChanged(_UseToggleForDictationPropertiesChangedArgs);
				}
				// Turning the toggle off closes the inline panel, since DictationProperties will
				// open the dialog from now on.
				if (!value)
				{
					IsDictationPropertiesPanelVisible = false;
				}
				// User labels and the toggle exclude each other: true hides the labels, false
				// shows them only if UserLabels holds at least one entry.
				SetUIElementVisibility(RecorderUIElement.UserLabels, !value);
			}
		}
		
		private static readonly PropertyChangedEventArgs _IsAlwaysOnTopChangedArgs = CreateArgs<LayoutVM>(o => o.IsAlwaysOnTop);
		public virtual bool IsAlwaysOnTop
		{
			get { return _isAlwaysOnTop; }
			set { if (_isAlwaysOnTop != value) { _isAlwaysOnTop = value; RaisePropertyChanged(_IsAlwaysOnTopChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _ShowInTaskbarChangedArgs = CreateArgs<LayoutVM>(o => o.ShowInTaskbar);
		public virtual bool ShowInTaskbar
		{
			get { return _showInTaskbar; }
			set { if (_showInTaskbar != value) { _showInTaskbar = value; RaisePropertyChanged(_ShowInTaskbarChangedArgs); } }
		}

		/// <summary>
		/// Plain auto-properties like this one and WindowLeft/WindowTop raise no notification, so
		/// bindings do not see later changes.
		/// </summary>
		public virtual Visibility Visibility { get; set; }

		private static readonly PropertyChangedEventArgs _IsEditGroupVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsEditGroupVisible);
		public bool IsEditGroupVisible
		{
			get { return _isEditGroupVisible; }
			private set { if (_isEditGroupVisible != value) { _isEditGroupVisible = value; RaisePropertyChanged(_IsEditGroupVisibleChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _UIModeChangedArgs = CreateArgs<LayoutVM>(o => o.UIMode);
		/// <summary>
		/// Reapplies the view-switch entries and the dictation properties highlight on every
		/// assignment, even an unchanged one.
		/// </summary>
		public virtual UIMode UIMode
		{
			get { return _UIMode; }
			set
			{
				if (_UIMode != value)
				{
					_UIMode = value;
					RaisePropertyChanged(_UIModeChangedArgs);
				}
				// Example: Compact with the remembered expanded flag true shows "to expanded view"
				// and hides "to compact view"; in Expanded the reverse applies using the compact
				// flag.
				GetMenuItem(RecorderMenuItem.ToExpandedView).IsVisible = (value == UIMode.Compact) && _viewExpandedViewSetToVisible;
				GetMenuItem(RecorderMenuItem.ToCompactView).IsVisible = (value == UIMode.Expanded) && _viewCompactViewSetToVisible;

				// The inline panel only exists in the expanded layout, so the tool is lit only
				// when Expanded and the panel is open.
				_dictationPropertiesCommandTool.IsGoingOn = value == UIMode.Expanded && IsDictationPropertiesPanelVisible;
			}
		}

		private static readonly PropertyChangedEventArgs _IsSimplePlayerChangedArgs = CreateArgs<LayoutVM>(o => o.IsSimplePlayer);
		/// <summary>
		/// Simple Player mode visualizes only the playback functionality
		/// </summary>
		public virtual bool IsSimplePlayer
		{
			get { return _isSimplePlayer; }
			set
			{
				// Entering simple-player mode hides finish, suspend, speed, tone and the view
				// switches, on the toolbar and in the menu; leaving it shows them again.
				FinishTool.IsVisible = !value;
				SuspendTool.IsVisible = !value;
				IsSpeedControlVisible = !value;
				IsToneControlVisible = !value;
				SwitchToCompactModeTool.IsVisible = !value;
				SwitchToExpandedModeTool.IsVisible = !value;
				SetMenuItemVisibility(RecorderMenuItem.FileClose, !value);
				SetMenuItemVisibility(RecorderMenuItem.FileSuspend, !value);
				SetMenuItemVisibility(RecorderMenuItem.SettingsPlaySpeed, !value);
				SetMenuItemVisibility(RecorderMenuItem.SettingsPlayTone, !value);
				// Clearing the flag before the two calls below matters: their cases do nothing
				// while IsSimplePlayer is true, so leaving simple mode could not show the view
				// items otherwise; entering it still works because the flag is only set at the
				// end.
				if (!value)
				{
					_isSimplePlayer = false;
				}
				SetMenuItemVisibility(RecorderMenuItem.ToCompactView, !value);
				SetMenuItemVisibility(RecorderMenuItem.ToExpandedView, !value);

				// Simple-player mode relabels navigation as index navigation and renames the
				// Speaking menu to match.
				GetMenuItem(RecorderMenuItem.SpokenInstructionGoToPrevious).Text = value ? Strings.GoToPreviousIndex : Strings.GoToPreviousSpokenInstruction;
				GetMenuItem(RecorderMenuItem.SpokenInstructionGoToNext).Text = value ? Strings.GoToNextIndex : Strings.GoToNextSpokenInstruction;
				GetMenuItem(RecorderMenuItem.Speaking).Text = value ? Strings.MenuIndexes : Strings.MenuInstructions;
				_isSimplePlayer = value;
				// Raised on every assignment, without a change check.
				RaisePropertyChanged(_IsSimplePlayerChangedArgs);
			}
		}

		public virtual int WindowLeft { get; set; }
		public virtual int WindowTop { get; set; }
		
		private static readonly PropertyChangedEventArgs _IsFinishOrSuspendVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsFinishOrSuspendVisible);
		/// <summary>
		/// Computed from the two buttons; its change notice comes from the handlers in
		/// CreateUtilityButtons.
		/// </summary>
		public bool IsFinishOrSuspendVisible
		{
			get { return (FinishTool.IsVisible || SuspendTool.IsVisible); }
		}

		private static readonly PropertyChangedEventArgs _IsAudioToolbarVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsAudioToolbarVisible);
		public bool IsAudioToolbarVisible
		{
			get { return _isAudioToolbarVisible; }
			private set { if (_isAudioToolbarVisible != value) { _isAudioToolbarVisible = value; RaisePropertyChanged(_IsAudioToolbarVisibleChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _IsMainMenuVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsMainMenuVisible);
		private static readonly PropertyChangedEventArgs _IsMainMenuEmptyChangedArgs = CreateArgs<LayoutVM>(o => o.IsMainMenuEmpty);
		/// <summary>
		/// Checks only the top-level items' own IsVisible flags, not their children; with none
		/// visible it returns true and the menu is treated as absent.
		/// </summary>
		public bool IsMainMenuEmpty
		{
			get
			{
				foreach (MenuItemTool child in MainMenuItems)
				{
					if (child.IsVisible)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// The getter combines the user's choice with content: a menu the user wants shown still
		/// reads false while empty; the setter notifies only when the stored choice changes.
		/// </summary>
		public bool IsMainMenuVisible
		{
			get { return _isMainMenuVisible && !IsMainMenuEmpty; }
			set { if (_isMainMenuVisible != value) { _isMainMenuVisible = value; RaisePropertyChanged(_IsMainMenuVisibleChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _IsSwitchToCompactModeChangedArgs = CreateArgs<LayoutVM>(o => o.IsSwitchToCompactModeVisible);
		public bool IsSwitchToCompactModeVisible
		{
			get { return _isSwitchToCompactModeVisible; }
			private set { if (_isSwitchToCompactModeVisible != value) { _isSwitchToCompactModeVisible = value; RaisePropertyChanged(_IsSwitchToCompactModeChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _StatusbarLabelChangedArgs = CreateArgs<LayoutVM>(o => o.StatusbarLabel);
        private static readonly PropertyChangedEventArgs _IsStatusbarLabelVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsStatusbarLabelVisible);
		/// <summary>
		/// Assigning the text also derives IsStatusbarLabelVisible: non-empty text shows it, null
		/// or empty hides it; the text notice is raised on every assignment.
		/// </summary>
		public virtual string StatusbarLabel
		{
			get { return _statusbarLabel; }
			set
			{
				_statusbarLabel = value;
				IsStatusbarLabelVisible = !String.IsNullOrEmpty(value);
				RaisePropertyChanged(_StatusbarLabelChangedArgs);
			}
		}
		
		/// <summary>
		/// Public setter, so a caller can hide a non-empty label; SetUIElementVisibility also
		/// refuses to show an empty one.
		/// </summary>
		public bool IsStatusbarLabelVisible
		{
			get { return _isStatusbarLabelVisible; }
			set { if (_isStatusbarLabelVisible != value) { _isStatusbarLabelVisible = value; RaisePropertyChanged(_IsStatusbarLabelVisibleChangedArgs); } }
		}

		private static readonly PropertyChangedEventArgs _UserLabelsChangedArgs = CreateArgs<LayoutVM>(o => o.UserLabels);
		private static readonly PropertyChangedEventArgs _FormatUserLabelsChangedArgs = CreateArgs<LayoutVM>(o => o.FormatUserLabels);

		/// <summary>
		/// Joins the labels with Environment.NewLine by prefixing each label and then removing the
		/// first prefix; example: ["A", "B"] gives "A", a newline, "B"; null or empty gives an
		/// empty string.
		/// </summary>
		public string FormatUserLabels
		{
			get
			{
				if (UserLabels != null && UserLabels.Length != 0)
				{
					StringBuilder sb = new StringBuilder();
					Array.ForEach( UserLabels, (label) => { sb.Append(Environment.NewLine + label); });
					return sb.Remove(0, Environment.NewLine.Length).ToString();
				}
				else
				{
					return String.Empty;
				}
			}
		}

		/// <summary>
		/// Setting labels derives IsUserLabelsVisible from whether there is any entry and announces
		/// both UserLabels and the computed FormatUserLabels.
		/// </summary>
		public virtual string[] UserLabels
		{
			get { return _userLabels; }
			set
			{
				_userLabels = value;
				IsUserLabelsVisible = (value != null && value.Length != 0);
				RaisePropertyChanged(_UserLabelsChangedArgs);
				RaisePropertyChanged(_FormatUserLabelsChangedArgs);
			}
		}

		private static readonly PropertyChangedEventArgs _IsCustomButtonGroupVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsCustomButtonGroupVisible);
		/// <summary>
		/// True once at least one custom button has been added; the notice is raised in the add and
		/// remove methods, not here.
		/// </summary>
		public bool IsCustomButtonGroupVisible
		{
			get { return CustomButtons.Count != 0; }
		}

		private static readonly PropertyChangedEventArgs _IsUserLabelsVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsUserLabelsVisible);
		public bool IsUserLabelsVisible
		{
			get { return _isUserLabelsVisible; }
			set { if (_isUserLabelsVisible != value) { _isUserLabelsVisible = value; RaisePropertyChanged(_IsUserLabelsVisibleChangedArgs); } }
		}

		/// <summary>
		/// Computed with no notification: true only for a player in compact mode.
		/// </summary>
		public bool IsPreviousNextSIVisibleInCompactMode
		{
			get { return UIMode == UIMode.Compact && !_audioVM.IsRecorder; }
		}
		
		/// <summary>
		/// Sequenced recording hides the index marker and both view switches; the menu index-marker
		/// entry changes only for recorders. The stored flag is updated last and no property change
		/// is raised.
		/// </summary>
		public virtual bool IsSequencedRecording
		{
			get { return _isSequencedRecording; }
			set
			{
				RecordIndexMarkerTool.IsVisible = !value;
				SetMenuItemVisibility(RecorderMenuItem.RecordIndexMarker, !value);
				SwitchToCompactModeTool.IsVisible = !value;
				SwitchToExpandedModeTool.IsVisible = !value;
				SetMenuItemVisibility(RecorderMenuItem.ToCompactView, !value);
				SetMenuItemVisibility(RecorderMenuItem.ToExpandedView, !value);

				_isSequencedRecording = value;
			}
		}

		static readonly PropertyChangedEventArgs _isDictationPropertiesPanelVisibleChangedArgs = CreateArgs<LayoutVM>(o => o.IsDictationPropertiesPanelVisible);
		/// <summary>
		/// The tool's IsGoingOn is updated only when the value changes, and only lit in Expanded
		/// mode; the UIMode setter recomputes it when the mode changes.
		/// </summary>
		public virtual bool IsDictationPropertiesPanelVisible 
		{
			get { return _isDictationPropertiesPanelVisible; }
			set 
			{
				if (_isDictationPropertiesPanelVisible != value)
				{
					_isDictationPropertiesPanelVisible = value;
					_dictationPropertiesCommandTool.IsGoingOn = (value && _UIMode == UIMode.Expanded);
					RaisePropertyChanged(_isDictationPropertiesPanelVisibleChangedArgs);
				}
			}
		}

		private static readonly PropertyChangedEventArgs _TitleBarInCompactModeChangedArgs = CreateArgs<LayoutVM>(o => o.TitleBarInCompactMode);
        /// <summary>
        /// Stored and announced only on a real change; nothing else in this class reads it.
        /// </summary>
        public virtual TitleBarInCompactModeType TitleBarInCompactMode
        {
            get { return _TitleBarInCompactMode; }
            set
            {
                if (_TitleBarInCompactMode != value)
                {
                    _TitleBarInCompactMode = value;
                    RaisePropertyChanged(_TitleBarInCompactModeChangedArgs);
                }
            }
        }
        #endregion
    }
}

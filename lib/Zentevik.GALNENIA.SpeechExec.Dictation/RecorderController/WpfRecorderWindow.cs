/*
 * Adapts the WPF recorder window to IRecorderWindow. ShowDialog builds a new WndRecorder, relays
 * its barcode, shutdown and key events through this object's events, and binds a RecorderVM made
 * from the audio view model and a LayoutVM. UpdateLayout copies the dictation's layout settings
 * into that LayoutVM: once before the window opens, and again each time the host calls it. When
 * the window closes, the mode and always-on-top choices the user may have changed are written back
 * into the dictation, even if showing the window threw.
 */
using System.ComponentModel;
using System.Windows.Input;
using Keys = System.Windows.Forms.Keys;
using SpExec.Recorder.Types.UI;
using SpExec.Recorder.UI;
using SpExec.Recorder.UI.Wpf.Controls;
using SpExec.Recorder.UI.Wpf.Mvvm;
using SpExec.Recorder.UI.Wpf.Windows;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Dictation;

namespace Zentevik.GALNENIA.SpeechExec.RecorderController
{
    /// <summary>The WPF recorder window (WndRecorder) with its layout view model, which take the dictation's layout settings.</summary>
    internal sealed class WpfRecorderWindow : IRecorderWindow
    {
        /// <summary>
        /// Null until ShowDialog runs, so Close does nothing before then.
        /// </summary>
        private WndRecorder _window;
        /// <summary>
        /// Null before ShowDialog, which makes UpdateLayout return without doing anything.
        /// </summary>
        private LayoutVM _layout;

        public event BarcodeScanEventHandler BarcodeScanned;
        public event CancelEventHandler SystemShutdownInitiated;
        public event System.Windows.Forms.KeyEventHandler KeyDown;

        public void ShowDialog(AudioManagerVM audioVM, SpeechExecDictation dictation, BarcodeScanArgs barcodeScanArgs)
        {
            _window = new WndRecorder();
            // The lambdas read the event when the window raises it, so the handlers the controller
            // adds before showing the window and removes afterwards are the ones reached.
            _window.BarcodeScanned += args => BarcodeScanned?.Invoke(args);
            _window.SystemShutdownInitiated += (sender, e) => SystemShutdownInitiated?.Invoke(sender, e);
            // PreviewKeyDown tunnels, so the window sees each key before the focused control does;
            // marking it handled keeps the control from receiving it.
            _window.PreviewKeyDown += OnPreviewKeyDown;
            // The layout has to exist before the UpdateLayout call below, which would otherwise
            // return early.
            _layout = new LayoutVM(audioVM, _window);
            _window.DataContext = new RecorderVM(audioVM, _layout);
            UpdateLayout(dictation);
            try
            {
                _window.ShowDialog(barcodeScanArgs);
            }
            finally
            {
                dictation.UIMode = _layout.UIMode == UIMode.Compact ? enUIMode.COMPACT : enUIMode.STANDARD;
                dictation.AlwaysOnTop = _layout.IsAlwaysOnTop;
            }
        }

        public void UpdateLayout(SpeechExecDictation dictation)
        {
            if (_layout == null)
                return;
            // COMPACT maps to Compact and every other enUIMode value maps to Expanded.
            _layout.UIMode = dictation.UIMode == enUIMode.COMPACT ? UIMode.Compact : UIMode.Expanded;
            _layout.IsAlwaysOnTop = dictation.AlwaysOnTop;
            _layout.ShowInTaskbar = dictation.ShowInTaskbar;
            _layout.StatusbarLabel = dictation.StatusbarLabel;
            _layout.UserLabels = dictation.UserLabels;
            _layout.IsSequencedRecording = dictation.SequencedRecording;
            _layout.UseToggleForDictationProperties = dictation.UseToggleButtonForDictationProperties;
            _layout.IsDictationPropertiesPanelVisible = dictation.IsDictationPropertiesPanelVisible;
            // Always maps to VisibleAlways and Never to VisibleNever; any other value maps to
            // VisibleInCompactModeOnly.
            _layout.TitleBarInCompactMode = dictation.TitleBarVisibility == TitleBarVisibility.Always ? TitleBarInCompactModeType.VisibleAlways
                : dictation.TitleBarVisibility == TitleBarVisibility.Never ? TitleBarInCompactModeType.VisibleNever : TitleBarInCompactModeType.VisibleInCompactModeOnly;
            // Finish and Suspend both follow ALL_FILE_OP_BUTTONS. IsEnabled is true for an element
            // the host never set, so both are shown by default.
            _layout.SetUIElementVisibility(RecorderUIElement.Finish, dictation.IsEnabled(enUIElement.ALL_FILE_OP_BUTTONS));
            _layout.SetUIElementVisibility(RecorderUIElement.Suspend, dictation.IsEnabled(enUIElement.ALL_FILE_OP_BUTTONS));
            _layout.SetUIElementVisibility(RecorderUIElement.AudioToolbarRow, dictation.IsEnabled(enUIElement.TOOLBAR));
            _layout.SetUIElementVisibility(RecorderUIElement.UserLabels, dictation.IsEnabled(enUIElement.USER_LABELS));
            // GetText returns null until the host sets a text for CANCEL_OR_OK, so until then the
            // window keeps its own text.
            if (dictation.GetText(enUIElement.CANCEL_OR_OK) != null)
                _layout.SetUIElementText(RecorderUIElement.FileCancelText, dictation.GetText(enUIElement.CANCEL_OR_OK));
            _layout.GetAudioButton(RecorderAudioFunctionalities.Play).IsVisible = dictation.IsEnabled(enToolbarButton.Play);
            // The play menu item is shown only while both PLAY and CONTINUOUS_PLAY are enabled.
            _layout.SetMenuItemVisibility(RecorderMenuItem.DictationPlay, dictation.IsEnabled(enMenuCommand.PLAY) && dictation.IsEnabled(enMenuCommand.CONTINUOUS_PLAY));
            _layout.SetMenuItemVisibility(RecorderMenuItem.DictationFastRewind, dictation.IsEnabled(enMenuCommand.SKIP_BACKWARD));
            // GetCommand is false for a command the host never set, so this command stays hidden
            // by default.
            _layout.SetCommandVisibility(RecorderCommand.SpokenInstruction, dictation.GetCommand(enCommand.SHOW_DIALOG_RECORD_SPOKEN_INSTRUCTIONS));
            _layout.UpdateHotkeys(dictation.Hotkeys);
            RecorderControl recorderControl = _window.FindRecorderControl();
            recorderControl.DictationPropertyPanel = dictation.DictationPropertiesPanelControl;
            recorderControl.ExtendedCustomControl = dictation.ExtendedCustomControl;
        }

        /// <summary>Hands the key with its modifiers on as the keys of WinForms, in which the user's hotkeys are stored.</summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While Alt is held, WPF reports Key.System and puts the real key in SystemKey. The
            // virtual-key code matches the WinForms key value, so for example Ctrl+F5 becomes
            // Keys.F5 | Keys.Control.
            Keys keys = (Keys)KeyInterop.VirtualKeyFromKey(e.Key == Key.System ? e.SystemKey : e.Key);
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0) keys |= Keys.Control;
            if ((Keyboard.Modifiers & ModifierKeys.Alt) != 0) keys |= Keys.Alt;
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0) keys |= Keys.Shift;
            var args = new System.Windows.Forms.KeyEventArgs(keys);
            KeyDown?.Invoke(this, args);
            // Returns the handler's answer to WPF, so a key used as a hotkey goes no further.
            e.Handled = args.Handled;
        }

        public void Close()
        {
            _window?.SilentClose();
        }
    }
}

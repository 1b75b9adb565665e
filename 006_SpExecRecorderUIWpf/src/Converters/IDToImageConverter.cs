/*
 * Converts a value of any of four enum types into an icon for the recorder UI. The value is tested
 * against RecordMode, RecorderFunctionalities, RecorderAudioFunctionalityImages and
 * RecorderMenuItem in turn. A boxed enum matches only its own type, so at most one branch runs.
 * The first three branches return the pack URI as a string. The menu-item branch wraps the same
 * kind of URI in a 16 by 16 Image element, or returns UnsetValue for items that show no icon.
 * Values of any other type give UnsetValue, and an unhandled member of a handled enum throws
 * NotImplementedException naming it.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Zentevik.GALNENIA.SpeechExec;
using System.Windows.Controls;
using SpExec.Recorder.Types.Audio;
using SpExec.Recorder.Types.UI;

namespace SpExec.Recorder.UI.Wpf.Converters
{
    public class IDToImageConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Both members are explicit interface implementations, so they are reachable only through
        /// an IValueConverter reference, which is how WPF bindings call them.
        /// </summary>
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Base pack URI of the Images/Audio folder in the resources assembly; every branch
            // appends a single file name, for example Insert.png for RecordMode.Insert.
            string uri = @"pack://application:,,,/SpeechExec.Recorder.Resources;Component/Images/Audio/";

            // Record-mode icons: Insert, Overwrite and Append each have their own file, the same
            // three the menu branch uses for its record-mode items.
            if (value is RecordMode)
            {
                switch ((RecordMode)value)
                {
                    case RecordMode.Insert:
                        uri += @"Insert.png";
                        break;
                    case RecordMode.Overwrite:
                        uri += @"Overwrite.png";
                        break;
                    case RecordMode.Append:
                        uri += @"Append.png";
                        break;
                    // Throws, rather than returning a path, for a RecordMode member added without
                    // a case here.
                    default:
                        throw new NotImplementedException(value + " not implemented.");
                }
                return uri;
            }

            // Toolbar-function icons. Most file names follow the member name, with exceptions such
            // as Settings to AudioSettings.png, Compact to CompactMode.png, Expand to
            // ExpandedMode.png and Cancel to Close.png.
            if (value is RecorderFunctionalities)
            {
                switch ((RecorderFunctionalities)value)
                {
                    // MarkStart and MarkEnd use the MarkBeginning and MarkEnd icons, which the
                    // menu branch reuses for its mark items.
                    case RecorderFunctionalities.MarkStart:
                        uri += @"MarkBeginning.png";
                        break;
                    case RecorderFunctionalities.MarkEnd:
                        uri += @"MarkEnd.png";
                        break;
                    case RecorderFunctionalities.Unmark:
                        uri += @"Unmark.png";
                        break;
                    // DeleteSelectedAudio and its undo map to the DeleteSelection and
                    // UndoDeleteSelection icons.
                    case RecorderFunctionalities.DeleteSelectedAudio:
                        uri += @"DeleteSelection.png";
                        break;
                    case RecorderFunctionalities.UndoDeleteSelectedAudio:
                        uri += @"UndoDeleteSelection.png";
                        break;
                    case RecorderFunctionalities.RecordSpecialInstruction:
                        uri += @"RecordSpecialInstruction.png";
                        break;
                    case RecorderFunctionalities.PlaySpecialInstruction:
                        uri += @"PlaySpecialInstruction.png";
                        break;
                    case RecorderFunctionalities.DeleteSpecialInstruction:
                        uri += @"DeleteSpecialInstruction.png";
                        break;
                    // AddSpokenInstruction uses the RecordSpokenInstruction icon, the same file as
                    // the OpenSpokenInstructionMicrophone menu item.
                    case RecorderFunctionalities.AddSpokenInstruction:
                        uri += @"RecordSpokenInstruction.png";
                        break;
                    case RecorderFunctionalities.RecordIndexMarker:
                        uri += @"RecordIndexMarker.png";
                        break;
                    case RecorderFunctionalities.PreviousSpokenInstruction:
                        uri += @"PreviousSpokenInstruction.png";
                        break;
                    case RecorderFunctionalities.NextSpokenInstruction:
                        uri += @"NextSpokenInstruction.png";
                        break;
                    case RecorderFunctionalities.DictationProperties:
                        uri += @"DictationProperties.png";
                        break;
                    case RecorderFunctionalities.Settings:
                        uri += @"AudioSettings.png";
                        break;
                    // Finish, Suspend and Cancel have window-level icons, with Cancel using
                    // Close.png.
                    case RecorderFunctionalities.Finish:
                        uri += @"Finish.png";
                        break;
                    case RecorderFunctionalities.Suspend:
                        uri += @"Suspend.png";
                        break;
                    case RecorderFunctionalities.Compact:
                        uri += @"CompactMode.png";
                        break;
                    case RecorderFunctionalities.Expand:
                        uri += @"ExpandedMode.png";
                        break;
                    case RecorderFunctionalities.Cancel:
                        uri += @"Close.png";
                        break;
                    case RecorderFunctionalities.Help:
                        uri += @"Help.png";
                        break;
                    // Any RecorderFunctionalities member without a case throws, with the value in
                    // the message.
                    default:
                        throw new NotImplementedException(value + " not implemented.");
                }

                // Example: RecorderFunctionalities.Finish returns the base URI followed by
                // Finish.png.
                return uri;
            }
            
            // Full-size transport icons. The same 24 enum values that IDToCompactImageConverter
            // maps to _mini files map here to files without that suffix, for instance PlayPressed
            // to Play_pressed.png instead of Play_mini_pressed.png.
            if (value is RecorderAudioFunctionalityImages)
            {
                switch ((RecorderAudioFunctionalityImages)value)
                {
                    case RecorderAudioFunctionalityImages.RecordEnabled:
                        uri += @"Record.png";
                        break;
                    case RecorderAudioFunctionalityImages.RecordMouseOver:
                        uri += @"Record_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.RecordPressed:
                        uri += @"Record_pressed.png";
                        break;
                    case RecorderAudioFunctionalityImages.PlayEnabled:
                        uri += @"Play.png";
                        break;
                    case RecorderAudioFunctionalityImages.PlayMouseOver:
                        uri += @"Play_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.PlayPressed:
                        uri += @"Play_pressed.png";
                        break;
                    case RecorderAudioFunctionalityImages.PauseEnabled:
                        uri += @"Pause.png";
                        break;
                    case RecorderAudioFunctionalityImages.PauseMouseOver:
                        uri += @"Pause_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.PausePressed:
                        uri += @"Pause_pressed.png";
                        break;
                    case RecorderAudioFunctionalityImages.StopEnabled:
                        uri += @"Stop.png";
                        break;
                    case RecorderAudioFunctionalityImages.StopMouseOver:
                        uri += @"Stop_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.StopPressed:
                        uri += @"Stop_pressed.png";
                        break;
                    // As in the compact converter, Rewind values use the FastRewind file names.
                    case RecorderAudioFunctionalityImages.RewindEnabled:
                        uri += @"FastRewind.png";
                        break;
                    case RecorderAudioFunctionalityImages.RewindMouseOver:
                        uri += @"FastRewind_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.RewindPressed:
                        uri += @"FastRewind_pressed.png";
                        break;
                    case RecorderAudioFunctionalityImages.FastForwardEnabled:
                        uri += @"FastForward.png";
                        break;
                    case RecorderAudioFunctionalityImages.FastForwardMouseOver:
                        uri += @"FastForward_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.FastForwardPressed:
                        uri += @"FastForward_pressed.png";
                        break;
                    case RecorderAudioFunctionalityImages.HomeEnabled:
                        uri += @"Home.png";
                        break;
                    case RecorderAudioFunctionalityImages.HomeMouseOver:
                        uri += @"Home_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.HomePressed:
                        uri += @"Home_pressed.png";
                        break;
                    case RecorderAudioFunctionalityImages.EndEnabled:
                        uri += @"End.png";
                        break;
                    case RecorderAudioFunctionalityImages.EndMouseOver:
                        uri += @"End_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.EndPressed:
                        uri += @"End_pressed.png";
                        break;
                    // An audio image value with no case throws; this list and the _mini list in
                    // IDToCompactImageConverter cover the same members.
                    default:
                        throw new NotImplementedException(value + " not implemented.");
                }
                return uri;
            }

            // Menu items, unlike the other branches, get an Image element rather than a URI
            // string, and many of them reuse icons from the other branches.
            if (value is RecorderMenuItem)
            {
                switch ((RecorderMenuItem)value)
                {
                    // Mark and selection items reuse the RecorderFunctionalities icons, for
                    // example OpenStartMarkedAreaItem to MarkBeginning.png.
                    case RecorderMenuItem.OpenStartMarkedAreaItem:
                        uri += @"MarkBeginning.png";
                        break;
                    case RecorderMenuItem.OpenEndMarkedAreaItem:
                        uri += @"MarkEnd.png";
                        break;
                    case RecorderMenuItem.OpenDeleteSelectedAudioItem:
                        uri += @"DeleteSelection.png";
                        break;
                    case RecorderMenuItem.OpenUnmarkAreaItem:
                        uri += @"Unmark.png";
                        break;
                    case RecorderMenuItem.OpenUndoDeleteSelectedAudioItem:
                        uri += @"UndoDeleteSelection.png";
                        break;
                    // Transport menu items use the small _mini icons, and only their enabled
                    // variant.
                    case RecorderMenuItem.OpenRecordAudioItem:
                        uri += @"Record_mini.png";
                        break;
                    case RecorderMenuItem.OpenPlayAudioItem:
                        uri += @"Play_mini.png";
                        break;
                    case RecorderMenuItem.OpenStopAudioItem:
                        uri += @"Stop_mini.png";
                        break;
                    case RecorderMenuItem.OpenHomeAudioItem:
                        uri += @"Home_mini.png";
                        break;
                    case RecorderMenuItem.OpenRewindAudioItem:
                        uri += @"FastRewind_mini.png";
                        break;
                    case RecorderMenuItem.OpenForwardAudioItem:
                        uri += @"FastForward_mini.png";
                        break;
                    case RecorderMenuItem.OpenEndAudioItem:
                        uri += @"End_mini.png";
                        break;
                    // Special- and spoken-instruction items map to the same icons as the
                    // corresponding RecorderFunctionalities members.
                    case RecorderMenuItem.RecordSpecialInstructionMenuItem:
                        uri += @"RecordSpecialInstruction.png";
                        break;
                    case RecorderMenuItem.PlaySpecialInstructionMenuItem:
                        uri += @"PlaySpecialInstruction.png";
                        break;
                    case RecorderMenuItem.DeleteSpecialInstructionMenuItem:
                        uri += @"DeleteSpecialInstruction.png";
                        break;
                    case RecorderMenuItem.OpenSpokenInstructionMicrophone:
                        uri += @"RecordSpokenInstruction.png";
                        break;
                    case RecorderMenuItem.OpenRecordIndexMarkerItem:
                        uri += @"RecordIndexMarker.png";
                        break;
                    case RecorderMenuItem.OpenBackwardSpokenInstructionItem:
                        uri += @"PreviousSpokenInstruction.png";
                        break;
                    case RecorderMenuItem.OpenForwardSpokenInstructionItem:
                        uri += @"NextSpokenInstruction.png";
                        break;
                    case RecorderMenuItem.OpenDictationPropertiesItem:
                        uri += @"DictationProperties.png";
                        break;
                    case RecorderMenuItem.OpenAudioSettingsItem:
                        uri += @"AudioSettings.png";
                        break;
                    // The volume, speed, tone and recording-volume items have icons that only this
                    // branch uses.
                    case RecorderMenuItem.OpenVolumeNavigationItem:
                        uri += @"Volume.png";
                        break;
                    case RecorderMenuItem.OpenSpeedNavigationItem:
                        uri += @"Speed.png";
                        break;
                    case RecorderMenuItem.OpenToneNavigationItem:
                        uri += @"Tone.png";
                        break;
                    case RecorderMenuItem.OpenRecordingVolumeNavigationItem:
                        uri += @"RecordingVolume.png";
                        break;
                    // The three record-mode items share the RecordMode icons, so a menu item and a
                    // RecordMode binding show the same picture.
                    case RecorderMenuItem.ActivateRecordModeInsertItem:
                        uri += @"Insert.png";
                        break;
                    case RecorderMenuItem.ActivateRecordModeOverwriteItem:
                        uri += @"Overwrite.png";
                        break;
                    case RecorderMenuItem.ActivateRecordModeAppendItem:
                        uri += @"Append.png";
                        break;
                    // Finish, Suspend, Cancel, compact mode, expand mode and Help reuse the
                    // toolbar icons; OpenCancelItem, like Cancel, uses Close.png.
                    case RecorderMenuItem.OpenFinishItem:
                        uri += @"Finish.png";
                        break;
                    case RecorderMenuItem.OpenSuspendItem:
                        uri += @"Suspend.png";
                        break;
                    case RecorderMenuItem.OpenCancelItem:
                        uri += @"Close.png";
                        break;
                    case RecorderMenuItem.OpenCompactModeItem:
                        uri += @"CompactMode.png";
                        break;
                    case RecorderMenuItem.OpenExpandModeItem:
                        uri += @"ExpandedMode.png";
                        break;
                    case RecorderMenuItem.OpenHelpItem:
                        uri += @"Help.png";
                        break;
                    // Channel-mode items map to the four ChannelMode icons: mono, stereo, left and
                    // right.
                    case RecorderMenuItem.ActivateChannelModeMonoItem:
                        uri += @"ChannelModeMono.png";
                        break;
                    case RecorderMenuItem.ActivateChannelModeStereoItem:
                        uri += @"ChannelModeStereo.png";
                        break;
                    case RecorderMenuItem.ActivateChannelModeLeftItem:
                        uri += @"ChannelModeLeft.png";
                        break;
                    case RecorderMenuItem.ActivateChannelModeRightItem:
                        uri += @"ChannelModeRight.png";
                        break;
                    // These items get no icon. None, the spacers, the submenu headers, and the
                    // reset and step items all return UnsetValue at once, so no Image is built for
                    // them.
                    case RecorderMenuItem.None:
                    case RecorderMenuItem.SpacerItem:
                    case RecorderMenuItem.SpacerItem2:
                    case RecorderMenuItem.SpacerItem3:
                    case RecorderMenuItem.OpenStepBackwardSpokenInstructionItem:
                    case RecorderMenuItem.OpenStepForwardSpokenInstructionItem:
                    case RecorderMenuItem.OpenIndexNavigationItem:
                    case RecorderMenuItem.OptionMenuItem:
                    case RecorderMenuItem.OpenResetVolumeItem:
                    case RecorderMenuItem.OpenResetSpeedItem:
                    case RecorderMenuItem.OpenResetToneItem:
                    case RecorderMenuItem.OpenDialogSoundSettingItem:
                    case RecorderMenuItem.HelpMenuItem:
                    case RecorderMenuItem.FileMenuItem:
                    case RecorderMenuItem.RecordModeMenuItem:
                    case RecorderMenuItem.ChannelModeMenuItem:
                    case RecorderMenuItem.InsertItem:
                    case RecorderMenuItem.OverwriteItem:
                    case RecorderMenuItem.AppendItem:
                    case RecorderMenuItem.StepBackwardSpokenInstructionMenuItem:
                    case RecorderMenuItem.StepForwardSpokenInstructionMenuItem:
                    case RecorderMenuItem.SpecialInstructionMenuItem:
                    case RecorderMenuItem.SpokenInstructionMenuItem:
                        return DependencyProperty.UnsetValue;
                    // A RecorderMenuItem member listed in neither group throws, so every new
                    // member has to be placed in one of them.
                    default:
                        throw new NotImplementedException(value + " not implemented.");
                }

                // A new Image is created on each call; a WPF element can have only one parent, so
                // one instance could not be shared between menu items. The fixed 16 by 16 size
                // gives every menu icon the same display size whatever the bitmap's pixel size.
                Image image = new Image { Width = 16, Height = 16 };
                // The string is an absolute pack URI at this point, so RelativeOrAbsolute parses
                // it as absolute.
                BitmapImage src = new BitmapImage(new Uri(uri, UriKind.RelativeOrAbsolute));
                image.Source = src;

                return image;
            }

            // Values of any other type, and null, end here with UnsetValue, so the binding falls
            // back to its FallbackValue or the property default.
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// There is no conversion back from an icon; a two-way binding using this converter would
        /// throw.
        /// </summary>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}

/*
 * One-way converter that maps a transport-button image state to the pack URI of its small icon in
 * the resources assembly. Each of the eight buttons (Record, Play, Pause, Stop, Rewind,
 * FastForward, Home, End) has an Enabled, a MouseOver and a Pressed value. These map to files
 * ending in _mini, _mini_mouseover or _mini_pressed. The result is a plain string, so the binding
 * target has to turn it into an image source.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.Recorder.UI.Wpf.Converters
{
    public class IDToCompactImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.LogEnter("IDToCompactImageConverter", "Convert");
            // Base pack URI of the Images/Audio folder in the resources assembly; each case
            // appends one file name to it.
            string uri = @"pack://application:,,,/SpeechExec.Recorder.Resources;Component/Images/Audio/";

            // Any value not of this enum type, including null, skips the switch and yields
            // DependencyProperty.UnsetValue, which makes WPF use the binding's fallback value or
            // the property default.
            if (value is RecorderAudioFunctionalityImages)
            {
                switch ((RecorderAudioFunctionalityImages)value)
                {
                    case RecorderAudioFunctionalityImages.RecordEnabled:
                        uri += @"Record_mini.png";
                        break;
                    // Every button has three entries in the same order: enabled, mouse-over and
                    // pressed.
                    case RecorderAudioFunctionalityImages.RecordMouseOver:
                        uri += @"Record_mini_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.RecordPressed:
                        uri += @"Record_mini_pressed.png";
                        break;
                    case RecorderAudioFunctionalityImages.PlayEnabled:
                        uri += @"Play_mini.png";
                        break;
                    case RecorderAudioFunctionalityImages.PlayMouseOver:
                        uri += @"Play_mini_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.PlayPressed:
                        uri += @"Play_mini_pressed.png";
                        break;
                    case RecorderAudioFunctionalityImages.PauseEnabled:
                        uri += @"Pause_mini.png";
                        break;
                    case RecorderAudioFunctionalityImages.PauseMouseOver:
                        uri += @"Pause_mini_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.PausePressed:
                        uri += @"Pause_mini_pressed.png";
                        break;
                    case RecorderAudioFunctionalityImages.StopEnabled:
                        uri += @"Stop_mini.png";
                        break;
                    case RecorderAudioFunctionalityImages.StopMouseOver:
                        uri += @"Stop_mini_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.StopPressed:
                        uri += @"Stop_mini_pressed.png";
                        break;
                    // The Rewind values map to files named FastRewind rather than Rewind.
                    case RecorderAudioFunctionalityImages.RewindEnabled:
                        uri += @"FastRewind_mini.png";
                        break;
                    case RecorderAudioFunctionalityImages.RewindMouseOver:
                        uri += @"FastRewind_mini_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.RewindPressed:
                        uri += @"FastRewind_mini_pressed.png";
                        break;
                    case RecorderAudioFunctionalityImages.FastForwardEnabled:
                        uri += @"FastForward_mini.png";
                        break;
                    case RecorderAudioFunctionalityImages.FastForwardMouseOver:
                        uri += @"FastForward_mini_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.FastForwardPressed:
                        uri += @"FastForward_mini_pressed.png";
                        break;
                    case RecorderAudioFunctionalityImages.HomeEnabled:
                        uri += @"Home_mini.png";
                        break;
                    case RecorderAudioFunctionalityImages.HomeMouseOver:
                        uri += @"Home_mini_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.HomePressed:
                        uri += @"Home_mini_pressed.png";
                        break;
                    case RecorderAudioFunctionalityImages.EndEnabled:
                        uri += @"End_mini.png";
                        break;
                    case RecorderAudioFunctionalityImages.EndMouseOver:
                        uri += @"End_mini_mouseover.png";
                        break;
                    case RecorderAudioFunctionalityImages.EndPressed:
                        uri += @"End_mini_pressed.png";
                        break;
                    // An enum value without a case throws, naming the value, instead of returning
                    // a broken path. A new enum member needs its own case here and in the matching
                    // switch of IDToImageConverter.
                    default:
                        throw new NotImplementedException(value + " not implemented.");
                }
                // Example: RecorderAudioFunctionalityImages.PlayMouseOver returns the base URI
                // followed by Play_mini_mouseover.png.
                return uri;
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.LogEnter("IDToCompactImageConverter", "ConvertBack");

            // ConvertBack always throws, so only one-way bindings can use this converter.
            throw new NotImplementedException();
        }
    }
}

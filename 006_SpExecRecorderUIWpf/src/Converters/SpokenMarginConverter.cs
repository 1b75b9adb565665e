/*
 * Multi-value converter that computes the left margin placing a sound segment on a horizontal
 * track. The segment start is scaled by control width per unit of sound length, and the result is
 * clamped to stay inside the control.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.Recorder.UI.Wpf.Converters
{
    /// <summary>
    /// Minimum pixel width that SpokenWidthConverter applies so that short segments stay visible.
    /// </summary>
    internal class SpokenConverterConstants
    {
        public const double IndexMarkerWidth = 3;
    }

    public class SpokenMarginConverter : IMultiValueConverter
    {
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Expected order: actual width, sound length, segment start, segment end, border
            // Thickness. An unset width or length becomes 0, while the other three are converted
            // or cast directly and throw if missing or of the wrong type.
            double controlActualWidth = values[0] == DependencyProperty.UnsetValue ? 0 : Convert.ToDouble(values[0]);
            double soundLength = values[1] == DependencyProperty.UnsetValue ? 0 : Convert.ToDouble(values[1]);
            double soundElementStart = Convert.ToDouble(values[2]);
            double soundElementEnd = Convert.ToDouble(values[3]);
            Thickness sliderElementBorderThickness = (Thickness)values[4];

            // Pixels per unit of sound length; a zero length gives ratio 0 and a zero margin
            // below.
            double ratio = soundLength == 0 ? 0 : controlActualWidth / soundLength;

            return CalculateSliderElementMargin(ratio, controlActualWidth, soundLength, soundElementStart, soundElementEnd, sliderElementBorderThickness);
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public static System.Windows.Thickness CalculateSliderElementMargin(double ratio, double controlActualWidth, double soundLength, double soundStartPos, double soundEndPos, Thickness sliderElementBorderThickness)
        {
            Trace.LogEnter("SpokenMarginConverter", "CalculateSliderElementMargin", "{0}, {1}, {2}, {3}, {4}"
                , ratio, controlActualWidth, soundLength, soundStartPos, soundEndPos);
            if (soundLength == 0)
            {
                return new Thickness(0, 0, 0, 0);
            }

            // thumb margin from the start of scrollviewer
            double thumbMargin = ratio * soundStartPos;
            
            // do not draw the last element w/ 0 width - it would not be visible and can cause a crash when the last element is selected
            if (soundStartPos == soundEndPos)
                thumbMargin -= sliderElementBorderThickness.Left;

            // Example: width 300, length 60000, left border 1 and start = end = 60000 give 300,
            // minus 1 for the zero-length case is 299, then clamped to 300 - 1 - 1 = 298 so the
            // element stays inside the track.
            thumbMargin = Math.Min(thumbMargin, controlActualWidth - sliderElementBorderThickness.Left - 1);
            
            return new Thickness(thumbMargin, 0, 0, 0);
        }
    }
}

/*
 * Multi-value converter that gives the pixel width of a sound segment on the track. Convert scales
 * the segment length (end minus start) by control width per unit of sound length.
 * CalculateSliderElementWidth then adds a one-pixel border and, unless the real width is
 * requested, raises the result to SpokenConverterConstants.IndexMarkerWidth.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.Recorder.UI.Wpf.Converters
{
    public class SpokenWidthConverter : IMultiValueConverter
    {
        #region Methods

        /// <summary>
        /// Calculates the element width for the sliderElement.
        /// </summary>
        /// <param name="useRealSelectionWidth">If true: the actual width is taken (width can be &lt; 3);
        /// else minimum width of 3 will be taken</param>
        /// <returns>Width of the slider element</returns>
        public static double CalculateSliderElementWidth(double ratio, double soundSegmentLength, bool useRealSelectionWidth)
        {
            Trace.LogEnter("SpokenWidthConverter", "CalculateSliderElementWidth", "{0}, {1}, {2}"
                , ratio, soundSegmentLength, useRealSelectionWidth);
            // Adds one pixel for the left border, so a zero-length segment is still 1 wide before
            // the minimum applies.
            double borderThicknessLeft = 1;
            double sliderElementActualWidth = ratio * soundSegmentLength + borderThicknessLeft;

            // Example: ratio 0.005 and a 200-unit segment give 2, which is raised to 3; a
            // 10000-unit segment gives 51, returned unchanged.
            if (useRealSelectionWidth)
                return sliderElementActualWidth;
            else
                return Math.Max(sliderElementActualWidth, SpokenConverterConstants.IndexMarkerWidth);
        }

        #endregion

        #region IMultiValueConverter Members

        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double controlActualWidth = values[0] == DependencyProperty.UnsetValue ? 0 : Convert.ToDouble(values[0]);
            double soundLength = values[1] == DependencyProperty.UnsetValue ? 0 : Convert.ToDouble(values[1]);

            // A zero or unset length returns 0 before the division below, so the width never
            // becomes infinity or NaN.
            if (soundLength == 0)
                return 0d;

            double soundElementStart = Convert.ToDouble(values[2]);
            double soundElementEnd = Convert.ToDouble(values[3]);
            double ratio = controlActualWidth / soundLength;

            // slider element width
            return CalculateSliderElementWidth(ratio, soundElementEnd - soundElementStart, false);
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}

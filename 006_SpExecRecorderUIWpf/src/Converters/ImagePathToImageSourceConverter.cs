/*
 * Turns an image path string into a Uri for an image binding, and falls back to the DefaultImage
 * property, which is returned as the raw string.
 */
using System;
using System.Windows.Data;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.Recorder.UI.Wpf.Converters
{
    public class ImagePathToImageSourceConverter : IValueConverter
    {
        public string DefaultImage { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.LogEnter("ImagePathToImageSourceConverter", "Convert");
            // value as string is null for any non-string value, so such values also produce
            // DefaultImage rather than a Uri.
            if (string.IsNullOrEmpty(value as string))
            {
                return DefaultImage;
            }
            return new Uri(value.ToString(), UriKind.RelativeOrAbsolute);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.LogEnter("ImagePathToImageSourceConverter", "ConvertBack");
             
            throw new NotImplementedException();
        }
    }
}

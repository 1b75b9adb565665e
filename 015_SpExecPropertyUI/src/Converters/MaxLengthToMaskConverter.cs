/*
 * Builds an editor mask string from a maximum length, with one 'n' per allowed digit. It adds four
 * decimal places when the converter parameter is the string "Float", and a zero length gets a
 * fixed four-digit mask instead.
 */
using System;
using System.Globalization;
using System.Windows.Data;


namespace SpExec.Property.UI.Converters
{
    /// <summary>Helper class that supports the creation of Masks.</summary>
    /// <remarks>It takes in maxlength as input and generates a Mask in the form of n* with each n representing a digit. 
    /// eg: "nnnnn", "nnnnn.nnnn" if the designation is "Float".
    /// It writes "nnnn" or "nnnn.nnnn" if the property has "MaxLength=0" recorded.</remarks>
    public class MaxLengthToMaskConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Creates the mask according to required number of n's & appends accordingly


            bool isFloat = (string)parameter == "Float";
            // The value must be a boxed int or the unboxing throws. Any parameter other than
            // exactly "Float" (case-sensitive, null included) produces a mask without decimals.
            int length = (int)value;

            //#8977 if maxlength=0, mask is allocated with nnnn or nnnn.nnnn else internal mask configuration will mask some values incorrectly
            if (length == 0)
            {
                if (!isFloat)
                {
                    return "nnnn";
                }

                return "nnnn.nnnn";
            }


            string mask = string.Empty;
            // For example, length 3 gives "nnn", or "nnn.nnnn" with Float. A negative length skips
            // the loop and leaves only the optional suffix.
            for (int i = 0; i < length; i++)
            {
                mask += 'n';
            }

            if (isFloat)
            {
                // if the property is a float then add the necessary suffix to the string
                mask += ".nnnn";
            }

            return mask;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MaxLengthToMaskConverter", "ConvertBack");
            throw new NotImplementedException();
        }
    }
}

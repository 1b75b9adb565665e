/*
 * Declares how loosely typed property values become strings, with separate display and storage
 * forms for sets of selectable enum values.
 */
using System.Collections.Generic;

namespace SpExec.Common.Utility
{
    public interface IPropertyValueFormatter
    {
        string FormatBool(object boolValue);
        string FormatDate(object dateValue);
        string FormatDateTime(object dateTimeValue);
        string FormatMultiEnumToDisplayString(IEnumerable<ISelectableEnumValue> enumValues);
        string FormatMultiEnumToStorageString(IEnumerable<ISelectableEnumValue> enumValues);
        string FormatSoundLength(object soundLengthValue);
    }
}

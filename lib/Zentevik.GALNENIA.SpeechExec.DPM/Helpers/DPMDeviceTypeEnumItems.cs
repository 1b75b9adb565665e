/*
 * Lists each enDpmDeviceType member as a list choice. The id is the member's numeric value and the
 * text is the member name with underscores shown as spaces.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.DPM.Enums;

namespace Zentevik.GALNENIA.SpeechExec.DPM.Helpers
{
    public static class DPMDeviceTypeEnumItems
    {
        /// <summary>Every device type as a list choice (id = the enum value).</summary>
        public static EnumValueCollection AllSupportedAsEnumValues
        {
            get
            {
                // A new collection is built on every get, so a caller can change the list it
                // receives.
                var ret = new EnumValueCollection();
                foreach (enDpmDeviceType deviceType in Enum.GetValues(typeof(enDpmDeviceType)))
                {
                    // The id keeps the numeric value, so a chosen id casts straight back to
                    // enDpmDeviceType.
                    ret.Add(new EnumValue((int)deviceType, DPMDeviceTypeEnum.getItemText(deviceType)));
                }
                return ret;
            }
        }
    }
}

using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    /// <summary>Yes/No values as lists offer them and as they are stored ("1" and "0").</summary>
    public static class EnumHelper
    {
        private const int YES = 1;
        private const int NO = 0;

        /// <summary>The choices Yes (id 1) and No (id 0).</summary>
        public static EnumValueCollection YesNoEnumValues
        {
            get { return new EnumValueCollection { new EnumValue(YES, getYesLocalized()), new EnumValue(NO, getNoLocalized()) }; }
        }

        public static string getYesLocalized()
        {
            return CommonStrings.BOOL_YES;
        }

        public static string getNoLocalized()
        {
            return CommonStrings.BOOL_NO;
        }

        public static string getDbStringFromBool(bool value)
        {
            return (value ? YES : NO).ToString();
        }

        public static bool getBoolFromDbString(string value)
        {
            return value == YES.ToString();
        }
    }
}

using Zentevik.GALNENIA.SpeechExec.Common.Property;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Filtering
{
    /// <summary>A column of the dictation list as the settings and filters see it.</summary>
    public class GridColumn
    {
        public GridColumn(string uniqueID, string text)
        {
            UniqueID = uniqueID;
            Text = text;
        }

        public string UniqueID { get; }

        public string Text { get; }

        public enGridColumnDataTypes Datatype { get; set; }

        public EnumValueCollection EnumValues { get; set; }
    }
}

using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings
{
    /// <summary>The dictation list's filter and whether filtering was on.</summary>
    public class FilteringInfo
    {
        public FilteringInfo(bool filterActive, GridFilter filter)
        {
            FilterActive = filterActive;
            Filter = filter;
        }

        public bool FilterActive { get; }

        public GridFilter Filter { get; }
    }
}

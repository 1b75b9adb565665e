using System;
using System.Collections.Generic;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Filtering
{
    /// <summary>
    /// The user's filters, the quick filter and which of them is the default, stored in one setting as Base64 of its XML.
    /// </summary>
    public class FilterList
    {
        public List<GridFilter> Filters { get; set; } = new List<GridFilter>();

        public GridFilter QuickFilter { get; set; } = new GridFilter();

        public Guid DefaultFilterGuid { get; set; }

        /// <summary>The filter the default GUID names, or null.</summary>
        public GridFilter DefaultFilter
        {
            get { return GetFilterByGuid(DefaultFilterGuid); }
        }

        public GridFilter GetFilterByGuid(Guid guid)
        {
            if (QuickFilter != null && QuickFilter.Guid == guid)
                return QuickFilter;
            return Filters.FirstOrDefault(f => f.Guid == guid);
        }

        public string ToBase64()
        {
            return Base64Helper.ToBase64WithXmlSerializer(this);
        }

        public void FromBase64(string base64)
        {
            FilterList stored = Base64Helper.FromBase64WithXmlSerializer<FilterList>(base64);
            Filters = stored.Filters;
            QuickFilter = stored.QuickFilter;
            DefaultFilterGuid = stored.DefaultFilterGuid;
        }
    }
}

using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    /// <summary>Edits which properties (or list columns) show and in which order; the lists are comma separated IDs.</summary>
    public class EditDictationPropertiesVisibilityAndOrderEventArgs
    {
        public string HiddenProperties { get; set; } = "";

        public string PropertiesOrder { get; set; } = "";

        /// <summary>The columns to choose from when no list is open.</summary>
        public GridColumnCollection GridColumns { get; set; }

        /// <summary>The shown items in their new order.</summary>
        public VisPropCheckItem[] VisPropCheckItemPropOrder { get; set; }

        public bool ShowUI { get; set; } = true;

        public bool Cancel { get; set; }
    }
}

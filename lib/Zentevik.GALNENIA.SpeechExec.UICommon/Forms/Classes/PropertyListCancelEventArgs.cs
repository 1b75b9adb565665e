using Zentevik.GALNENIA.SpeechExec.Common.Property;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms.Classes
{
    /// <summary>The properties as edited; setting Cancel keeps the dialog open.</summary>
    public class PropertyListCancelEventArgs
    {
        public PropertyListCancelEventArgs(PropertyColl properties)
        {
            Properties = properties;
        }

        public PropertyColl Properties { get; }

        public bool Cancel { get; set; }
    }
}

using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SpeechExec.Core.UI.WinForms.Styling;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.PriorityList
{
    /// <summary>
    /// The priority levels of dictations (0 to 15): each level has a name, a color and whether it counts as urgent,
    /// and covers the values from its own up to the next level's. Stored in the settings as Base64 of its XML.
    /// </summary>
    public class PriorityList
    {
        public List<PriorityItem> Items { get; set; } = new List<PriorityItem>();

        /// <summary>Normal from 0, high from 1, urgent at 15.</summary>
        public void InitializeDefaults()
        {
            Items = new List<PriorityItem>
            {
                new PriorityItem { Value = 0, Name = "Normal", ColorArgb = CommonFileListGridStyleConstants2019.PrioLowForeColor.ToArgb() },
                new PriorityItem { Value = 1, Name = "High", ColorArgb = CommonFileListGridStyleConstants2019.PrioMidForeColor.ToArgb() },
                new PriorityItem { Value = 15, Name = "Urgent", ColorArgb = CommonFileListGridStyleConstants2019.PrioHighForeColor.ToArgb(), IsUrgent = true },
            };
        }

        public void fromBase64(string base64)
        {
            Items = Base64Helper.FromBase64WithXmlSerializer<PriorityList>(base64).Items;
        }

        public Color GetColor(int priority)
        {
            PriorityItem item = levelOf(priority);
            return item == null ? CommonFileListGridStyleConstants2019.PrioLowForeColor : Color.FromArgb(item.ColorArgb);
        }

        public bool IsUrgent(int priority)
        {
            PriorityItem item = levelOf(priority);
            return item != null && item.IsUrgent;
        }

        private PriorityItem levelOf(int priority)
        {
            return Items.Where(i => i.Value <= priority).OrderByDescending(i => i.Value).FirstOrDefault();
        }
    }
}

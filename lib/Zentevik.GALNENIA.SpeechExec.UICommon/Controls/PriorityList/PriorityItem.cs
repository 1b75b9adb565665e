namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.PriorityList
{
    /// <summary>A priority level: it applies from its value up to the next level's value.</summary>
    public class PriorityItem
    {
        public int Value { get; set; }

        public string Name { get; set; }

        public int ColorArgb { get; set; }

        public bool IsUrgent { get; set; }
    }
}

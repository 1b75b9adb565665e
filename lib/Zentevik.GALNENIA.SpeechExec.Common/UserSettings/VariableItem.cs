namespace Zentevik.GALNENIA.SpeechExec.Common.UserSettings
{
    /// <summary>A placeholder of folder paths ("%SE_LOCAL_TEMP%") and the path it stands for.</summary>
    public class VariableItem
    {
        public VariableItem() { }

        public VariableItem(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}

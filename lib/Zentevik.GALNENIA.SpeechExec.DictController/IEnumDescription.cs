namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>One value of an enum dictation property: its number and its text.</summary>
    public interface IEnumDescription
    {
        int Value { get; }
        string Identifier { get; }
    }
}

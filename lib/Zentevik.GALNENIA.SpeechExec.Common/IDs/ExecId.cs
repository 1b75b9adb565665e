namespace Zentevik.GALNENIA.SpeechExec.Common.IDs
{
    /// <summary>A numeric identifier (for example of an enumeration value offered in a list).</summary>
    public class ExecId
    {
        public ExecId(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }
    }
}

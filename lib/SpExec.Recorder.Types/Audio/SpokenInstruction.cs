namespace SpExec.Recorder.Types.Audio
{
    /// <summary>A spoken instruction: the part of the dictation from Start to End (positions in ms).</summary>
    public class SpokenInstruction
    {
        public SpokenInstruction(int start, int end)
        {
            Start = start;
            End = end;
        }

        public int Start { get; private set; }

        public int End { get; private set; }
    }
}

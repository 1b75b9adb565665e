namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>The kind of volume a path lies on.</summary>
    public enum VolumeTypes
    {
        Unknown,
        Fixed,
        Removable,
        Network,
        CDRom,
        Ram
    }
}

namespace SpExec.Controls.Wpf.Common.ViewModels
{
    /// <summary>The audio channel a volume meter shows.</summary>
    public enum VolumeChannel
    {
        Mono,
        Left,
        Right,
        Mixed
    }
}

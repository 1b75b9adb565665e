namespace SpeechExec.Core.UI.WinForms.Controls
{
    /// <summary>How a RoundedPanel blends BackColor into BackColor2.</summary>
    public enum LinearGradientModeOwn
    {
        None,
        Vertical,
    }
}

namespace SpExec.Recorder.UI.Wpf.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public class ToneControl : Control
    {
        /// <summary>
        /// Initializes static members of the <see cref="ToneControl"/> class.
        /// </summary>
        static ToneControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToneControl), new FrameworkPropertyMetadata
                (typeof(ToneControl)));
        }
    }
}

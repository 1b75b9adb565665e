/*
 * Declares a lookless control whose whole appearance comes from the default style registered for
 * its own type.
 */
namespace SpExec.Recorder.UI.Wpf.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public class SpeedControl : Control
    {
        static SpeedControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SpeedControl), new FrameworkPropertyMetadata
                (typeof(SpeedControl)));
        }
    }
}

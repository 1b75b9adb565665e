/*
 * Declares a lookless control with no members; the theme style keyed on this type supplies every
 * visual.
 */
namespace SpExec.Recorder.UI.Wpf.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public class VolumeControl : Control
    {
        static VolumeControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VolumeControl), new FrameworkPropertyMetadata
                (typeof(VolumeControl)));
        }
    }
}

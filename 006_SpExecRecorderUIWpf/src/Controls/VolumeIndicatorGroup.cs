/*
 * Declares a lookless control with no logic, so its visuals come entirely from the style keyed to
 * this type.
 */
namespace SpExec.Recorder.UI.Wpf.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public class VolumeIndicatorGroup : Control
    {
        static VolumeIndicatorGroup()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VolumeIndicatorGroup), new FrameworkPropertyMetadata
                (typeof(VolumeIndicatorGroup)));
        }
    }
}

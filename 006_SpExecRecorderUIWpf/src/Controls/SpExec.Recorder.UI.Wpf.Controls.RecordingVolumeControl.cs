/*
 * Defines a WPF control with no members of its own; its whole appearance comes from the default
 * style keyed on its type.
 */
using System.Windows.Controls;
using System.Windows;

namespace SpExec.Recorder.UI.Wpf.Controls
{
    public class RecordingVolumeControl : Control
    {
        static RecordingVolumeControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RecordingVolumeControl), new FrameworkPropertyMetadata(typeof(RecordingVolumeControl)));
        }
    }
}

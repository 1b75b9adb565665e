/*
 * A control whose look comes only from the theme style keyed by its type, set in the static
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace SpExec.Recorder.UI.Wpf.Controls
{
    public class CompactRecorderControl : Control
    {
        static CompactRecorderControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CompactRecorderControl), new FrameworkPropertyMetadata(typeof(CompactRecorderControl)));
        }
    }
}

/*
 * An ItemsControl whose only change is that WPF looks up its default theme style under its own
 * type instead of under ItemsControl's.
 */
using System.Windows;
using System.Windows.Controls;

namespace SpExec.Property.UI
{
    public class DictationPropertyControl : ItemsControl
    {
        static DictationPropertyControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DictationPropertyControl), new FrameworkPropertyMetadata(typeof(DictationPropertyControl)));
        }
    }
}

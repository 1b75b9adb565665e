/*
 * Control for a text property with no logic of its own. It only directs WPF to a default style
 * keyed on this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace SpExec.Property.UI.Controls
{
    /// <summary>
    /// Control that acts as the view for a String IP
    /// </summary>
    public class StringPropertyControl : Control
    {
        /// <summary>
        /// Associates the StringPropertyControl with the Frame work.
        /// </summary>
        static StringPropertyControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StringPropertyControl),
                new FrameworkPropertyMetadata(typeof(StringPropertyControl)));
        }
   }
}

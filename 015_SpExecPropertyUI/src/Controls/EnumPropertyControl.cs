/*
 * Control for a single-choice property that only links itself to a default style keyed on its
 * type. All of its content and behaviour therefore comes from that style.
 */
using System.Windows;
using System.Windows.Controls;

namespace SpExec.Property.UI.Controls
{
    /// <summary>
    /// Control that acts as the view for an Enum IP
    /// </summary>
    public class EnumPropertyControl : Control
    {
        /// <summary>
        /// Associate the Style to the control hook.
        /// </summary>
        static EnumPropertyControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EnumPropertyControl),
                new FrameworkPropertyMetadata(typeof(EnumPropertyControl)));
        }
    }

}

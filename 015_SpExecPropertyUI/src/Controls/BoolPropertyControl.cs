/*
 * Declares the control shown for a yes/no property. Its only code makes WPF look up a default
 * style keyed on this type, so all of its look comes from that style.
 */
using System.Windows;
using System.Windows.Controls;

namespace SpExec.Property.UI.Controls
{
    /// <summary>
    /// Control that acts as the view for a Bool IP
    /// </summary>
    public class BoolPropertyControl : Control
    {
        /// <summary>
        /// Associates a styles with the BoolPropertyControl
        /// </summary>
        static BoolPropertyControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BoolPropertyControl),
                new FrameworkPropertyMetadata(typeof(BoolPropertyControl)));
        }
    }
}

/*
 * Control for a folder path property whose entire appearance comes from a default style keyed on
 * this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace SpExec.Property.UI.Controls
{
    /// <summary>
    /// Control that acts as the view for a Path IP
    /// </summary>
    public class PathPropertyControl : Control
    { 
        /// <summary>
        /// Associates the PathPropertyControl View with the FrameWork
        /// </summary>
        static PathPropertyControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PathPropertyControl),
                new FrameworkPropertyMetadata(typeof(PathPropertyControl)));
        }
    }
}

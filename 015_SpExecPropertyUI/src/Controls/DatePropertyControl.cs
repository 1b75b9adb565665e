/*
 * Date property control whose look comes from a style keyed on its type. It exposes a
 * FormatProvider dependency property whose default is the current culture's date formatting rules.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace SpExec.Property.UI.Controls
{
    /// <summary>
    /// Control that acts as the view for a Date IP
    /// </summary>
    public class DatePropertyControl : Control
    {
        #region Dependency Property - Format Provider
        /// <summary>
        /// The default is read from CultureInfo.CurrentCulture once, when the property is
        /// registered during the type's static initialization. A later change of the thread culture
        /// therefore does not change the default for new controls.
        /// </summary>
        public static readonly DependencyProperty FormatProviderProperty =
            DependencyProperty.Register("FormatProvider", typeof(IFormatProvider), typeof(DatePropertyControl),
            new UIPropertyMetadata(CultureInfo.CurrentCulture.DateTimeFormat));

        public IFormatProvider FormatProvider
        {
            get { return (IFormatProvider)GetValue(FormatProviderProperty); }
            set { SetValue(FormatProviderProperty, value); }
        }
        #endregion

        /// <summary>
        /// Associates a DatePropertyControl with the FrameWork
        /// </summary>
        static DatePropertyControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DatePropertyControl),
                new FrameworkPropertyMetadata(typeof(DatePropertyControl)));
        }
    }
}

/*
 * Date-and-time property control styled by a default style keyed on its type. It carries a
 * FormatProvider dependency property that starts with the current culture's date and time
 * formatting rules.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace SpExec.Property.UI.Controls
{
    /// <summary>
    /// Control that acts as the view for a Date and Time IP
    /// </summary>
    public class DateTimePropertyControl : Control
    {
        #region Dependency Property - Format Provider
        /// <summary>
        /// This default object is captured once at registration and shared by every instance that
        /// does not set its own provider.
        /// </summary>
        public static readonly DependencyProperty FormatProviderProperty =
            DependencyProperty.Register("FormatProvider", typeof(IFormatProvider), typeof(DateTimePropertyControl),
            new UIPropertyMetadata(CultureInfo.CurrentCulture.DateTimeFormat));

        /// <summary>
        /// The getter reads through GetValue, so the value may come from a style, binding or
        /// default, not only from this setter.
        /// </summary>
        public IFormatProvider FormatProvider
        {
            get { return (IFormatProvider)GetValue(FormatProviderProperty); }
            set { SetValue(FormatProviderProperty, value); }
        }
        #endregion

        /// <summary>
        /// Associates a DateTime Control with the Frame work.
        /// </summary>
        static DateTimePropertyControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DateTimePropertyControl),
                new FrameworkPropertyMetadata(typeof(DateTimePropertyControl)));
        }
    }
}

/*
 * Decimal number property control. When its template is applied, it reads the minimum and maximum
 * constraints of the property held in its DataContext and turns them into an editor
 * ValueConstraint. That constraint is published through a dependency property for the template to
 * use, and a FormatProvider dependency property supplies number formatting that defaults to the
 * current culture.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.Editors;
using SpExec.Property.Interface;

namespace SpExec.Property.UI.Controls
{
    /// <summary>
    /// Control that acts as the view for a Float IP
    /// </summary>
    public class FloatPropertyControl : Control
    {
        #region Dependency Property - ValueConstraint
        /// <summary>
        /// Stays null until OnApplyTemplate runs, and is replaced by a newly built ValueConstraint
        /// each time the template is applied.
        /// </summary>
        public static readonly DependencyProperty ValueConstraintProperty =
            DependencyProperty.Register("ValueConstraint", typeof(ValueConstraint), typeof(FloatPropertyControl),
                new UIPropertyMetadata(null));
        public ValueConstraint ValueConstraint
        {
            get { return (ValueConstraint)GetValue(ValueConstraintProperty); }
            set { SetValue(ValueConstraintProperty, value); }
        }
        #endregion

        #region Dependency Property - FormatProvider
        public static readonly DependencyProperty FormatProviderProperty =
            DependencyProperty.Register("FormatProvider", typeof(IFormatProvider), typeof(FloatPropertyControl),
            new UIPropertyMetadata(CultureInfo.CurrentCulture.NumberFormat));

        public IFormatProvider FormatProvider
        {
            get { return (IFormatProvider)GetValue(FormatProviderProperty); }
            set { SetValue(FormatProviderProperty, value); }
        }
        #endregion

        /// <summary>
        /// Associates the Style to the control
        /// </summary>
        static FloatPropertyControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FloatPropertyControl),
                new FrameworkPropertyMetadata(typeof(FloatPropertyControl)));
        }

        #region OverrideProperty
        /// <summary>
        /// Overridden to build the value constraint from the constraints of the IP.
        /// </summary>
        public override void OnApplyTemplate()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("FloatPropertyControl", "OnApplyTemplate");

            base.OnApplyTemplate();
            ValueConstraint vc = new ValueConstraint();
            // DataContext is cast directly to IDictationProperty, so it must already hold such a
            // property when the template is applied. A null DataContext or one of another type
            // throws here.
            foreach (ValidationConstraint constraint in ((IDictationProperty)DataContext).Constraints)
            {
                // Keys other than MinValue and MaxValue are ignored. If a key appears twice, the
                // later one overwrites the earlier.
                switch (constraint.ValidationKey)
                {
                    case ValidationKey.MinValue:
                        // The limits are inclusive: the stated minimum itself is enterable, any
                        // value below it, however close, is not.
                        vc.MinInclusive = (double)constraint.ValidationValue;
                        break;
                    case ValidationKey.MaxValue:
                        // Likewise the stated maximum is the largest enterable value.
                        vc.MaxInclusive = (double)constraint.ValidationValue;
                        break;
                }
            }
            // The complete constraint is assigned in one step at the end, so bindings see a single
            // change that replaces any earlier constraint.
            ValueConstraint = vc;
        }
        #endregion
    }
}

/*
 * Whole-number property control. When its template is applied, it converts the MinValue and
 * MaxValue constraints of the property in its DataContext into an editor ValueConstraint with
 * exclusive bounds. That constraint is exposed as a dependency property, and the look comes from a
 * default style keyed on the type.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.Editors;
using SpExec.Property.Interface;

namespace SpExec.Property.UI.Controls
{
    /// <summary>
    /// Control that acts as the view for an Int IP
    /// </summary>
    public class IntegerPropertyControl : Control
    {
        /// <summary>
        /// Null until the template has been applied at least once.
        /// </summary>
        public static readonly DependencyProperty ValueConstraintProperty =
           DependencyProperty.Register("ValueConstraint", typeof(ValueConstraint), typeof(IntegerPropertyControl),
               new UIPropertyMetadata(null));
        public ValueConstraint ValueConstraint
        {
            get
            {
                return (ValueConstraint)GetValue(ValueConstraintProperty);
            }
            set
            {
                SetValue(ValueConstraintProperty, value);
            }
        }
                
        /// <summary>
        /// Associates the Style to the control
        /// </summary>
        static IntegerPropertyControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IntegerPropertyControl),
                new FrameworkPropertyMetadata(typeof(IntegerPropertyControl)));
        }
       
        #region OveriddenMethod

        /// <summary>
        /// Overridden to build the value constraint from the constraints of the IP.
        /// </summary>
        public override void OnApplyTemplate()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("IntegerPropertyControl", "OnApplyTemplate");

            base.OnApplyTemplate();
            ValueConstraint vc = new ValueConstraint();
            // The DataContext must be an IDictationProperty when the template is applied;
            // otherwise the cast or the Constraints access throws.
            foreach (ValidationConstraint constraint in ((IDictationProperty)DataContext).Constraints)
            {
                switch (constraint.ValidationKey)
                {
                    case ValidationKey.MinValue:
                        // ValidationValue is unboxed to double, so it must be stored as a double;
                        // a boxed int would throw InvalidCastException. For example, a minimum of
                        // 1 gives MinExclusive 0, so 1 is the smallest accepted value.
                        vc.MinExclusive = ((double)constraint.ValidationValue) - 1d;
                        break;
                    case ValidationKey.MaxValue:
                        // The arithmetic is done in double, so a maximum of int.MaxValue gives
                        // 2147483648 without overflow. A maximum of 10 gives MaxExclusive 11, so
                        // 10 is still accepted.
                        vc.MaxExclusive = ((double)constraint.ValidationValue) + 1d;
                        break;
                }
            }

            ValueConstraint = vc;
        }
        #endregion
    }
}

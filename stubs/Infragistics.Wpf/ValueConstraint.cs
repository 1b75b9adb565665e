// Stand-in for the WPF editors' value constraint (namespace Infragistics.Windows.Editors): the
// exclusive or inclusive bounds a value editor accepts, as bindable properties.
// Written from the callers in this tree.
using System.Windows;

namespace Infragistics.Windows.Editors
{
    public class ValueConstraint : DependencyObject
    {
        public static readonly DependencyProperty MinExclusiveProperty = DependencyProperty.Register("MinExclusive", typeof(object), typeof(ValueConstraint));
        public static readonly DependencyProperty MaxExclusiveProperty = DependencyProperty.Register("MaxExclusive", typeof(object), typeof(ValueConstraint));
        public object MinExclusive { get => GetValue(MinExclusiveProperty); set => SetValue(MinExclusiveProperty, value); }
        public object MaxExclusive { get => GetValue(MaxExclusiveProperty); set => SetValue(MaxExclusiveProperty, value); }
        public static readonly DependencyProperty MinInclusiveProperty = DependencyProperty.Register("MinInclusive", typeof(object), typeof(ValueConstraint));
        public static readonly DependencyProperty MaxInclusiveProperty = DependencyProperty.Register("MaxInclusive", typeof(object), typeof(ValueConstraint));
        public object MinInclusive { get => GetValue(MinInclusiveProperty); set => SetValue(MinInclusiveProperty, value); }
        public object MaxInclusive { get => GetValue(MaxInclusiveProperty); set => SetValue(MaxInclusiveProperty, value); }

    }
}

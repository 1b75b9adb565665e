// Stand-in for the WPF editors' value constraint (namespace Infragistics.Windows.Editors): the
// exclusive bounds a value editor accepts, as bindable properties.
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

    }
}

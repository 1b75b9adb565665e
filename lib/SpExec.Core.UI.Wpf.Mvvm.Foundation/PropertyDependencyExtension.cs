using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;

namespace SpExec.Core.UI.Wpf.Mvvm.Foundation
{
    public static class PropertyDependencyExtension
    {
        /// <summary>When one of the target's own properties changes, the target raises a change of its dependent property.</summary>
        public static void AddPropertyDependecy<TTarget, TSourceProperty, TTargetProperty>(this TTarget target,
            Expression<Func<TTarget, TSourceProperty>> sourceProperty, Expression<Func<TTarget, TTargetProperty>> dependentProperty)
            where TTarget : ObservableObject
        {
            target.AddPropertyDependecy(target, sourceProperty, dependentProperty);
        }

        /// <summary>When the source's property changes, the target raises a change of its dependent property.</summary>
        public static void AddPropertyDependecy<TTarget, TSource, TSourceProperty, TTargetProperty>(this TTarget target, TSource source,
            Expression<Func<TSource, TSourceProperty>> sourceProperty, Expression<Func<TTarget, TTargetProperty>> dependentProperty)
            where TTarget : ObservableObject
            where TSource : INotifyPropertyChanged
        {
            string dependentName = dependentProperty.GetPropertyName();
            PropertyChangeListener.OnChange(source, sourceProperty.GetPropertyName(), () => target.RaisePropertyChanged(dependentName));
        }
    }
}

/*
 * Ties a menu item's visibility to one property of another object. It evaluates the predicate once
 * now and again on each change of that property, and returns the item for chaining.
 */
using System.ComponentModel;
using System.Linq.Expressions;

namespace SpExec.Recorder.UI.Wpf.Mvvm.Layout
{
    public static class MenuItemToolExtension
    {
        public static MenuItemTool AttachIsVisibleToProperty<ObservedType, PropertyType>(this MenuItemTool commandTool, ObservedType observedObject, Expression<System.Func<ObservedType, PropertyType>> propertyExpression, System.Predicate<ObservedType> isVisible)
            where ObservedType : INotifyPropertyChanged
        {
            var propertyName = Zentevik.GALNENIA.SpeechExec.Core.Extensions.ObjectExtension.GetPropertyName(propertyExpression);

            // Events for other property names are ignored. The handler keeps the item and the
            // predicate alive for as long as the observed object raises events.
            observedObject.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == propertyName)
                {
                    commandTool.IsVisible = isVisible(observedObject);
                }
            };

            // Applying the predicate immediately makes the starting state correct before any
            // change event arrives.
            commandTool.IsVisible = isVisible(observedObject);

            return commandTool;
        }
    }
}

/*
 * Keeps a command tool's IsGoingOn in step with a predicate over an observed object, re-evaluating
 * it at attach time and whenever the named property changes.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Linq.Expressions;

using Zentevik.GALNENIA.SpeechExec.Core.Extensions;

#endregion
namespace SpExec.Common.Tools
{
    public static class ButtonToolExtensions
    {
        /// <summary>
        /// The type parameter named Tool stands for any CommandTool subtype, so the caller gets its
        /// own type back for chaining.
        /// </summary>
        public static Tool AttachIsGoingOnToProperty<ObservedType, PropertyType, Tool>(this Tool commandTool, ObservedType observedObject, Expression<Func<ObservedType, PropertyType>> propertyExpression, Predicate<ObservedType> isGoingOn)
        where ObservedType : INotifyPropertyChanged
        where Tool : CommandTool
        {
            string propertyName = propertyExpression.GetPropertyName();

            // Events for other property names are ignored, and the predicate is given
            // observedObject rather than the event sender.
            observedObject.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == propertyName)
                {
                    commandTool.IsGoingOn = isGoingOn(observedObject);
                }
            };
            // Sets the initial value now, since no event arrives until the property next changes.
            commandTool.IsGoingOn = isGoingOn(observedObject);

            return commandTool;
        }
    }
}

using System;
using System.ComponentModel;

namespace SpExec.Core.UI.Wpf.Mvvm.Foundation
{
    internal static class PropertyChangeListener
    {
        /// <summary>Runs the action whenever the source tells of a change of the named property, or of all its properties.</summary>
        internal static void OnChange(INotifyPropertyChanged source, string propertyName, Action action)
        {
            source.PropertyChanged += (sender, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == propertyName)
                    action();
            };
        }
    }
}

using System;

namespace SpExec.Core.UI.Wpf.Mvvm.Foundation
{
    /// <summary>Marks a property of an ObservableObject that raises no change notice.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class NotNotifyPropertyAttribute : Attribute
    {
    }
}

/*
 * Base class for editable objects that raise PropertyChanged and track whether any property has
 * changed since the last ClearModified.
 */
using System;
using System.ComponentModel;

namespace Zentevik.GALNENIA.SpeechExec.SpeechControl
{
    public class NotifyPropertyChangedObjectBase : INotifyPropertyChanged
    {
        public NotifyPropertyChangedObjectBase()
        {
            Trace.LogEnter(nameof(NotifyPropertyChangedObjectBase), nameof(NotifyPropertyChangedObjectBase));

            ClearModified();
        }

        /// <summary>
        /// Assigns and notifies only when the value changes, and returns whether it did; subclasses
        /// use this result to raise dependent events. A null stored value always counts as a
        /// change. Setting 5 over 5 returns false and fires nothing.
        /// </summary>
        protected bool SetValue<TYPE>(ref TYPE storage, TYPE newValue, string propertyName)
        {
            if (storage == null || storage.Equals(newValue) != true)
            {
                storage = newValue;
                IsModified = true;
                FirePropertyChangedEvent(propertyName);
                return true;
            }

            return false;
        }

        protected void FirePropertyChangedEvent(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual bool IsModified { get; private set; }

        public virtual void ClearModified()
        {
            IsModified = false;
        }
    }
}

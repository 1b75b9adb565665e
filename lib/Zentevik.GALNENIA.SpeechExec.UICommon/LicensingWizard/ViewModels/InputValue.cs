/*
 * Holds one editable value of a wizard page and tells bindings, through ObservableObject, whenever
 * it is set.
 */
using System.ComponentModel;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.ViewModels
{
    /// <summary>A value the user edits on a wizard page.</summary>
    public class InputValue<T> : ObservableObject
    {
        /// <summary>
        /// One args instance is shared by all values of the same T and reused on every change.
        /// </summary>
        private static readonly PropertyChangedEventArgs s_valueChangedArgs = new PropertyChangedEventArgs(nameof(Value));
        private T m_value;

        public InputValue(T value)
        {
            m_value = value;
        }

        public T Value
        {
            get { return m_value; }
            set
            {
                // Raises the event on every assignment, even when the same value is assigned
                // again.
                m_value = value;
                RaisePropertyChanged(s_valueChangedArgs);
            }
        }
    }
}

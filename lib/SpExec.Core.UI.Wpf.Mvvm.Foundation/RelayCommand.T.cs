using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;

namespace SpExec.Core.UI.Wpf.Mvvm.Foundation
{
    /// <summary>A command with a typed parameter.</summary>
    public class RelayCommand<T> : ICommand, IErrorHandler
    {
        private readonly Action<T> m_execute;
        private readonly Predicate<T> m_canExecute;

        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");
            m_execute = execute;
            m_canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public Action<Exception> ErrorHandlingFunc { get; set; }

        public bool CanExecute(object parameter)
        {
            return m_canExecute == null || m_canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            if (ErrorHandlingFunc == null)
            {
                m_execute((T)parameter);
                return;
            }
            try
            {
                m_execute((T)parameter);
            }
            catch (Exception ex)
            {
                ErrorHandlingFunc(ex);
            }
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raises CanExecuteChanged whenever the source's property changes.</summary>
        public RelayCommand<T> ListenOn<TSource, TProperty>(TSource source, Expression<Func<TSource, TProperty>> property)
            where TSource : INotifyPropertyChanged
        {
            PropertyChangeListener.OnChange(source, property.GetPropertyName(), RaiseCanExecuteChanged);
            return this;
        }
    }
}

using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;

namespace SpExec.Core.UI.Wpf.Mvvm.Foundation
{
    /// <summary>A command that runs an action, enabled as its predicate says; it tells of changes itself, without WPF's CommandManager.</summary>
    public class RelayCommand : ICommand, IErrorHandler
    {
        private readonly Action m_execute;
        private readonly Func<bool> m_canExecute;

        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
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
            return m_canExecute == null || m_canExecute();
        }

        public void Execute(object parameter)
        {
            if (ErrorHandlingFunc == null)
            {
                m_execute();
                return;
            }
            try
            {
                m_execute();
            }
            catch (Exception ex)
            {
                ErrorHandlingFunc(ex);
            }
        }

        /// <summary>Runs the command if it is enabled now.</summary>
        public void ExecuteIfEnabled()
        {
            if (CanExecute(null))
                Execute(null);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raises CanExecuteChanged whenever the source's property changes.</summary>
        public RelayCommand ListenOn<TSource, TProperty>(TSource source, Expression<Func<TSource, TProperty>> property)
            where TSource : INotifyPropertyChanged
        {
            PropertyChangeListener.OnChange(source, property.GetPropertyName(), RaiseCanExecuteChanged);
            return this;
        }
    }
}

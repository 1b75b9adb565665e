using System;
using System.Windows.Input;

namespace SpExec.Core.UI.Wpf.Mvvm.Foundation
{
    /// <summary>A command with a typed parameter.</summary>
    public class RelayCommand<T> : ICommand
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

        public bool CanExecute(object parameter)
        {
            return m_canExecute == null || m_canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            m_execute((T)parameter);
        }
    }
}

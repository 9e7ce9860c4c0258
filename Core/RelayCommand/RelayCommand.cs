/*
 * Wraps delegates as WPF ICommand objects that can always run; Execute just calls the stored
 * delegate, with or without the command parameter.
 */
using System;
using System.Windows.Input;

namespace Core.RelayCommand.Command
{
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;

        /// <summary>
        /// Add and remove ignore the handler, so CanExecuteChanged never fires and no subscriber is
        /// ever notified.
        /// </summary>
        public event EventHandler? CanExecuteChanged { add { } remove { } }

        public RelayCommand(Action execute)
        {
            _execute = execute;
        }

        public bool CanExecute(object? parameter)
        {
            return true;
        }

        public void Execute(object? parameter)
        {
            _execute();
        }
    }

    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public event EventHandler? CanExecuteChanged { add { } remove { } }

        public RelayCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public bool CanExecute(object? parameter)
        {
            return true;
        }

        public void Execute(object? parameter)
        {
            // The parameter must be a T, or the cast throws InvalidCastException.
            _execute((T)parameter!);
        }
    }
}

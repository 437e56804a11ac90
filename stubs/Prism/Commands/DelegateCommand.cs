// Stand-in for Prism's DelegateCommand (Prism.Commands), written from NUAPro's callers.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute)
            : base(parameter => execute())
        {
        }
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are discarded, so this stub never raises CanExecuteChanged, unlike Prism's
            // command.
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }
}

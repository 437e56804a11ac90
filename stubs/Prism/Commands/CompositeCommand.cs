// Stand-in for Prism's CompositeCommand (Prism.Commands), written from NUAPro's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// A command that runs every command registered with it.
    /// </summary>
    public class CompositeCommand : ICommand
    {
        private readonly List<ICommand> _registeredCommands = new List<ICommand>();

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public void RegisterCommand(ICommand command)
        {
            _registeredCommands.Add(command);
        }

        public bool CanExecute(object parameter)
        {
            return _registeredCommands.All(command => command.CanExecute(parameter));
        }

        public void Execute(object parameter)
        {
            foreach (ICommand command in _registeredCommands.ToArray())
            {
                command.Execute(parameter);
            }
        }
    }
}

using System;
using System.Windows.Input;

namespace BrewerUI
{
    /// <summary>
    /// An ICommand that runs the given action with the command parameter.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> ExecuteAction;
        private readonly Predicate<object> CanExecuteCheck;

        public RelayCommand(Action<object> Execute, Predicate<object> CanExecute = null)
        {
            ExecuteAction = Execute;
            CanExecuteCheck = CanExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => CanExecuteCheck == null || CanExecuteCheck(parameter);

        public void Execute(object parameter) => ExecuteAction(parameter);
    }
}

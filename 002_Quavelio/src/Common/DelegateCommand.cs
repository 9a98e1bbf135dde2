/*
 * Wraps an Action<object> as an ICommand that can always execute; CanExecuteChanged drops
 * subscribers because the answer never changes, and Execute passes the command parameter straight
 * to the action.
 */
using System;
using System.Windows.Input;

namespace Quavelio.Common
{
    /// <summary>
    /// 파라미터를 받는 Action을 실행하는 ICommand
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> execute;

        public DelegateCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}

using System;
using System.Windows.Input;

namespace SetupUICommonStylesLib.Common
{
    /// <summary>
    /// ICommand that wraps a delegate. CanExecute returns CanExecuteFunc's answer, or true when
    /// none is set.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            if (CanExecuteFunc == null)
            {
                return true;
            }

            return this.CanExecuteFunc(parameter);
        }

        public void Execute(object parameter)
        {
            // With no action set, executing the command does nothing.
            if (ExecuteAction == null)
            {
                return;
            }
            this.ExecuteAction(parameter);
        }

        public Action<object> ExecuteAction { get; set; }

        public Func<object, bool> CanExecuteFunc { get; set; }
    }

}

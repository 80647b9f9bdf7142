using System;
using System.Windows.Input;

namespace SetupUICommonStylesLib.Common
{
    /// <summary>
    /// ICommand that wraps a delegate. CanExecute always returns true, so bound controls always
    /// stay enabled.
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

            this.CanExecuteFunc(parameter);

            return true;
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

/*
 * Backs a prompt that offers a restart. OkCommand hands SystemHelper.Exec the Windows command for
 * an immediate forced restart, then asks the bootstrapper's dispatcher to shut down. CancelCommand
 * only shuts the dispatcher down.
 */
using System.Windows;
using TormeLix.Models;
using TormeLix.Views;
using TormeLix.ViewModels.Common;

using TormeLix.Views.Resources.UserControls;
using System.Windows.Media.Animation;

namespace TormeLix.ViewModels
{
     class FailedRebootViewModel : BaseViewModel
    {
    public DelegateCommand CancelCommand { get; set; }
    public DelegateCommand OkCommand { get; set; }

    public FailedRebootViewModel()
    {
        InitialCommand();
    }

    private void InitialCommand()
    {
        CancelCommand = new DelegateCommand();
        CancelCommand.ExecuteAction = Cancel;
        OkCommand = new DelegateCommand();
        OkCommand.ExecuteAction = Restart;
    }

    public void Cancel(object parameter)
    {
        CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
    }



    /// <summary>
    /// Exec runs before the dispatcher shutdown, so the restart command is issued while the UI is
    /// still running.
    /// </summary>
    public void Restart(object parameter)
    {
        SystemHelper.Exec("shutdown -r -f -t 0");
        CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
    }
     
    }
    }

/*
 * Backs the maintenance page, which offers repair, uninstall and close for an already installed
 * product. Repair and Uninstall set ProgressPageViewModel's Message and then ask the bootstrapper
 * model to plan the action, after which ProgressPageViewModel's engine handlers take over.
 * Uninstall first counts running processes of the product and shows a confirmation dialog, and it
 * plans nothing unless that check passes and the dialog returns true.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using TormeLix.ViewModels.Common;
using TormeLix.Models;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using TormeLix.Views.Resources.UserControls;

namespace TormeLix.ViewModels
{
    public class UnistallRepairViewModel : BaseViewModel
    {
        private InstallViewModel installViewModel
        {
            get
            {
                return InstallViewModel.GetViewModel();
            }
        }
        private static UnistallRepairViewModel viewmodel;
        private BootstrapperApplicationModel BootstrapperModel
        {
            get
            {
                return BootstrapperApplicationModel.GetBootstrapperAppModel();
            }
        }

        private string tip = (string)Application.Current.Resources["Tip"];
        private string uninstallTip = (string)Application.Current.Resources["UninstallTip"];
        private string cancel = (string)Application.Current.Resources["Cancel"];
        private string confirm = (string)Application.Current.Resources["Confirm"];


        public UnistallRepairViewModel()
        {
            BootstrapperModel.LogMessage("UnistallRepairViewModel");
            InitialCommand();
        }

        /// <summary>
        /// The first call creates the instance, and later calls return the same one.
        /// </summary>
        public static UnistallRepairViewModel GetViewModel()
        {
            if (viewmodel == null)
                viewmodel = new UnistallRepairViewModel();
            return viewmodel;
        }
        #region Command
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand RepairCommand { get; set; }
        public DelegateCommand UninstallCommand { get; set; }
        /// <summary>
        /// 初始化命令
        /// </summary>
        private void InitialCommand()
        {
            UninstallCommand = new DelegateCommand();
            UninstallCommand.ExecuteAction = Uninstall;
            RepairCommand = new DelegateCommand();
            RepairCommand.ExecuteAction = Repair;
            CloseCommand = new DelegateCommand();
            CloseCommand.ExecuteAction = Close;
        }
        #endregion

        public void Repair(object parameter)
        {
            // Sets the mode to Install so ProgressPageViewModel shows install messages and, on
            // success, the launch panel for a repair.
            CustomBootstrapperApplication.executionMode = ExecutionMode.Install;
            string msg = (string)Application.Current.Resources["Msg_CheckInstallationEnvironment"];
            ProgressPageViewModel.GetViewModel().Message = msg;
            BootstrapperModel.PlanAction(LaunchAction.Repair);
        }

        public void Uninstall(object parameter)
        {
            BootstrapperModel.LogMessage("Begin Uninstall");
            // Collects running processes whose name matches SystemHelper.programName.
            List<Process> list = System.Diagnostics.Process.GetProcessesByName(SystemHelper.programName).ToList();
            
            // More than 2 matches, for example 3, shows only an informational alert with a single
            // button, and no uninstall is planned.
            if (list.Count > 2)
            {
                string msg = (string)Application.Current.Resources["PleaseExitMainProcess"];
                string know = (string)Application.Current.Resources["Know"];
                
                AlertWindow alertWindow = new AlertWindow();
                alertWindow.Owner = CustomBootstrapperApplication.mainWindow;
                alertWindow.DataContext = new AlertWindowViewModel(tip, msg, know, alertWindow);
                alertWindow.ShowDialog();
            }
            else
            {
                AlertWindow alertWindow = new AlertWindow();
                alertWindow.Owner = CustomBootstrapperApplication.mainWindow;
                // This overload takes cancel and confirm texts; only a true dialog result goes on
                // to plan the uninstall.
                alertWindow.DataContext = new AlertWindowViewModel(tip, uninstallTip, cancel, confirm,alertWindow);
                if (alertWindow.ShowDialog() == true)
                {
                    string msg = (string)Application.Current.Resources["Msg_CheckUninstallationEnvironment"];
                    // The message is set before planning so the progress page opens with the
                    // uninstall-environment text.
                    ProgressPageViewModel.GetViewModel().Message = msg;
                    BootstrapperModel.PlanAction(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Uninstall);
                }
            }
        }
        public void Close(object parameter)
        {
            // Shutting down the UI dispatcher ends the page without planning any action.
            CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
        }
    }
}

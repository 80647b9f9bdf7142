/*
 * Drives the closing page after a successful run. The constructor uses
 * CustomBootstrapperApplication.executionMode to pick the completion text and decide whether the
 * launch and add-printer panel shows. Both commands follow one flow. If
 * ProgressPageViewModel.needReboot is set, the user is offered a restart first. Otherwise, or when
 * the restart is declined, the installed program is located from the registry, or failing that
 * from InstallPageViewModel's folder. It is started with no arguments or with "add", and then the
 * dispatcher is shut down. Errors in that flow are only logged.
 */
using TormeLix.Models;
using TormeLix.ViewModels.Common;
using TormeLix.Views;
using TormeLix.Views.Resources.UserControls;
using System;
using System.Windows;

namespace TormeLix.ViewModels
{
    public class FinishPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Cached instance handed out by GetViewModel.
        /// </summary>
        private static FinishPageViewModel viewmodel;
        /// <summary>
        /// Lock object held while GetViewModel builds a new instance.
        /// </summary>
        private static object syncObject = new object();
        #region 模型
        private InstallViewModel installViewModel
        {
            get
            {
                return InstallViewModel.GetViewModel();
            }
        }
        private BootstrapperApplicationModel BootstrapperModel
        {
            get { return BootstrapperApplicationModel.GetBootstrapperAppModel(); }
        }
        #endregion

        #region 绑定属性
        private string stateText;
        public string StateText { get => stateText; set { stateText = value; RaisePropertyChanged("StateText"); } }
        private Visibility launchAndAndPrinterPanelVisibility;
        public Visibility LaunchAndAndPrinterPanelVisibility { get => launchAndAndPrinterPanelVisibility; set { launchAndAndPrinterPanelVisibility = value; RaisePropertyChanged("LaunchAndAndPrinterPanelVisibility"); } }
        /// <summary>
        /// Captions for the restart prompt, read from application resources as field initializers
        /// when the instance is created, before the constructor body runs.
        /// </summary>
        private string tip = (string)Application.Current.Resources["Tip"];
        private string rebootLater = (string)Application.Current.Resources["RebootLater"];
        private string rebootNow = (string)Application.Current.Resources["RebootNow"];
        private string rebootTip = (string)Application.Current.Resources["RebootTip"];
        #endregion
        public FinishPageViewModel()
        {
            BootstrapperModel.LogMessage("FinishViewModel");
            // Upgrade runs show the upgrade text and hide the launch and add-printer panel.
            // Install and every other mode show the install text and the panel.
            if (CustomBootstrapperApplication.executionMode == ExecutionMode.Upgrade)
            {
                StateText = (string)Application.Current.Resources["UpgradeCompleted"];
                LaunchAndAndPrinterPanelVisibility = Visibility.Collapsed;
            }
            else
            {
                StateText = (string)Application.Current.Resources["InstallCompleted"];
                LaunchAndAndPrinterPanelVisibility = Visibility.Visible;
            }
            InitialCommand();
        }

        /// <summary>
        /// Returns the cached instance, building one while holding syncObject when none is cached
        /// yet.
        /// </summary>
        public static FinishPageViewModel GetViewModel()
        {
            if (viewmodel == null)
            {
                lock (syncObject)
                {
                    viewmodel = new FinishPageViewModel();
                }
            }
            return viewmodel;
        }

        #region 命令
        public DelegateCommand LaunchCommand { get; set; }
        public DelegateCommand AddPrinterCommand { get; set; }
        public void LaunchApp(object parameter)
        {
            try
            {
                // With a pending reboot the user chooses first. Only a true dialog result restarts
                // and exits. False, or a dialog closed with no result (null), falls through to
                // launching the program.
                if (ProgressPageViewModel.needReboot)
                {
                    var dialog = new AlertWindow();
                    dialog.Owner = System.Windows.Application.Current.MainWindow;
                    dialog.DataContext = new AlertWindowViewModel(tip, rebootTip, rebootLater, rebootNow, dialog);
                    var result = dialog.ShowDialog();
                    if (result.HasValue && result.Value)
                    {
                        // Windows shutdown command: restart (-r), force running programs closed
                        // (-f), no delay (-t 0). The return skips the launch below.
                        SystemHelper.Exec("shutdown -r -f -t 0");
                        CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
                        return;
                    }
                }

                // The registry location wins. The folder chosen on the install page is the
                // fallback when the registry yields null or empty.
                string installPath = SystemHelper.GetInstallFolderFromRegistry();
                if (string.IsNullOrEmpty(installPath))
                {
                    installPath = InstallPageViewModel.GetViewModel().InstallFolder;
                }
                BootstrapperModel.LogMessage("programInstallPath: " + installPath);
                // With no folder from either source, nothing is started and the installer stays
                // open.
                if (!string.IsNullOrEmpty(installPath))
                {
                    System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                    startInfo.UseShellExecute = true;
                    startInfo.WorkingDirectory = installPath;
                    // Joins with a forward slash: folder "D:\Apps\Foo" with program name "Foo"
                    // gives "D:\Apps\Foo/Foo.exe".
                    startInfo.FileName = installPath + "/" + SystemHelper.programName + ".exe";
                    startInfo.Arguments = "";
                    System.Diagnostics.Process.Start(startInfo);
                    // Shutdown follows only a started process. If Process.Start throws, the catch
                    // logs the exception and the window stays open.
                    CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
                }
            }
            catch (Exception ex)
            {
                BootstrapperModel.LogMessage("programInstallPath:Exception " + ex);
            }
        }
        /// <summary>
        /// Same flow as LaunchApp, including the reboot prompt and the folder lookup, except the
        /// program is started with the argument "add".
        /// </summary>
        public void AddPrinter(object parameter)
        {
            try
            {
                if (ProgressPageViewModel.needReboot)
                {
                    var dialog = new AlertWindow();
                    dialog.Owner = System.Windows.Application.Current.MainWindow;
                    dialog.DataContext = new AlertWindowViewModel(tip, rebootTip, rebootLater, rebootNow, dialog);
                    var result = dialog.ShowDialog();
                    if (result.HasValue && result.Value)
                    {
                        SystemHelper.Exec("shutdown -r -f -t 0");
                        CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
                        return;
                    }
                }

                string installPath = SystemHelper.GetInstallFolderFromRegistry();
                if (string.IsNullOrEmpty(installPath))
                {
                    installPath = InstallPageViewModel.GetViewModel().InstallFolder;
                }
                BootstrapperModel.LogMessage("programInstallPath: " + installPath);
                if (!string.IsNullOrEmpty(installPath))
                {
                    System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                    startInfo.UseShellExecute = true;
                    startInfo.WorkingDirectory = installPath;
                    startInfo.FileName = installPath + "/" + SystemHelper.programName + ".exe";
                    startInfo.Arguments = "add";
                    System.Diagnostics.Process.Start(startInfo);
                    CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
                }
            }
            catch (Exception ex)
            {
                BootstrapperModel.LogMessage("programInstallPath:Exception " + ex);
            }
        }

        /// <summary>
        /// Binds each command to its handler. It is called from the constructor, so the commands
        /// are set as soon as the instance exists.
        /// </summary>
        private void InitialCommand()
        {
            LaunchCommand = new DelegateCommand();
            LaunchCommand.ExecuteAction = LaunchApp;

            AddPrinterCommand = new DelegateCommand();
            AddPrinterCommand.ExecuteAction = AddPrinter;
        }
        #endregion
    }
}

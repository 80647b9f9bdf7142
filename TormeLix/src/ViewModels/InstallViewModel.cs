/*
 * Holds the installer's overall state in a single cached instance that other pages read and
 * change. Setting State recomputes InstallerUninstallEnabled and raises change notifications for
 * every bool property derived from it, so bound views switch panels together. The constructor
 * picks the starting state from the execution mode and, for an upgrade, plans the Install action
 * at once. CloseCommand depends on the state. While applying, it asks before cancelling; after a
 * finished run, it may offer a restart; otherwise it just shuts down.
 */
using TormeLix.Models;
using TormeLix.ViewModels.Common;
using TormeLix.Views;
using TormeLix.Views.Resources.UserControls;
using System.Windows;

namespace TormeLix.ViewModels
{
    public class InstallViewModel : BaseViewModel
    {
        private InstallState state;

        public DelegateCommand CloseCommand { get; set; }

        private static InstallViewModel viewmodel;
        #region 模型
        private BootstrapperApplicationModel BootstrapperModel
        {
            get { return BootstrapperApplicationModel.GetBootstrapperAppModel(); }
        }
        /// <summary>
        /// Dialog captions are read from application resources as field initializers, before the
        /// constructor body runs.
        /// </summary>
        string tip = (string)Application.Current.Resources["Tip"];
        string cancel = (string)Application.Current.Resources["Cancel"];
        string confirm = (string)Application.Current.Resources["Confirm"];
        string rebootLater = (string)Application.Current.Resources["RebootLater"];
        string rebootNow = (string)Application.Current.Resources["RebootNow"];
        string exitTip = (string)Application.Current.Resources["ExitTip"];
        string rebootTip = (string)Application.Current.Resources["RebootTip"];
        #endregion
        /// <summary>
        /// Starts true. Nothing in this class changes it except through the property setter.
        /// </summary>
        private bool _closeIsEnabled = true;

        #region 构造函数

        /// <summary>
        /// Private, so instances come only from GetViewModel.
        /// </summary>
        private InstallViewModel()
        {
            model.LogMessage("InstallViewModel");
            InitialCommand();
            // State passes through Initializing first. The setter ignores any value equal to the
            // current one.
            State = InstallState.Initializing;

            if (CustomBootstrapperApplication.executionMode == ExecutionMode.Uninstall)
            {
                State = InstallState.Present;
                Message = (string)Application.Current.Resources["Brand"];
            }
            else
            {
                State = InstallState.NotPresent;
                Message = (string)Application.Current.Resources["WelcomeBanner"];

                // An upgrade skips the welcome step: Install is planned during construction, so
                // the first GetViewModel call already starts planning.
                if (CustomBootstrapperApplication.executionMode == ExecutionMode.Upgrade)
                    BootstrapperModel.PlanAction(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Install);
            }
        }

        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards. No lock is
        /// taken.
        /// </summary>
        public static InstallViewModel GetViewModel()
        {
            if (viewmodel == null)
                viewmodel = new InstallViewModel();
            return viewmodel;
        }
        #endregion
        #region 模型为了方便除了最顶层控件都用这个
        /// <summary>
        /// Same accessor as BootstrapperModel. Both fetch the model from GetBootstrapperAppModel on
        /// every read.
        /// </summary>
        private BootstrapperApplicationModel model
        {
            get { return BootstrapperApplicationModel.GetBootstrapperAppModel(); }
        }
        #endregion
        #region 状态绑定属性
        private bool installerUninstallEnabled;
        public bool InstallerUninstallEnabled { get => installerUninstallEnabled; set { installerUninstallEnabled = value; RaisePropertyChanged("InstallerUninstallEnabled"); } }

        private string message;
        public string Message { get => message; set { message = value; RaisePropertyChanged("Message"); } }
        /// <summary>
        /// The backing field is written before InstallerUninstallEnabled is computed, because
        /// InstallEnabled and UninstallEnabled read State. Assigning the current value does
        /// nothing, not even a notification. Example: setting NotPresent makes InstallEnabled true,
        /// so InstallerUninstallEnabled becomes true.
        /// </summary>
        public InstallState State
        {
            get
            {
                return state;
            }
            set
            {
                if (state != value)
                {
                    state = value;
                    // Both getters log when read. With ||, UninstallEnabled is read only when
                    // InstallEnabled is false.
                    if (InstallEnabled || UninstallEnabled)
                    {
                        InstallerUninstallEnabled = true;
                    }
                    else
                    {
                        InstallerUninstallEnabled = false;
                    }
                    RaisePropertyChanged("State");
                    RaisePropertyChanged("CancelEnabled");
                    RaisePropertyChanged("InstallEnabled");
                    RaisePropertyChanged("UninstallEnabled");
                    RaisePropertyChanged("InstallProgressEnabled");
                    RaisePropertyChanged("FinishEnabled");
                    RaisePropertyChanged("UninstallCompleted");
                    RaisePropertyChanged("UninstallFailed");
                    RaisePropertyChanged("InstallFailed");

                }
            }
        }
        public bool CancelEnabled
        {
            get
            {
                return State == InstallState.Cancelled;
            }
        }
        public bool InstallEnabled
        {
            get
            {
                model.LogMessage("InstallEnabled");
                return State == InstallState.NotPresent;
            }
        }

        public bool UninstallEnabled
        {
            get
            {
                model.LogMessage("UninstallEnabled");
                return State == InstallState.Present;
            }
        }

        /// <summary>
        /// Stays true through Suspend and Cancelled, so the progress view remains while the cancel
        /// prompt is open and after cancelling.
        /// </summary>
        public bool InstallProgressEnabled
        {
            get
            {
                return State == InstallState.Applying || State == InstallState.Cancelled || State == InstallState.Suspend;
            }
        }

        public bool FinishEnabled
        {
            get
            {
                return State == InstallState.Applied;
            }
        }

        public bool UninstallCompleted
        {
            get
            {
                return State == InstallState.UninstallCompleted;
            }
        }

        public bool UninstallFailed
        {
            get
            {
                return State == InstallState.UninstallFailed;
            }
        }

        public bool InstallFailed
        {
            get
            {
                return State == InstallState.Failed;
            }
        }

        private void InitialCommand()
        {
            CloseCommand = new DelegateCommand();
            CloseCommand.ExecuteAction = Close;
        }

        public bool CloseIsEnabled { get => _closeIsEnabled; set { _closeIsEnabled = value; RaisePropertyChanged("CloseIsEnabled"); } }
        #endregion

        #region 命令

        /// <summary>
        /// While Applying, the state is held at Suspend as long as the exit prompt is open. It then
        /// becomes Cancelled on confirm, or is restored on any other result. When Applied, a
        /// pending reboot is offered first, and the dispatcher shuts down whatever the answer. Any
        /// other state shuts down at once.
        /// </summary>
        private void Close(object parameter)
        {
            if (State == InstallState.Applying)
            {
                // Records the state to restore if the user does not confirm.
                InstallState preState = InstallViewModel.GetViewModel().State;
                InstallViewModel.GetViewModel().State = InstallState.Suspend;

                var dialog = new AlertWindow();
                dialog.Owner = System.Windows.Application.Current.MainWindow;
                dialog.DataContext = new AlertWindowViewModel(tip, exitTip, cancel, confirm, dialog);
                var result = dialog.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    // Only the state changes here; this method neither stops the apply nor shuts
                    // down.
                    InstallViewModel.GetViewModel().State = InstallState.Cancelled;
                }
                else
                {
                    InstallViewModel.GetViewModel().State = preState;
                }
            }
            else if (State == InstallState.Applied)
            {
                if (ProgressPageViewModel.needReboot)
                {
                    var dialog = new AlertWindow();
                    dialog.Owner = System.Windows.Application.Current.MainWindow;
                    dialog.DataContext = new AlertWindowViewModel(tip, rebootTip, rebootLater, rebootNow, dialog);
                    var result = dialog.ShowDialog();
                    if (result.HasValue && result.Value)
                    {
                        // The restart command is issued before the shutdown below. Declining
                        // leaves only the shutdown.
                        SystemHelper.Exec("shutdown -r -f -t 0");
                    }
                }
                CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
            }
            else
            {
                CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
            }
        }
        #endregion
    }
}

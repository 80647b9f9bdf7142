/*
 * Builds the uninstall-failure page. The constructor adds ChangeErrorTip to
 * ProgressPageViewModel.changeErrorTip, so when an apply fails the page receives the status and
 * chooses its tip, its button texts and the two actions behind its buttons. CancelCommand and
 * OkCommand run whatever cancelFunc and okFunc hold at that moment, and those are assigned only in
 * ChangeErrorTip, so the commands depend on it having run first.
 */
using TormeLix.Models;
using TormeLix.ViewModels.Common;
using System.Windows;

namespace TormeLix.ViewModels
{
    public class UninstallFailedViewModel : BaseViewModel
    {
        public delegate void CancelFuncHandler();

        public delegate void OKFuncHandler();

        /// <summary>
        /// Localized texts are read from application resources when the instance is created and are
        /// swapped into the bound properties by ChangeErrorTip.
        /// </summary>
        private string uninstallFailedRebootTip = (string)Application.Current.Resources["UninstallFailedRebootTip"];

        private string uninstallFailedRetryTip = (string)Application.Current.Resources["UninstallFailedRetryTip"];

        private string rebootLater = (string)Application.Current.Resources["RebootLater"];

        private string rebootNow = (string)Application.Current.Resources["RebootNow"];

        private string close = (string)Application.Current.Resources["Close"];

        private string retry = (string)Application.Current.Resources["Retry"];

        /// <summary>
        /// Replaced on each ChangeErrorTip call, so the buttons always act on the most recent
        /// failure.
        /// </summary>
        public UninstallFailedViewModel.CancelFuncHandler cancelFunc;

        public UninstallFailedViewModel.OKFuncHandler okFunc;

        private string tipText;

        private string cancelText;

        private string okText;

        private BootstrapperApplicationModel BootstrapperModel
        {
            get
            {
                return BootstrapperApplicationModel.GetBootstrapperAppModel();
            }
        }

        private InstallViewModel installViewModel
        {
            get
            {
                return InstallViewModel.GetViewModel();
            }
        }

        public UninstallFailedViewModel()
        {
            InitialCommand();
            // Every instance constructed adds its own handler to the static delegate, so each one
            // is updated on every failure.
            ProgressPageViewModel.changeErrorTip += new ProgressPageViewModel.ChangeErrorTipEventHandler(ChangeErrorTip);
        }

        private void InitialCommand()
        {
            CancelCommand = new DelegateCommand();
            CancelCommand.ExecuteAction = Cancel;
            OkCommand = new DelegateCommand();
            OkCommand.ExecuteAction = Restart;
        }

        public string TipText
        {
            get
            {
                return tipText;
            }

            set
            {
                tipText = value;
                RaisePropertyChanged("TipText");
            }
        }

        public string CancelText
        {
            get
            {
                return cancelText;
            }

            set
            {
                cancelText = value;
                RaisePropertyChanged("CancelText");
            }
        }

        public string OKText
        {
            get
            {
                return okText;
            }

            set
            {
                okText = value;
                RaisePropertyChanged("OKText");
            }
        }

        public DelegateCommand CancelCommand { get; set; }

        public DelegateCommand OkCommand { get; set; }

        public void Cancel(object parameter)
        {
            this.cancelFunc();
        }

        public void Restart(object parameter)
        {
            this.okFunc();
        }

        /// <summary>
        /// The restart argument is not read here; only errorCode chooses between the reboot choice
        /// and the retry choice.
        /// </summary>
        public void ChangeErrorTip(int errorCode, int restart = 0)
        {
            // These two status values lead to a reboot offer; any other value leads to a
            // close-or-retry offer.
            if (errorCode == -2147024546 || errorCode == -2147023293)
            {
                CancelText = rebootLater;
                OKText = rebootNow;
                TipText = uninstallFailedRebootTip;
                cancelFunc = new UninstallFailedViewModel.CancelFuncHandler(() => CustomBootstrapperApplication.Dispatcher.InvokeShutdown());
                okFunc = new UninstallFailedViewModel.OKFuncHandler(() =>
                {
                    // Runs the Windows shutdown command with -r, -f and -t 0, which restarts the
                    // machine immediately and forces running applications to close, then shuts
                    // down the UI dispatcher.
                    SystemHelper.Exec("shutdown -r -f -t 0");
                    CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
                });
            }
            else
            {
                CancelText = close;
                OKText = retry;
                TipText = uninstallFailedRetryTip;
                cancelFunc = new UninstallFailedViewModel.CancelFuncHandler(() =>
                {
                    CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
                });
                okFunc = new UninstallFailedViewModel.OKFuncHandler(() =>
                {
                    // Retry plans a fresh uninstall and sets the shared state back to Applying;
                    // ProgressPageViewModel's PlanComplete then starts the apply when planning
                    // finishes.
                    BootstrapperModel.PlanAction(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Uninstall);
                    installViewModel.State = InstallState.Applying;
                });
            }
        }
    }
}

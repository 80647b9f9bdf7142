/*
 * Backs the page shown when installing fails. Its title follows the shared executionMode, while
 * its tip text, button text and button action are replaced each time ProgressPageViewModel raises
 * changeErrorTip. OkCommand runs whatever okFunc the last call stored: either a retry that plans
 * an install or repair again, or an immediate forced reboot. Its strings are read from application
 * resources at construction, so the language dictionary must be merged before the object is
 * created.
 */
using System;
using System.Windows;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

using TormeLix.ViewModels.Common;
using TormeLix.Models;

namespace TormeLix.ViewModels
{
    public class InstallFailedViewModel : BaseViewModel
    {


        /// <summary>
        /// Null until ChangeErrorTip runs; Retry calls it without a check.
        /// </summary>
        public Action okFunc;

        /// <summary>
        /// Read once when the object is constructed, from the merged application resources.
        /// </summary>
        private string installFailedRebootTip = Application.Current.Resources["InstallFailedRebootTip"] as string;
        private string installFailedRetryTip = Application.Current.Resources["InstallFailedRetryTip"] as string;
        private string rebootNow = Application.Current.Resources["RebootNow"] as string;
        private string retry = Application.Current.Resources["Retry"] as string;


        private string tipText;

        private string okText;

        #region 界面绑定属性

        public string TitleText
        {
            get
            {
                // Only Upgrade gets its own title; Install and every other mode show
                // InstallFailed.
                if (CustomBootstrapperApplication.executionMode == ExecutionMode.Install)
                    return Application.Current.Resources["InstallFailed"] as string;
                else if (CustomBootstrapperApplication.executionMode == ExecutionMode.Upgrade)
                    return Application.Current.Resources["UpgradeFailed"] as string;
                else
                    return Application.Current.Resources["InstallFailed"] as string;
            }
        }

        public string TipText
        {
            get { return this.tipText; }
            set
            {
                this.tipText = value;

                this.RaisePropertyChanged("TipText");
            }
        }
        public string OKText
        {
            get { return this.okText; }
            set
            {
                this.okText = value;

                this.RaisePropertyChanged("OKText");
            }
        }

        #endregion




        #region 界面绑定命令

        public DelegateCommand OkCommand { get; set; }

        #endregion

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

        public InstallFailedViewModel()
        {
            InitialCommand();

            // Subscribes to a static event, which keeps this instance reachable for as long as the
            // event holds the handler.
            ProgressPageViewModel.changeErrorTip += this.ChangeErrorTip;
        }

        private void InitialCommand()
        {
            this.OkCommand = new DelegateCommand();
            this.OkCommand.ExecuteAction = this.Retry;
        }

        public void Retry(object parameter)
        {
            this.okFunc();
        }

        public void ChangeErrorTip(int errorCode, int reStart)
        {
            // A reStart of -1 selects retry; any other value selects a reboot.
            if (reStart == -1)
            {
                this.OKText = retry;
                switch (errorCode)
                {
                    // Only this code gets the fixed retry tip; other codes use the system message
                    // for the HRESULT, falling back to the retry tip when that is empty.
                    case -2147023293:
                        TipText = installFailedRetryTip;
                        break;
                    default:
                        TipText = SystemHelper.MessageFromHResult(errorCode);
                        if (string.IsNullOrEmpty(TipText))
                        {
                            TipText = installFailedRetryTip;
                        }
                        break;
                }


                // The lambda captures errorCode: for the special code it sets
                // SetDeviceInstallDisabled before planning, and modes other than Install, Upgrade
                // or Repair plan nothing.
                this.okFunc = new Action(() =>
                {
                    if (errorCode == -2147023293)
                    {
                        BootstrapperModel.SetBurnVariable("SetDeviceInstallDisabled", true.ToString());
                    }
                    if (CustomBootstrapperApplication.executionMode == ExecutionMode.Install || CustomBootstrapperApplication.executionMode == ExecutionMode.Upgrade)
                        this.BootstrapperModel.PlanAction(LaunchAction.Install);
                    else if (CustomBootstrapperApplication.executionMode == ExecutionMode.Repair)
                    {
                        this.BootstrapperModel.PlanAction(LaunchAction.Repair);
                    }
                });
            }
            else
            {
                this.OKText = rebootNow;


                this.TipText = installFailedRebootTip;

                this.okFunc = new Action(() =>
                {
                    // Forced restart with zero delay, then the UI dispatcher is shut down, which
                    // ends Dispatcher.Run in the bootstrapper.
                    SystemHelper.Exec("shutdown -r -f -t 0");
                    CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
                });
            }


        }
    }
}

/*
 * Drives the progress page of a WiX Burn bootstrapper by subscribing to the engine's plan, apply,
 * cache, execute, MSI-message, error and progress events. It turns those events into bindable
 * State, Message, Progress and panel-visibility values. Control follows the engine:
 * PlanPackageBegin labels the operation, PlanComplete starts ApplyAction unless the shared
 * InstallViewModel state is Cancelled, and ApplyPhaseCount supplies the divisor for the progress
 * bar. ApplyComplete records the final status and moves the shared state to a success or failure
 * value. The progress, package and MSI-message handlers return Result.Cancel once that shared
 * state is Cancelled, so setting it, as RollBack does, asks the engine to stop.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using TormeLix.ViewModels.Common;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using TormeLix.Models;
using TormeLix.Views.Resources.UserControls;

namespace TormeLix.ViewModels
{
    /// <summary>
    /// The constructor reads localized resources and subscribes to the engine's events, so
    /// Application resources and the bootstrapper model must be ready before the first instance is
    /// built; GetViewModel caches one instance.
    /// </summary>
    public class ProgressPageViewModel : BaseViewModel
    {
        /// <summary>
        /// errorCode carries the apply status; restart is left at its default 0 on the uninstall
        /// path, and is -1 (no restart) or -2 (restart required) on the install path of
        /// ApplyComplete.
        /// </summary>
        public delegate void ChangeErrorTipEventHandler(int errorCode, int restart = 0);

        private string checkInstallationEnvironment;
        private string installingApp;
        private string installingDriver;
        private string installFinish;
        private string checkUninstallationEnvironment;
        private string uninstalling;

        /// <summary>
        /// These strings are read from application resources as field initializers, before the
        /// constructor body runs; a key missing from the resources yields null.
        /// </summary>
        private string tip = (string)Application.Current.Resources["Tip"];
        private string cancel = (string)Application.Current.Resources["Cancel"];
        private string retry = (string)Application.Current.Resources["Retry"];
        private string errorDuringInstalling = (string)Application.Current.Resources["ErrorDuringInstalling"];

        /// <summary>
        /// Static multicast delegate that InstallFailedViewModel and UninstallFailedViewModel
        /// instances add themselves to. ApplyComplete calls Invoke on it whenever apply fails, so a
        /// subscriber must exist before then, or Invoke on null throws NullReferenceException.
        /// </summary>
        public static ChangeErrorTipEventHandler changeErrorTip;

        /// <summary>
        /// Set to true only by a successful apply that reports a restart, and never reset in this
        /// class.
        /// </summary>
        public static bool needReboot = false;

        /// <summary>
        /// Lock object used only while GetViewModel creates the cached instance.
        /// </summary>
        private static object syncObject = new object();

        private string state;
        /// <summary>
        /// cacheProgress and executeProgress hold the engine's latest overall percentages for the
        /// cache and execute phases and are summed when Progress is computed.
        /// </summary>
        private int cacheProgress;
        private int executeProgress;
        /// <summary>
        /// Stays 0 until ApplyPhaseCount fires, and the progress handlers skip their update while
        /// it is 0 to avoid dividing by zero.
        /// </summary>
        private int phaseCount;
        private int progress;
        private string message;

        private Visibility progressPanelVisibility;
        private Visibility launchAndShortCutPanelVisibility;
        private bool launchBtnEnabled;

        // msi安装包计数器
        private int MsiPackageCount = 0;

        /// <summary>
        /// Fetched through InstallViewModel.GetViewModel on every access rather than stored, so
        /// each State check reads whatever that view model currently holds.
        /// </summary>
        private InstallViewModel installViewModel
        {
            get
            {
                return InstallViewModel.GetViewModel();
            }
        }

        private BootstrapperApplicationModel BootstrapperModel
        {
            get
            {
                return BootstrapperApplicationModel.GetBootstrapperAppModel();
            }
        }

        public ProgressPageViewModel()
        {
            BootstrapperModel.LogMessage("ProgressPageViewModel");

            InitialCommand();
            checkInstallationEnvironment = (string)Application.Current.Resources["Msg_CheckInstallationEnvironment"];
            installingApp = (string)Application.Current.Resources["Msg_InstallingApp"];
            installingDriver = (string)Application.Current.Resources["Msg_InstallingDriver"];
            installFinish = (string)Application.Current.Resources["Msg_InstallFinish"];
            checkUninstallationEnvironment = (string)Application.Current.Resources["Msg_CheckUninstallationEnvironment"];
            uninstalling = (string)Application.Current.Resources["Msg_Uninstalling"];

            // Shown until package or MSI events replace it with a more specific message.
            Message = checkInstallationEnvironment;

            LaunchBtnEnabled = false;
            ProgressPanelVisibility = Visibility.Visible;

            // Runs last so that the handlers it attaches find the localized strings above already
            // loaded; each constructed instance attaches its own handlers.
            WireUpEventHandlers();
        }

        /// <summary>
        /// Wires up model events to event handlers
        /// </summary>
        private void WireUpEventHandlers()
        {
            BootstrapperModel.LogMessage("installViewModel.State: " + installViewModel.State.ToString());

            // Integer division, so an engine with 5 packages gives 2 and with 1 package gives 0;
            // ExecutePackageComplete counts it down toward 0.
            MsiPackageCount = BootstrapperModel.BootstrapperApplication.Engine.PackageCount / 2;


            BootstrapperModel.BootstrapperApplication.PlanPackageBegin += PlanPackageBegin;
            BootstrapperModel.BootstrapperApplication.PlanComplete += PlanComplete;
            BootstrapperModel.BootstrapperApplication.ApplyComplete += ApplyComplete;

            BootstrapperModel.BootstrapperApplication.ExecutePackageBegin += ExecutePackageBegin;
            BootstrapperModel.BootstrapperApplication.ExecutePackageComplete += ExecutePackageComplete;

            BootstrapperModel.BootstrapperApplication.ApplyPhaseCount += ApplyPhaseCount;
            BootstrapperModel.BootstrapperApplication.CacheAcquireProgress += delegate (object sender, CacheAcquireProgressEventArgs args)
            {
                // A cancel request is answered here even though the progress values below are
                // still updated for this event.
                if (installViewModel.State == InstallState.Cancelled)
                {
                    args.Result = Result.Cancel;
                }
                cacheProgress = args.OverallPercentage;
                if (phaseCount != 0)
                {
                    // The two phase percentages are averaged over the phase count, e.g. cache 100
                    // and execute 50 with phaseCount 2 give Progress 75.
                    Progress = (cacheProgress + executeProgress) / phaseCount;
                }
            };
            BootstrapperModel.BootstrapperApplication.ExecuteProgress += delegate (object sender, ExecuteProgressEventArgs args)
            {
                if (installViewModel.State == InstallState.Cancelled)
                {
                    args.Result = Result.Cancel;
                }
                executeProgress = args.OverallPercentage;
                if (phaseCount != 0)
                {
                    Progress = (cacheProgress + executeProgress) / phaseCount;
                }

                // Once at most one counted package remains and the current package reaches 85
                // percent, closing is disabled; ApplyComplete turns it back on.
                if (MsiPackageCount <= 1 && args.ProgressPercentage >= 85)
                {
                    installViewModel.CloseIsEnabled = false;
                }
            };

            BootstrapperModel.BootstrapperApplication.ExecuteMsiMessage += new EventHandler<ExecuteMsiMessageEventArgs>(BootstrapperApplication_ExecuteMsiMessage);
            BootstrapperModel.BootstrapperApplication.Error += new EventHandler<ErrorEventArgs>(ExecuteError);
            BootstrapperModel.BootstrapperApplication.Progress += BootstrapperApplication_Progress;
            BootstrapperModel.BootstrapperApplication.ExecuteFilesInUse += BootstrapperApplication_ExecuteFilesInUse;
        }

        private void BootstrapperApplication_ExecuteFilesInUse(object sender, ExecuteFilesInUseEventArgs e)
        {
        }

        private void BootstrapperApplication_Progress(object sender, ProgressEventArgs e)
        {
            // Blocks the thread raising the event, polling every 100 ms, so the engine waits while
            // the shared state is Suspend; after that, a Cancelled state cancels the operation.
            while (installViewModel.State == InstallState.Suspend)
            {
                Thread.Sleep(100);
            }
            if (installViewModel.State == InstallState.Cancelled)
            {
                e.Result = Result.Cancel;
            }
        }

        /// <summary>
        /// The first call creates the instance under syncObject, and later calls return the cached
        /// one.
        /// </summary>
        public static ProgressPageViewModel GetViewModel()
        {
            if (viewmodel == null)
            {
                lock (syncObject)
                {
                    viewmodel = new ProgressPageViewModel();
                }
            }

            return viewmodel;
        }

        private void ExecuteError(object sender, ErrorEventArgs e)
        {
            BootstrapperModel.LogMessage("Execute Error...");
            BootstrapperModel.LogMessage(string.Format("Code:{0}", e.ErrorCode));
            BootstrapperModel.LogMessage("Message:" + e.ErrorMessage);
            BootstrapperModel.LogMessage(string.Format("Type:{0}",e.ErrorType));
            BootstrapperModel.LogMessage("PId:" + e.PackageId);
            // Dispatcher.Invoke is synchronous, so the dialog is shown on the UI thread and
            // e.Result is set before this handler returns to the engine.
            CustomBootstrapperApplication.Dispatcher.Invoke(new Action(() => {
                AlertWindow alertWindow = new AlertWindow();
                alertWindow.Owner = CustomBootstrapperApplication.mainWindow;
                alertWindow.DataContext = new AlertWindowViewModel(tip, errorDuringInstalling, cancel, retry,alertWindow);
                // Only an affirmative dialog result changes e.Result to Retry; any other close
                // leaves the result the engine supplied.
                if (alertWindow.ShowDialog() == true)
                {
                    e.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Retry;
                }
            }));
            
        }

        private void BootstrapperApplication_ExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e)
        {
            BootstrapperModel.LogMessage("BootstrapperApplication_ExecuteMsiMessage");
            BootstrapperModel.LogMessage("installViewModel.State: " + installViewModel.State.ToString());
            // Serializes this handler's Message and Result updates with any other code that locks
            // on this instance.
            lock (this)
            {
                // Only ActionStart messages change the text, and only in Uninstall mode;
                // install-mode text comes from ExecutePackageBegin instead.
                if (e.MessageType == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.InstallMessage.ActionStart)
                {
                    string actionName = e.Message;
                    BootstrapperModel.LogMessage("Message: " + actionName);
                    BootstrapperModel.LogMessage("ExecutionMode: " + CustomBootstrapperApplication.executionMode.ToString());
                    if (CustomBootstrapperApplication.executionMode == ExecutionMode.Uninstall)
                    {
                        // An action name containing any of these substrings keeps the "checking
                        // environment" text, and every other action start switches it to the
                        // uninstalling text.
                        if (actionName.Contains("INSTALL") || actionName.Contains("Applying") || actionName.Contains("LaunchConditions") || actionName.Contains("ValidateProductID") || actionName.Contains("CostInitialize"))
                        {
                            Message = checkUninstallationEnvironment;
                        }
                        else
                        {
                            Message = uninstalling;
                        }
                    }
                }

                // The cancel check applies to every MSI message type, not just ActionStart.
                if (installViewModel.State == InstallState.Cancelled)
                {
                    e.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Cancel;
                    BootstrapperModel.LogMessage("BootstrapperApplication_ExecuteMsiMessage:User Cancel Action");
                }
            }
        }

        private void PlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
        {
            BootstrapperModel.LogMessage("PlanPackageBegin");
            BootstrapperModel.LogMessage("installViewModel.State: " + installViewModel.State.ToString());
            // Hides the launch and shortcut panel while a new plan runs; ApplyComplete shows it
            // again after a successful install or upgrade.
            LaunchAndShortCutPanelVisibility = Visibility.Collapsed;
            // The resource key depends on the execution mode, and a mode matching none of the
            // three leaves State unchanged.
            if (CustomBootstrapperApplication.executionMode == ExecutionMode.Install) State = (string)Application.Current.Resources["Installing"];
            else if (CustomBootstrapperApplication.executionMode == ExecutionMode.Uninstall) State = (string)Application.Current.Resources["Uinstalling"];
            else if (CustomBootstrapperApplication.executionMode == ExecutionMode.Upgrade) State = (string)Application.Current.Resources["Upgrading"];
        }

        protected void ExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
        {
            BootstrapperModel.LogMessage("ExecutePackageBegin");
            BootstrapperModel.LogMessage("installViewModel.State: " + installViewModel.State.ToString());
            BootstrapperModel.LogMessage("PackageId: " + e.PackageId);
            // Package ids are matched by substring in a fixed order, so an id containing both
            // "Netfx45" and "Driver" shows the environment check text; an id matching none keeps
            // the current Message.
            if (CustomBootstrapperApplication.executionMode != ExecutionMode.Uninstall)
            {
                if (e.PackageId.Contains("Netfx45"))
                {
                    Message = checkInstallationEnvironment;
                }
                else if (e.PackageId.Contains("Driver"))
                {
                    Message = installingDriver;
                }
                else if ((e.PackageId.EndsWith("AMD64Package")) || (e.PackageId.EndsWith("X86Package")))
                {
                    Message = installingApp;
                }
            }
            
            if (installViewModel.State == InstallState.Cancelled)
            {
                e.Result = Result.Cancel;
                BootstrapperModel.LogMessage("ExecutePackageBegin:User Cancel Action");
            }
        }

        protected void ExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            BootstrapperModel.LogMessage("ExecutePackageComplete");
            BootstrapperModel.LogMessage("installViewModel.State: " + installViewModel.State.ToString());
            BootstrapperModel.LogMessage("PackageId: " + e.PackageId);
            if (installViewModel.State == InstallState.Cancelled)
            {
                e.Result = Result.Cancel;
                BootstrapperModel.LogMessage("ExecutePackageComplete:User Cancel Action");
            }
            // Counts down once per completed package and stops at 0, which feeds the close-button
            // check in the ExecuteProgress handler.
            if (MsiPackageCount > 0)
            {
                MsiPackageCount--;
            }
        }

        private void ApplyPhaseCount(object sender, ApplyPhaseCountArgs e)
        {
            BootstrapperModel.LogMessage("ApplyPhaseCount");
            BootstrapperModel.LogMessage("installViewModel.State: " + installViewModel.State.ToString());
            // Gives the divisor used by both progress handlers for the rest of the apply.
            this.phaseCount = e.PhaseCount;
        }

        protected void PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            // A cancel requested during planning shuts down the UI dispatcher instead of starting
            // the apply phase.
            if (installViewModel.State == InstallState.Cancelled)
            {
                CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
            }
            else
                BootstrapperModel.ApplyAction();
        }

        public void RollBack(object parameter)
        {
            // The state is set before shutdown so that engine callbacks still running see
            // Cancelled and return Result.Cancel.
            installViewModel.State = InstallState.Cancelled;
            CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
        }

        protected void ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            BootstrapperModel.LogMessage("ApplyComplete");
            BootstrapperModel.LogMessage("installViewModel.State: " + installViewModel.State.ToString());
            BootstrapperModel.LogMessage("e.Status: " + e.Status.ToString());
            // Closing is allowed again whatever the outcome, undoing the lock set near the end of
            // execution.
            installViewModel.CloseIsEnabled = true;
            BootstrapperModel.FinalResult = e.Status;
            // This one status value exits the bootstrapper at once with that status, without
            // updating the pages or the shared state.
            if(e.Status==-2147023294)
            {
                BootstrapperModel.Exit(e.Status);
            }
            else if (BootstrapperModel.FinalResult == 0)
            {
                if (e.Restart != ApplyRestart.None)
                {
                    ProgressPageViewModel.needReboot = true;
                }
                if (CustomBootstrapperApplication.executionMode == ExecutionMode.Install || CustomBootstrapperApplication.executionMode == ExecutionMode.Upgrade)
                {
                    LaunchBtnEnabled = true;
                    LaunchAndShortCutPanelVisibility = Visibility.Visible;
                    ProgressPanelVisibility = Visibility.Collapsed;
                    installViewModel.State = InstallState.Applied;
                }
                else
                {
                    installViewModel.State = InstallState.UninstallCompleted;
                }
            }
            else
            {
                // On failure, the subscribed failure pages are told the status before the shared
                // state switches, so their text is set when the failure view appears.
                if (CustomBootstrapperApplication.executionMode == ExecutionMode.Uninstall)
                {
                    changeErrorTip.Invoke(BootstrapperModel.FinalResult);
                    installViewModel.State = InstallState.UninstallFailed;
                }
                else
                {
                    // Install and upgrade failures pass -1 or -2 to say whether the engine asked
                    // for a restart.
                    if (e.Restart == ApplyRestart.None)
                    {
                        changeErrorTip.Invoke(BootstrapperModel.FinalResult, -1);
                    }
                    else
                    {
                        changeErrorTip.Invoke(BootstrapperModel.FinalResult, -2);
                    }
                    
                    installViewModel.State = InstallState.Failed;
                }
            }
        }

        #region Command
        public DelegateCommand RollBackCommand { get; set; }
        public DelegateCommand LaunchCommand { get; set; }
        public DelegateCommand AddPrinterCommand { get; set; }
        /// <summary>
        /// 初始化命令
        /// </summary>
        private void InitialCommand()
        {
            // Only RollBackCommand receives an action here.
            RollBackCommand = new DelegateCommand();
            RollBackCommand.ExecuteAction = RollBack;
        }
        #endregion

        #region View Model Properties

        public string State
        {
            get
            {
                return state;
            }

            set
            {
                // Each setter in this region raises PropertyChanged on every assignment, even when
                // the value is unchanged.
                state = value;
                RaisePropertyChanged("State");
            }
        }

        public int Progress
        {
            get
            {
                return progress;
            }

            set
            {
                progress = value;
                RaisePropertyChanged("Progress");
            }
        }

        public string Message
        {
            get
            {
                return message;
            }

            set
            {
                message = value;
                RaisePropertyChanged("Message");
            }
        }

        public Visibility ProgressPanelVisibility
        {
            get
            {
                return progressPanelVisibility;
            }

            set
            {
                progressPanelVisibility = value;
                RaisePropertyChanged("ProgressPanelVisibility");
            }
        }

        public Visibility LaunchAndShortCutPanelVisibility
        {
            get
            {
                return launchAndShortCutPanelVisibility;
            }

            set
            {
                launchAndShortCutPanelVisibility = value;
                RaisePropertyChanged("LaunchAndShortCutPanelVisibility");
            }
        }

        /// <summary>
        /// 启动应用按钮
        /// </summary>
        public bool LaunchBtnEnabled
        {
            get
            {
                return launchBtnEnabled;
            }

            set
            {
                launchBtnEnabled = value;
                RaisePropertyChanged("LaunchBtnEnabled");
            }
        }
        /// <summary>
        /// Cached instance returned by GetViewModel.
        /// </summary>
        private static ProgressPageViewModel viewmodel;
        #endregion
    }
}

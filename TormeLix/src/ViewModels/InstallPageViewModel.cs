/*
 * Backs the page where the user picks an install folder, sets shortcut and agreement options and
 * starts installation. The folder comes from the registry or from a default under Program Files on
 * the system drive. Every assignment goes through the InstallFolder setter, which validates the
 * path and appends the program name when absent. It records the outcome in isInstallPathValid and,
 * for valid paths, pushes the folder to the Burn variable "InstallFolder". Install relies on that
 * flag and on a disk-space check before planning the Install action. Closing marks the shared
 * InstallViewModel as cancelled, and the Burn ApplyBegin event moves it to Applying.
 */
using TormeLix.Models;
using TormeLix.ViewModels.Common;
using TormeLix.Views;
using TormeLix.Views.Resources.UserControls;
using System;
using System.Security.Principal;
using System.Windows;
using System.Windows.Forms;
using Application = System.Windows.Application;

namespace TormeLix.ViewModels
{
    public class InstallPageViewModel : BaseViewModel
    {
        private string installFolder;
        private string toastText;
        private bool createShortCut;
        private Visibility selectFileVisibility;
        private bool aggreeCheckBoxChecked;

        public DelegateCommand BrowseCommand { get; set; }
        public DelegateCommand InstallCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand ShowSelecFileCommand { get; set; }
        public DelegateCommand HyperLinkBtnCommand { get; set; }

        /// <summary>
        /// Cached instance returned by GetViewModel.
        /// </summary>
        private static InstallPageViewModel viewmodel;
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
        /// <summary>
        /// Field initializers run before the constructor body, so this is already set when the
        /// constructor assigns InstallFolder.
        /// </summary>
        private string SoftWareName = SystemHelper.programName;

        /// <summary>
        /// Starts true. The InstallFolder setter keeps it current, and Install refuses to proceed
        /// while it is false.
        /// </summary>
        private bool isInstallPathValid = true;
        #endregion
        public InstallPageViewModel()
        {
            BootstrapperModel.LogMessage("InstallPageViewModel");
            InitialCommand();
            // The selection panel starts hidden; Show toggles it.
            SeleFileVisibility = Visibility.Collapsed;

            // Assigning through the property also writes "True" into the Burn variable
            // CreateShortCut.
            CreateShortCut = true;

            // An existing install location from the registry takes precedence over the default
            // path.
            string programInstallPath = SystemHelper.GetInstallFolderFromRegistry();
            BootstrapperModel.LogMessage("programInstallPath: " + programInstallPath);
            if (string.IsNullOrEmpty(programInstallPath))
            {
                // With the system directory on C:, this gives "C:\Program
                // Files\Elmevik\<programName>\app"; because one segment already equals
                // programName, the setter leaves it unchanged.
                InstallFolder = System.IO.Path.GetPathRoot(Environment.SystemDirectory) +  @"Program Files\Elmevik\" + SystemHelper.programName+@"\app";
            }
            else
            {
                InstallFolder = programInstallPath;
            }
            // Each new instance adds its own handler to ApplyBegin.
            WireUpEventHandlers();
        }

        /// <summary>
        /// Builds the instance on the first call and then returns the cached one. No lock is taken.
        /// </summary>
        public static InstallPageViewModel GetViewModel()
        {
            if (viewmodel == null)
                viewmodel = new InstallPageViewModel();
            return viewmodel;
        }
        #region 绑定属性
        public Visibility SeleFileVisibility { get => selectFileVisibility; set { selectFileVisibility = value; RaisePropertyChanged("SeleFileVisibility"); } }
        public bool AggreeCheckBoxChecked { get => aggreeCheckBoxChecked; set { aggreeCheckBoxChecked = value; RaisePropertyChanged("AggreeCheckBoxChecked"); } }
        /// <summary>
        /// Setting normalises the folder. Example with program name "Foo": "D:\Tools\" splits into
        /// "D:", "Tools" and "", none equal to "Foo". It becomes "D:\Tools\\Foo", and the doubled
        /// backslash collapses to "D:\Tools\Foo". "D:\Foo\bin" already has a "Foo" segment, so it
        /// is kept as it is.
        /// </summary>
        public string InstallFolder
        {
            get
            {
                return installFolder;
            }
            set
            {
                try
                {
                    bool isValidDir = ValidDir(value);
                    BootstrapperModel.LogMessage("isValidDir: " + isValidDir.ToString());
                    if (isValidDir)
                    {
                        // The segment match is exact and case-sensitive, so "foo" does not count
                        // as the program name.
                        string[] directorys = value.Split('\\');
                        bool hasSoftWareName = false;
                        foreach (string directory in directorys)
                        {
                            if (directory == SoftWareName)
                                hasSoftWareName = true;
                        }

                        string fullPath = string.Empty;
                        if (hasSoftWareName)
                            fullPath = value;
                        else
                            fullPath = value + "\\" + SoftWareName;

                        // Removes one trailing backslash, for a value such as "D:\Foo\" that
                        // already contained the name.
                        if (fullPath.EndsWith("\\"))
                        {
                            fullPath = fullPath.Substring(0, fullPath.Length - 1);
                        }
                        fullPath = fullPath.Replace(@"\\", @"\");
                        installFolder = fullPath;
                        RaisePropertyChanged("InstallFolder");
                        // Only validated paths reach the Burn engine. For an invalid entry the
                        // variable is not updated.
                        SetBurnVariable("InstallFolder", installFolder);
                        isInstallPathValid = true;
                    }
                    else
                    {
                        BootstrapperModel.LogMessage("Invalid Path");
                        // The raw text is still shown so the user can correct it, and the flag
                        // makes Install show the invalid-path message.
                        installFolder = value;
                        RaisePropertyChanged("InstallFolder");
                        isInstallPathValid = false;
                    }
                }
                catch
                {
                    // Any exception during validation or normalisation marks the path invalid. The
                    // stored folder stays unchanged and the view is not notified.
                    isInstallPathValid = false;
                }
            }
        }

        /// <summary>
        /// Every set also forwards the value as "True" or "False" to the Burn variable
        /// CreateShortCut.
        /// </summary>
        public bool CreateShortCut { get => createShortCut; set { createShortCut = value; RaisePropertyChanged("CreateShortCut"); SetBurnVariable("CreateShortCut", createShortCut.ToString()); } }
        public string ToastText { get => toastText; set { toastText = value; RaisePropertyChanged("ToastText"); } }
        #endregion

        #region 命令


        private void InitialCommand()
        {
            BrowseCommand = new DelegateCommand();
            BrowseCommand.ExecuteAction = Browse;

            InstallCommand = new DelegateCommand();
            InstallCommand.ExecuteAction = Install;

            CloseCommand = new DelegateCommand();
            CloseCommand.ExecuteAction = Close;

            ShowSelecFileCommand = new DelegateCommand();
            ShowSelecFileCommand.ExecuteAction = Show;

            HyperLinkBtnCommand = new DelegateCommand();
            HyperLinkBtnCommand.ExecuteAction = OpenHyperLink;
        }

        /// <summary>
        /// Expects "SoftwareLicense" or "PrivacyPolicy" as the parameter; any other string does
        /// nothing. The URL comes from the matching application resource and is handed to
        /// Process.Start. An empty or missing resource is only logged.
        /// </summary>
        public void OpenHyperLink(object parameter)
        {
            string linkType = parameter as string;
            BootstrapperModel.LogMessage("linkType:" + linkType);
            if (linkType.Equals("SoftwareLicense"))
            {
                string softwareLicenseLink = (string)Application.Current.Resources["SoftwareLicenseURL"];
                if (!string.IsNullOrEmpty(softwareLicenseLink))
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(softwareLicenseLink));
                }
                else
                {
                    BootstrapperModel.LogMessage("softwareLicenseLink is null or empty");
                }
            }
            else if (linkType.Equals("PrivacyPolicy"))
            {
                string privacyPolicyLink = (string)Application.Current.Resources["PrivacyPolicyURL"];
                if (!string.IsNullOrEmpty(privacyPolicyLink))
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(privacyPolicyLink));
                }
                else
                {
                    BootstrapperModel.LogMessage("privacyPolicyLink is null or empty");
                }
            }
        }

        /// <summary>
        /// Opens the folder dialog at the current folder. A confirmed choice goes through the
        /// InstallFolder setter, so it is validated and gets the program name appended like typed
        /// input.
        /// </summary>
        public void Browse(object parameter)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.SelectedPath = InstallFolder;
            
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                InstallFolder = dlg.SelectedPath;
            }
        }
        public void Install(object parameter)
        {
            // Clearing ToastText first removes any earlier message.
            ToastText = "";

            if (!isInstallPathValid)
            {
                ToastText = (string)Application.Current.Resources["InvalidInstallPath"];
            }
            else
            {
                string message;
                // When space is short, CheckDiskSpace returns false with an explanatory message.
                // That message gets a resource suffix and is shown in a one-button dialog owned by
                // the main window, and nothing is planned.
                bool enoughdisk = SystemHelper.CheckDiskSpace(InstallFolder, out message);
                if (!enoughdisk)
                {
                    message = message + (string)Application.Current.Resources["NotEnoughFreeSizeMsg3"];


                    string title = (string)Application.Current.Resources["NotEnoughFreeSizeTitle"];
                    string know = (string)Application.Current.Resources["Know"];
                    var dialog = new AlertWindow();
                    dialog.Owner = CustomBootstrapperApplication.mainWindow;
                    dialog.DataContext = new AlertWindowViewModel(title, message, know, dialog);
                    dialog.ShowDialog();
                }
                else
                {
                    // Planning is the last step and nothing here waits for it. Progress is
                    // signalled later through the ApplyBegin handler.
                    BootstrapperModel.PlanAction(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Install);
                }
            }
        }

        public void Close(object parameter)
        {
            // The state is set to Cancelled before the dispatcher shuts down, so observers of
            // InstallViewModel see the cancellation.
            installViewModel.State = InstallState.Cancelled;
            CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
        }

        /// <summary>
        /// Only Collapsed switches to Visible; Visible or Hidden switches to Collapsed.
        /// </summary>
        public void Show(object parameter)
        {
            if (SeleFileVisibility == Visibility.Collapsed)
                SeleFileVisibility = Visibility.Visible;
            else
                SeleFileVisibility = Visibility.Collapsed;
        }
        #endregion

        #region Burn 事件
        /// <summary>
        /// Burn raises this when it starts applying the plan. The shared InstallViewModel state
        /// becomes Applying, which its Close command treats as a run that needs confirmation to
        /// cancel.
        /// </summary>
        protected void ApplyBegin(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ApplyBeginEventArgs e)
        {
            BootstrapperModel.LogMessage("ApplyBegin");
            installViewModel.State = InstallState.Applying;
        }
        private void WireUpEventHandlers()
        {
            BootstrapperModel.BootstrapperApplication.ApplyBegin += ApplyBegin;
        }
        #endregion

        #region 其他功能函数
        /// <summary>
        /// Returns false for anything that throws. FileInfo and GetFullPath are built so that
        /// malformed paths throw here. The pattern needs a letter followed by a colon somewhere in
        /// the text. The first three characters must then name an existing directory: "D:\Tools"
        /// checks "D:\". A two-character value such as "D:" makes Substring throw and so returns
        /// false.
        /// </summary>
        public bool ValidDir(string path)
        {
            try
            {
                BootstrapperModel.LogMessage("ValidDir path: " + path);
                System.IO.FileInfo fi = new System.IO.FileInfo(path);
                string root = System.IO.Path.GetFullPath(path);
                //判断路径合法性：
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"[A-Za-z]:.*");
                if (!r.IsMatch(path))//格式不对；
                {
                    return false;
                }
                if (!System.IO.Directory.Exists(path.Substring(0, 3)))//磁盘或网络驱动器中对应的目录
                {
                    return false;
                }
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Forwards to the model. Values are passed as strings, which is why CreateShortCut
        /// converts its bool first.
        /// </summary>
        public void SetBurnVariable(string variableName, string value)
        {
            BootstrapperModel.SetBurnVariable(variableName, value);
        }
        #endregion
    }
}

/*
 * Runs the setup as a WiX Burn managed bootstrapper application. Run first makes a WPF
 * Application, loads the language strings and the shared style dictionaries, then branches on the
 * display mode Burn was started with. With the full UI it refuses a second setup copy or a running
 * program, checks the system with SystemHelper, wires the detect handlers and pumps the dispatcher
 * until the windows shut it down. Passive and silent runs pick an install folder and check disk
 * space, the silent one planning and applying an install itself, while any other display mode
 * plans an uninstall. The detect handlers share the static executionMode, mainWindow and
 * Dispatcher with each other and with other view models.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using System.Resources;
using System.Reflection;
using System.Windows.Controls;
using System.IO;
using System.Globalization;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

using TormeLix.Models;
using TormeLix.Views;
using TormeLix.Views.Resources.UserControls;

// Tells Burn's managed host which class to create.
[assembly: BootstrapperApplication(typeof(TormeLix.ViewModels.Common.CustomBootstrapperApplication))]

namespace TormeLix.ViewModels.Common
{
    public class CustomBootstrapperApplication : BootstrapperApplication
    {
        /// <summary>
        /// Set only by DetectPackageComplete on the dispatcher thread, so alert windows shown in
        /// Run before detection get a null Owner and center on the screen.
        /// </summary>
        public static MainWindow mainWindow;

        /// <summary>
        /// Held for the whole full-UI session so that a second copy finds the name already taken;
        /// it is released only after Dispatcher.Run returns.
        /// </summary>
        private Mutex mutex;

        /// <summary>
        /// Dispatcher of the thread that calls Run; the detect handlers use it to create and show
        /// windows on that thread, and shutting it down ends the loop started in Run.
        /// </summary>
        public static Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// Output of the named-mutex constructor in full-UI mode: true when this process created
        /// the name. It starts true, so in passive mode the check in DetectBegin never exits.
        /// </summary>
        public static bool firstLaunch = true;

        /// <summary>
        /// Shared mode of the current run, read by other view models such as the failure page.
        /// Passive mode sets Upgrade, and the detect handlers set Uninstall, Install or Downgrade.
        /// </summary>
        public static ExecutionMode executionMode;

        public CustomBootstrapperApplication()
        { }
        protected override void Run()
        {
            Engine.Log(LogLevel.Verbose, "Launching CustomBootstrapperApplication");

            // The bundle name is used for the language folder, the process search and the
            // executable started after a silent install, so it must be set before LanguageManager
            // runs.
            SystemHelper.programName = Engine.StringVariables["WixBundleName"];

            // Captured before any window exists; Dispatcher.Run later pumps this same thread's
            // messages.
            Dispatcher = Dispatcher.CurrentDispatcher;
            // model.FinalResult is the code Engine.Quit reports on the full, passive and silent
            // paths below.
            var model = BootstrapperApplicationModel.GetBootstrapperAppModel(this);

            // Burn hosts this class without a WPF Application; constructing one sets
            // Application.Current, which every resource lookup below depends on.
            if (Application.Current == null)
                new Application();

            // Relative component URIs passed to LoadComponent resolve against ResourceAssembly, so
            // it must point at this assembly before the language file is loaded.
            if (Application.ResourceAssembly == null)
            {
                Application.ResourceAssembly = typeof(CustomBootstrapperApplication).Assembly;
            }

            // Must run before the string lookups below; Know, Tip and every alert text come from
            // the language dictionary it merges.
            LanguageManager();

            // Each style dictionary from the shared styles library is merged into the application
            // resources so windows created later find their styles by key.
            ResourceDictionary controlsDictionary = Application.LoadComponent(new Uri(@"SetupUICommonStylesLib;component/Styles/OtherControlsDictionary.xaml", UriKind.Relative)) as ResourceDictionary;
            Application.Current.Resources.MergedDictionaries.Add(controlsDictionary);

            ResourceDictionary commondDictionary = Application.LoadComponent(new Uri(@"SetupUICommonStylesLib;component/Styles/CommonColorsDictionary.xaml", UriKind.Relative)) as ResourceDictionary;
            Application.Current.Resources.MergedDictionaries.Add(commondDictionary);

            ResourceDictionary buttonDictionary = Application.LoadComponent(new Uri(@"SetupUICommonStylesLib;component/Styles/ButtonDictionary.xaml", UriKind.Relative)) as ResourceDictionary;
            Application.Current.Resources.MergedDictionaries.Add(buttonDictionary);

            ResourceDictionary checkBoxDictionary = Application.LoadComponent(new Uri(@"SetupUICommonStylesLib;component/Styles/CheckBoxDictionary.xaml", UriKind.Relative)) as ResourceDictionary;
            Application.Current.Resources.MergedDictionaries.Add(checkBoxDictionary);

            ResourceDictionary textBoxDictionary = Application.LoadComponent(new Uri(@"SetupUICommonStylesLib;component/Styles/TextBoxDictionary.xaml", UriKind.Relative)) as ResourceDictionary;
            Application.Current.Resources.MergedDictionaries.Add(textBoxDictionary);

            Engine.Log(LogLevel.Verbose, "Command.Display: " + Command.Display.ToString());

            // Button text and title reused by the alert windows in the full-UI and silent
            // branches.
            string know = Application.Current.Resources["Know"] as string;
            string tip = Application.Current.Resources["Tip"] as string;

            if (Command.Display == Display.Full)
            {
                // Asks for initial ownership of a fixed machine-wide name; firstLaunch comes back
                // false when another process already created it, meaning another copy of this
                // setup is running.
                mutex = new Mutex(true, "SolviNixSetup", out firstLaunch);
                if (!firstLaunch)
                {
                    string launchingMessage = Application.Current.Resources["SetupRunning"] as string;

                    AlertWindow alertWindow = new AlertWindow();

                    alertWindow.Owner = mainWindow;
                    alertWindow.DataContext = new AlertWindowViewModel(tip, launchingMessage, know, 0, alertWindow);
                    alertWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    alertWindow.ShowDialog();

                    // Quits without running Detect, so no main window is ever created on this
                    // path.
                    Engine.Quit(model.FinalResult);
                }
                else
                {
                    // Every process named like the bundle is examined; this setup's own process is
                    // skipped by Id if its name matches.
                    Process[] processRunnings = Process.GetProcessesByName(SystemHelper.programName);

                    var currentProcess = Process.GetCurrentProcess();

                    bool pass = true;

                    for (int count = 0; count < processRunnings.Length; count++)
                    {
                        if (currentProcess.Id == processRunnings[count].Id)
                            continue;

                        // Each other process is probed through a mutex named after its process
                        // name plus its Id, e.g. name "App" with Id 4321 gives "App4321"; if that
                        // name already exists the process is taken to be holding it.
                        string procName = processRunnings[count].ProcessName + processRunnings[count].Id.ToString();

                        bool newMutex;

                        Mutex m = new Mutex(true, procName, out newMutex);

                        // Only the first process whose name already exists is handled: either it
                        // is killed or setup stops, and the loop ends at the break or the return.
                        if (!newMutex)
                        {
                            // Only whether the name existed is needed, so the handle is closed
                            // at once.
                            m.Dispose();

                            // A process with no main window title is killed; failures such as
                            // denied access are only logged, and setup goes on.
                            if (string.IsNullOrEmpty(processRunnings[count].MainWindowTitle))
                            {
                                Engine.Log(LogLevel.Verbose, "The process:" + processRunnings[count].Id.ToString() + " has no MainWindowTitle! It is a background process!");

                                //有 没有MainWindow 的进程，判定为后台进程，直接结束( 魔术进程疑似后台进程，且以管理员权限运行，导致exe无法重启(弹出无权限提示) )
                                try
                                {
                                    processRunnings[count].Kill();
                                }
                                catch (Exception ioex)
                                {
                                    Engine.Log(LogLevel.Verbose, "Kill processes error:" + ioex.Message);
                                }
                            }
                            else
                            {
                                // A matching process with a window blocks setup: the user is asked
                                // to exit it and Run returns without detecting.
                                pass = false;

                                string exitMainProcess = Application.Current.Resources["PleaseExitMainProcess"] as string;

                                AlertWindow alertWindow = new AlertWindow();

                                alertWindow.Owner = mainWindow;
                                alertWindow.DataContext = new AlertWindowViewModel(tip, exitMainProcess, know, 0, alertWindow);
                                alertWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                                alertWindow.ShowDialog();

                                Engine.Quit(model.FinalResult);

                                return;
                            }

                            break;
                        }
                        else
                            m.ReleaseMutex();

                        // Reached only when the mutex was newly created and then released; its
                        // handle is closed here.
                        m.Dispose();
                        // Logged for each process whose mutex name did not exist before this
                        // probe.
                        Engine.Log(LogLevel.Verbose, procName + " Pass");
                    }

                    if (pass)
                    {
                        // When SystemHelper.Win7WithKB returns true setup continues and wires the
                        // detect handlers; otherwise Win7KBTipWindow is shown modally and the
                        // engine quits.
                        if (SystemHelper.Win7WithKB())
                        {
                            // The source path is only logged; the version is kept in
                            // SystemHelper.currentVersion for other code to read.
                            string InstallerPath = Engine.StringVariables["WixBundleSourceProcessPath"];
                            Engine.Log(LogLevel.Verbose, "Installer Path: " + InstallerPath);

                            string version = Engine.StringVariables["WixBundleVersion"];
                            Engine.Log(LogLevel.Verbose, "version: " + version);

                            SystemHelper.currentVersion = version;

                            // Handlers must be attached before Engine.Detect below, or the events
                            // that open the main window would pass unhandled.
                            this.WireUpEventHandlers();
                        }
                        else
                        {
                            Win7KBTipWindow win7KBTipWindow = new Win7KBTipWindow();
                            win7KBTipWindow.ShowDialog();

                            Engine.Quit(model.FinalResult);

                            return;
                        }
                    }
                    // DetectPackageComplete queues the main window through BeginInvoke, so it
                    // appears once Dispatcher.Run starts pumping; Run blocks here until the
                    // dispatcher is shut down.
                    Engine.Detect();
                    Dispatcher.Run();

                    // The single-instance name is released only now, so it covers the whole UI
                    // session.
                    mutex?.ReleaseMutex();

                    Engine.Quit(model.FinalResult);
                }
            }
            else if (Command.Display == Display.Passive)
            {
                // Passive: the folder comes from the registry, else from the first command-line
                // argument; with neither, the model exits with code 0 and Run returns.
                Engine.Log(LogLevel.Verbose, "Command.Display: " + Command.Display.ToString());

                string installFolder = SystemHelper.GetInstallFolderFromRegistry();

                string[] args = this.Command.GetCommandLineArgs();

                if (string.IsNullOrEmpty(installFolder))
                {
                    if (args != null && args.Count() > 0)
                    {
                        installFolder = args[0];
                        Engine.Log(LogLevel.Standard, "Use current install path!!! " + installFolder);
                    }
                    else
                    {
                        Engine.Log(LogLevel.Error, "No install path!!! ");
                        BootstrapperApplicationModel.GetBootstrapperAppModel().Exit(0);

                        return;
                    }
                }

                string diskMsg;
                // When CheckDiskSpace returns false, diskMsg holds the start of the message and
                // the resource text is appended to it.
                bool result = SystemHelper.CheckDiskSpace(installFolder, out diskMsg);
                if (!result)
                {
                    Engine.Log(LogLevel.Verbose, "Size Low");

                    diskMsg += Application.Current.Resources["NotEnoughFreeSizeMsg3"] as string;
                    string getMoreDiskTitle = Application.Current.Resources["NotEnoughFreeSizeTitle"] as string;

                    AlertWindow alertWindow = new AlertWindow();

                    alertWindow.Owner = mainWindow;
                    alertWindow.DataContext = new AlertWindowViewModel(getMoreDiskTitle, diskMsg, know, 0, alertWindow);
                    alertWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    alertWindow.ShowDialog();

                    Engine.Log(LogLevel.Verbose, "after runningAlertWindow Show");

                    BootstrapperApplicationModel.GetBootstrapperAppModel().Exit(0);
                }
                else
                {
                    // Upgrade makes DetectPackageComplete plan an install as soon as it opens the
                    // main window, when the package is not present.
                    executionMode = ExecutionMode.Upgrade;
                    // The install page's model hands the folder to Burn, also once the main window
                    // makes its pages.
                    InstallPageViewModel.GetViewModel().InstallFolder = installFolder;
                    this.WireUpEventHandlers();
                }

                // Both branches above reach Detect and the dispatcher loop; Engine.Quit follows
                // once the loop is shut down.
                Engine.Detect();
                Dispatcher.Run();
                Engine.Quit(model.FinalResult);
            }
            else if (Command.Display == Display.None)
            {
                // Silent: no main window, though a low-space alert can still be shown.
                Engine.Log(LogLevel.Verbose, "Command.Display: " + Command.Display.ToString());

                string installFolder;

                string[] args = this.Command.GetCommandLineArgs();

                if (args != null && args.Any())
                {
                    // The first argument may be quoted and end in backslashes, e.g.
                    // "C:\Apps\Tool\" in quotes becomes C:\Apps\Tool.
                    installFolder = (args[0]).Trim('\"').TrimEnd('\\');
                    Engine.Log(LogLevel.Verbose, "CommandLine install folder: " + installFolder);
                }
                else
                {
                    installFolder = SystemHelper.GetInstallFolderFromRegistry();
                    Engine.Log(LogLevel.Verbose, "Registry install folder: " + installFolder);
                }

                if (string.IsNullOrEmpty(installFolder))
                {
                    // With no argument and no registry value, the folder defaults to a fixed path
                    // under Program Files on the system drive, ending in the bundle name and app.
                    installFolder = Path.GetPathRoot(Environment.SystemDirectory) + "Program Files\\Elmevik\\" + SystemHelper.programName + "\\app";

                    Engine.Log(LogLevel.Verbose, "Default install folder: " + installFolder);
                }

                string diskMsg;
                bool result = false;
                // Any exception from the disk check ends setup through the model's Exit with code
                // 0.
                try
                {
                    result = SystemHelper.CheckDiskSpace(installFolder, out diskMsg);
                }
                catch (Exception ex)
                {
                    Engine.Log(LogLevel.Verbose, "error install: " + ex.Message);

                    BootstrapperApplicationModel.GetBootstrapperAppModel().Exit(0);

                    return;
                }

                if (!result)
                {
                    Engine.Log(LogLevel.Verbose, "Size Low");

                    diskMsg += Application.Current.Resources["NotEnoughFreeSizeMsg3"] as string;
                    string getMoreDiskTitle = Application.Current.Resources["NotEnoughFreeSizeTitle"] as string;

                    AlertWindow alertWindow = new AlertWindow();

                    alertWindow.Owner = mainWindow;
                    alertWindow.DataContext = new AlertWindowViewModel(getMoreDiskTitle, diskMsg, know, 0, alertWindow);
                    alertWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    alertWindow.ShowDialog();

                    Engine.Log(LogLevel.Verbose, "after runningAlertWindow Show");

                    BootstrapperApplicationModel.GetBootstrapperAppModel().Exit(0);
                }
                else
                {
                    // Detect runs before the Burn variables are set and the install is planned and
                    // applied.
                    Engine.Detect();

                    // Passes the chosen folder and the shortcut flag to the bundle as Burn
                    // variables before planning.
                    BootstrapperApplicationModel.GetBootstrapperAppModel().SetBurnVariable("InstallFolder", installFolder);
                    BootstrapperApplicationModel.GetBootstrapperAppModel().SetBurnVariable("CreateShortCut", "True");

                    BootstrapperApplicationModel.GetBootstrapperAppModel().PlanAction(LaunchAction.Install);
                    BootstrapperApplicationModel.GetBootstrapperAppModel().ApplyAction();

                    // Attached after ApplyAction; when ApplyComplete fires it starts the installed
                    // program through the shell with the runas verb, and any error is only logged.
                    this.ApplyComplete += (sender, e) =>
                    {
                        try
                        {

                            // Registry folder first, then the install page's folder.
                            string programInstallPath = SystemHelper.GetInstallFolderFromRegistry();

                            if (string.IsNullOrEmpty(programInstallPath))
                                programInstallPath = InstallPageViewModel.GetViewModel().InstallFolder;

                            Engine.Log(LogLevel.Verbose, "programInstallPath:" + programInstallPath);

                            if (!string.IsNullOrEmpty(programInstallPath))
                            {
                                var info = new ProcessStartInfo();
                                info.UseShellExecute = true;
                                info.WorkingDirectory = programInstallPath;
                                // e.g. folder C:\X\app and bundle name Tool give
                                // C:\X\app/Tool.exe.
                                info.FileName = programInstallPath + @"/" + SystemHelper.programName + ".exe";
                                info.Arguments = "";
                                // The runas verb asks Windows to start the program elevated and
                                // takes effect only with UseShellExecute true.
                                info.Verb = "runas";
                                Process.Start(info);
                            }
                        }
                        catch (Exception ex)
                        {
                            Engine.Log(LogLevel.Verbose, ex.Message);
                        }

                    };

                    // In this branch Engine.Quit follows straight after the handler is attached,
                    // with no dispatcher loop.
                    Engine.Quit(model.FinalResult);
                }
            }
            else
            {
                // Any other display mode: a windowless uninstall that quits with the apply status.
                Engine.Log(LogLevel.Verbose, "not Display.Full: ");

                // Attached before Detect and apply so the quit handler is in place when apply
                // finishes.
                ApplyComplete += ApplyCompleted;

                Engine.Detect();

                BootstrapperApplicationModel.GetBootstrapperAppModel().PlanAction(LaunchAction.Uninstall);
                BootstrapperApplicationModel.GetBootstrapperAppModel().ApplyAction();
            }
        }

        /// <summary>
        /// Passes Burn's apply status straight to Engine.Quit, so the exit code reflects the
        /// outcome of the uninstall.
        /// </summary>
        protected void ApplyCompleted(object sender, ApplyCompleteEventArgs e)
        {
            Engine.Quit(e.Status);
        }

        /// <summary>
        /// Called by Run before Engine.Detect in the full and passive paths; each call attaches the
        /// three handlers again, so a second call would run each of them twice.
        /// </summary>
        public void WireUpEventHandlers()
        {
            this.DetectBegin += this.BootstrapperApplication_DetectBegin;
            this.DetectPackageComplete += BootstrapperApplication_DetectPackageComplete;
            this.DetectRelatedBundle += this.BootstrapperApplication_DetectRelatedBundle;
        }

        #region 自定义事件

        /// <summary>
        /// Logs detection; when firstLaunch is false it also exits through the model with code 0.
        /// </summary>
        public void BootstrapperApplication_DetectBegin(object sender, DetectBeginEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "DetectBegin");

            Engine.Log(LogLevel.Verbose, string.Format("Installed {0}", e.Installed));

            if (!firstLaunch)
            {
                Engine.Log(LogLevel.Verbose, "Terminate this process and gives the underlying operating");
                BootstrapperApplicationModel.GetBootstrapperAppModel().Exit(0);
            }

            Engine.Log(LogLevel.Verbose, "Installed: " + e.Installed.ToString());
            Engine.Log(LogLevel.Verbose, "PackageCount: " + e.PackageCount.ToString());
            Engine.Log(LogLevel.Verbose, "Result: " + e.Result.ToString());
        }

        /// <summary>
        /// Only the package for the OS bitness drives the UI; e.g. on 64-bit Windows only
        /// AMD64Package counts, and X86Package events are just logged.
        /// </summary>
        protected void BootstrapperApplication_DetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "PackageId: " + e.PackageId);
            Engine.Log(LogLevel.Verbose, "State: " + e.State.ToString());
            Engine.Log(LogLevel.Verbose, "Status: " + e.Status.ToString());
            Engine.Log(LogLevel.Verbose, "State: " + e.State.ToString());

            string packageID = "X86Package";

            if (SystemHelper.is64BitOperatingSystem)
                packageID = "AMD64Package";

            if (e.PackageId.Equals(packageID, StringComparison.Ordinal))
            {
                // Present means the product is installed, so the window opens in Uninstall mode.
                if (e.State == PackageState.Present)
                {
                    executionMode = ExecutionMode.Uninstall;

                    // BeginInvoke queues the window creation on the dispatcher captured in Run and
                    // returns at once.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        mainWindow = new MainWindow();
                        BootstrapperApplicationModel.GetBootstrapperAppModel().SetWindowHandle(mainWindow);
                        mainWindow.Show();
                    }));
                }
                else
                {
                    // When DetectRelatedBundle has already set Downgrade and shown its alert, no
                    // window is opened.
                    if (executionMode == ExecutionMode.Downgrade)
                        return;

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        mainWindow = new MainWindow();
                        BootstrapperApplicationModel.GetBootstrapperAppModel().SetWindowHandle(mainWindow);

                        // Upgrade, set by the passive path, plans an install right away; any other
                        // mode becomes Install.
                        if (executionMode == ExecutionMode.Upgrade)
                        { BootstrapperApplicationModel.GetBootstrapperAppModel().PlanAction(LaunchAction.Install); }
                        else
                            executionMode = ExecutionMode.Install;

                        mainWindow.Show();

                    }));

                }
            }
        }

        /// <summary>
        /// Logs each related bundle; for a Downgrade operation it sets Downgrade mode, shows an
        /// alert on the dispatcher and quits the engine with 0.
        /// </summary>
        private void BootstrapperApplication_DetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, "BootstrapperApplication_DetectRelatedBundle");
            Engine.Log(LogLevel.Verbose, string.Format("Version: {0}", e.Version));
            Engine.Log(LogLevel.Verbose, "BundleTag: " + e.BundleTag);
            Engine.Log(LogLevel.Verbose, "ProductCode: " + e.ProductCode);
            Engine.Log(LogLevel.Verbose, string.Format("RelationType: {0}", e.RelationType));
            Engine.Log(LogLevel.Verbose, string.Format("Operation: {0}", e.Operation));

            if (e.Operation == RelatedOperation.Downgrade)
            {
                executionMode = ExecutionMode.Downgrade;

                string exist = Application.Current.Resources["HigherVersionExistTip"] as string;

                // Invoke blocks this handler until the user closes the alert, and Engine.Quit runs
                // on the dispatcher thread after that.
                Dispatcher.Invoke(new Action(() =>
                {
                    string tipTitle = Application.Current.Resources["Tip"] as string;
                    string okText = Application.Current.Resources["Know"] as string;

                    AlertWindow alertWindow = new AlertWindow();

                    alertWindow.Owner = mainWindow;
                    alertWindow.DataContext = new AlertWindowViewModel(tipTitle, exist, okText, 0, alertWindow);
                    alertWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    alertWindow.ShowDialog();

                    Engine.Quit(0);
                }));
            }
        }

        /// <summary>
        /// The language is fixed to "zh", so zh-cn is tried first, then en-us, then zh-cn again; an
        /// exception from that last load leaves this method and Run.
        /// </summary>
        private void LanguageManager()
        {
            var currentCulture = CultureInfo.CurrentCulture;
            var currentUiCulture = CultureInfo.CurrentUICulture;

            string language = "zh";

            string LanguageFileName = "";
            switch (language.ToLower())
            {
                case "zh":
                    LanguageFileName = "zh-cn.xaml";
                    System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-CN");
                    System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-CN");
                    break;
                case "ru":
                    LanguageFileName = "ru-ru.xaml";
                    System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture("ru-RU");
                    System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("ru-RU");
                    break;
                case "en":
                default:
                    LanguageFileName = "en-us.xaml";
                    System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                    System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                    break;
            }

            ResourceDictionary languageDictionary = null;

            try
            {
                // e.g. ../../Views/Resources/Languages/<bundle name>/zh-cn.xaml, resolved against
                // ResourceAssembly.
                languageDictionary = Application.LoadComponent(new Uri(@"../../Views/Resources/Languages/" + SystemHelper.programName + "/" + LanguageFileName, UriKind.Relative)) as ResourceDictionary;
            }
            catch (Exception)
            {
                try
                {
                    LanguageFileName = "en-us.xaml";
                    languageDictionary = Application.LoadComponent(new Uri(@"../../Views/Resources/Languages/" + SystemHelper.programName + "/" + LanguageFileName, UriKind.Relative)) as ResourceDictionary;
                    System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                    System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                }
                catch (Exception)
                {
                    LanguageFileName = "zh-cn.xaml";
                    System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-CN");
                    System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-CN");

                    languageDictionary = Application.LoadComponent(new Uri(@"../../Views/Resources/Languages/" + SystemHelper.programName + "/" + LanguageFileName, UriKind.Relative)) as ResourceDictionary;
                }
            }

            // The as cast gives null when the component is not a ResourceDictionary; nothing is
            // merged then, and later string lookups return null.
            if (languageDictionary != null)
            {
                Application.Current.Resources.MergedDictionaries.Add(languageDictionary);
            }
        }

        #endregion
    }


}

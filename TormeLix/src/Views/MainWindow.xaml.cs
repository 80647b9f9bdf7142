/*
 * Hosts the installer's main window, bound to the shared InstallViewModel, and decides from the
 * install state what closing it means. While the install is applying, it suspends the install and
 * asks in an owned AlertWindow whether to cancel. After the install has applied, it may offer a
 * reboot and then shuts down the bootstrapper's dispatcher; in other states it shuts down
 * directly. The prompt strings come from application resources, and a nested converter maps
 * booleans to Visibility for the pages.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using TormeLix.Models;
using TormeLix.ViewModels.Common;
using TormeLix.Views.Resources.UserControls;
using SetupUICommonStylesLib;
using System.Windows.Input;
using TormeLix.ViewModels;
using System.Linq;
using System.ComponentModel;
using System.Security;

namespace TormeLix.Views
{
    /// <summary>
    /// InstallWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region variables

        /// <summary>
        /// Field initializers run before the constructor, so these resources must already be loaded
        /// when the window is created; a missing key gives a null string.
        /// </summary>
        string tip = (string)Application.Current.Resources["Tip"];
        string exitTip = (string)Application.Current.Resources["ExitTip"];
        string rebootTip = (string)Application.Current.Resources["RebootTip"];
        string cancel = (string)Application.Current.Resources["Cancel"];
        string confirm = (string)Application.Current.Resources["Confirm"];
        string rebootLater = (string)Application.Current.Resources["RebootLater"];
        string rebootNow = (string)Application.Current.Resources["RebootNow"];

        #endregion

        #region 构造函数
        public MainWindow()
        {
            // The XAML compiler takes no nested class as an element, so the pages' converter is
            // added before the XAML that reads it as a StaticResource.
            this.Resources.Add("BooleanToVisibilityConverter", new BooleanToVisibilityConverter());
            this.InitializeComponent();
         
            this.DataContext = InstallViewModel.GetViewModel();
        }
        #endregion

        #region 窗口事件
        #region Close
        /// <summary>
        /// Cancel is set whenever no owned window is open, so the window is never closed here by
        /// WPF itself, and the program exits through InvokeShutdown. If an owned window such as an
        /// open alert exists, the close goes ahead and the dispatcher is shut down.
        /// </summary>
        private void InstallView_Closing(object sender, CancelEventArgs e)
        {

            var ownedWindows = OwnedWindows.Cast<Window>().ToArray();
            if (ownedWindows.Length == 0)
            {
                e.Cancel = true;
                var state = InstallViewModel.GetViewModel().State;
                if (state == InstallState.Applying)
                {

                        // State stays Suspend while the prompt is open and is changed again once
                        // the prompt closes.
                        InstallViewModel.GetViewModel().State = InstallState.Suspend;
                        AlertWindow alert = new AlertWindow();
                        alert.Owner = sender as Window;
                        // The alert is handed to its own view model so that the Confirm and Cancel
                        // commands can set its DialogResult.
                        alert.DataContext = new AlertWindowViewModel(tip, exitTip, cancel, confirm, alert);

                        var result = alert.ShowDialog();
                        // Confirm gives true and sets the state to Cancelled, while Cancel or any
                        // other way of closing gives false or null and restores the saved state,
                        // for example Applying; neither branch shuts down, so the window stays
                        // open.
                        if (result.HasValue && result.Value)
                        {
                            InstallViewModel.GetViewModel().State = InstallState.Cancelled;

                        }
                        else
                        {
                            InstallViewModel.GetViewModel().State = state;
                        }

                }
                else if (state == InstallState.Applied)
                {

                    // In the reboot prompt, RebootNow is the OK button and RebootLater is Cancel.
                    if (ProgressPageViewModel.needReboot)
                    {
                        AlertWindow reboot = new AlertWindow();
                        reboot.Owner = this;
                        reboot.DataContext = new AlertWindowViewModel(tip, rebootTip, rebootLater, rebootNow, reboot);
                        var isReboot = reboot.ShowDialog();
                        if (isReboot.HasValue && isReboot.Value)
                        {
                            // Restarts Windows at once: -r reboots, -f forces running applications
                            // closed and -t 0 sets no delay.
                            SystemHelper.Exec("shutdown -r -f -t 0");
                        }

                    }
                    // Runs whether or not a reboot was chosen.
                    CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
                }
                else
                {
                    CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
                }
            }
            else
            {
                CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
            }
        }
        #endregion
        private void minimizeBtn_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void titleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        #endregion



        #region BooleanToVisibilityConverter
        /// <summary>
        /// Shows the element only for true and collapses it for false, null or any value that is
        /// not a boolean.
        /// </summary>
        [System.Windows.Localizability(System.Windows.LocalizationCategory.NeverLocalize)]
        public sealed class BooleanToVisibilityConverter : IValueConverter
        {
            public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
            {
                bool val = false;

                if (value is bool)
                {
                    val = (bool)value;
                }
                else if (value is bool?)
                {
                    bool? nullableVal = (bool?)value;

                    val = (nullableVal.HasValue && nullableVal.Value);
                }

                return (val ? Visibility.Visible : Visibility.Collapsed);
            }

            /// <summary>
            /// Only Visible maps back to true; Hidden, Collapsed and values that are not Visibility
            /// give false.
            /// </summary>
            public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
            {
                if (value is Visibility)
                {
                    Visibility visibility = (Visibility)value;

                    return (visibility == Visibility.Visible);
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion








    }
}

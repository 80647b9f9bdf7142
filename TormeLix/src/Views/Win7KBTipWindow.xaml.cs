/*
 * Shows a tip window about the KB3033929 update, with a download link chosen by the system's
 * bitness. Its OK button ends the whole installer by shutting down the bootstrapper dispatcher
 * instead of only closing this window.
 */
using TormeLix.Models;
using TormeLix.ViewModels;
using TormeLix.ViewModels.Common;
using System.Windows;
using System.Windows.Controls;

namespace TormeLix.Views
{
    /// <summary>
    /// Win7KBTipWindow.xaml 的交互逻辑
    /// </summary>
    public partial class Win7KBTipWindow : Window
    {
        public Win7KBTipWindow()
        {
            InitializeComponent();
        }

        #region 窗口事件
        private void minimizeBtn_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        
        #endregion

        private void KB3033929LINK_Click(object sender, RoutedEventArgs e)
        {
            // Picks the 64-bit or 32-bit download page and starts it as a process, which opens the
            // address with the system's handler for it.
            if(SystemHelper.is64BitOperatingSystem)
            System.Diagnostics.Process.Start("https://www.microsoft.com/download/confirmation.aspx?id=46148");
            else System.Diagnostics.Process.Start("https://www.microsoft.com/download/confirmation.aspx?id=46078");
        }

        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
        }
    }
}

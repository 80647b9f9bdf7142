/*
 * Loads the page's XAML and binds it to the shared ProgressPageViewModel instance, which also
 * holds the reboot flag that the main window reads on close.
 */
using TormeLix.Models;
using TormeLix.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TormeLix.Views
{
    /// <summary>
    /// InstallProgressPage.xaml 的交互逻辑
    /// </summary>
    public partial class InstallProgressPage : UserControl
    {
        public InstallProgressPage()
        {
            InitializeComponent();
            this.DataContext = ProgressPageViewModel.GetViewModel();
        }
    }
}

/*
 * Loads the page's XAML and gives each page instance its own new InstallFailedViewModel, so
 * nothing is shared between instances.
 */
using TormeLix.Models;
using TormeLix.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TormeLix.Views
{
    /// <summary>
    /// InstallFailedPage.xaml 的交互逻辑
    /// </summary>
    public partial class InstallFailedPage : UserControl
    {
        public InstallFailedPage()
        {
            InitializeComponent();
            this.DataContext = new InstallFailedViewModel();
        }
    }
}

/*
 * Loads the page's XAML and gives each page instance its own new UninstallFailedViewModel, so
 * nothing is shared between page instances.
 */
using TormeLix.Models;
using TormeLix.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TormeLix.Views
{
    /// <summary>
    /// UninstallFailedPage.xaml 的交互逻辑
    /// </summary>
    public partial class UninstallFailedPage : UserControl
    {
        public UninstallFailedPage()
        {
            InitializeComponent();
            this.DataContext = new UninstallFailedViewModel();
        }
    }
}

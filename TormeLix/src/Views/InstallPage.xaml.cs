/*
 * Loads the page's XAML and binds it to the shared InstallPageViewModel instance, so values set on
 * that instance elsewhere show here.
 */
using TormeLix.Models;
using TormeLix.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TormeLix.Views
{
    /// <summary>
    /// InstallPage.xaml 的交互逻辑
    /// </summary>
    public partial class InstallPage : UserControl
    {
        public InstallPage()
        {
            InitializeComponent();
            this.DataContext = InstallPageViewModel.GetViewModel();
        }
    }
}

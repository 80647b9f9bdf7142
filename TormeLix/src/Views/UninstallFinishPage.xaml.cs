/*
 * Loads the page's XAML and binds it to the shared FinishViewModel instance, so values set on that
 * instance elsewhere show on this page.
 */
using TormeLix.Models;
using TormeLix.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TormeLix.Views
{
    /// <summary>
    /// UninstallFinishPage.xaml 的交互逻辑
    /// </summary>
    public partial class UninstallFinishPage : UserControl
    {
        public UninstallFinishPage()
        {
            InitializeComponent();
            this.DataContext = FinishViewModel.GetViewModel();
        }
    }
}

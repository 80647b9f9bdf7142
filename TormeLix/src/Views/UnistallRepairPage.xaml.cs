/*
 * Loads the page's XAML and binds it to the shared UnistallRepairViewModel instance, so values set
 * on that instance elsewhere show on this page.
 */
using TormeLix.Models;
using TormeLix.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TormeLix.Views
{
    /// <summary>
    /// UnistallRepairPage.xaml 的交互逻辑
    /// </summary>
    public partial class UnistallRepairPage : UserControl
    {
        public UnistallRepairPage()
        {
            InitializeComponent();
            this.DataContext = UnistallRepairViewModel.GetViewModel();
        }
    }
}

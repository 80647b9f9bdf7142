/*
 * Loads the page's XAML and binds it to the shared FinishPageViewModel instance, so values set on
 * that instance elsewhere show here.
 */
using TormeLix.Models;
using TormeLix.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TormeLix.Views
{
    /// <summary>
    /// FinishPage.xaml 的交互逻辑
    /// </summary>
    public partial class FinishPage : UserControl
    {
        public FinishPage()
        {
            InitializeComponent();
            this.DataContext = FinishPageViewModel.GetViewModel();
        }
    }
}

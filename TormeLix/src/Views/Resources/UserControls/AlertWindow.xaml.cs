/*
 * Code-behind for the alert dialog window; it only loads its XAML-defined content through
 * InitializeComponent.
 */
using TormeLix.ViewModels.Common;
using System.Windows;
using System.Windows.Controls;

namespace TormeLix.Views.Resources.UserControls
{
    /// <summary>
    /// AlertWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AlertWindow : Window
    {
        public AlertWindow()
        {
            this.InitializeComponent();


        }
    }
}

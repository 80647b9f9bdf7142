/*
 * Builds the window from its XAML, and its navigation and assembly-resolve handlers take no action
 * of their own.
 */
using TormeLix.Models;
using TormeLix.ViewModels;
using TormeLix.ViewModels.Common;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace TormeLix.Views
{
    /// <summary>
    /// AddPrinterWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AddPrinterWindow : Window
    {
        #region
        public AddPrinterWindow(Window window)
        {

            this.InitializeComponent();
           
          
        }
        #endregion



        #region frame 导航事件

        /// <summary>
        /// Leaves the event arguments untouched, so any navigation it receives goes ahead.
        /// </summary>
        private void NavigationService_Navigating(object sender, NavigatingCancelEventArgs e)
        {
        }

        /// <summary>
        /// Returning null tells the runtime this handler cannot supply the requested assembly.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return null;
        }
        #endregion
    }
}

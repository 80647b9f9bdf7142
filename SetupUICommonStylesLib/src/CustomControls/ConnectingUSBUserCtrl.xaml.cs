/*
 * Hosts the ConnectingUSBUserCtrl markup, and its constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace SetupUICommonStylesLib.CustomControls
{
    /// <summary>
    /// Interaction logic for ConnectingUSBUserCtrl.xaml
    /// </summary>
    public partial class ConnectingUSBUserCtrl : UserControl
    {
        public ConnectingUSBUserCtrl()
        {
            InitializeComponent();
        }
    }
}

/*
 * Declares the WiFiChangeWindow type as a TemplatedWindow with an empty parameterless constructor.
 */
using SetupUICommonStylesLib.BaseControls;
using SetupUICommonStylesLib.Common;
using System.Windows;

namespace SetupUICommonStylesLib.MsgWindows
{
    /// <summary>
    /// WiFiChangeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WiFiChangeWindow : TemplatedWindow
    {
        public WiFiChangeWindow()
        {
        }
    }
}

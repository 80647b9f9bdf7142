/*
 * Sets up a prompt dialog owned by the application's main window, which covers the main window's
 * content while it is loaded and removes the cover when it is unloaded. Closing reactivates the
 * owner. AllowsTransparency is turned on when GlobalMembers.DwmIsCompositionEnabled() returns
 * false; this happens in the constructor, before the window is shown, as WPF requires.
 */
using SetupUICommonStylesLib.BaseControls;
using SetupUICommonStylesLib.Common;
using System.Windows;

namespace SetupUICommonStylesLib.MsgWindows
{
    /// <summary>
    /// PromptWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PromptWindow : TemplatedWindow
    {
        public PromptWindow()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow; //设置所属窗体
            this.Loaded += (sender, e) => //Simulate模糊效果
            {
                Application.Current.MainWindow.ShowContentCoverBorder(true);
            };
            this.Unloaded += (sender, e) =>
            {
                Application.Current.MainWindow.ShowContentCoverBorder(false);
            };
            this.Closing += (sender, e) =>
            {
                this.Owner?.Activate();
            };
            //Windows8上bug Win8之前version<6.2
            if (!Common.GlobalMembers.DwmIsCompositionEnabled())
            {
                this.AllowsTransparency = true;
            }
        }
    }
}

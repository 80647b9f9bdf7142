/*
 * Sets up a prompt dialog with a title image, owned by the main window, which covers the main
 * window's content while it is loaded and removes the cover when it is unloaded. Closing
 * reactivates the owner, and AllowsTransparency is turned on when DWM composition is reported as
 * off.
 */
using SetupUICommonStylesLib.BaseControls;
using SetupUICommonStylesLib.Common;
using System;
using System.Windows;

namespace SetupUICommonStylesLib.MsgWindows
{
    /// <summary>
    /// PromptWindowWithImage.xaml 的交互逻辑
    /// </summary>
    public partial class PromptWindowWithImage : TemplatedWindow
    {
        public PromptWindowWithImage(bool isOKIcon = true)
        {
            InitializeComponent();
            // True, the default, shows the completed image, and false shows the failed one; both
            // are relative URIs resolved against the running application, so those files must be
            // part of it.
            if (isOKIcon)
            {
                TitleImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Views/Resources/Images/completed.png", UriKind.Relative));
            }
            else
            {
                TitleImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Views/Resources/Images/failed.png", UriKind.Relative));
            }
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

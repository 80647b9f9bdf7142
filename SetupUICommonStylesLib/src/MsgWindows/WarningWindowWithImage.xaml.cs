/*
 * Sets up a warning dialog with an image, owned by the main window, which covers the main window's
 * content while it is loaded and removes the cover when it is unloaded. Closing reactivates the
 * owner, and AllowsTransparency is set when DWM composition is off. Unlike WarningWindow, this
 * class assigns no DataContext.
 */
using SetupUICommonStylesLib.BaseControls;
using SetupUICommonStylesLib.Common;
using System.Windows;

namespace SetupUICommonStylesLib.MsgWindows
{
    /// <summary>
    /// WarningWindowWithImage.xaml 的交互逻辑
    /// </summary>
    public partial class WarningWindowWithImage : TemplatedWindow
    {
        public WarningWindowWithImage()
        {
            InitializeComponent();

            //主窗体为Owner
            this.Owner = Application.Current.MainWindow;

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

/*
 * Sets up a warning dialog owned by the main window with its own ActionWindowViewModel; it covers
 * the main window's content while loaded and reactivates the owner when closing.
 */
using SetupUICommonStylesLib.BaseControls;
using SetupUICommonStylesLib.Common;
using System.Windows;

namespace SetupUICommonStylesLib.MsgWindows
{
    public partial class WarningWindow : TemplatedWindow
    {
        public WarningWindow()
        {
            InitializeComponent();
            //主窗体为Owner
            this.Owner = Application.Current.MainWindow;
            // Creating this model reassigns MsgWindowManager.createActionWindow, so any content
            // sent after this point goes to this window's model.
            this.DataContext = new ActionWindowViewModel();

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

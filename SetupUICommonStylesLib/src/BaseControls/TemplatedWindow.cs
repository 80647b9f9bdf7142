using System.Windows;

namespace SetupUICommonStylesLib.BaseControls
{
    /// <summary>
    /// Base window of the library's dialogs: borderless, so that a dialog may turn on
    /// AllowsTransparency, centred on its owner and kept out of the taskbar.
    /// </summary>
    public class TemplatedWindow : Window
    {
        public TemplatedWindow()
        {
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.ShowInTaskbar = false;
        }
    }
}

using SetupUICommonStylesLib.CustomControls;
using System.Runtime.InteropServices;
using System.Windows;

namespace SetupUICommonStylesLib.Common
{
    public static class GlobalMembers
    {
        /// <summary>
        /// Whether desktop composition is on. Where it is off the dialogs draw themselves with
        /// AllowsTransparency.
        /// </summary>
        [DllImport("dwmapi.dll", PreserveSig = false)]
        public static extern bool DwmIsCompositionEnabled();

        /// <summary>
        /// Whether windows are drawn the normal way, through desktop composition.
        /// </summary>
        public static bool IsNormal()
        {
            return DwmIsCompositionEnabled();
        }

        /// <summary>
        /// Shows or hides the cover over the window's content: the first BorderMask in its logical
        /// tree. A window that holds none is left as it is.
        /// </summary>
        public static void ShowContentCoverBorder(this Window window, bool show)
        {
            BorderMask cover = FindBorderMask(window);
            if (cover != null)
            {
                cover.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private static BorderMask FindBorderMask(DependencyObject parent)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                BorderMask cover = child as BorderMask;
                if (cover == null && child is DependencyObject)
                {
                    cover = FindBorderMask((DependencyObject)child);
                }
                if (cover != null)
                {
                    return cover;
                }
            }
            return null;
        }
    }
}

/*
 * Defines a user control that exposes a mask brush and a corner margin as dependency properties
 * and binds its own XAML to itself. The brush default comes from the application's
 * "MaskBorderBackground" resource and is read once, when the type is first used. Each instance
 * also records the GlobalMembers.IsNormal() result when it is constructed.
 */
using SetupUICommonStylesLib.Common;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace SetupUICommonStylesLib.CustomControls
{
    /// <summary>
    /// BorderMask.xaml 的交互逻辑
    /// </summary>
    public partial class BorderMask : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name; when nothing has subscribed, the null check
        /// makes this a no-op.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public SolidColorBrush BackgroundE
        {
            get { return (SolidColorBrush)this.GetValue(BackgroundEProperty); }
            set { SetValue(BackgroundEProperty, value); }
        }

        public static readonly DependencyProperty BackgroundEProperty;


        public Thickness MarginForRoundedCornerE
        {
            get { return (Thickness)this.GetValue(MarginForRoundedCornerEProperty); }
            set { SetValue(MarginForRoundedCornerEProperty, value); }
        }

        public static readonly DependencyProperty MarginForRoundedCornerEProperty;

        public bool IsNormal { set; get; }

        static BorderMask()
        {
            SolidColorBrush maskBackground = (SolidColorBrush)Application.Current.Resources["MaskBorderBackground"];
            // A static constructor runs once, so Application.Current and its resources must exist
            // before the first BorderMask is created; later resource changes do not alter this
            // default.
            BackgroundEProperty = DependencyProperty.Register("BackgroundEProperty", typeof(SolidColorBrush), typeof(BorderMask), new PropertyMetadata(maskBackground));
            MarginForRoundedCornerEProperty = DependencyProperty.Register("MarginForRoundedCornerEProperty", typeof(Thickness), typeof(BorderMask), new PropertyMetadata(new Thickness(24)));
        }

        public BorderMask()
        {
            InitializeComponent();

            // Binding to itself lets the XAML read BackgroundE, MarginForRoundedCornerE and
            // IsNormal without an outside view model; IsNormal raises no notification, so bindings
            // see only the value set below.
            this.DataContext = this;

            this.IsNormal = Common.GlobalMembers.IsNormal();
        }
    }
}

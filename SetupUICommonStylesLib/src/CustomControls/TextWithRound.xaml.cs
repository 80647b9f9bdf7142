/*
 * Defines a user control whose XAML is loaded in the constructor and whose appearance is driven by
 * three dependency properties: a string value, a dot brush, and a font size held as text. None of
 * the registrations has a change callback, so setting these properties runs no code in this class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SetupUICommonStylesLib.CustomControls
{
    /// <summary>
    /// Interaction logic for TextWithRound.xaml
    /// </summary>
    public partial class TextWithRound : UserControl
    {
        public TextWithRound()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty ValueEProperty = DependencyProperty.Register
        (
                                "ValueE",
                                typeof(string),
                                typeof(TextWithRound),
                                new PropertyMetadata(string.Empty)
        );

        public string ValueE
        {
            get { return (string)GetValue(ValueEProperty); }
            set { SetValue(ValueEProperty, value); }
        }

        /// <summary>
        /// The default brush is read from application resources only once, when this static field
        /// is initialised. The Foreground_Common_3 resource must therefore already be in
        /// Application.Current.Resources at that point, and replacing that resource later does not
        /// change the default.
        /// </summary>
        public static readonly DependencyProperty DotBrushEProperty = DependencyProperty.Register
        (
                                "DotBrushE",
                                typeof(SolidColorBrush),
                                typeof(TextWithRound),
                                new PropertyMetadata((SolidColorBrush)Application.Current.Resources["Foreground_Common_3"])
        );

        public SolidColorBrush DotBrushE
        {
            get { return (SolidColorBrush)GetValue(DotBrushEProperty); }
            set { SetValue(DotBrushEProperty, value); }
        }

        /// <summary>
        /// Registered as a string with the default "12" rather than as a numeric font size.
        /// </summary>
        public static readonly DependencyProperty IFontSizeProperty = DependencyProperty.Register
        (
                                "IFontSize",
                                typeof(string),
                                typeof(TextWithRound),
                                new PropertyMetadata("12")
        );

        public string IFontSize
        {
            get { return (string)GetValue(IFontSizeProperty); }
            set { SetValue(IFontSizeProperty, value); }
        }
    }
}

using System;
using System.Windows;
using System.Windows.Data;

namespace TormeLix.Views.HelpClass
{
    class IntToStrConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A null binding value yields empty text; any other value becomes its ToString() text.
            if (value == null)
                return string.Empty;
            else
            {
                return value.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Empty or non-numeric text gives UnsetValue, so the binding leaves its source as it is.
            int number;
            return int.TryParse((string)value, out number) ? number : DependencyProperty.UnsetValue;
        }
    }
}

using System;
using System.Windows.Data;

namespace TormeLix.Views.HelpClass
{
    class IntToStrConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A null binding value yields the boolean false rather than a string; any other value
            // becomes its ToString() text.
            if (value == null)
                return false;
            else
            {
                string Value = value.ToString();
                return Value;
            }
        }

        public object ConvertBack(object value, Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            string Value = (string)value;
            // Empty or non-numeric text makes int.Parse throw, so ConvertBack succeeds only for
            // whole-number text.
            return int.Parse(Value);
        }
    }
}

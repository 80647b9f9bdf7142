/*
 * Supplies two multi-value converters for an IP address entry form. One picks a border brush from
 * four bound flags, and the other decides whether the submit button is enabled from the chosen
 * network mode and five address field statuses. Both return fallback values when the values array
 * has the wrong length, and neither supports converting back.
 */
using System;
using System.Windows.Data;
using System.Windows;
using SetupUICommonStylesLib.ViewModels;
using SetupUICommonStylesLib.ViewModels.SubViewModels;

namespace SetupUICommonStylesLib.CustomControls
{
    public class IPAddrFrameMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length != 4)
                return Application.Current.FindResource("BorderBrush_IPAdrBoxGray");
            // Any single true flag selects the highlight brush, so {false, true, false, false}
            // gives MainBrushInApp, while all false gives the gray border.
            if ((bool)values[0] || (bool)values[1] || (bool)values[2] || (bool)values[3])
                return Application.Current.FindResource("MainBrushInApp");
            return Application.Current.FindResource("BorderBrush_IPAdrBoxGray");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Expects values[0] and values[1] as NetspecifyType and values[2] through values[6] as
    /// AddrStatus, and returns a bool.
    /// </summary>
    public class IPSubmitButtonStateValueConverter : IMultiValueConverter
    { 
        //Button이 enable이 되느냐 안되느냐를 만드는 Converter
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Auto = 0, Specify = 1
            if (values == null || values.Length != 7)
                return false;
            //만약 자동인데 auto가 눌렸다고 신호가 온 경우, true
            if ((NetspecifyType)values[0] == NetspecifyType.Auto && (NetspecifyType)values[1] == NetspecifyType.Auto)
                return true;
            // With both modes set to Specify, fields 2 to 5 must each be VALID, while field 6
            // passes with any status other than INVALID.
            if ((NetspecifyType)values[0] == NetspecifyType.Specify && (NetspecifyType)values[1] == NetspecifyType.Specify)
            {
                if ((IpAddressViewModel.AddrStatus)values[2] == IpAddressViewModel.AddrStatus.VALID &&
                   (IpAddressViewModel.AddrStatus)values[3] == IpAddressViewModel.AddrStatus.VALID &&
                   (IpAddressViewModel.AddrStatus)values[4] == IpAddressViewModel.AddrStatus.VALID &&
                   (IpAddressViewModel.AddrStatus)values[5] == IpAddressViewModel.AddrStatus.VALID &&
                   (IpAddressViewModel.AddrStatus)values[6] != IpAddressViewModel.AddrStatus.INVALID)
                    return true;
                else
                    return false;
            }
            // The mode pair Auto then Specify checks only fields 5 and 6 by the same rules, and
            // the pair Specify then Auto falls through to false.
            if ((NetspecifyType)values[0] == NetspecifyType.Auto && (NetspecifyType)values[1] == NetspecifyType.Specify)
            {
                if ((IpAddressViewModel.AddrStatus)values[5] == IpAddressViewModel.AddrStatus.VALID &&
                   (IpAddressViewModel.AddrStatus)values[6] != IpAddressViewModel.AddrStatus.INVALID)
                    return true;
                else
                    return false;
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public enum NetspecifyType
        {
            Auto = 0,
            Specify = 1,
        }
    }
}

/*
 * Provides two attached bool properties that let a binding or style move keyboard focus into a
 * TextBox by setting them to true. Each change callback casts its target to TextBox and calls
 * Focus only when the new value is true, and the general one also clears a whole-text selection.
 * Because the callbacks run only when the value changes, a caller must set the property back to
 * false before setting it to true will focus again.
 */
using System.Windows;
using System.Windows.Controls;

namespace SetupUICommonStylesLib.CustomControls
{
    public class FocusChangeExtension
    {
        #region 공용함수

        public static readonly DependencyProperty IsFocusedProperty =
        DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusChangeExtension), new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBox uie = (TextBox)d;
            if ((bool)e.NewValue)
            {
                uie.Focus();
                // When at least three characters are all selected, for example "abc" fully
                // selected, the caret moves to index 3, which leaves no selection.
                if (uie.Text.Length >= 3 && uie.Text == uie.SelectedText) uie.CaretIndex = uie.Text.Length;
            }
        }
        #endregion
        #region WiFi SSID 입력 Box

        public static readonly DependencyProperty SSIDIsFocusedProperty =
        DependencyProperty.RegisterAttached("SSIDIsFocused", typeof(bool), typeof(FocusChangeExtension), new UIPropertyMetadata(false, OnIsSSIDFocusedPropertyChanged));

        public static bool GetSSIDIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(SSIDIsFocusedProperty);
        }

        public static void SetSSIDIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(SSIDIsFocusedProperty, value);
        }

        private static void OnIsSSIDFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBox uie = (TextBox)d;
            if ((bool)e.NewValue)
            {
                uie.Focus();
            }
        }
        #endregion

    }
}

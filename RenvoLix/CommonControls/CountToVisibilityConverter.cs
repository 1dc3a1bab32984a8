/*
 * Binding converter that shows an element only when a count is zero: 0 gives Visible, and any
 * other integer, such as 3, gives Hidden, which keeps the element's layout space. ConvertBack
 * throws, so bindings must be one-way.
 */
namespace RenvoLix.CommonControls
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class CountToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(Visibility))
            {
                throw new InvalidOperationException("The target must be a Visibility!");
            }

            // Parses the value's text, so a non-integer value throws FormatException and a null
            // value throws NullReferenceException.
            int val = int.Parse(value.ToString());

            return val == 0 ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
} // End of namespace RenvoLix.CommonControls

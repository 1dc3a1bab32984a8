/*
 * Inverse of CountToVisibilityConverter: a count of 0 gives Hidden and any other integer gives
 * Visible, so 5 gives Visible. A target type other than Visibility throws, and ConvertBack throws
 * NotSupportedException, so bindings must be one-way.
 */
namespace RenvoLix.CommonControls
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class CountToVisibility_ReverseConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(Visibility))
            {
                throw new InvalidOperationException("The target must be a Visibility!");
            }

            int val = int.Parse(value.ToString());

            return val == 0 ? Visibility.Hidden : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

} // End of namespace RenvoLix.CommonControls

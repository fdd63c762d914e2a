/*
 * WPF value converter that maps a bool to one of two configurable values of type T, and maps those
 * values back to a bool.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Basket2.Modules.Utils
{
    public class BoolToValueConverter<T> : IValueConverter
    {
        public T FalseValue { get; set; }
        public T TrueValue { get; set; }

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // A null source counts as false; any non-null value must be a bool, or the cast throws
            // InvalidCastException.
            if (value == null)
                return FalseValue;

            return (bool)value ? TrueValue : FalseValue;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Gives true only when the target value equals TrueValue; null and every other value,
            // not only FalseValue, give false.
            return value == null ? false : value.Equals(TrueValue);
        }
    }

    /// <summary>
    /// Closed subclasses that fix T to string and to object; they add no members.
    /// </summary>
    public class BoolToStringConverter : BoolToValueConverter<string>
    { }

    public class BoolToObjectConverter : BoolToValueConverter<object>
    { }
}

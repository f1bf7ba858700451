using System;
using System.Globalization;
using Xamarin.Forms;

namespace Errezetak.Converters
{
    /// <summary>
    /// Shows a recipe's Starts as its rating text with one decimal, for example "4,5".
    /// </summary>
    public class StarsToStringConverter : IValueConverter
    {
        private static readonly CultureInfo SPANISH = new CultureInfo("es");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((double)value).ToString("0.0", SPANISH);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

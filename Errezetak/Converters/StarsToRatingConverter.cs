using System;
using System.Globalization;
using Xamarin.Forms;

namespace Errezetak.Converters
{
    /// <summary>
    /// Turns a recipe's Starts into the rating the stars show, rounded to the nearest half star.
    /// </summary>
    public class StarsToRatingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Math.Round((double)value * 2, MidpointRounding.AwayFromZero) / 2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

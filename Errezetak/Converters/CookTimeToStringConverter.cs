/*
 * Turns a cook time in minutes into a labelled display string for binding: a positive value
 * becomes hours and minutes, or minutes alone, and zero or a negative value becomes a dash.
 * Converting back always gives null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Errezetak.Converters
{
    public class CookTimeToStringConverter : IValueConverter
    {
        private const string LABEL_COOK_TIME = "Tiempo de horneado/cocinar: {0}";
        private const string LABEL_TIME_HOUR_MINUTES = "{0}h {1}m";
        private const string LABEL_TIME_MINUTES = "{0}m";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed as int. For example, 90 gives TotalHours 1.5, which is cast
            // down to 1, so the text shows "1h 30m"; 45 gives "45m".
            if ((int)value > 0) {
                TimeSpan cookTime = new TimeSpan(0, (int)value, 0);
                return cookTime.TotalHours >= 1 ? 
                    String.Format(LABEL_COOK_TIME, String.Format(LABEL_TIME_HOUR_MINUTES, (int)cookTime.TotalHours, cookTime.Minutes)) :
                    String.Format(LABEL_COOK_TIME, String.Format(LABEL_TIME_MINUTES, cookTime.Minutes));
            }
            return String.Format(LABEL_COOK_TIME, "-");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

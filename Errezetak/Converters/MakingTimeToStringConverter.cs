/*
 * Formats a preparation time given in minutes as a Spanish label. From one hour up it shows hours
 * and minutes, below that minutes alone, and for zero or negative input a dash.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Errezetak.Converters
{
    public class MakingTimeToStringConverter : IValueConverter
    {
        private const string LABEL_MAKING_TIME = "Tiempo de preparación: {0}";
        private const string LABEL_TIME_HOUR_MINUTES = "{0}h {1}m";
        private const string LABEL_TIME_MINUTES = "{0}m";
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int, or the cast throws.
            if ((int)value > 0)
            {
                // TimeSpan splits the minutes, so 135 gives TotalHours 2.25 and Minutes 15, which
                // reads 2h 15m.
                TimeSpan time = new TimeSpan(0, (int)value, 0);
                if (time.TotalHours >= 1)
                {
                    // The cast truncates TotalHours, dropping the fraction that Minutes already
                    // shows.
                    return string.Format(LABEL_MAKING_TIME, string.Format(LABEL_TIME_HOUR_MINUTES, (int)time.TotalHours, time.Minutes));
                }
                return string.Format(LABEL_MAKING_TIME, string.Format(LABEL_TIME_MINUTES, time.Minutes));
            }
            else
            {
                return string.Format(LABEL_MAKING_TIME, "-");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

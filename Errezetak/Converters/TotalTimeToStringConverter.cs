/*
 * Formats a total time given in minutes as a Spanish label, using the same rules as the
 * preparation-time converter. It shows hours and minutes from one hour up, minutes alone below
 * that, and a dash for zero or negative input.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Errezetak.Converters
{
    public class TotalTimeToStringConverter : IValueConverter
    {
        private const string LABEL_TOTAL_TIME = "Tiempo total: {0}";
        private const string LABEL_TIME_HOUR_MINUTES = "{0}h {1}m";
        private const string LABEL_TIME_MINUTES = "{0}m";
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((int)value > 0)
            {
                // Building the TimeSpan from minutes makes TotalHours and Minutes consistent, so
                // 75 gives 1.25 hours and 15 minutes.
                TimeSpan time = new TimeSpan(0, (int)value, 0);
                if (time.TotalHours >= 1)
                {
                    // At exactly 60 minutes, TotalHours is 1 and Minutes is 0, so the label reads
                    // 1h 0m.
                    return string.Format(LABEL_TOTAL_TIME, string.Format(LABEL_TIME_HOUR_MINUTES, (int)time.TotalHours, time.Minutes));
                }
                else
                {
                    // Under an hour, Minutes equals the whole input, so 45 gives 45m.
                    return string.Format(LABEL_TOTAL_TIME, string.Format(LABEL_TIME_MINUTES, time.Minutes));
                }
            }
            else
            {
                return string.Format(LABEL_TOTAL_TIME, "-");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

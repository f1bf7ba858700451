/*
 * Reports whether a bound value equals the Source recipe type as a byte, and gives null when the
 * value is null.
 */
using Errezetak.Shared.Models;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Errezetak.Converters
{
    class IsSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Equals also compares types, so a boxed int with the same number gives false.
            return value?.Equals((byte)RecipeTypeEnum.Source);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

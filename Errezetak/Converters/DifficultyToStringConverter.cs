/*
 * Binding converter that maps a difficulty byte to a short Spanish label. Conversion is one-way,
 * since ConvertBack always returns null.
 */
using Errezetak.Shared.Models;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Errezetak.Converters
{
    public class DifficultyToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed byte, because an unboxing cast to byte fails for a boxed
            // int.
            switch ((byte)value)
            {
                case (byte)DifficultyEnum.Low:
                    return "Dificultad baja";
                case (byte)DifficultyEnum.Medium:
                    return "Dificultad media";
                case (byte)DifficultyEnum.High:
                    return "Dificultad alta";
                // Unknown byte values, such as 0 when no level matches, give an empty label.
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

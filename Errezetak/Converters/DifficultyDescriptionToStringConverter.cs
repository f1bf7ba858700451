/*
 * Binding converter that turns a difficulty byte into a one-sentence Spanish description. It works
 * one way only, because ConvertBack always returns null.
 */
using Errezetak.Shared.Models;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Errezetak.Converters
{
    public class DifficultyDescriptionToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast needs a boxed byte, so a boxed int throws InvalidCastException
            // even when its number matches an enum value.
            switch ((byte)value)
            {
                case (byte)DifficultyEnum.Low:
                    return "Adecuado para principiantes";
                case (byte)DifficultyEnum.Medium:
                    return "Adecuado para usuarios con cierta experiencia";
                case (byte)DifficultyEnum.High:
                    return "Adecuado para expertos";
                // Any byte other than the three listed levels gives an empty string instead of an
                // error.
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

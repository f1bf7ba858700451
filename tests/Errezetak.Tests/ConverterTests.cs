/*
 * Tests the Spanish display texts that the app's value converters give for times, difficulty
 * levels and the source flag. Every converter is called through one helper, with a string target
 * type, no parameter and the invariant culture, so each assertion checks only the value passed in.
 */
using System;
using System.Globalization;
using Errezetak.Converters;
using Xamarin.Forms;
using Xunit;

namespace Errezetak.Tests
{
    public class ConverterTests
    {
        static object Convert(IValueConverter converter, object value) => converter.Convert(value, typeof(string), null, CultureInfo.InvariantCulture);

        [Fact]
        public void TimesShowHoursOnlyFromAnHour()
        {
            // 135 minutes is 2 hours 15 minutes, so it is expected as "2h 15m". 45 minutes is
            // under an hour, so it shows minutes only.
            int withHours = 135, minutes = 45;
            string hoursText = "2h 15m", minutesText = "45m";
            Assert.Equal("Tiempo total: " + hoursText, Convert(new TotalTimeToStringConverter(), withHours));
            Assert.Equal("Tiempo de preparación: " + hoursText, Convert(new MakingTimeToStringConverter(), withHours));
            Assert.Equal("Tiempo de horneado/cocinar: " + hoursText, Convert(new CookTimeToStringConverter(), withHours));
            Assert.Equal("Tiempo total: " + minutesText, Convert(new TotalTimeToStringConverter(), minutes));
            Assert.Equal("Tiempo de preparación: " + minutesText, Convert(new MakingTimeToStringConverter(), minutes));
            Assert.Equal("Tiempo de horneado/cocinar: " + minutesText, Convert(new CookTimeToStringConverter(), minutes));
        }

        [Fact]
        public void NoTimeShowsADash()
        {
            // Zero minutes is expected as a dash, not as "0m".
            Assert.Equal("Tiempo total: -", Convert(new TotalTimeToStringConverter(), 0));
            Assert.Equal("Tiempo de preparación: -", Convert(new MakingTimeToStringConverter(), 0));
            Assert.Equal("Tiempo de horneado/cocinar: -", Convert(new CookTimeToStringConverter(), 0));
        }

        [Theory]
        [InlineData(1, "Dificultad baja", "Adecuado para principiantes")]
        [InlineData(2, "Dificultad media", "Adecuado para usuarios con cierta experiencia")]
        [InlineData(3, "Dificultad alta", "Adecuado para expertos")]
        [InlineData(0, "", "")]
        public void DifficultyHasATextAndADescription(byte difficulty, string text, string description)
        {
            Assert.Equal(text, Convert(new DifficultyToStringConverter(), difficulty));
            Assert.Equal(description, Convert(new DifficultyDescriptionToStringConverter(), difficulty));
        }

        [Fact]
        public void OnlyTheExtraSourceIsASource()
        {
            // The converter is found by its full name in the assembly that holds
            // TotalTimeToStringConverter and is built by reflection, so the test does not refer to
            // its type at compile time. GetType returns null for an unknown name, and
            // CreateInstance then throws.
            var converter = (IValueConverter)Activator.CreateInstance(typeof(TotalTimeToStringConverter).Assembly.GetType("Errezetak.Converters.IsSourceConverter"));
            // 2 is the value of RecipeTypeEnum.Source. Byte 0 is expected to give false, and a
            // null input null, not false.
            Assert.Equal(true, Convert(converter, (byte)2));
            Assert.Equal(false, Convert(converter, (byte)0));
            Assert.Null(Convert(converter, null));
        }
    }
}

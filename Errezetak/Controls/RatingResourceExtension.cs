/*
 * XAML markup extension that returns its Rating content property doubled, so a Rating of 3.5
 * yields 7.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Errezetak.Controls
{
    [ContentProperty("Rating")]
    public class RatingResourceExtension : IMarkupExtension
    {
        public double Rating { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Rating * 2;
        }
    }
}

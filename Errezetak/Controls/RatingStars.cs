/*
 * Shows a rating as a row of five gold star characters in one label. The label is redrawn each
 * time the bindable Rating changes, and once at construction for the default of 0.
 */
using System;
using Xamarin.Forms;

namespace Errezetak.Controls
{
    /// <summary>
    /// Five stars for a rating from 0 to 5: full stars, a half star for .5, then empty stars.
    /// </summary>
    public class RatingStars : ContentView
    {
        private const int STARS = 5;

        public static readonly BindableProperty RatingProperty = BindableProperty.Create("Rating", typeof(double), typeof(RatingStars), 0.0,
            propertyChanged: (bindable, oldValue, newValue) => ((RatingStars)bindable).ShowRating((double)newValue));

        private readonly Label _stars;

        public double Rating { get { return (double)GetValue(RatingProperty); } set { SetValue(RatingProperty, value); } }

        public RatingStars()
        {
            _stars = new Label { TextColor = Color.Gold };
            Content = _stars;
            // The propertyChanged callback does not fire for a property's default value, so
            // without this call a new control would show an empty label until Rating first
            // changes.
            ShowRating(Rating);
        }

        private void ShowRating(double rating)
        {
            // Clamping keeps every count between 0 and 5, because new string throws for a negative
            // length; a rating of 7 shows five full stars and -1 shows five empty ones.
            rating = Math.Max(0, Math.Min(STARS, rating));
            int full = (int)rating;
            // Only a fraction of 0.5 or more gives the half mark. For example, 3.4 shows ★★★☆☆,
            // and 3.7 shows ★★★½☆ (full 3, half 1, empty 1).
            int half = rating - full >= 0.5 ? 1 : 0;
            _stars.Text = new string('★', full) + new string('½', half) + new string('☆', STARS - full - half);
        }
    }
}

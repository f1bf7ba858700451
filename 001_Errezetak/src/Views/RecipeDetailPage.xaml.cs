using System;
using System.Collections.Generic;
using Errezetak.ViewModels;
using Microsoft.Azure.Mobile.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Errezetak.Views
{
	public partial class RecipeDetailPage : TabbedPage
	{
		public RecipeDetailPage()
		{
			InitializeComponent();

            // The subscription is made before the view model can send, so the tab is removed as
            // soon as the recipe data arrives.
            Xamarin.Forms.MessagingCenter.Subscribe<RecipeDetailPageViewModel>(this, "Tips", (sender) => {
                // Only acts while all four tabs are present, so a repeated "Tips" message cannot
                // remove a second tab once the tips tab is gone.
                if(this.Children.Count == 4) {
                    if(string.IsNullOrEmpty(sender?.Data?.Tips)) {
                        // Index 3 assumes the tips tab is the fourth child declared in the XAML.
                        Children.RemoveAt(3);
                    }
                }
			});

            this.Appearing += RecipeDetailPage_Appearing;
            this.CurrentPageChanged += RecipeDetailPage_CurrentPageChanged;
		}

        private void RecipeDetailPage_Appearing(object sender, System.EventArgs e)
        {
            TrackCurrentageEvent();
        }

        private void RecipeDetailPage_CurrentPageChanged(object sender, EventArgs e)
        {
            TrackCurrentageEvent();
        }

        private void TrackCurrentageEvent()
        {
            string eventName = "Recipe info";

            Dictionary<string, string> properties = new Dictionary<string, string>
            {
                { "Info", CurrentPage.Title }
            };

            Analytics.TrackEvent(eventName, properties);
        }

        async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            (this.BindingContext as RecipeDetailPageViewModel).AddFavourite();
        }
    }
}

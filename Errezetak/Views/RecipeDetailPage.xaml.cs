/*
 * Code-behind for a tabbed recipe detail page. It builds the ingredient list's cell template in
 * code, and drops the fourth tab when the view model's "Tips" message carries no tips. It logs an
 * analytics event naming the visible tab whenever the page appears or the selected tab changes.
 */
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
            // The template is assigned after InitializeComponent because ingredientsList comes
            // from the XAML that the call loads.
            ingredientsList.ItemTemplate = CreateIngredientTemplate();

            Xamarin.Forms.MessagingCenter.Subscribe<RecipeDetailPageViewModel>(this, "Tips", (sender) => {
                // The count check removes the tab once at most; with three tabs left, later "Tips"
                // messages do nothing. A null sender or null Data counts as empty and removes it.
                if(this.Children.Count == 4) {
                    if(string.IsNullOrEmpty(sender?.Data?.Tips)) {
                        Children.RemoveAt(3);
                    }
                }
			});

            this.Appearing += RecipeDetailPage_Appearing;
            this.CurrentPageChanged += RecipeDetailPage_CurrentPageChanged;
		}

        private void RecipeDetailPage_Appearing(object sender, System.EventArgs e)
        {
            TrackCurrentPageEvent();
        }

        private void RecipeDetailPage_CurrentPageChanged(object sender, EventArgs e)
        {
            TrackCurrentPageEvent();
        }

        private void TrackCurrentPageEvent()
        {
            string eventName = "Recipe info";

            // The tab's Title goes in as "Info", so each tab is told apart under the single event
            // name.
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

        private static DataTemplate CreateIngredientTemplate()
        {
            return new DataTemplate(CreateIngredientCell);
        }

        /// <summary>
        /// Visibility bindings on IsGroup and IsIngredient choose whether a row shows a heading or
        /// a dash plus name. Dynamic font resources pick up later theme changes.
        /// </summary>
        private static object CreateIngredientCell()
        {
            var groupLabel = new Label { Margin = new Thickness(0) };
            groupLabel.SetBinding(Label.TextProperty, "Name");
            groupLabel.SetBinding(VisualElement.IsVisibleProperty, "IsGroup");
            groupLabel.SetDynamicResource(Label.FontSizeProperty, "LabelRecipeDetailSizeBig");

            var dashLabel = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                Text = "-",
                HorizontalOptions = LayoutOptions.Start
            };
            dashLabel.SetBinding(VisualElement.IsVisibleProperty, "IsIngredient");
            dashLabel.SetDynamicResource(Label.FontSizeProperty, "LabelRecipeDetailSize");

            var ingredientLabel = new Label { Margin = new Thickness(0) };
            ingredientLabel.SetBinding(Label.TextProperty, "Name");
            ingredientLabel.SetBinding(VisualElement.IsVisibleProperty, "IsIngredient");
            ingredientLabel.SetDynamicResource(Label.FontSizeProperty, "LabelRecipeDetailSize");

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start
            };
            layout.Children.Add(groupLabel);
            layout.Children.Add(dashLabel);
            layout.Children.Add(ingredientLabel);

            // The list needs a Cell, so the horizontal layout is wrapped in a ViewCell.
            return new ViewCell { View = layout };
        }
    }
}

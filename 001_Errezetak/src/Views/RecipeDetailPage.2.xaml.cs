using Xamarin.Forms;

namespace Errezetak.Views
{
    public partial class RecipeDetailPage : TabbedPage
    {
        public RecipeDetailPage()
        {
            InitializeComponent();
        }

        private static DataTemplate CreateIngredientTemplate()
        {
            // The factory runs for each row, so every item gets its own cell and labels.
            return new DataTemplate(CreateIngredientCell);
        }

        /// <summary>
        /// One cell serves both kinds of row: IsGroup shows the heading, IsIngredient shows dash
        /// and name. If both are true, all three labels show.
        /// </summary>
        private static object CreateIngredientCell()
        {
            var groupLabel = new Label { Margin = new Thickness(0) };
            groupLabel.SetBinding(Label.TextProperty, "Name");
            groupLabel.SetBinding(VisualElement.IsVisibleProperty, "IsGroup");
            // A dynamic resource follows later changes to the shared style key.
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
            // The dash must come before the name to read as a leading bullet.
            layout.Children.Add(dashLabel);
            layout.Children.Add(ingredientLabel);

            return new ViewCell { View = layout };
        }
    }
}

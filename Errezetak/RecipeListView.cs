/*
 * Adds a one-way bindable Items property of recipes to the base list view, matching the category
 * list except for its element type.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Errezetak.Entities;

namespace Errezetak
{
    public class RecipeListView : NativeListViewBase
    {
        /// <summary>
        /// Starts as an empty list until a binding supplies the recipes.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create("Items", typeof(IEnumerable<Recipe>), typeof(RecipeListView), new List<Recipe>(), BindingMode.OneWay);

        public IEnumerable<Recipe> Items { get { return (IEnumerable<Recipe>)GetValue(ItemsProperty); } set { SetValue(ItemsProperty, value); } }

        public RecipeListView()
        {
        }
    }
}

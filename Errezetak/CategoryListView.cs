/*
 * Adds a one-way bindable Items property of categories to the base list view, which reports
 * selections through NotifyItemSelected.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Errezetak.Entities;

namespace Errezetak
{
    public class CategoryListView : NativeListViewBase
    {
        /// <summary>
        /// Defaults to an empty list until a binding supplies one, so reading Items before binding
        /// returns no categories rather than null.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create("Items", typeof(IEnumerable<Category>), typeof(CategoryListView), new List<Category>(), BindingMode.OneWay);

        public IEnumerable<Category> Items { get { return (IEnumerable<Category>)GetValue(ItemsProperty); } set { SetValue(ItemsProperty, value); } }

        public CategoryListView()
        {
        }
    }
}

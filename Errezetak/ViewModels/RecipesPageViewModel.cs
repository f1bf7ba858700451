/*
 * Shows the recipes of the category passed under "category". On arrival it stores the category and
 * lists all its recipes. A change to SearchTerm narrows the list to recipes with a label
 * containing the term, ignoring case. Selecting a recipe opens the detail page with that recipe.
 */
using Errezetak.Entities;
using Errezetak.Models;
using Microsoft.Azure.Mobile.Analytics;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Errezetak.ViewModels
{
    public class RecipesPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        private string _searchTerm;

        public ICommand ItemSelectedCommand { get; private set; }

        public string SearchTerm
        {
            get { return _searchTerm; }
            set { SetProperty(ref _searchTerm, value); }
        }

        private CategoryModel _data;

        public CategoryModel Data
        {
            get { return _data; }
            set { SetProperty(ref _data, value); }
        }

        private ObservableCollection<Recipe> _items;

        public ObservableCollection<Recipe> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        public RecipesPageViewModel(INavigationService navigationService)
        {
            // Listening to its own PropertyChanged makes each SearchTerm change rebuild Items.
            this.PropertyChanged += RecipesPageViewModel_PropertyChanged;

            _navigationService = navigationService;
            ItemSelectedCommand = new Command<Recipe>(OpenItemSelected);
        }

        void RecipesPageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ("SearchTerm".Equals(e?.PropertyName))
            {
                // Filters Data.Items rather than the current Items, so each new term starts from
                // the full list. An empty term keeps every recipe that has at least one label,
                // because IndexOf with an empty string returns 0.
                Items = new ObservableCollection<Recipe>(Data.Items.Where(r => r.Labels.Any(word => word.IndexOf(SearchTerm, StringComparison.CurrentCultureIgnoreCase) >= 0)));
            }
        }

        private async void OpenItemSelected(Recipe recipe)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("recipe", recipe);

            // The recipe goes under the key "recipe", which the detail page's OnNavigatedTo reads.
            await _navigationService.NavigateAsync("RecipeDetailPage", parameters);
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Data must be set before SearchTerm changes, because filtering reads Data.Items.
            Data = parameters["category"] as CategoryModel;
            Items = new ObservableCollection<Recipe>(Data.Items);
            Analytics.TrackEvent("Open Category", new Dictionary<string, string> { { "Category", Data.Name } });
        }
    }
}

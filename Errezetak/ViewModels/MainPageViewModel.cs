/*
 * Drives the main page. On arrival it loads categories and their recipes from the manager and
 * groups them into titled sections. It keeps a master list (_allGroupCategories) apart from the
 * bound copy (Items). A search term replaces each visible section's contents with the matching
 * recipes, and clearing the term restores the sections from the master list. Selecting an item
 * opens a category or recipe page, and ShowFavorites adds, refreshes or removes a favourites
 * section at the head of the master list.
 */
using Errezetak.Business;
using Errezetak.Entities;
using Errezetak.Models;
using Microsoft.Azure.Mobile;
using Microsoft.Azure.Mobile.Analytics;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Errezetak.ViewModels
{
    public class MainPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        private IManager _manager;

        private string _searchTerm;

        public ICommand ItemSelectedCommand { get; private set; }

        public string SearchTerm
        {
            get { return _searchTerm; }
            set { SetProperty(ref _searchTerm, value); }
        }

        IList<Recipe> _allRecipes;
        List<GroupCategoryModel> _allGroupCategories;

        private IList<GroupCategoryModel> _items;

        public IList<GroupCategoryModel> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        public MainPageViewModel(INavigationService navigationService, IManager manager)
        {
            // Listening to its own PropertyChanged lets the SearchTerm setter start filtering;
            // SetProperty raises the event only when the value actually changes.
            this.PropertyChanged += MainPageViewModel_PropertyChanged;

            _navigationService = navigationService;
            _manager = manager;
            ItemSelectedCommand = new Command<Object>(OpenItemSelected);
        }

        void MainPageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ("SearchTerm".Equals(e?.PropertyName))
            {
                // Clearing the search rebuilds the sections from _allGroupCategories, which may
                // have gained or lost the favourites section during the search.
                if (string.IsNullOrEmpty(SearchTerm))
                {
                    // Handing Items a new shallow copy means later filtering, which replaces Items
                    // on each visible section, never reaches the master sections.
                    Items = _allGroupCategories.Clone();
                }
                else { 
                    // Every visible section, category sections included, gets the same filtered
                    // list of recipes. For example, the term "tarta" keeps any recipe with a label
                    // containing "Tarta" in any letter case. This relies on _allRecipes and Items
                    // having been set by LoadAsync.
                    foreach (var g in Items)
                    {
                        g.Items = _allRecipes.Where(r => r.Labels.Any(word => word.IndexOf(SearchTerm, StringComparison.CurrentCultureIgnoreCase) >= 0)).ToList();
                    }
                }

                // Only an exact, case-sensitive match of this term calls SetExtraFunctionality on
                // the manager.
                if ("velocidadcuchara".Equals(SearchTerm))
                {
                    _manager.SetExtraFunctionality();
                }
            }
        }

        /// <summary>
        /// A CategoryModel opens the recipe list; anything else is passed on as a Recipe, or as
        /// null if it is not one. A search event is recorded only when a recipe is opened while a
        /// term is set, and only after navigation completes.
        /// </summary>
        private async void OpenItemSelected(Object item)
        {
            NavigationParameters parameters = new NavigationParameters();

            if (item is CategoryModel)
            {
                parameters.Add("category", item as CategoryModel);
                await _navigationService.NavigateAsync("RecipesPage", parameters);
            }
            else
            {
                parameters.Add("recipe", item as Recipe);
                await _navigationService.NavigateAsync("RecipeDetailPage", parameters);
                if (!String.IsNullOrEmpty(SearchTerm))
                {
                    Analytics.TrackEvent("Search", new Dictionary<string, string> { { "SearchTerm", SearchTerm } });
                }
            }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        /// <summary>
        /// Reloads on every arrival at this page, then sends "Loaded" whether or not categories
        /// came back. ShowFavorites is not awaited inside LoadAsync, so this message can arrive
        /// before the favourites section exists.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            await LoadAsync();
            MessagingCenter.Send(this, "Loaded");
        }

        async Task<bool> LoadAsync()
        {
            bool loaded = false;
            // A null result leaves all state unchanged, and the method returns false.
            List<Entities.Category> loadedCategories = await _manager.GetCategories();

            if (loadedCategories != null)
            {
                // Categories are sorted by Order, so each section lists them in that order.
                List<CategoryModel> categories = loadedCategories.ToCategoriesDataModel().OrderBy(o => o.Order).ToList();

                foreach (CategoryModel c in categories)
                {
                    // Each category's recipes are fetched one at a time, each awaited before the
                    // next.
                    c.Items = await _manager.GetRecipesByCategory(c.IdCategory);
                }

                // The special section holds group 0 categories first, then group 3 categories.
                List<CategoryModel> specialCategories = categories.Where(c => c.IdGroup == 0).ToList();
                specialCategories.AddRange(categories.Where(c => c.IdGroup == 3));

                // The list order here is the display order. The "Nuevas" section holds the 25 most
                // recently created recipes. Favourites (IdGroup 5) are placed first later, by
                // ShowFavorites.
                var groupCategories = new List<GroupCategoryModel>
                {
                    new GroupCategoryModel { IdGroup = 4, Name = "Nuevas", Items = _manager.GetRecipes().OrderByDescending(r => r.CreationDate).Take(25).ToList() },
                    new GroupCategoryModel { IdGroup = 1, Name = "Categorías", Items = categories.Where(c => c.IdGroup == 1).ToList() },
                    new GroupCategoryModel { IdGroup = 2, Name = "Tiempos", Items = categories.Where(c => c.IdGroup == 2).ToList() },
                    new GroupCategoryModel { IdGroup = 0, Name = "Especiales", Items = specialCategories },
                };

                // Items gets a copy while the master list keeps the originals, so search filtering
                // on Items cannot change the master list.
                Items = groupCategories.Clone();
                _allGroupCategories = groupCategories;

                //Por recetas
                _allRecipes = _manager.GetRecipes();

                ShowFavorites();
                loaded = true;
            }

            return loaded;
        }

        /// <summary>
        /// Must run after LoadAsync has set _allGroupCategories, because it edits that list
        /// directly.
        /// </summary>
        public async void ShowFavorites()
        {
            List<Recipe> favorites = await _manager.GetFavorites();
            GroupCategoryModel favoritesGroup = _allGroupCategories.FirstOrDefault(g => g.IdGroup == 5);

            if (favorites.Count > 0)
            {
                if (favoritesGroup == null) {
                    _allGroupCategories.Insert(0, new GroupCategoryModel { IdGroup = 5, Name = "Favoritas", Items = favorites });
                }
                else {
                    favoritesGroup.Items = favorites;
                }
            }
            else {
                // With no favourites the section is removed. If no favourites section exists, the
                // value is null and Remove simply returns false.
                _allGroupCategories.Remove(favoritesGroup);
            }

            // While a search is active the visible sections are left as they are; the change
            // appears once the term is cleared.
            if (string.IsNullOrEmpty(SearchTerm))
            {
                Items = _allGroupCategories.Clone();
            }
        }
    }
}

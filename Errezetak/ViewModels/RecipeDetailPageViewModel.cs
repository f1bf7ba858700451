/*
 * Builds the detail page's RecipeModel from the Recipe passed under "recipe". Ingredient groups
 * are flattened into one list of headings, each followed by its ingredients, and accessory image
 * strings become URIs. The page sends "Tips" after loading and "Favorite" after a toggle, and it
 * records an analytics event for each recipe opened.
 */
using Errezetak.Business;
using Errezetak.Entities;
using Errezetak.Images;
using Errezetak.Models;
using Microsoft.Azure.Mobile.Analytics;
using Microsoft.Azure.Mobile.Crashes;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Errezetak.ViewModels
{
    public class RecipeDetailPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;
        private IManager _manager;

        private RecipeModel _data;

        public RecipeModel Data
        {
            get { return _data; }
            set { SetProperty(ref _data, value); }
        }

        public RecipeDetailPageViewModel(INavigationService navigationService, IManager manager)
        {
            _navigationService = navigationService;
            _manager = manager;
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Data must be set before the message and the analytics event, because the event reads
            // Data.Name.
            Data = Load(parameters["recipe"] as Recipe);
            MessagingCenter.Send(this, "Tips");
            Analytics.TrackEvent("Open Recipe", new Dictionary<string, string> { { "Recipe", Data.Name } });
        }

        internal RecipeModel Load(Recipe recipe)
        {
            // Category is always the fixed text "Categorías", not taken from the recipe.
            // IsFavourite is looked up from the manager by recipe id.
            RecipeModel recipeModel = new RecipeModel
            {
                IdErrezeta = recipe.IdErrezeta,
                Name = recipe.Name,
                Description = recipe.Description,
                Image = new Uri(recipe.Image),
                Difficulty = recipe.Difficulty,
                Author = recipe.Author,
                Category = "Categorías",
                CookTime = recipe.CookTime,
                CreationDate = recipe.CreationDate,
                Making = recipe.Making,
                MakingTime = recipe.MakingTime,
                ModificationDate = recipe.ModificationDate,
                Portions = recipe.Portions,
                Starts = recipe.Starts,
                Tested = recipe.Tested,
                Tips = recipe.Tips,
                TotalTime = recipe.TotalTime,
                Url = recipe.Url,
                Votes = recipe.Votes,
                IsFavourite = _manager.IsFavorite(recipe.IdErrezeta)
            };

            //Fix https image urls
            List<AccessoryModel> accessories = new List<AccessoryModel>();
            foreach (var accessory in recipe.Accessories)
            {
                Uri image = null;
                try

                {
                    if (!string.IsNullOrEmpty(accessory.Image))
                    {
                        image = new Uri(accessory.Image.Replace("https:", "http:"));
                    }
                }
                catch { }
                accessories.Add(new AccessoryModel { IdAccessory = accessory.IdAccessory, Image = image, Name = accessory.Name });
            }
            recipeModel.Accessories = accessories;

            List<IngredientModel> ingredients = new List<IngredientModel>();
            // For example, group A with ingredients 1 and 2, and group B with ingredient 3, give
            // the rows A, 1, 2, B, 3; only A and B have IsGroup true.
            foreach (IngredientGroup group in recipe.Ingredients.IngredientGroups)
            {
                ingredients.Add(new IngredientModel { Name = group.Name, IsGroup = true });
                foreach (Ingredient ingredient in group.Ingredients)
                {
                    ingredients.Add(new IngredientModel { Name = ingredient.Name });
                }
            }
            recipeModel.Ingredients = ingredients;
            return recipeModel;
        }

        /// <summary>
        /// Flips the flag locally first, so IsFavourite and IsNotFavourite update in the view at
        /// once. The manager is given only the recipe id, and "Favorite" is sent afterwards.
        /// </summary>
        public async void AddFavourite()
        {
            Data.IsFavourite = !Data.IsFavourite;
            _manager.SetFavorite(Data.IdErrezeta);
            MessagingCenter.Send(this, "Favorite");
        }
    }
}

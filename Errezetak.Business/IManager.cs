/*
 * A recipe catalogue covering categories, recipes per category, all loaded recipes, favourites by
 * recipe ID, and switching on extra recipe sources.
 */
using Errezetak.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Errezetak.Business {
    public interface IManager {

        Task<List<Category>> GetCategories();

        Task<Category> GetCategory(int idCategory);

        Task<List<Recipe>> GetRecipesByCategory(int idCategory);

        List<Recipe> GetRecipes();

        Task<List<Recipe>> GetFavorites();

        /// <summary>
        /// Toggles whether the recipe is a favourite.
        /// </summary>
        void SetFavorite(int idErrezeta);

        bool IsFavorite(int idErrezeta);

        void SetExtraFunctionality();
    }
}

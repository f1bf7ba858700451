/*
 * Extends the category entity with its recipes and a rating for display, and adds list helpers.
 * One helper copies category entities into these models field by field. The other makes a shallow
 * copy of group sections, so a view can be handed a new list while the stored sections stay
 * separate.
 */
using Errezetak.Entities;
using Prism.Mvvm;
using System.Collections.Generic;

namespace Errezetak.Models
{
    public class CategoryModel : Entities.Category
    {
        public IList<Recipe> Items { get; set; }
        public double Starts { get; set; }
        public byte Source
        {
            get { return 0; }
        }
    }

    public static class ExtensionMethods
    {
        public static List<CategoryModel> ToCategoriesDataModel(this List<Entities.Category> categories)
        {
            var categoryModels = new List<CategoryModel>();
            foreach (Entities.Category category in categories)
            {
                // Items and Starts are left unset here; LoadAsync fills Items afterwards.
                categoryModels.Add(new CategoryModel { IdGroup = category.IdGroup, IdCategory = category.IdCategory, Name = category.Name, Image = category.Image, Number = category.Number, Order = category.Order });
            }
            return categoryModels;
        }

        public static List<GroupCategoryModel> Clone(this IList<GroupCategoryModel> groupCategories)
        {
            var clone = new List<GroupCategoryModel>();
            foreach (var g in groupCategories)
            {
                // Items is shared by reference, not copied. Only assigning a new Items on a copy
                // leaves the original section unchanged.
                clone.Add(new GroupCategoryModel { Name = g.Name, Items = g.Items, IdGroup = g.IdGroup });
            }
            return clone;
        }
    }
}

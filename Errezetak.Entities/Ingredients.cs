/*
 * Models ingredients as a three-level tree: an Ingredients object holds named groups, and each
 * group holds a list of named ingredients. The constructors create empty lists, so callers can add
 * items right away without null checks.
 */
using System;
using System.Collections.Generic;

namespace Errezetak.Entities
{
    public class Ingredient
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
    public class IngredientsList : List<Ingredient>
    {
    }

    public class IngredientGroup
    {
        public IngredientGroup()
        {
            this.Ingredients = new IngredientsList();
        }

        public string Name { get; set; }

        public IngredientsList Ingredients { get; set; }
        /// <summary>
        /// Returns the group name, then each ingredient on its own line; for group A with x and y
        /// this gives three lines. TrimEnd drops the final newline and any trailing whitespace.
        /// </summary>
        public override string ToString()
        {
            string result = Name + Environment.NewLine;
            foreach (var ing in Ingredients)
            {
                result += ing.ToString() + Environment.NewLine;
            }
            return result.TrimEnd();
        }
    }

    public class IngredientGroups : List<IngredientGroup>
    {
    }
    public class Ingredients
    {
        public Ingredients()
        {
            this.IngredientGroups = new IngredientGroups();
        }
        public string Name { get; set; }
        public IngredientGroups IngredientGroups { get; set; }
    }
}

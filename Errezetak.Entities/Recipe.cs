/*
 * Plain record for a recipe that links to the ingredient tree and a list of Accessory items, with
 * no logic. Its list properties and Ingredients stay null until assigned, unlike IngredientGroup
 * and Ingredients, which create their own lists.
 */
using System;
using System.Collections.Generic;

namespace Errezetak.Entities
{
    public class Recipe
    {
        /// <summary>
        /// A byte, so values range from 0 to 255.
        /// </summary>
        public byte Source { get; set; }
        public List<string> Categories { get; set; }
        public List<string> Labels { get; set; }

        public int IdErrezeta { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Image { get; set; }

        public string Url { get; set; }

        public bool Tested { get; set; }

        public Ingredients Ingredients { get; set; }

        public string Making { get; set; }

        public double Starts { get; set; }

        public int Votes { get; set; }

        public string Author { get; set; }

        public DateTime CreationDate { get; set; }
        public DateTime ModificationDate { get; set; }

        public string Portions { get; set; }
        /// <summary>
        /// TotalTime is not computed from MakingTime and CookTime here; each of the three is set on
        /// its own.
        /// </summary>
        public int TotalTime { get; set; }
        public int MakingTime { get; set; }
        public int CookTime { get; set; }
        public byte Difficulty { get; set; }

        public List<Accessory> Accessories { get; set; }
        public string Tips { get; set; }
        public bool Visible { get; set; }
        public int Calories { get; set; }
        public string Number { get; set; }
    }
}

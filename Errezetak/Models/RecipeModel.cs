/*
 * Bindable view state for one recipe on the detail page. Each setter stores its value and raises a
 * notification under the property's name. Several flags (ShowTime, ShowCookTime, ShowDifficulty,
 * NeedAccesories, IsNotFavourite) are computed and have no field of their own. For that reason,
 * the setter each flag depends on also raises the flag's name, or the view would keep showing a
 * stale value.
 */
using Errezetak.Entities;
using Prism.Mvvm;
using System;
using System.Collections.Generic;

namespace Errezetak.Models
{
    public class RecipeModel : BindableBase
    {
        string _Category;

        public string Category
        {
            get { return _Category; }
            set { _Category = value; OnPropertyChanged("Category"); }
        }

        private int _IdErrezeta;

        public int IdErrezeta
        {
            get { return _IdErrezeta; }
            set { _IdErrezeta = value; OnPropertyChanged("IdErrezeta"); }
        }

        string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; OnPropertyChanged("Name"); }
        }

        string _Description;

        public string Description
        {
            get { return _Description; }
            set { _Description = value; OnPropertyChanged("Description"); }
        }

        Uri _Image;

        public Uri Image
        {
            get { return _Image; }
            set { _Image = value; OnPropertyChanged("Image"); }
        }

        string _Url;

        public string Url
        {
            get { return _Url; }
            set { _Url = value; OnPropertyChanged("Url"); }
        }

        bool _Tested;

        public bool Tested
        {
            get { return _Tested; }
            set { _Tested = value; OnPropertyChanged("Tested"); }
        }

        /// <summary>
        /// Replacing the list notifies the view, but adding rows to the existing list raises
        /// nothing.
        /// </summary>
        List<IngredientModel> _Ingredients;

        public List<IngredientModel> Ingredients
        {
            get { return _Ingredients; }
            set { _Ingredients = value; OnPropertyChanged("Ingredients"); }
        }

        string _Making;

        public string Making
        {
            get { return _Making; }
            set { _Making = value; OnPropertyChanged("Making"); }
        }

        double _Starts;

        public double Starts
        {
            get { return _Starts; }
            set { _Starts = value; OnPropertyChanged("Starts"); }
        }

        int _Votes;

        public int Votes
        {
            get { return _Votes; }
            set { _Votes = value; OnPropertyChanged("Votes"); }
        }

        string _Author;

        public string Author
        {
            get { return _Author; }
            set { _Author = value; OnPropertyChanged("Author"); }
        }

        DateTime _CreationDate;

        public DateTime CreationDate
        {
            get { return _CreationDate; }
            set { _CreationDate = value; OnPropertyChanged("CreationDate"); }
        }

        DateTime _ModificationDate;

        public DateTime ModificationDate
        {
            get { return _ModificationDate; }
            set { _ModificationDate = value; OnPropertyChanged("ModificationDate"); }
        }

        string _Portions;

        public string Portions
        {
            get { return _Portions; }
            set { _Portions = value; OnPropertyChanged("Portions"); }
        }

        /// <summary>
        /// True only for a positive TotalTime; zero or a negative value hides the time.
        /// </summary>
        public bool ShowTime
        {
            get { return TotalTime > 0; }
        }  

        int _TotalTime;

        public int TotalTime
        {
            get { return _TotalTime; }
            // Also raises ShowTime, whose getter reads TotalTime.
            set { _TotalTime = value; OnPropertyChanged("TotalTime"); OnPropertyChanged("ShowTime"); }
        }

        int _MakingTime;

        public int MakingTime
        {
            get { return _MakingTime; }
            set { _MakingTime = value; OnPropertyChanged("MakingTime"); }
        }

        /// <summary>
        /// Reads the field directly; the CookTime setter raises this name so the view reads it
        /// again.
        /// </summary>
        public bool ShowCookTime
        {
            get { return _CookTime > 0; }
        }

        int _CookTime;

        public int CookTime
        {
            get { return _CookTime; }
            set { _CookTime = value; OnPropertyChanged("CookTime"); OnPropertyChanged("ShowCookTime"); }
        }

        /// <summary>
        /// Difficulty is a byte, so only the upper bound matters: values 0 to 3 show, and 4 to 255
        /// hide.
        /// </summary>
        public bool ShowDifficulty
        {
            get { return _Difficulty>=0 && _Difficulty < 4; }
        }

        byte _Difficulty;

        public byte Difficulty
        {
            get { return _Difficulty; }
            // Also raises ShowDifficulty, which is derived from this value.
            set { _Difficulty = value; OnPropertyChanged("Difficulty"); OnPropertyChanged("ShowDifficulty"); }
        }

        List<AccessoryModel> _Accessories;

        public List<AccessoryModel> Accessories
        {
            get { return _Accessories; }
            // Also raises NeedAccesories, because that getter depends on this list.
            set { _Accessories = value; OnPropertyChanged("Accessories"); OnPropertyChanged("NeedAccesories"); }
        }

        /// <summary>
        /// False for both a null list and an empty one. Adding to the current list in place does
        /// not refresh this flag; only assigning a new list does.
        /// </summary>
        public bool NeedAccesories
        {
            get { return _Accessories != null && _Accessories.Count > 0; }
        }
          
        String _Tips;

        public String Tips
        {
            get { return _Tips; }
            set { _Tips = value; OnPropertyChanged("Tips"); }
        }

        bool _IsFavourite;

        public bool IsFavourite
        {
            get { return _IsFavourite; }
            // Also raises IsNotFavourite, so controls bound to either state switch together.
            set { _IsFavourite = value; OnPropertyChanged("IsFavourite"); OnPropertyChanged("IsNotFavourite"); }
        }

        /// <summary>
        /// Always the opposite of IsFavourite, for views that show when a recipe is not a
        /// favourite.
        /// </summary>
        public bool IsNotFavourite
        {
            get { return !_IsFavourite; }
        }
    }
}

/*
 * One row in a flat ingredient list, either a group heading or an ingredient. Setting IsGroup also
 * notifies IsIngredient, its negation, so views bound to either one update.
 */
using Prism.Mvvm;

namespace Errezetak.Models
{
    public class IngredientModel : BindableBase
    {
        bool _IsGroup;

        public bool IsGroup
        {
            get { return _IsGroup; }
            set { _IsGroup = value; OnPropertyChanged("IsGroup"); OnPropertyChanged("IsIngredient"); }
        }

        public bool IsIngredient
        {
            get { return !_IsGroup; }
        }

        string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; OnPropertyChanged("Name"); }
        }
    }
}

/*
 * Bindable item holding one accessory's id, name and image URI. Each setter stores the value and
 * then raises a change notification under the property's name, so bound views refresh.
 */
using Prism.Mvvm;
using System;

namespace Errezetak.Models
{
    public class AccessoryModel : BindableBase
    {
        private int _IdAccessory;
        private string _Name;
        private Uri _Image;

        public int IdAccessory
        {
            get { return _IdAccessory; }
            set { _IdAccessory = value;  OnPropertyChanged("IdAccessory"); }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; OnPropertyChanged("Name"); }
        }

        public Uri Image
        {
            get { return _Image; }
            set { _Image = value; OnPropertyChanged("Image"); }
        }
    }
}

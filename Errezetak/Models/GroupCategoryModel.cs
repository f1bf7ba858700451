/*
 * One titled section of the main list. Items is untyped so it can hold recipes or categories, and
 * it is the only property that raises change notifications.
 */
using Errezetak.Entities;
using Prism.Mvvm;
using System;

namespace Errezetak.Models
{
    public class GroupCategoryModel : BindableBase
    {
        public byte IdGroup { get; set; }
        public string Name { get; set; }

        private Object _items;

        public Object Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }
    }
}

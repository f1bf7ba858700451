/*
 * Gives list views their own ItemSelected event, which callers raise by passing the chosen item to
 * NotifyItemSelected.
 */
using System;
using Xamarin.Forms;

namespace Errezetak
{
    public class NativeListViewBase : ListView
    {
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public void NotifyItemSelected(object item)
        {
            if (ItemSelected != null)
                ItemSelected(this, new SelectedItemChangedEventArgs(item));
        }
    }
}

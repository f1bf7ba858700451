/*
 * Forwards each tapped list item to the view model's selection command, then clears the selection.
 */
using Errezetak.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Errezetak.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecipesPage : ContentPage
    {
        public RecipesPage()
        {
            InitializeComponent();
        }
        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises this event again with null, which this check skips;
            // BindingContext must be a RecipesPageViewModel.
            if (e.SelectedItem != null)
            {
                ((RecipesPageViewModel)BindingContext).ItemSelectedCommand.Execute(e.SelectedItem);
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}

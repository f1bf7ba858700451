/*
 * Tabbed main page that shows a loading dialog on iOS until its view model sends "Loaded", then
 * closes it and alerts about the internet connection if Items is still null. A "Favorite" message
 * from the detail view model refreshes the favorites. Switching to a group tab is tracked in
 * analytics, and list selections are passed to the view model's command.
 */
using Errezetak.Helper;
using Xamarin.Forms;
using Errezetak.Images;
using FFImageLoading.Forms;
using Acr.UserDialogs;
using Microsoft.Azure.Mobile.Analytics;
using System.Collections.Generic;
using Errezetak.ViewModels;
using Errezetak.Models;

namespace Errezetak.Views
{
    public partial class MainPage : TabbedPage
    {
        /// <summary>
        /// Static, so that a newly built page can unsubscribe the previous one before it
        /// subscribes, and the old page's handlers stop firing.
        /// </summary>
        private static MainPage _lastSubscribed;
        private bool _loaded;
        private IProgressDialog _progressDialog;

        public MainPage()
        {



            InitializeComponent();

            if (_lastSubscribed != null)
            {
                MessagingCenter.Unsubscribe<MainPageViewModel>(_lastSubscribed, "Loaded");
                MessagingCenter.Unsubscribe<RecipeDetailPageViewModel>(_lastSubscribed, "Favorite");
            }
            _lastSubscribed = this;
            MessagingCenter.Subscribe<MainPageViewModel>(this, "Loaded",
                sender =>
                {
                    // Setting this flag also keeps a later OnAppearing from opening the dialog
                    // again.
                    _loaded = true;
                    CloseDialog();
                    if (((MainPageViewModel) BindingContext).Items == null)
                    {
                         // The alert is not awaited; its continuation closes the dialog once more
                         // after the user dismisses it.
                         UserDialogs.Instance.AlertAsync("Necesitas conexión a internet").ContinueWith(action=> {
                            CloseDialog(); // a veces no se cierra y muestra el loading :S
                        });
                    }
                });

            MessagingCenter.Subscribe<RecipeDetailPageViewModel>(this, "Favorite",
            sender =>
            {
                ((MainPageViewModel)BindingContext).ShowFavorites();
            });

            CurrentPageChanged += MainPage_CurrentPageChanged;
        }

        private void MainPage_CurrentPageChanged(object sender, System.EventArgs e)
        {
            // Only tabs bound to a GroupCategoryModel are tracked, keyed by their Name.
            var current = SelectedItem as GroupCategoryModel;
            if(current != null)
            {
                var eventName = "Open Group";
                Analytics.TrackEvent(eventName, new Dictionary<string, string>()
                    {
                        { "Group", current.Name},
                    });
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The dialog opens only on iOS and only before anything has loaded; the flag is set
            // right after, so later appearances skip it.
            if (!_loaded)
            {
                if (Device.OS == TargetPlatform.iOS)
                {
                    _progressDialog = UserDialogs.Instance.Loading("Cargando");
                }
            }
            _loaded = true;
        }

        private void CloseDialog()
        {
            // Nulling after Dispose makes repeated calls harmless.
            if (_progressDialog != null)
            {
                _progressDialog.Dispose();
                _progressDialog = null;
            }
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the ListView selection below raises this event again with null, and this
            // guard ignores that event too.
            if (e.SelectedItem == null) return; //prevents an NRE if the user deselects the row

            ((MainPageViewModel) BindingContext).ItemSelectedCommand.Execute(e.SelectedItem);
            ((ListView) sender).SelectedItem = null;
        }
    }
}

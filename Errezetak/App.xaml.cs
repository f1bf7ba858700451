/*
 * Bootstraps the Prism app on the Unity container: the constructor starts analytics and crash
 * reporting, RegisterTypes wires pages and services and builds the shared Manager, and
 * OnInitialized then opens MainPage.
 */
using Errezetak.Views;

using Xamarin.Forms;
using Prism.Unity;
using Unity;
using Errezetak.Business;

namespace Errezetak
{
    public partial class App : PrismApplication
    {
        public const string MOBILE_CENTER_GUID = "00000000-0000-0000-0000-000000000000";
        /// <summary>
        /// Yields null when the running application is not this class, because of the as cast.
        /// </summary>
        public static App Instance => Application.Current as App;
        internal static Manager Manager { get; private set; }

        public App(IPlatformInitializer initializer = null) : base(initializer)
        {
            Microsoft.Azure.Mobile.MobileCenter.Start(
                typeof(Microsoft.Azure.Mobile.Analytics.Analytics),
                typeof(Microsoft.Azure.Mobile.Crashes.Crashes));
        }

        protected override void OnInitialized()
        {
            InitializeComponent();

            NavigationService.NavigateAsync("MainPage");
        }

        protected override void RegisterTypes()
        {
            // These registrations make the page names usable as navigation keys, such as the
            // "MainPage" key used in OnInitialized.
            Container.RegisterTypeForNavigation<MainPage>();
            Container.RegisterTypeForNavigation<RecipesPage>();
            Container.RegisterTypeForNavigation<RecipeDetailPage>();

            Container.RegisterType<IFunctionallity, Functionallity>();
            Container.RegisterInstance<IStorageService>(DependencyService.Get<IStorageService>());

            Manager = new Manager("es",
                                  DependencyService.Get<IStorageService>(),
                                  Plugin.Connectivity.CrossConnectivity.Current,
                                  Container.Resolve<IFunctionallity>());


            // Registering the same object keeps code resolving IManager and code reading the
            // static property working on one Manager.
            Container.RegisterInstance<IManager>(Manager);
        }
    }
}

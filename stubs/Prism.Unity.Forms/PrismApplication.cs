// Stand-in for Prism.Unity.Forms, which the registry does not serve: a Xamarin.Forms application
// whose pages are registered for navigation in the Unity container and whose view models the
// container creates.
using System.Linq;
using System.Threading.Tasks;
using Prism.Mvvm;
using Prism.Navigation;
using Unity;
using Xamarin.Forms;

namespace Prism.Unity
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IUnityContainer container);
    }

    public abstract class PrismApplication : Application
    {
        public IUnityContainer Container { get; }
        protected INavigationService NavigationService { get; }

        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            Container = new UnityContainer();
            NavigationService = new UnityNavigationService(Container);
            Container.RegisterInstance(NavigationService);
            ViewModelLocator.ViewModelFactory = type => Container.Resolve(type);

            RegisterTypes();
            initializer?.RegisterTypes(Container);
            OnInitialized();
        }

        protected abstract void RegisterTypes();

        protected abstract void OnInitialized();
    }

    public static class UnityExtensions
    {
        /// <summary>
        /// Registers the page under its class name, the name NavigateAsync takes.
        /// </summary>
        public static IUnityContainer RegisterTypeForNavigation<TView>(this IUnityContainer container) where TView : Page
        {
            return container.RegisterType<object, TView>(typeof(TView).Name);
        }
    }

    /// <summary>
    /// The first page becomes the application's MainPage; later ones are pushed modally on top.
    /// </summary>
    class UnityNavigationService : INavigationService
    {
        private readonly IUnityContainer _container;

        public UnityNavigationService(IUnityContainer container)
        {
            _container = container;
        }

        public async Task NavigateAsync(string name, NavigationParameters parameters = null)
        {
            parameters = parameters ?? new NavigationParameters();
            var page = (Page)_container.Resolve<object>(name);
            var main = Application.Current.MainPage;
            var previous = main?.Navigation.ModalStack.LastOrDefault() ?? main;

            if (main == null)
                Application.Current.MainPage = page;
            else
                await main.Navigation.PushModalAsync(page);

            (previous?.BindingContext as INavigationAware)?.OnNavigatedFrom(parameters);
            (page.BindingContext as INavigationAware)?.OnNavigatedTo(parameters);
        }
    }
}

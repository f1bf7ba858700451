// Stand-in for Prism.Forms (Prism.Navigation), which the registry does not serve.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Prism.Navigation
{
    public class NavigationParameters : Dictionary<string, object>
    {
        public new object this[string key]
        {
            get { return TryGetValue(key, out var value) ? value : null; }
            set { base[key] = value; }
        }
    }

    public interface INavigationService
    {
        /// <summary>
        /// Only navigation by name and parameters exists here; Prism's service also offers
        /// navigating back and by Uri.
        /// </summary>
        Task NavigateAsync(string name, NavigationParameters parameters = null);
    }

    public interface INavigationAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);
        void OnNavigatedTo(NavigationParameters parameters);
    }
}

// Part of the stand-in for a Xamarin.Forms platform head: what each typed command does to the
// shown page, as a touch on a phone would.
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Errezetak.Host
{
    static class Commands
    {
        /// <summary>
        /// Returns null when the command was carried out, else what was wrong.
        /// </summary>
        public static async Task<string> Run(Page shown, string line)
        {
            string[] words = line.Split(' ', 2);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            int.TryParse(argument, out int number);
            Page current = (shown as TabbedPage)?.CurrentPage ?? shown;

            switch (words[0])
            {
                case "show":
                    return null;
                case "tab":
                    if (!(shown is TabbedPage tabs) || number < 1 || number > tabs.Children.Count) return "no such tab";
                    tabs.CurrentPage = tabs.Children[number - 1];
                    return null;
                case "search":
                    var searchBar = Screen.Find<SearchBar>(current).FirstOrDefault();
                    if (searchBar == null) return "no search bar";
                    searchBar.Text = argument;
                    return null;
                case "tap":
                    var list = Screen.Find<ListView>(current).FirstOrDefault();
                    var cells = list == null ? null : ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    if (cells == null || number < 1 || number > cells.Count) return "no such row";
                    list.NotifyRowTapped(number - 1, cells[number - 1]);
                    return null;
                case "fav":
                    // Unlike a touch, which hits the view under the finger, this taps the first
                    // visible view with a tap recognizer found anywhere in the shown page, not
                    // only in the current tab.
                    var view = Screen.Find<View>(shown).FirstOrDefault(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
                    if (view == null) return "no favourite mark";
                    view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
                    return null;
                case "back":
                    if (Application.Current.MainPage.Navigation.ModalStack.Count == 0) return "nothing to go back to";
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                    return null;
                default:
                    return "commands: tab N, search WORDS, search, tap N, fav, back, show, quit";
            }
        }
    }
}

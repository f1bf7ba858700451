/*
 * End-to-end tests of the app's user jobs. Each test starts a RecipesApi process, then one or more
 * Phone.Run calls that launch the host and type commands into it. The printed text is cut with
 * Screens and Rows to check tabs, list rows and event lines. A Phone keeps its storage folder
 * across runs, so repeated Run calls on one phone behave like restarts of the same installation.
 * Between runs, tests edit the API's data file or the phone's storage files to steer what the next
 * start sees.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static Errezetak.Tests.Phone;

namespace Errezetak.Tests
{
    /// <summary>
    /// Each job of the app, run as a user runs it: App in the host stand-in against the recipes
    /// API stand-in, driven by typed commands.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// The rows the Nuevas tab lists from the unedited data file, in screen order; other tests
        /// compare against it or derive an edited variant from it.
        /// </summary>
        private static readonly string[] NEWEST = { "Cordero asado", "Arroz con leche", "Tortilla de patatas", "Albóndigas en salsa", "Gazpacho", "Solomillo al whisky", "Tarta de queso", "Flan casero" };

        [Fact]
        public void MainPageShowsItsTabsInOrderWithTheirRows()
        {
            using var api = new RecipesApi();
            // Commands are split on "; ", so screens[0] is the start screen on the first tab and
            // screens[1] to screens[3] follow tabs 2, 3 and 4.
            var screens = Screens(new Phone().Run(api, "tab 2; tab 3; tab 4"));

            Assert.Contains("[Nuevas] | Categorías | Tiempos | Especiales", screens[0]);
            Assert.Equal(NEWEST, Rows(screens[0]));
            // Expects a line holding only 8, which matches the eight rows of the Nuevas tab.
            Assert.Contains("\n8\n", screens[0]);
            Assert.Equal(new[] { "Postres", "Carnes" }, Rows(screens[1]));
            // Opening the categories tab is expected to print an event line naming its group.
            Assert.Contains("[event] Open Group Group=Categorías", screens[1]);
            Assert.Equal(new[] { "Rápidas", "Sin prisa" }, Rows(screens[2]));
            Assert.Equal(new[] { "Navidad", "Recetas de la abuela" }, Rows(screens[3]));
            // Expects a line holding only 2, which matches the two rows of the last tab.
            Assert.Contains("\n2\n", screens[3]);
        }

        [Fact]
        public void SearchShowsMatchingRecipesInEveryTabUntilCleared()
        {
            using var api = new RecipesApi();
            // Screens: 1 search, 2 tab 3, 3 tap, 4 back, 5 search with no term (clears), 6 tab 4.
            var screens = Screens(new Phone().Run(api, "search HUEVO; tab 3; tap 1; back; search; tab 4"));

            // The term is typed in capitals, yet these four recipes match it; the order differs
            // from NEWEST.
            var matching = new[] { "Tarta de queso", "Flan casero", "Albóndigas en salsa", "Tortilla de patatas" };
            Assert.Equal(matching, Rows(screens[1]));
            // The filter still applies after switching to tab 3, so that tab lists the same
            // matches instead of its own rows.
            Assert.Equal(matching, Rows(screens[2]));
            // The search event line is expected on the screen that follows tapping a filtered row.
            Assert.Contains("[event] Search SearchTerm=HUEVO", screens[3]);
            // A bare "search" clears the term, so the start tab again lists every newest recipe.
            Assert.Equal(NEWEST, Rows(screens[5]));
            // After clearing, tab 4 shows its own rows again, not search matches.
            Assert.Equal(new[] { "Navidad", "Recetas de la abuela" }, Rows(screens[6]));
        }

        [Fact]
        public void CategoryListsItsRecipesWithRatingsAndSearch()
        {
            using var api = new RecipesApi();
            // Screens: 1 categories tab, 2 first category, 3 search within it, 4 open the single
            // match.
            var screens = Screens(new Phone().Run(api, "tab 2; tap 1; search TARTA; tap 1"));

            Assert.Contains("[event] Open Category Category=Postres", screens[2]);
            Assert.Contains("==== Postres", screens[2]);
            Assert.Equal(new[] { "Tarta de queso", "Flan casero", "Arroz con leche" }, Rows(screens[2]));
            // A row shows image, name, stars and rating with a decimal comma: 4,5 gives four full
            // stars and a half, and 4,0 gives four full stars and one empty.
            Assert.Contains("1. [imagen http://img.errezetak.example/r1.jpg] | Tarta de queso | ★★★★½ | 4,5\n", screens[2]);
            Assert.Contains("2. [imagen http://img.errezetak.example/r2.jpg] | Flan casero | ★★★★☆ | 4,0\n", screens[2]);
            // Searching inside a category narrows its three rows to the one matching name.
            Assert.Equal(new[] { "Tarta de queso" }, Rows(screens[3]));
            Assert.Contains("==== Tarta de queso", screens[4]);
        }

        [Fact]
        public void RecipeShowsItsTabsAndLeavesOutEmptyOnes()
        {
            using var api = new RecipesApi();
            // Screens: 1 seventh newest recipe, 2 to 4 its tabs, 5 back, 6 eighth recipe, 7 its
            // tab 3, 8 back, 9 tab 3 of the main page, 10 and 11 open its first row twice.
            var screens = Screens(new Phone().Run(api, "tap 7; tab 2; tab 3; tab 4; back; tap 8; tab 3; back; tab 3; tap 1; tap 1"));

            Assert.Contains("[event] Open Recipe Recipe=Tarta de queso", screens[1]);
            Assert.Contains("[event] Recipe info Info=Receta", screens[1]);
            Assert.Contains("[Receta] | Ingredientes | Preparación | Trucos", screens[1]);
            // Each info line must appear as a whole line on the recipe's first tab.
            foreach (var text in new[] { "Tarta cremosa de queso al horno.", "Dificultad media", "Adecuado para usuarios con cierta experiencia",
                "Tiempo total: 1h 15m", "Tiempo de preparación: 15m", "Tiempo de horneado/cocinar: 1h 0m", "Raciones: 8 personas", "Autor: Miren" })
                Assert.Contains(text + "\n", screens[1]);
            Assert.Contains("[event] Recipe info Info=Ingredientes", screens[2]);
            // Section headings have no dash, items carry "- |", and numbering runs on across
            // sections.
            Assert.Contains("1. Base\n2. - | 200 g de galletas\n3. - | 80 g de mantequilla\n4. Relleno\n5. - | 500 g de queso crema\n", screens[2]);
            Assert.Contains("Accesorios\n[imagen http://img.errezetak.example/acc1.jpg]\nMolde desmontable\n", screens[3]);
            Assert.Contains("Déjala enfriar una noche en la nevera.", screens[4]);
            Assert.Contains("Haz el caramelo en el molde.", screens[7]);
            // The second recipe has no accessories, so that heading is left out of its tab.
            Assert.DoesNotContain("Accesorios", screens[7]);
            // This recipe has no tips, so its tab bar ends at Preparación.
            Assert.Contains("==== Tortilla de patatas\n[Receta] | Ingredientes | Preparación\n", screens[11]);
        }

        [Fact]
        public void FavouritesGetTheirOwnTabAndOutliveARestart()
        {
            using var api = new RecipesApi();
            var phone = new Phone();
            // Screens: 1 recipe, 2 after fav, 3 back on the main page.
            var first = Screens(phone.Run(api, "tap 7; fav; back"));

            Assert.Contains("♥ Favorita", first[2]);
            // A stored favourite adds a Favoritas tab before the usual four.
            Assert.Contains("[Favoritas] | Nuevas | Categorías | Tiempos | Especiales", first[3]);
            Assert.Equal(new[] { "Tarta de queso" }, Rows(first[3]));
            // Favourites are stored as a JSON array of recipe ids.
            Assert.Equal("[1]", File.ReadAllText(phone.Storage("FAVOURITES")));

            // Same phone and storage, so this start opens on the Favoritas tab; the fav here
            // toggles the favourite off.
            var second = Screens(phone.Run(api, "search queso; tap 1; fav; back; search"));
            Assert.Equal(new[] { "Tarta de queso" }, Rows(second[0]));
            Assert.Contains("♡ Añadir a favoritas", second[3]);
            // With no favourites left, the Favoritas tab disappears from the bar.
            Assert.Contains("[Nuevas] | Categorías | Tiempos | Especiales", second[5]);
            Assert.Equal("[]", File.ReadAllText(phone.Storage("FAVOURITES")));

            // A favourite that the server takes away is left out on the next start.
            phone.Run(api, "tap 5; fav");
            // ForceUpdate, together with a newer modification date, makes the hidden recipe part
            // of the next update.
            api.Edit(data =>
            {
                data["ForceUpdate"] = true;
                data["Recipes"][5]["Visible"] = false;
                data["Recipes"][5]["ModificationDate"] = "2026-12-02T10:00:00";
            });
            // Deleting the stored config keeps the next start from relying on the stored copy.
            File.Delete(phone.Storage("Config"));
            // Only a hidden favourite existed, so the Favoritas tab is absent.
            Assert.Contains("[Nuevas] | Categorías | Tiempos | Especiales", phone.Run(api, "show"));
        }

        [Fact]
        public void SecretWordUnlocksTheExtraSourceOnTheNextStart()
        {
            using var api = new RecipesApi();
            var phone = new Phone();
            // Typing the secret word as a search term unlocks the extra source.
            phone.Run(api, "search velocidadcuchara");

            // Unlocking stores the ExtraRecipes flag and deletes the update stamps, so the next
            // start fetches everything again.
            Assert.True(File.Exists(phone.Storage("ExtraRecipes")));
            Assert.False(File.Exists(phone.Storage("CATEGORIES_UPDATE-es")));
            Assert.False(File.Exists(phone.Storage("RECIPES_UPDATE-0es")));
            // The extra source is not requested in the run that unlocked it.
            Assert.DoesNotContain("ExtraSources", api.Requests);

            var screens = Screens(phone.Run(api, "tab 3; tap 1"));
            Assert.Contains("ExtraSources", api.Requests);
            // With the extra source, the start screen lists nine rows instead of eight.
            Assert.Equal(9, Rows(screens[0]).Count);
            Assert.Contains("3. [imagen http://img.errezetak.example/r9.jpg] | Crema de calabaza | [imagen incluida] | ★★★★☆ | 4,1\n", screens[2]);
            // Only the extra recipe's row carries the included-image marker.
            Assert.DoesNotContain("[imagen incluida]", screens[2].Replace("Crema de calabaza | [imagen incluida]", ""));
        }

        [Fact]
        public void OfflineShowsWhatIsStoredOrAsksForAConnection()
        {
            var phone = new Phone();
            // Offline with empty storage, the app cannot show anything and alerts instead.
            Assert.Contains("[alert] Necesitas conexión a internet", phone.Run(null, "show", offline: true));

            using (var api = new RecipesApi())
                phone.Run(api, "show");
            // Offline again, both tabs come from storage.
            var screens = Screens(phone.Run(null, "tab 2", offline: true));
            Assert.Equal(NEWEST, Rows(screens[0]));
            Assert.Equal(new[] { "Postres", "Carnes" }, Rows(screens[1]));
        }

        [Fact]
        public void UpdatesAreFetchedOnlyWhenTheServerHasNewerOnes()
        {
            var phone = new Phone();
            // The first run stores the data and a fresh config.
            using (var first = new RecipesApi())
                phone.Run(first, "show");
            // Current: read from storage with the server gone.
            Assert.Equal(NEWEST, Rows(Screens(phone.Run(null, "show"))[1]));

            using var api = new RecipesApi();
            // A new process gets its own copy of the data file, so this edit leaves the stored
            // data untouched.
            api.Edit(data =>
            {
                data["Recipes"][2]["Name"] = "Solomillo con patatas";
                data["Recipes"][2]["ModificationDate"] = "2026-12-01T10:00:00";
            });
            var config = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(phone.Storage("Config")));
            // Backdating LastCheck by two hours makes the stored config stale.
            config["LastCheck"] = DateTime.UtcNow.AddHours(-2).ToString("o");
            File.WriteAllText(phone.Storage("Config"), config.ToJsonString());

            // A stale config is refreshed without waiting: this start still shows the stored recipes.
            Assert.Contains("Solomillo al whisky", phone.Run(api, "show"));
            Assert.Contains("GetConfig", api.Requests);
            // The stale config is fetched, but categories and recipes are not fetched during this
            // start.
            Assert.DoesNotContain("GetCategories", api.Requests);

            // Only the renamed recipe comes back; the stored ones it did not change stay.
            var updated = Screens(phone.Run(api, "tab 2; tap 2"));
            // The rename replaces only its own row; every other newest recipe stays in place.
            Assert.Equal(NEWEST.Select(name => name == "Solomillo al whisky" ? "Solomillo con patatas" : name), Rows(updated[0]));
            Assert.Equal(new[] { "Solomillo con patatas", "Albóndigas en salsa", "Cordero asado" }, Rows(updated[2]));
            Assert.Contains("GetCategories", api.Requests);
            // The incremental request carries the stored update stamp as ticks and starts at
            // position 0.
            Assert.Contains("GetErrezetakByDate?date=" + new DateTime(2026, 11, 20, 10, 0, 0).Ticks + "&position=0", api.Requests);

            api.Edit(data =>
            {
                data["ForceUpdate"] = true;
                data["Recipes"][0]["ModificationDate"] = "2026-12-05T10:00:00";
                data["Recipes"][5]["Visible"] = false;
            });
            File.Delete(phone.Storage("Config"));
            // ForceUpdate with no stored config refetches everything, and the hidden recipe drops
            // out: 8 rows become 7.
            Assert.Equal(NEWEST.Length - 1, Rows(Screens(phone.Run(api, "show"))[1]).Count);
            // A forced update asks from date 0, meaning everything.
            Assert.Contains("GetErrezetakByDate?date=0&position=0", api.Requests);
        }
    }
}

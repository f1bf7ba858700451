using System;
using System.IO;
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
        [Fact]
        public void MainPageShowsItsTabsInOrderWithTheirRows()
        {
            using var api = new RecipesApi();
            string output = new Phone().Run(api, "tab 2; tab 3; tab 4");

            string start = Screen(output);
            Assert.Contains("[Nuevas] | Categorías | Tiempos | Especiales", start);
            Assert.Equal(new[] { "Cordero asado", "Arroz con leche", "Tortilla de patatas", "Albóndigas en salsa", "Gazpacho", "Solomillo al whisky", "Tarta de queso", "Flan casero" }, Rows(start));
            Assert.Contains("\n8\n", start);
            Assert.Equal(new[] { "Postres", "Carnes" }, Rows(Screen(output, "tab 2")));
            Assert.Contains("[event] Open Group Group=Categorías", output);
            Assert.Equal(new[] { "Rápidas", "Sin prisa" }, Rows(Screen(output, "tab 3")));
            Assert.Equal(new[] { "Navidad", "Recetas de la abuela" }, Rows(Screen(output, "tab 4")));
            Assert.Contains("\n2\n", Screen(output, "tab 4"));
        }

        [Fact]
        public void SearchShowsMatchingRecipesInEveryTabUntilCleared()
        {
            using var api = new RecipesApi();
            string output = new Phone().Run(api, "search HUEVO; tab 3; tap 1; back; search; tab 4");

            var matching = new[] { "Tarta de queso", "Flan casero", "Albóndigas en salsa", "Tortilla de patatas" };
            Assert.Equal(matching, Rows(Screen(output, "search HUEVO")));
            Assert.Equal(matching, Rows(Screen(output, "tab 3")));
            Assert.Contains("[event] Search SearchTerm=HUEVO", Screen(output, "tap 1"));
            Assert.Equal(8, Rows(Screen(output, "search")).Count);
            Assert.Equal(new[] { "Navidad", "Recetas de la abuela" }, Rows(Screen(output, "tab 4")));
        }
    }
}

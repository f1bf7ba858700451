/*
 * Unit tests of Manager and Functionallity over in-memory storage and a settable connectivity
 * flag. Manager's HTTP calls go to one RecipesApi process shared by the test class through
 * ApiFixture. The keys written here show the storage layout Manager reads: Config, CATEGORIES-es,
 * RECIPES-<n>es, their _UPDATE stamps, FAVOURITES and ExtraRecipes. xUnit builds a new
 * ManagerTests for each test, so each test starts with empty storage. NewManager builds a Manager
 * over the same storage to act as a restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Errezetak.Business;
using Errezetak.Entities;
using Errezetak.Services;
using Plugin.Connectivity.Abstractions;
using Xunit;

namespace Errezetak.Tests
{
    /// <summary>
    /// Storage in memory, as IStorageService promises it: a missing key reads as the default.
    /// </summary>
    class MemoryStorage : IStorageService
    {
        public readonly Dictionary<string, object> Files = new Dictionary<string, object>();

        /// <summary>
        /// A missing key gives default(T): null for lists, DateTime.MinValue for a DateTime. A
        /// stored value of another type throws InvalidCastException.
        /// </summary>
        public T ReadFile<T>(string key) => Files.TryGetValue(key, out var data) ? (T)data : default(T);
        public Task<T> ReadFileAsync<T>(string key) => Task.FromResult(ReadFile<T>(key));
        public void WriteFile<T>(string key, T data) => Files[key] = data;
        public Task WriteFileAsync<T>(string key, T data) { WriteFile(key, data); return Task.CompletedTask; }
        /// <summary>
        /// Dictionary.Remove returns whether the key was present, which is what the delete methods
        /// report.
        /// </summary>
        public bool DeleteFile(string key) => Files.Remove(key);
        public Task<bool> DeleteFileAsync(string key) => Task.FromResult(DeleteFile(key));
    }

    class Connectivity : IConnectivity
    {
        /// <summary>
        /// Settable, so a test can switch the Manager offline before building it.
        /// </summary>
        public bool IsConnected { get; set; }
    }

    /// <summary>
    /// The API stand-in that Manager, in this process, is pointed at.
    /// </summary>
    public sealed class ApiFixture : IDisposable
    {
        /// <summary>
        /// One process serves every test in the class, so a test that edits its data must undo the
        /// edit.
        /// </summary>
        internal RecipesApi Api { get; } = new RecipesApi();

        public ApiFixture()
        {
            // Set before any test runs, so each Manager built in this process calls this API.
            Environment.SetEnvironmentVariable("ERREZETAK_DOMAIN", Api.Domain);
        }

        public void Dispose() => Api.Dispose();
    }

    public class ManagerTests : IClassFixture<ApiFixture>
    {
        private readonly RecipesApi _api;
        private readonly MemoryStorage _storage = new MemoryStorage();
        private readonly Connectivity _connectivity = new Connectivity { IsConnected = true };

        public ManagerTests(ApiFixture fixture)
        {
            _api = fixture.Api;
        }

        /// <summary>
        /// "es" is the language, and it ends every language-bound storage key, as in CATEGORIES-es.
        /// </summary>
        Manager NewManager() => new Manager("es", _storage, _connectivity, new Functionallity(_storage));

        void StoreRecipes()
        {
            // LastCheck set to now marks the stored config as just checked.
            _storage.WriteFile("Config", new AppConfig { LastCheck = DateTime.UtcNow, LastUpdate = new DateTime(2026, 1, 1) });
            _storage.WriteFile("CATEGORIES-es", new Dictionary<int, Category>
            {
                { 1, new Category { IdCategory = 1, Name = "Navidad" } },
                { 2, new Category { IdCategory = 2, Name = "Postres" } }
            });
            // Recipe 1 names its categories in other casings, yet the test expects it under both
            // Postres and Navidad, so matching ignores case.
            _storage.WriteFile("RECIPES-0es", new List<Recipe>
            {
                new Recipe { IdErrezeta = 1, Categories = new List<string> { "postres", "NAVIDAD" } },
                new Recipe { IdErrezeta = 2, Categories = new List<string> { "Postres" } }
            });
            // An empty page marks the end of the stored pages.
            _storage.WriteFile("RECIPES-1es", new List<Recipe>());
        }

        [Fact]
        public async Task OfflineReadsOnlyWhatIsStored()
        {
            _connectivity.IsConnected = false;
            // Offline with nothing stored, GetCategories returns null instead of throwing.
            Assert.Null(await NewManager().GetCategories());

            StoreRecipes();
            var manager = NewManager();
            Assert.Equal(new[] { "Navidad", "Postres" }, (await manager.GetCategories()).Select(c => c.Name));
            Assert.Equal("Postres", (await manager.GetCategory(2)).Name);
            Assert.Equal(new[] { 1, 2 }, (await manager.GetRecipesByCategory(2)).Select(r => r.IdErrezeta));
            Assert.Equal(new[] { 1 }, (await manager.GetRecipesByCategory(1)).Select(r => r.IdErrezeta));
        }

        [Fact]
        public async Task DuplicateCategoryIdsCollapseToTheLast()
        {
            // Adds a seventh entry that reuses IdCategory 2.
            _api.Edit(data => data["Categories"].AsArray().Add(System.Text.Json.Nodes.JsonNode.Parse("{\"IdGroup\":1,\"IdCategory\":2,\"Name\":\"Dulces\",\"Order\":2}")));
            try
            {
                var categories = await NewManager().GetCategories();
                // Seven entries collapse to six because the later duplicate replaces the earlier
                // one.
                Assert.Equal(6, categories.Count);
                Assert.Equal("Dulces", categories.Single(c => c.IdCategory == 2).Name);
                // The categories stamp is stored only after a successful fetch; it is expected to
                // match a fixed value from the data file.
                Assert.Equal(new DateTime(2026, 11, 20, 10, 0, 0), _storage.ReadFile<DateTime>("CATEGORIES_UPDATE-es"));
            }
            finally
            {
                // Runs in finally so other tests sharing the API see the original six categories
                // even if an assertion fails.
                _api.Edit(data => data["Categories"].AsArray().RemoveAt(6));
            }
        }

        [Fact]
        public async Task RecipePagesAreFetchedUntilAnEmptyOne()
        {
            var manager = NewManager();
            await manager.GetCategories();
            // Recipe pages are read one after another: page 0 holds all 8 recipes, page 1 comes
            // back empty, and page 2 is never requested.
            var recipes = await manager.GetRecipesByCategory(2);

            Assert.Equal(new[] { "Tarta de queso", "Flan casero", "Arroz con leche" }, recipes.Select(r => r.Name));
            Assert.Equal(8, _storage.ReadFile<List<Recipe>>("RECIPES-0es").Count);
            Assert.Empty(_storage.ReadFile<List<Recipe>>("RECIPES-1es"));
            Assert.False(_storage.Files.ContainsKey("RECIPES-2es"));
        }

        [Fact]
        public async Task FavouritesToggleAndPersist()
        {
            StoreRecipes();
            var manager = NewManager();
            await manager.GetRecipesByCategory((await manager.GetCategories())[0].IdCategory);
            Assert.Empty(await manager.GetFavorites());

            // SetFavorite toggles the id and writes FAVOURITES at once.
            manager.SetFavorite(2);
            Assert.True(manager.IsFavorite(2));
            Assert.Equal(new[] { 2 }, _storage.ReadFile<List<int>>("FAVOURITES"));

            var restarted = NewManager();
            await restarted.GetRecipesByCategory((await restarted.GetCategories())[0].IdCategory);
            Assert.Equal(new[] { 2 }, (await restarted.GetFavorites()).Select(r => r.IdErrezeta));
            // A second toggle of the same id removes it and stores an empty list.
            restarted.SetFavorite(2);
            Assert.False(restarted.IsFavorite(2));
            Assert.Empty(_storage.ReadFile<List<int>>("FAVOURITES"));
        }

        [Fact]
        public void ExtraFunctionalityDeletesStampsUntilTheFirstMissingOne()
        {
            // Stamps for pages 0, 1 and 3 exist, but none for page 2.
            foreach (var key in new[] { "CATEGORIES_UPDATE-es", "RECIPES_UPDATE-0es", "RECIPES_UPDATE-1es", "RECIPES_UPDATE-3es" })
                _storage.WriteFile(key, DateTime.UtcNow);

            var manager = NewManager();
            manager.SetExtraFunctionality();
            Assert.Equal("2", _storage.ReadFile<string>("ExtraRecipes"));
            // The categories stamp and pages 0 and 1 are deleted; the walk stops at the missing
            // page 2, so page 3's stamp survives.
            Assert.Equal(new[] { "ExtraRecipes", "RECIPES_UPDATE-3es" }, _storage.Files.Keys.OrderBy(k => k));

            // Once unlocked, nothing more is deleted.
            _storage.WriteFile("RECIPES_UPDATE-0es", DateTime.UtcNow);
            // When already unlocked, the call leaves the stamps alone.
            manager.SetExtraFunctionality();
            Assert.True(_storage.Files.ContainsKey("RECIPES_UPDATE-0es"));
        }

        [Fact]
        public void ExtraRecipesAreUnlockedByAnyStoredValue()
        {
            Assert.False(new Functionallity(_storage).IncludedExtraRecipes);
            _storage.WriteFile("ExtraRecipes", "");
            Assert.False(new Functionallity(_storage).IncludedExtraRecipes);

            var functionallity = new Functionallity(_storage);
            functionallity.SetExtraRecipes();
            Assert.True(functionallity.IncludedExtraRecipes);
            // A new instance reads the flag back from storage.
            Assert.True(new Functionallity(_storage).IncludedExtraRecipes);
        }

        [Fact]
        public void StorageReadsAMissingKeyAsTheDefaultAndTellsWhatItDeleted()
        {
            // The real StorageService writes to disk; a GUID key keeps runs from colliding.
            var storage = new StorageService();
            string key = "test-" + Guid.NewGuid().ToString("N");
            Assert.Equal(DateTime.MinValue, storage.ReadFile<DateTime>(key));
            Assert.Null(storage.ReadFile<List<int>>(key));

            storage.WriteFile(key, new List<int> { 3 });
            Assert.Equal(new[] { 3 }, storage.ReadFileAsync<List<int>>(key).Result);
            Assert.True(storage.DeleteFile(key));
            // The key is already gone, so the second delete reports false.
            Assert.False(storage.DeleteFileAsync(key).Result);
        }
    }
}

/*
 * Loads the app config, categories and paged recipe lists from the HTTP API. Each is cached in
 * memory and in storage, and the stored copy is served when offline or when its stored update
 * stamp is not older than the config's LastUpdate. GetRecipes reads _Config without loading it, so
 * GetCategories (which loads the config) must run before any recipe page or GetRecipesByCategory.
 * Every recipe page feeds one ID-keyed dictionary, which GetRecipe, GetRecipes() and the
 * favourites draw from. Each request goes through GetHttpClient for its headers.
 */
using Errezetak.Entities;
using Newtonsoft.Json;
using Plugin.Connectivity.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Errezetak.Business
{
    public class Manager : IManager
    {
        /// <summary>
        /// Page size sent as the number parameter of each recipe page request.
        /// </summary>
        private const int NUMBER = 1000;
        private string _culture;
        private IStorageService _storage;
        private IConnectivity _mobile;
        private IFunctionallity _functionallity;

        /// <summary>
        /// Null until LoadConfig finds a stored or server config; it stays null when offline with
        /// nothing stored.
        /// </summary>
        private AppConfig _Config;
        /// <summary>
        /// Null until GetFavorites runs, which is what lets IsFavorite tell "not loaded" apart from
        /// "not a favourite".
        /// </summary>
        private Dictionary<int, Recipe> _Favourites;
        private Dictionary<int, Category> _Categories;
        private Dictionary<int, Recipe> _Recipes;
        private Dictionary<int, List<Recipe>> _CategoryRecipes;
        /// <summary>
        /// Each recipe page keyed by position followed by culture, e.g. page 3 with culture "eu"
        /// gives "3eu"; once a page is loaded it is not fetched again in this instance.
        /// </summary>
        private Dictionary<string, List<Recipe>> _RecipesPosition;

        public Manager(string culture, IStorageService storage, IConnectivity mobile, IFunctionallity functionallity)
        {
            this._culture = culture;
            this._storage = storage;
            this._mobile = mobile;
            this._functionallity = functionallity;

            this._Recipes = new Dictionary<int, Recipe>();
            this._CategoryRecipes = new Dictionary<int, List<Recipe>>();
            this._RecipesPosition = new Dictionary<string, List<Recipe>>();
        }

        /// <summary>
        /// Runs only once per instance. With no stored config it awaits a server check; with a
        /// stored one it starts a check without waiting and returns the stored copy. For example, a
        /// LastCheck of 10:00 and a current time of 11:00 satisfy 10:00 + 1h &lt;= 11:00, so a
        /// check starts.
        /// </summary>
        public async Task<AppConfig> LoadConfig()
        {
            if (_Config == null)
            {
                _Config = await _storage.ReadFileAsync<AppConfig>("Config");

                if (this._mobile.IsConnected && this._Config == null)
                {
                    await CheckUpdate();
                }
                else if (this._mobile.IsConnected)
                {
                    if (this._Config.LastCheck.AddHours(1) <= DateTime.UtcNow) CheckUpdate();
                }
            }

            return _Config;
        }

        /// <summary>
        /// Takes the server config only when none is held or its LastUpdate is newer, and stamps
        /// LastCheck only in that case.
        /// </summary>
        private async Task CheckUpdate()
        {
            using (var client = GetHttpClient())
            {
                Uri _url = new Uri(string.Format(ConfigManager.URL_GET_CONFIG, ConfigManager.GetServer(), this._culture));

                var result = await client.GetStringAsync(_url);
                AppConfig server = JsonConvert.DeserializeObject<AppConfig>(result);

                if ((this._Config == null) || (server.LastUpdate > this._Config.LastUpdate))
                {
                    this._Config = server;
                    this._Config.LastCheck = DateTime.UtcNow;
                }
            }
            // Writes whichever config is held, so a server copy that was not newer leaves the
            // stored one unchanged.
            _storage.WriteFile<AppConfig>("Config", this._Config);
        }

        /// <summary>
        /// Returns null when no config could be loaded. Otherwise the categories are cached for the
        /// instance's lifetime.
        /// </summary>
        public async Task<List<Category>> GetCategories()
        {
            await LoadConfig();

            if ((this._Config != null) && (this._Categories == null))
            {
                DateTime lastUpdate = await _storage.ReadFileAsync<DateTime>(string.Format("CATEGORIES_UPDATE-{0}", this._culture));

                // Offline, the stored list is used whatever its age; online, only if its stamp has
                // reached the config's LastUpdate.
                if (!this._mobile.IsConnected || lastUpdate >= _Config.LastUpdate)
                {
                    this._Categories = await _storage.ReadFileAsync<Dictionary<int, Category>>(string.Format("CATEGORIES-{0}", this._culture));
                }

                // Also covers a stored list that is missing, so both stale and absent data fall
                // through to the server.
                if (this._Categories == null)
                {
                    this._Categories = new Dictionary<int, Category>();

                    using (var client = GetHttpClient())
                    {
                        Uri _url = new Uri(string.Format(ConfigManager.URL_GET_CATEGORIES, ConfigManager.GetServer(), _culture));

                        var result = await client.GetStringAsync(_url);
                        List<Category> categories = JsonConvert.DeserializeObject<List<Category>>(result);

                        foreach (var cat in categories)
                        {
                            // When the server sends the same IdCategory twice, the later entry
                            // wins.
                            if (this._Categories.ContainsKey(cat.IdCategory))
                                this._Categories[cat.IdCategory] = cat;
                            else
                                this._Categories.Add(cat.IdCategory, cat);
                        }
                        _storage.WriteFile<Dictionary<int, Category>>(string.Format("CATEGORIES-{0}", this._culture), this._Categories);
                        // The stamp is the config's LastUpdate rather than the current time, so
                        // the comparison above matches it exactly until the config changes.
                        _storage.WriteFile<DateTime>(string.Format("CATEGORIES_UPDATE-{0}", this._culture), this._Config.LastUpdate);
                    }
                }
            }

            return this._Categories?.Values?.ToList();
        }

        /// <summary>
        /// The dictionary indexer throws for an unknown ID, and _Categories is null if
        /// GetCategories found no config.
        /// </summary>
        public async Task<Category> GetCategory(int idCategory)
        {
            await GetCategories();
            return this._Categories[idCategory];
        }


        /// <summary>
        /// Fetches one page at a time, at most NUMBER recipes, and merges it into _Recipes so later
        /// calls by ID can find it.
        /// </summary>
        public async Task<List<Recipe>> GetRecipes(int position)
        {
            string key = string.Format("{0}{1}", position, this._culture);
            if (!this._RecipesPosition.ContainsKey(key))
            {
                List<Recipe> recipes = null;
                DateTime lastUpdate = await _storage.ReadFileAsync<DateTime>(string.Format("RECIPES_UPDATE-{0}", key));

                // Requires _Config to be loaded already; the same offline-or-current rule as for
                // categories decides whether the stored page is used.
                if (!this._mobile.IsConnected || lastUpdate >= _Config.LastUpdate) {
                    recipes = await _storage.ReadFileAsync<List<Recipe>>(string.Format("RECIPES-{0}", key));
                }

                if (recipes == null)
                {
                    // ForceUpdate makes the request ask for everything from the start of time,
                    // which also skips the merge below, so the server page replaces the stored one
                    // whole.
                    if (_Config.ForceUpdate)
                        lastUpdate = DateTime.MinValue;
                    using (var client = GetHttpClient())
                    {
                        // The date goes out as ticks of the stored stamp. When no stamp was stored
                        // and ForceUpdate is off, whatever ReadFileAsync returned is sent.
                        Uri _url = new Uri(string.Format(ConfigManager.URL_GET_ERREZETAK_BY_DATE, 
                            ConfigManager.GetServer(), lastUpdate.Ticks, position, NUMBER, this._culture));

                        var result = await client.GetStringAsync(_url);
                        recipes = JsonConvert.DeserializeObject<List<Recipe>>(result);
                    }

                    // Since a stored update only the changed recipes come back: they take the
                    // place of their stored copies, and the rest of the stored page stays.
                    if (lastUpdate > DateTime.MinValue)
                    {
                        var changed = recipes;
                        var stored = await _storage.ReadFileAsync<List<Recipe>>(string.Format("RECIPES-{0}", key)) ?? new List<Recipe>();
                        // For example, stored IDs [1,2,3] with changed [2,4] give [1,2(new),3,4]:
                        // stored order is kept, and new IDs are appended.
                        recipes = stored.Select(r => changed.FirstOrDefault(c => c.IdErrezeta == r.IdErrezeta) ?? r)
                            .Concat(changed.Where(c => !stored.Any(r => r.IdErrezeta == c.IdErrezeta))).ToList();
                    }

                    _storage.WriteFile<List<Recipe>>(string.Format("RECIPES-{0}", key), recipes);
                    _storage.WriteFile<DateTime>(string.Format("RECIPES_UPDATE-{0}", key), _Config.LastUpdate);
                }

                // A recipe seen on several pages ends up as the copy from the last page loaded.
                foreach (var r in recipes)
                {
                    if (this._Recipes.ContainsKey(r.IdErrezeta)) this._Recipes[r.IdErrezeta] = r;
                    else this._Recipes.Add(r.IdErrezeta, r);
                }

                this._RecipesPosition.Add(key, recipes);

                return recipes;
            }
            else return this._RecipesPosition[key];
        }

        /// <summary>
        /// Requires categories to be loaded, because the category is looked up before any fetch.
        /// Pages are read from position 0 until one comes back empty, and recipes are kept whose
        /// Categories list holds the category's Name, ignoring case. The result is cached per
        /// category for the instance.
        /// </summary>
        public async Task<List<Recipe>> GetRecipesByCategory(int idCategory)
        {
            var category = this._Categories[idCategory];
            if(!this._CategoryRecipes.ContainsKey(category.IdCategory))
            {
                List<Recipe> all = null;

                int position = 0;
                List<Recipe> categoryRecipes = new List<Recipe>();

                all = await GetRecipes(position++);
                categoryRecipes.AddRange(all.Where(c => c.Categories.Any(e => e.Equals(category.Name, StringComparison.CurrentCultureIgnoreCase))));

                // Every page up to and including the first empty one is fetched and cached, so one
                // call loads the whole catalogue into _Recipes.
                while (all.Count > 0)
                {
                    all = await GetRecipes(position++);
                    categoryRecipes.AddRange(all.Where(c => c.Categories.Any(e => e.Equals(category.Name, StringComparison.CurrentCultureIgnoreCase))));
                }
                this._CategoryRecipes.Add(category.IdCategory, categoryRecipes);
            }

            return this._CategoryRecipes[category.IdCategory];
        }

        /// <summary>
        /// Throws when the recipe is not on any page loaded so far.
        /// </summary>
        public Recipe GetRecipe(int idRecipe)
        {
            return this._Recipes[idRecipe];
        }

        public List<Recipe> GetRecipes()
        {
            return this._Recipes.Values.ToList();
        }

        /// <summary>
        /// Favourites are resolved against recipes already in memory, so recipes must be loaded
        /// before this runs; a favourite that is no longer among them is left out.
        /// </summary>
        public async Task<List<Recipe>> GetFavorites()
        {
            if (this._Favourites == null)
            {
                this._Favourites = new Dictionary<int, Recipe>();
                // Only IDs are stored, and they are turned back into recipe objects here.
                var lista = await _storage.ReadFileAsync<List<int>>("FAVOURITES");

                if (lista != null)
                    foreach (var e in lista)
                        if (this._Recipes.ContainsKey(e))
                            this._Favourites.Add(e, this._Recipes[e]);

            }
            return this._Favourites.Values.ToList();
        }

        /// <summary>
        /// Requires GetFavorites to have run; adding also needs the recipe to be loaded. The full
        /// ID list is rewritten after each toggle.
        /// </summary>
        public async void SetFavorite(int idErrezeta)
        {
            if (this._Favourites.ContainsKey(idErrezeta)) this._Favourites.Remove(idErrezeta);
            else this._Favourites.Add(idErrezeta, this._Recipes[idErrezeta]);

            await _storage.WriteFileAsync<List<int>>("FAVOURITES", this._Favourites.Keys.ToList());
        }

        /// <summary>
        /// Returns false, rather than failing, before favourites are loaded.
        /// </summary>
        public bool IsFavorite(int idErrezeta)
        {
            return this._Favourites != null && this._Favourites.ContainsKey(idErrezeta);
        }

        /// <summary>
        /// Builds a new handler and client for each request; callers dispose them through using.
        /// Reading IncludedExtraRecipes here may trigger its first storage read.
        /// </summary>
        private HttpClient GetHttpClient()
        {
            var handler = new HttpClientHandler();
            if (handler.SupportsAutomaticDecompression)
            {
                handler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            }

            var client = new HttpClient(handler);
            client.DefaultRequestHeaders.Add("Accept-Language", this._culture);

            if (this._functionallity.IncludedExtraRecipes)
                client.DefaultRequestHeaders.Add("ExtraSources", "2");

            return client;
        }

        /// <summary>
        /// Works only the first time extra recipes are enabled. It deletes the categories update
        /// stamp and each recipe page's stamp, from page 0 until the first delete that reports
        /// false, so the freshness checks no longer find stamps written before the extra sources
        /// header was sent.
        /// </summary>
        public async void SetExtraFunctionality()
        {
            if(!_functionallity.IncludedExtraRecipes)
            {
                _functionallity.SetExtraRecipes();

                var position = 0;
                var key = string.Format("{0}{1}", position, this._culture);

                // Only the current culture's stamps are removed; pages cached in memory by this
                // instance are not cleared.
                this._storage.DeleteFile(string.Format("CATEGORIES_UPDATE-{0}", _culture));

                while(await _storage.DeleteFileAsync(string.Format("RECIPES_UPDATE-{0}", key)))
                {
                    key = string.Format("{0}{1}", ++position, this._culture);
                }
            }
        }
    }
}

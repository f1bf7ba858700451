// Stand-in for the recipes API server, which cannot be reached from here: the three GETs that
// Manager calls, each computed from the data file (data.json beside the program, or --data PATH),
// read again on every request. Start it with --urls http://127.0.0.1:PORT.
using System.Text.Json;
using Errezetak.Entities;
using Errezetak.Shared.Models;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
string dataPath = app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json");

Data Load() => JsonSerializer.Deserialize<Data>(File.ReadAllText(dataPath));

app.Use(async (context, next) =>
{
    Console.WriteLine("[api] " + context.Request.Path + context.Request.QueryString
        + (context.Request.Headers.ContainsKey("ExtraSources") ? " ExtraSources" : ""));
    await next();
});

app.MapGet("/api/errezetak/GetConfig", () =>
{
    var data = Load();
    return new AppConfig { LastUpdate = data.Recipes.Max(r => r.ModificationDate), ForceUpdate = data.ForceUpdate };
});

app.MapGet("/api/errezetak/GetCategories", () => Load().Categories);

app.MapGet("/api/errezetak/GetErrezetakByDate", (HttpRequest request, long date, int position, int number) =>
{
    bool extraSources = request.Headers.ContainsKey("ExtraSources");
    return Load().Recipes
        .Where(r => r.Visible && r.ModificationDate > new DateTime(date))
        .Where(r => extraSources || r.Source != (byte)RecipeTypeEnum.Source)
        .OrderBy(r => r.IdErrezeta)
        .Skip(position * number)
        .Take(number);
});

app.Run();

class Data
{
    public bool ForceUpdate { get; set; }
    public List<Category> Categories { get; set; }
    public List<Recipe> Recipes { get; set; }
}

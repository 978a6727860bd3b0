// Stand-in for the Dalratro back-end API, which is another program that this project does not hold.
// It serves exactly the calls that ApiService makes, doing the real work in memory on the demo data
// in demo-data.json: logging in, loading and saving the form of a dossier, deleting entries, and the lists.
using System.Collections.Concurrent;
using System.Text.Json;
using Dalratro.Shared;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddCors(options => options.AddDefaultPolicy(policy => policy.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod()));
builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
builder.Services.AddSingleton(_ => JsonSerializer.Deserialize<DemoData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "demo-data.json")))!);

var app = builder.Build();
app.UseCors();

var sessies = new ConcurrentDictionary<string, Dossier>();
var nextId = 1000;

Dossier Sessie(HttpRequest request)
{
    var header = request.Headers.Authorization.ToString();
    var token = header.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase) ? header[7..].Trim() : "";
    return sessies.TryGetValue(token, out var dossier) ? dossier : null;
}

void Bewaar<T>(List<T> opgeslagen, List<T> nieuw, Func<T, int> id, Action<T, int> zetId)
{
    foreach (var item in nieuw ?? new List<T>())
    {
        if (id(item) == 0)
        {
            zetId(item, Interlocked.Increment(ref nextId));
        }
        var index = opgeslagen.FindIndex(o => id(o) == id(item));
        if (index >= 0)
        {
            opgeslagen[index] = item;
        }
        else
        {
            opgeslagen.Add(item);
        }
    }
}

app.MapPost("/api/Auth", (InlogViewModel inlog, DemoData data) =>
{
    var dossier = data.Dossiers.FirstOrDefault(d => d.DossierNummer == inlog.DossierNummer
        && d.UniekeCode == inlog.UniekeCode && d.GeheimeCode == inlog.GeheimeCode);
    if (dossier == null)
    {
        return new ResponseViewModel { LoggedInSucces = false };
    }
    var token = Guid.NewGuid().ToString("N");
    sessies[token] = dossier;
    return new ResponseViewModel { LoggedInSucces = true, Token = token };
});

app.MapGet("/api/Default", (HttpRequest request) =>
{
    var dossier = Sessie(request);
    if (dossier == null)
    {
        return Results.Unauthorized();
    }
    lock (dossier)
    {
        return Results.Ok(dossier.Formulier);
    }
});

app.MapPost("/api/Default", (HttpRequest request, RootFormulierViewModel model) =>
{
    var dossier = Sessie(request);
    if (dossier == null)
    {
        return Results.Unauthorized();
    }
    lock (dossier)
    {
        var formulier = dossier.Formulier;
        Bewaar(formulier.PersoonGegevens, model.PersoonGegevens, p => p.Id, (p, id) => p.Id = id);
        Bewaar(formulier.AdresGegevens, model.AdresGegevens, a => a.Id, (a, id) => a.Id = id);
        Bewaar(formulier.Polissen, model.Polissen, p => p.Id, (p, id) => p.Id = id);
        formulier.TelefoonNummers = model.TelefoonNummers ?? new List<TelefoonNummersViewModel>();
    }
    return Results.Ok(new ResponseViewModel { LoggedInSucces = true });
});

app.MapDelete("/api/Default/{endpoint}", (HttpRequest request, string endpoint, int id) =>
{
    var dossier = Sessie(request);
    if (dossier == null)
    {
        return Results.Unauthorized();
    }
    lock (dossier)
    {
        var formulier = dossier.Formulier;
        var verwijderd = endpoint switch
        {
            "RelatieGegevens" => formulier.PersoonGegevens.RemoveAll(p => p.Id == id),
            "AdresGegevens" => formulier.AdresGegevens.RemoveAll(a => a.Id == id),
            "PolisGegevens" => formulier.Polissen.RemoveAll(p => p.Id == id),
            _ => -1,
        };
        return verwijderd < 0 ? Results.NotFound() : Results.Ok(new ResponseViewModel { LoggedInSucces = true });
    }
});

app.MapGet("/api/Default/GetGeslacht", (DemoData data) => data.Geslachten);

app.MapGet("/api/Hoofdmaatschappijen", (DemoData data) => data.Hoofdmaatschappijen);

app.MapGet("/api/Default/Initialiseer", (string geheim, string label, DemoData data) =>
    data.Dossiers.Any(d => d.GeheimeCode == geheim && string.Equals(d.Formulier.Label, label, StringComparison.OrdinalIgnoreCase)));

app.Run();

public class DemoData
{
    public List<Dossier> Dossiers { get; set; } = new();
    public List<string> Geslachten { get; set; } = new();
    public List<HoofdmaatschappijViewModel> Hoofdmaatschappijen { get; set; } = new();
}

public class Dossier
{
    public int DossierNummer { get; set; }
    public string UniekeCode { get; set; } = "";
    public string GeheimeCode { get; set; } = "";
    public RootFormulierViewModel Formulier { get; set; } = new();
}

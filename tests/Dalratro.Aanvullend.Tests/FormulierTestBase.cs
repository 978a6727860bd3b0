/*
 * Base for component tests that render StappenFormulier against the API program, which
 * WebApplicationFactory starts on an in-memory test server. The named "api" HttpClient goes
 * through the server's own handler, so requests stay inside the process. The helpers open the page
 * with a query string, wait until login has finished, click buttons by their text and switch tabs.
 * The active tab is read from the nav-link markup.
 */
extern alias stub;

using Bunit.TestDoubles;
using Dalratro.Aanvullend.Helpers;
using Dalratro.Aanvullend.Pages;
using Dalratro.Aanvullend.Services;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Dalratro.Aanvullend.Tests;

// StappenFormulier with the services that Program.cs registers, the "api" client pointing at the
// stand-in API running in memory with its own demo data.
public abstract class FormulierTestBase : BunitContext
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own server, which loads its
    /// own data file. What one test saves is not seen by another.
    /// </summary>
    private readonly WebApplicationFactory<stub::Program> api = new();

    protected FormulierTestBase()
    {
        // In Loose mode, JavaScript interop calls that were not set up return default values
        // instead of failing the test.
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddSingleton<IConfiguration>(new ConfigurationBuilder()
            .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "wwwroot", "appsettings.json")).Build());
        Services.AddHttpClient("api", httpClient => httpClient.BaseAddress = api.Server.BaseAddress)
            .ConfigurePrimaryHttpMessageHandler(() => api.Server.CreateHandler());
        Services.AddScoped<ApiService>();
        Services.AddScoped<TekstHelpers>();
        Services.AddSingleton<StateContainer>();
        Services.AddScoped<SettingsFile>();
    }

    protected ApiService Api => Services.GetRequiredService<ApiService>();

    protected IRenderedComponent<StappenFormulier> Open(string query)
    {
        // Navigation happens before Render, so the URL with its query is already current when the
        // component initializes.
        Services.GetRequiredService<BunitNavigationManager>().NavigateTo("/?" + query);
        return Render<StappenFormulier>();
    }

    protected IRenderedComponent<StappenFormulier> OpenLoggedIn(string query)
    {
        var cut = Open(query);
        // Login counts as finished only when three things all hold: no loading marker, the dossier
        // line is shown, and a tab is active. bUnit retries the check until then or until it times
        // out.
        cut.WaitForAssertion(() =>
        {
            Assert.DoesNotContain("class=\"loading\"", cut.Markup);
            Assert.Contains("Dossiernummer: ", cut.Markup);
            Assert.NotEmpty(cut.FindAll("a.nav-link.active"));
        });
        return cut;
    }

    protected static async Task Klik(IRenderedComponent<StappenFormulier> cut, string knop)
    {
        // Matches on the end of the trimmed text, so a label with a prefix such as "+ " or an icon
        // still matches. First throws if no button matches.
        await cut.FindAll("button").First(b => b.TextContent.Trim().EndsWith(knop)).ClickAsync(new());
    }

    protected static async Task GaNaarTab(IRenderedComponent<StappenFormulier> cut, string stap)
    {
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll("a.nav-link")));
        await cut.FindAll("a.nav-link").First(a => a.TextContent == stap).ClickAsync(new());
        // Waits until the clicked tab has become the active one before returning.
        cut.WaitForAssertion(() => Assert.Equal(stap, Stap(cut)));
    }

    protected static string[] Tabs(IRenderedComponent<StappenFormulier> cut) => cut.FindAll("a.nav-link").Select(a => a.TextContent).ToArray();

    protected static string Stap(IRenderedComponent<StappenFormulier> cut) => cut.Find(".nav-link.active").TextContent;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        api.Dispose();
    }
}

/*
 * Checks single rules one at a time: postcode and birth-date validation called directly, initials
 * formatting and inline error messages on a rendered Persoonsgegevens, StateContainer keys, the
 * wizard stopping on an invalid policy number, and the fallback values ApiService returns when no
 * server answers.
 */
using AngleSharp.Html.Dom;
using Dalratro.Aanvullend.Helpers;
using Dalratro.Aanvullend.Pages.Stappen;
using Dalratro.Aanvullend.Services;
using Dalratro.Shared;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;

namespace Dalratro.Aanvullend.Tests;

// The rules that the jobs rest on.
public class RuleTests : FormulierTestBase
{
    [Fact]
    public async Task PostcodeIsFourDigitsAndTwoLettersWithoutSaSdSs()
    {
        // The component is rendered so that ValidatePostCode runs on a live instance. Calls go
        // through InvokeAsync so they run on the renderer's dispatcher.
        var cut = Render<AdresGegevens>(p => p.Add(a => a.adresGegevens, new AdresGegevensViewModel()));
        async Task<bool> Geldig(string postcode)
        {
            var geldig = false;
            await cut.InvokeAsync(() => geldig = cut.Instance.ValidatePostCode(postcode));
            return geldig;
        }

        // Accepted: four digits then two letters, with or without one space, in either case, and
        // the empty string. Refused: a leading zero, three digits, a digit among the letters, two
        // spaces, and the letter pairs SA, SD and SS in any case.
        Assert.True(await Geldig("1234 AB"));
        Assert.True(await Geldig("1234ab"));
        Assert.True(await Geldig(""));
        Assert.False(await Geldig("0123 AB"));
        Assert.False(await Geldig("123 AB"));
        Assert.False(await Geldig("1234 A1"));
        Assert.False(await Geldig("1234  AB"));
        Assert.False(await Geldig("1234 SA"));
        Assert.False(await Geldig("1234 sd"));
        Assert.False(await Geldig("1234 Ss"));
    }

    [Fact]
    public void GeboortedatumLiesBetween1902And2020()
    {
        // ValidateDate needs no rendering, so a plain instance is enough.
        var persoonsgegevens = new Persoonsgegevens();

        // Each end of the range is accepted and the day just beyond each end is refused, so both
        // bounds are inclusive.
        Assert.True(persoonsgegevens.ValidateDate(new DateOnly(1902, 1, 1)));
        Assert.True(persoonsgegevens.ValidateDate(new DateOnly(2020, 1, 1)));
        Assert.False(persoonsgegevens.ValidateDate(new DateOnly(1901, 12, 31)));
        Assert.False(persoonsgegevens.ValidateDate(new DateOnly(2020, 1, 2)));
    }

    [Fact]
    public void VoorlettersGetDotsOnLeavingTheField()
    {
        var persoon = new PersoonsGegevensViewModel();
        var cut = Render<Persoonsgegevens>(p => p
            .Add(c => c.PersoonsGegevens, persoon)
            .Add(c => c.ListGeslacht, new List<string>())
            .Add(c => c.RelatieTotDeelnemer, new List<string>()));

        // Change stores the raw text, and the dots appear only when focus leaves the field. "t
        // a.B" becomes "t.a.B": the space turns into a dot, the existing dot is kept, no final dot
        // is added, and case stays as typed.
        cut.Find("#voorletters").Change("t a.B");
        cut.Find("#voorletters").TriggerEvent("onfocusout", new FocusEventArgs());

        Assert.Equal("t.a.B", persoon.Voorletters);
    }

    [Fact]
    public void PersonFieldsShowWhatIsWrongWhileTyping()
    {
        var persoon = new PersoonsGegevensViewModel();
        var cut = Render<Persoonsgegevens>(p => p
            .Add(c => c.PersoonsGegevens, persoon)
            .Add(c => c.ListGeslacht, new List<string> { "Man", "Vrouw" })
            .Add(c => c.RelatieTotDeelnemer, new List<string>()));

        // Input events alone, with no Change, are enough to show each message while typing.
        cut.Find("#voorletters").Input("A1");
        Assert.Equal("U mag alleen voorletters invullen!", cut.Find("#voorlettersError").TextContent);

        cut.Find("#achternaam").Input("1a");
        Assert.Equal("U mag alleen letters invullen!", cut.Find("#achternaamError").TextContent);

        cut.Find("#geboorteDatum").Input("2021-01-01");
        Assert.NotNull(cut.Find("#geboorteDatumError"));

        // What a browser sends when the first option is chosen again.
        var keuze = ((IHtmlOptionElement)cut.Find("#geslacht option")).Value;
        // Choosing Man and then the first option again must clear Geslacht and show the error,
        // rather than keep Man.
        cut.Find("#geslacht").Input("Man");
        cut.Find("#geslacht").Input(keuze);
        cut.Find("#geslacht").Change(keuze);
        Assert.True(string.IsNullOrEmpty(persoon.Geslacht));
        Assert.NotNull(cut.Find("#geslachtError"));
    }

    [Fact]
    public void RoutingObjectParametersWithEqualHashCodesStayApart()
    {
        var stateContainer = new StateContainer();

        // The same string is added twice, so both values have equal hash codes. Both keys must
        // still read the value back.
        var eerste = stateContainer.AddRoutingObjectParameter("polis");
        var tweede = stateContainer.AddRoutingObjectParameter("polis");

        Assert.Equal("polis", stateContainer.GetRoutingObjectParameter<string>(eerste));
        Assert.Equal("polis", stateContainer.GetRoutingObjectParameter<string>(tweede));
    }

    [Fact]
    public async Task WizardStaysWhileAnEntryIsInvalid()
    {
        var cut = OpenLoggedIn("l=WP&g=geheim-wp&d=1001&u=ASR1001");
        await GaNaarTab(cut, "Polisgegevens");

        // The tab stays while the main number holds the slash, even after the extra field is typed
        // in and emptied. Replacing the slash with a dash lets the wizard advance.
        cut.Find("#inputPolisnummer").Input("AB/1");
        await Klik(cut, "Volgende");
        Assert.Equal("Polisgegevens", Stap(cut));

        cut.Find("#inputPolisnummerExtra").Input("X");
        cut.Find("#inputPolisnummerExtra").Input("");
        await Klik(cut, "Volgende");
        Assert.Equal("Polisgegevens", Stap(cut));

        cut.Find("#inputPolisnummer").Input("AB-1");
        await Klik(cut, "Volgende");
        cut.WaitForAssertion(() => Assert.Equal("Bevestigen", Stap(cut)));
    }

    [Fact]
    public async Task ApiServiceAnswersItsDefaultsWhenTheApiIsDown()
    {
        var services = new ServiceCollection();
        // Nothing is expected to listen on port 1 of localhost, so every call fails. Each method
        // must then return its default rather than throw: an unsuccessful response, null form
        // data, empty lists or false.
        services.AddHttpClient("api", httpClient => httpClient.BaseAddress = new Uri("http://localhost:1"));
        var api = new ApiService(services.BuildServiceProvider().GetRequiredService<IHttpClientFactory>());

        Assert.False((await api.Inloggen(new InlogViewModel { DossierNummer = 1001, UniekeCode = "ASR1001", GeheimeCode = "geheim-wp" })).LoggedInSucces);
        Assert.Null(await api.HaalGegevensOp());
        Assert.Empty(await api.HaalGeslachtOp());
        Assert.Empty(await api.GetHoofdMaatschapijen());
        Assert.False(await api.Initialiseer("WP", "geheim-wp"));
        Assert.False((await api.VerstuurGegevens(new RootFormulierViewModel())).LoggedInSucces);
        Assert.False((await api.Delete(1, "RelatieGegevens")).LoggedInSucces);
    }
}

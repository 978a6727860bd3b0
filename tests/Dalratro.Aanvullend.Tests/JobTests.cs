/*
 * End-to-end scenarios of the claim form. Each test opens the page with a query string, drives it
 * with bUnit events and clicks, and checks both the markup and what the in-memory API holds
 * afterwards, read back through ApiService. Links that hold a dossier number and unique code land
 * logged in, while links with only the first two keys show the login form.
 */
using Bunit.TestDoubles;
using Microsoft.Extensions.DependencyInjection;

namespace Dalratro.Aanvullend.Tests;

// One test a job of the claim form, each through StappenFormulier (or App's router) and the stand-in API.
public class JobTests : FormulierTestBase
{
    /// <summary>
    /// Both links match dossiers in the API's data, so each opens already logged in.
    /// </summary>
    private const string AsrLink = "l=WP&g=geheim-wp&d=1001&u=ASR1001";
    private const string AchmeaLink = "l=WPP&g=geheim-wpp&d=1002&u=ACH1002";

    [Fact]
    public void LinkLogsInWithLabelStyleAndDossierData()
    {
        // Expects the dossier number in bold, the person's name, the label's logo and colour, a
        // label-specific sentence, and the first tab active.
        var cut = OpenLoggedIn(AsrLink);

        Assert.Contains("<b>1001</b>", cut.Markup);
        Assert.Contains("J. de Vries", cut.Markup);
        Assert.Equal("branding/logo_wp.png", cut.Find("img").GetAttribute("src"));
        Assert.Contains("#2A519B", cut.Find("style").TextContent);
        Assert.Contains("bij a.s.r. had", cut.Markup);
        cut.WaitForAssertion(() => Assert.Equal("Persoonsgegevens", Stap(cut)));
    }

    [Fact]
    public async Task LoginFormChecksFieldsAndCodes()
    {
        // The link has no dossier number or unique code, so the login form is shown.
        var cut = Open("l=CCS&g=geheim-ccs");

        // First click with both fields empty, then one with a wrong unique code, then one with the
        // right code. Each click has its own expected outcome.
        await Klik(cut, "Inloggen");
        cut.WaitForAssertion(() => Assert.Contains("Vul uw dossiernummer en unieke code in!", cut.Markup));

        cut.Find("#dossierNummer").Change("1003");
        cut.Find("#uniekeCode").Change("FOUT");
        await Klik(cut, "Inloggen");
        cut.WaitForAssertion(() => Assert.Contains("De inloggegevens zijn onjuist.", cut.Markup));

        // Only the unique code changes; the dossier number typed earlier stays in the shared
        // model.
        cut.Find("#uniekeCode").Change("REA1003");
        await Klik(cut, "Inloggen");
        cut.WaitForAssertion(() => Assert.Contains("<b>1003</b>", cut.Markup));
    }

    [Fact]
    public async Task PersonIsCheckedWarnedAboutBezwaarAndStoredAtApi()
    {
        var cut = OpenLoggedIn(AchmeaLink);
        // Adds a second, empty person block. Both blocks use the same element ids, so index 1 of
        // FindAll addresses the new block.
        await Klik(cut, "+ meer personen toevoegen");
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("#geslacht").Count));

        // The empty second person blocks the step: the gender message appears and the tab stays.
        await Klik(cut, "Volgende");
        cut.WaitForAssertion(() => Assert.Contains("Selecteer geslacht!", cut.Markup));
        Assert.Equal("Persoonsgegevens", Stap(cut));

        cut.FindAll("#geslacht")[1].Input("Vrouw");
        cut.FindAll("#voorletters")[1].Change("S");
        cut.FindAll("#emailadres")[1].Input("s.visser@example.nl");
        // A new person starts without a surname, and a null value renders no value attribute at
        // all.
        Assert.Null(cut.FindAll("#achternaam")[1].GetAttribute("value"));
        cut.FindAll("#achternaam")[1].Change("Visser");
        cut.FindAll("#geboorteDatum")[1].Change("1990-02-03");
        cut.FindAll("#relatieTotDeelnemer")[1].Input("Kind");
        cut.FindAll("#emailadres")[1].Change("s.visser@example.nl");
        // A complete new person first brings up a warning dialog. The step changes only after the
        // dialog is dismissed and Volgende is clicked again.
        await Klik(cut, "Volgende");
        cut.WaitForAssertion(() => Assert.Contains("Let op", cut.Find(".modal").TextContent));
        Assert.Equal("Persoonsgegevens", Stap(cut));

        await cut.Find(".modal button").ClickAsync(new());
        await Klik(cut, "Volgende");
        cut.WaitForAssertion(() => Assert.Equal("Adresgegevens", Stap(cut)));
        var opgeslagen = (await Api.HaalGegevensOp()).PersoonGegevens;
        // The saved person has a nonzero id, because the API's Bewaar gives any entry that arrives
        // with id 0 the next number from its counter.
        Assert.Contains(opgeslagen, p => p.Id != 0 && p.Achternaam == "Visser" && p.RelatieTotDeelnemer == "Kind");
    }

    [Fact]
    public async Task PersonDeletedAfterConfirmationIsGoneAtApi()
    {
        var cut = OpenLoggedIn(AchmeaLink);
        await Klik(cut, "+ meer personen toevoegen");
        await Klik(cut, "+ meer personen toevoegen");
        cut.WaitForAssertion(() => Assert.Equal(3, cut.FindAll("#geslacht").Count));
        // The test expects the API to hold two people at this point, one fewer than the three
        // blocks shown.
        Assert.Equal(2, (await Api.HaalGegevensOp()).PersoonGegevens.Count);

        // Clicks the first Verwijderen button found. After the dialog is confirmed with Ja, one
        // block disappears and the API keeps one person.
        await Klik(cut, "Verwijderen");
        cut.WaitForAssertion(() => Assert.Contains("Weet je zeker", cut.Find(".modal").TextContent));
        await cut.FindAll(".modal button").First(b => b.TextContent == "Ja").ClickAsync(new());

        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("#geslacht").Count));
        Assert.Single((await Api.HaalGegevensOp()).PersoonGegevens);
    }

    [Fact]
    public async Task AdresNeedsValidPostcode()
    {
        var cut = OpenLoggedIn(AsrLink);
        await Klik(cut, "Volgende");
        cut.WaitForAssertion(() => Assert.Equal("Adresgegevens", Stap(cut)));

        var toevoeging = cut.Find("input[placeholder=Huisnummertoevoeging]");
        // Checks that the extra field has a label and that its aria-describedby points to exactly
        // one element.
        Assert.Equal("Huisnummertoevoeging", cut.Find($"label[for={toevoeging.Id}]").TextContent);
        Assert.Single(cut.FindAll("#" + toevoeging.GetAttribute("aria-describedby")));

        // A postcode with only two digits keeps the wizard on this tab. A valid postcode plus a
        // house number moves it on, and the address is stored.
        cut.Find("#postCode").Change("12 AB");
        await Klik(cut, "Volgende");
        cut.WaitForAssertion(() => Assert.Contains("Postcode is niet juist ingevuld.", cut.Markup));
        Assert.Equal("Adresgegevens", Stap(cut));

        cut.Find("#postCode").Change("1234 AB");
        cut.Find("#huisnummer").Change("10");
        await Klik(cut, "Volgende");
        cut.WaitForAssertion(() => Assert.Equal("Polisgegevens", Stap(cut)));
        Assert.Contains((await Api.HaalGegevensOp()).AdresGegevens, a => a.PostCode == "1234 AB" && a.HuisNummer == 10);
    }

    [Fact]
    public async Task PolisnummerChecksCharactersAndPolicyIsAdded()
    {
        var cut = OpenLoggedIn(AsrLink);
        await GaNaarTab(cut, "Polisgegevens");
        Assert.Contains("href=\"https://www.merken-a.example/voortgang-procedures/overzicht-merknamen/\"", cut.Markup);
        Assert.Contains("Heeft u nog meer polissen?", cut.Markup);
        var extra = cut.Find("#inputPolisnummerExtra");
        Assert.Equal("Polisnummer extra", cut.Find($"label[for={extra.Id}]").TextContent);
        Assert.Single(cut.FindAll("#" + extra.GetAttribute("aria-describedby")));
        Assert.Single(cut.FindAll("#polisnummer"));

        // The slash is not an allowed character, so the message appears while typing, before any
        // click.
        cut.Find("#inputPolisnummer").Input("AB/1");
        cut.WaitForAssertion(() => Assert.Contains("U mag alleen letters, cijfers 0 t/m 9 en een - invullen", cut.Markup));

        await Klik(cut, "+ meer polissen toevoegen");
        // The added policy gives a second input with the same id.
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("#inputPolisnummer").Count));
    }

    [Fact]
    public async Task BevestigenNeedsTelefoonnummerThenSendsAndEnds()
    {
        var cut = OpenLoggedIn(AsrLink);
        // Jumps straight to the confirmation step through its tab.
        await GaNaarTab(cut, "Bevestigen");

        // Sending with an empty phone field shows the required message and stays. After a number
        // is typed, sending shows the Einde heading and a thank-you dialog, and the API holds
        // exactly that one number.
        await Klik(cut, "Verstuur");
        cut.WaitForAssertion(() => Assert.Contains("Telefoonnummer is verplicht.", cut.Markup));
        Assert.Equal("Bevestigen", Stap(cut));

        cut.Find("#telefoonnummer").Input("0612345678");
        await Klik(cut, "Verstuur");
        cut.WaitForAssertion(() => Assert.Contains("<h3>Einde</h3>", cut.Markup));
        Assert.Contains("Bedankt!", cut.Find(".modal").TextContent);
        Assert.Equal("0612345678", (await Api.HaalGegevensOp()).TelefoonNummers.Single().Telefoonnummer);
    }

    [Fact]
    public void ReaalHasNoAdresAndPolisSteps()
    {
        var cut = OpenLoggedIn("l=CCS&g=geheim-ccs&d=1003&u=REA1003");

        // This dossier has only three tabs, and its stored policy number is prefilled in the
        // #polisnummer field.
        cut.WaitForAssertion(() => Assert.Equal(new[] { "Persoonsgegevens", "Bevestigen", "Einde" }, Tabs(cut)));
        Assert.Equal("RE-123456", cut.Find("#polisnummer").GetAttribute("value"));
        Assert.Equal("Polisnummer", cut.Find("label[for=polisnummer]").TextContent);
        Assert.Contains("aan Reaal hebben doorgegeven", cut.Markup);
    }

    [Fact]
    public async Task CbAsksForOpdrachtbevestigingAndHasNoPolisStep()
    {
        var cut = OpenLoggedIn("l=CC&g=geheim-cc&d=1004&u=CB1004");
        // Four tabs and no policy step, and the participant line is not shown.
        cut.WaitForAssertion(() => Assert.Equal(new[] { "Persoonsgegevens", "Adresgegevens", "Bevestigen", "Einde" }, Tabs(cut)));
        Assert.DoesNotContain("Deelnemer:", cut.Markup);

        cut.Find("#geslacht").Input("Man");
        cut.Find("#voorletters").Change("A");
        cut.Find("#achternaam").Change("Smit");
        cut.Find("#geboorteDatum").Change("1970-05-09");
        // Every field is filled and consent is checked, yet the step refuses to advance until the
        // #opdracht box is checked too. After that the wizard moves on, and this variant offers no
        // extra addresses.
        cut.Find("#toestemming").Change(true);
        cut.Find("#emailadres").Change("a.smit@example.nl");
        await Klik(cut, "Volgende");
        cut.WaitForAssertion(() => Assert.Contains("Vink de opdrachtbevestiging aan om verder te gaan.", cut.Markup));
        Assert.Equal("Persoonsgegevens", Stap(cut));

        cut.Find("#opdracht").Change(true);
        await Klik(cut, "Volgende");
        cut.WaitForAssertion(() => Assert.Equal("Adresgegevens", Stap(cut)));
        Assert.DoesNotContain("+ meer adressen toevoegen", cut.Markup);
    }

    [Fact]
    public void PolisnummervragenRouteOpensThePage()
    {
        // Navigates before rendering App, so the Router resolves this route on its first render.
        Services.GetRequiredService<BunitNavigationManager>().NavigateTo("/polisnummervragen");

        var cut = Render<App>();

        cut.WaitForAssertion(() => Assert.NotNull(cut.Find("#inputPolisnummer")));
    }

    [Fact]
    public async Task HoofdmaatschappijenAndInitialiseerAnswerFromApi()
    {
        // Calls ApiService directly, without rendering. A wrong label is refused, and so is the
        // right code with "&2" appended. The latter fails only if the whole value reaches the API
        // as one query parameter.
        Assert.Contains(await Api.GetHoofdMaatschapijen(), m => m.Naam == "Achmea");
        Assert.True(await Api.Initialiseer("WP", "geheim-wp"));
        Assert.False(await Api.Initialiseer("CC", "geheim-wp"));
        Assert.False(await Api.Initialiseer("WP", "geheim-wp&2"));
    }
}

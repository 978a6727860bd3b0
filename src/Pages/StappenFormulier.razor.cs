/*
 * Runs a multi-step data form in Blazor. The page query string supplies the login values and a
 * brand label. The component logs in through ApiService, loads the stored data and walks the user
 * through a Wizard of persons, addresses, policies and contact steps. Four lists of view models
 * are the shared state: each add, step change and final submit first posts all four with
 * ApiService.VerstuurGegevens, and most then reload them with HaalGegevensOp, which may swap in
 * the server's lists. Errors reach the child components as flags in StateContainer.ObjectTunnel
 * and through wizard.BlockStep. The label picks logo, colour, link and texts, while the IsAsr,
 * IsAchmea, IsReaal and IsCB flags from the server pick the steps, texts and dialog wording.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Dalratro.Shared;
using Dalratro.Aanvullend.Pages.Stappen;
using Dalratro.Aanvullend.Pages.Wizard;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using System.Web;
using Dalratro.Aanvullend.Helpers;
using Dalratro.Aanvullend.Models;
using Dalratro.Aanvullend.Services;
using System.Net.Http;
using Dalratro.Aanvullend.Pages.Components;

namespace Dalratro.Aanvullend.Pages;

/// <summary>
/// The component answers at both "/" and "/formulier", and OnInitializedAsync reads the same query
/// parameters on either route.
/// </summary>
[Route("/")]
[Route("/formulier")]

public class StappenFormulier : ComponentBase
{
    /// <summary>
    /// Bound as the EditForm model. Only Label is assigned to it here. It is passed to LoadTeksten
    /// before any server data exists, so the text choice at start depends only on how this new
    /// instance's flags start out.
    /// </summary>
    private RootFormulierViewModel rootFormulierViewModel = new RootFormulierViewModel();
    /// <summary>
    /// Passed to InlogFormulier. Inloggen overwrites GeheimeCode from the URL before sending it,
    /// and sets UniekeCode and DossierNummer from the URL only when those are present; otherwise
    /// the values typed into the form stay.
    /// </summary>
    private InlogViewModel inlogFormulierModel = new InlogViewModel();

    /// <summary>
    /// Each list gets one blank entry in OnInitializedAsync and is sent together with the other
    /// three on every save. HaalGegevensOp and Confirmation assign new list instances to these
    /// fields rather than changing the old ones in place.
    /// </summary>
    private List<PolisViewModel> polisnummersModel = new List<PolisViewModel>();
    private List<PersoonsGegevensViewModel> persoonsgegevensModel = new List<PersoonsGegevensViewModel>();
    private List<AdresGegevensViewModel> adresgegevensModel = new List<AdresGegevensViewModel>();
    private List<TelefoonNummersViewModel> telefoonNummersModel = new List<TelefoonNummersViewModel>();

    public int? RelatieId { get; set; }
    public bool LoggedIn { get; set; }

    /// <summary>
    /// Starts true so no error alert renders until a missing secret code or a failed login sets it
    /// false.
    /// </summary>
    private bool authorized = true;

    private string urlVerzekeraar = "";
    private string verzekeraar = "";
    /// <summary>
    /// Filled by HaalGegevensOp with the chosen verzekeraar name inside the sentence. It becomes
    /// the Message of the "Let op" dialog that ValidateStep opens when consent is missing.
    /// </summary>
    private string bezwaarDialogTekst = "";

    [Inject]
    private SettingsFile SettingsFile { get; set; }

    [Inject]
    private StateContainer StateContainer { get; set; }

    [Inject]
    private TekstHelpers TekstenHelper { get; set; }

    [Inject]
    private IConfiguration Configuration { get; set; }
    [Inject]
    private IJSRuntime JS { get; set; }

    [Inject]
    private ApiService ApiService { get; set; }

    [Inject]
    private NavigationManager NavManager { get; set; }

    /// <summary>
    /// Appended to "alert " as the alert's CSS class. Every login error path sets it to
    /// alert-danger.
    /// </summary>
    private string alertClass = "alert-primary";

    /// <summary>
    /// Logo shown when the label is empty or is not a key of logoLabel.
    /// </summary>
    private string currentLogo = "branding/logo_ccs.png";
    /// <summary>
    /// These four tables are keyed by upper-case label. OnInitializedAsync upper-cases the query
    /// label before each lookup, so "wpp" and "WPP" both match. A missing key leaves the matching
    /// default field unchanged.
    /// </summary>
    private Dictionary<string, string> logoLabel = new Dictionary<string, string>()
    {
        {"WPP", "branding/logo_wpp.png"},
        {"WP", "branding/logo_wp.png"},
        {"CCS", "branding/logo_ccs.png"},
        {"CC", "branding/logo_cc.svg"},
    };

    private Dictionary<string, string> huisStijlCssKleuren = new Dictionary<string, string>()
    {
        {"WPP", "#D45F4A"},
        {"WP", "#2A519B"},
        {"CCS", "#05164C"},
        {"CC", "#00BBC2"},
    };
    /// <summary>
    /// A matching entry here is always written into hyperLinkWpWpp, whatever the label is.
    /// </summary>
    private Dictionary<string, string> hyperlinksLabels = new Dictionary<string, string>()
    {
        {"WPP", "https://www.merken-a.example/voortgang-procedures/overzicht-merknamen/"},
        {"WP", "https://www.merken-a.example/voortgang-procedures/overzicht-merknamen/"},
        {"CCS", "https://www.merken-b.example/overzicht-merknamen/"},
        {"CC", "https://www.merken-c.example/claims/overzicht-merknamen/"}
    };

    private Dictionary<string, string> telefoonnumersLabels = new Dictionary<string, string>()
    {
        {"WPP", "020 000 0001"},
        {"WP", "020 000 0002"},
        {"CCS", "088 000 0003"},
        {"CC", "020 000 0004"}
    };

    /// <summary>
    /// geslacht is refilled by ApiService.HaalGeslachtOp on every HaalGegevensOp call.
    /// relatieTotDeelnemer is read once from the settings in OnInitializedAsync. Both are passed as
    /// option lists to every Persoonsgegevens component.
    /// </summary>
    private List<string> geslacht = new List<string>();
    private List<string> relatieTotDeelnemer = new List<string>();

    /// <summary>
    /// The LoadTeksten* methods substitute these links for "#href" in Polisgegevens1. WP and WPP
    /// use hyperLinkWpWpp, CC uses hyperLinkCc and CCS uses hyperLinkCcs.
    /// </summary>
    private string hyperLinkWpWpp = "https://www.merken-a.example/voortgang-procedures/overzicht-merknamen/";
    private string hyperLinkCc = "https://www.merken-c.example/claims/overzicht-merknamen/";
    private string hyperLinkCcs = "https://www.merken-b.example/overzicht-merknamen/";
    private string telefoonNummer = "088 000 0003";
    /// <summary>
    /// Colour that the style block in BuildRenderTree uses when no label entry matches.
    /// </summary>
    private string huidigHuisStijlKleur = "#00BBC2";

    /// <summary>
    /// Participant name and birth date taken from gegevens.Relatie in HaalGegevensOp. They are
    /// shown above the persons step only when isCB is false.
    /// </summary>
    private string aanhef = string.Empty;
    private string geboortedatum = string.Empty;

    /// <summary>
    /// True only while the automatic login in OnInitializedAsync is awaited. It makes
    /// BuildRenderTree add the loading overlay.
    /// </summary>
    private bool isLoading;

    private InlogFormulier inlogFormulier;

    /// <summary>
    /// Both alert blocks show message. showMessage is set only when the login form reports that its
    /// fields are not filled. einde switches the page to the end card after the final submit.
    /// </summary>
    private string message;
    private bool showMessage;
    private bool einde;

    /// <summary>
    /// These references are set by AddComponentReferenceCapture in BuildRenderTree and stay null
    /// until the first render that contains the component. persoonsgegevens, adresGegevens,
    /// polisNummerVragen and verstuurGegevens are captured inside loops, so each ends up holding
    /// the last instance rendered. ValidateStep calls State, ValidateDate, ValidatePostCode,
    /// ValidateHuisnummer and showTelefoonnummerIsVerplicht on those last instances.
    /// </summary>
    private Wizard.Wizard wizard;
    private Persoonsgegevens persoonsgegevens;
    private AdresGegevens adresGegevens;
    private PolisNummerVragen polisNummerVragen;
    private VersturenGegevens verstuurGegevens;
    private ConfirmationDialog deleteConfirmationDialog;
    private InformationDialog informationDialog;
    private InformationDialog informationDialogToestemming;
    /// <summary>
    /// Limits the consent popup to once per pass over the persons step. ValidateStep sets it when
    /// the popup opens and resets it when the address step is validated forward.
    /// </summary>
    private bool toestemmingPopupGetoond = false;
    private bool verwijderen;
    /// <summary>
    /// DeleteEntrie stores these while the confirmation dialog is open, and Confirmation reads them
    /// once the user answers. A second DeleteEntrie before that answer replaces them.
    /// </summary>
    private int deleteEntrieId;
    private string deleteEndpoint;

    private Meldingen meldingen;
    private string label = "";
    private string geheimeCode = "";
    /// <summary>
    /// A dossierNummer of 0 means the query had no usable number. dossierNummerLabel is what the
    /// logged-in header shows.
    /// </summary>
    private int dossierNummer;
    private int? dossierNummerLabel;
    private string uniekeCode = "";
    private string tekstPersoonsgegevens;
    private string tekstAdresgegevens;
    private string tekstPolisgegevens1;
    private string tekstPolisgegevens2;
    private string tekstVerstuurgegevens1;
    private string tekstVerstuurgegevens2;
    private string tekstEinde;
    /// <summary>
    /// Copied from the server data in HaalGegevensOp. isReaal removes the address and policy steps.
    /// isCB removes the policy step and the add-address button, skips the relation check and
    /// requires the order confirmation in the persons step.
    /// </summary>
    private bool isAsr;
    private bool isAchmea;
    private bool isReaal;
    private bool isNN;
    private bool isCB;

    /// <summary>
    /// Reads the query values first, then applies the brand lookups, flags a missing secret code,
    /// loads texts, seeds the lists and reads settings. It logs in automatically only when g, u and
    /// d are all usable. For example, "?l=wpp&amp;g=x&amp;u=y&amp;d=123" logs straight in, while
    /// leaving out d keeps dossierNummer at 0 and shows the login form instead.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Get returns null for an absent key. The ?? "" keeps these fields non-null, so the later
        // ToUpper and IsNullOrEmpty calls always have a string.
        var queryStrings = HttpUtility.ParseQueryString(new Uri(NavManager.Uri).Query);
        label = queryStrings.Get("l") ?? "";
        geheimeCode = queryStrings.Get("g") ?? "";
        // TryParse yields false and 0 for a missing or non-numeric value, such as d=abc. The
        // result is discarded, so 0 serves as the "no dossier number" marker tested below and in
        // Inloggen.
        _ = int.TryParse(queryStrings.Get("d"), out dossierNummer);
        uniekeCode = queryStrings.Get("u") ?? "";
        urlVerzekeraar = queryStrings.Get("v") ?? "";

        // Each lookup is independent. An unknown label such as "XY" keeps every default, while a
        // known one replaces logo, colour, link and phone number.
        if (!string.IsNullOrEmpty(label))
        {
            if (logoLabel.TryGetValue(label.ToUpper(), out var link))
            {
                currentLogo = link;
            }

            if (huisStijlCssKleuren.TryGetValue(label.ToUpper(), out var kleur))
            {
                huidigHuisStijlKleur = kleur;
            }

            if (hyperlinksLabels.TryGetValue(label.ToUpper(), out var hype))
            {
                hyperLinkWpWpp = hype;
            }

            if (telefoonnumersLabels.TryGetValue(label.ToUpper(), out var tel))
            {
                telefoonNummer = tel;
            }
        }
        else
        {
            // An empty label is only written to the console. The page goes on with the default
            // brand.
            Console.WriteLine("token not valid: " + label);
        }

        // Without g, setting authorized to false makes the error alert render under the login form
        // right away, and LoggedIn false keeps that form on screen.
        if (string.IsNullOrEmpty(geheimeCode))
        {
            authorized = false;
            LoggedIn = false;
            message = $"De inloggegevens zijn onjuist.";
            alertClass = "alert-danger";
        }
        // Runs before any server data is loaded. HaalGegevensOp calls LoadTeksten again with the
        // server's flags after a successful login.
        LoadTeksten(label, rootFormulierViewModel);
        // One blank entry per list makes each step render at least one entry form. Index 0 is
        // rendered with HideDeleteButton set, so the first entry shows no delete button.
        polisnummersModel.Add(new PolisViewModel());
        persoonsgegevensModel.Add(new PersoonsGegevensViewModel());
        adresgegevensModel.Add(new AdresGegevensViewModel());
        telefoonNummersModel.Add(new TelefoonNummersViewModel());

        rootFormulierViewModel.Label = label;

        relatieTotDeelnemer = SettingsFile.GetSettings().Settings.LijstRelatieTotDeelnemer.ToList();

        // Passed unchanged to every Persoonsgegevens component.
        meldingen = SettingsFile.GetSettings().Meldingen;

        // The automatic login needs all three values. Otherwise the user fills InlogFormulier,
        // whose formFilled callback calls Inloggen.
        if (!string.IsNullOrEmpty(geheimeCode) && !string.IsNullOrEmpty(uniekeCode) && dossierNummer != 0)
        {
            // OnInitializedAsync awaits here, so Blazor renders once before it completes, and this
            // flag makes that render show the overlay while login and loading run.
            isLoading = true;

            await Inloggen(true);

            isLoading = false;
        }
    }

    /// <summary>
    /// Saves all four lists first, so typed but unsaved edits are not lost to the reload. It then
    /// reloads, which may replace polisnummersModel with the server's list, and appends the blank
    /// entry to whichever list is current. That entry exists only locally until the next save.
    /// </summary>
    private async Task AddPolissen()
    {
        await ApiService.VerstuurGegevens(new RootFormulierViewModel
        {
            PersoonGegevens = persoonsgegevensModel,
            AdresGegevens = adresgegevensModel,
            Polissen = polisnummersModel,
            TelefoonNummers = telefoonNummersModel
        });
        await HaalGegevensOp();

        polisnummersModel.Add(new PolisViewModel());
        StateHasChanged();
    }

    /// <summary>
    /// Same save, reload and append sequence as AddPolissen, applied to the persons list.
    /// </summary>
    private async Task AddPersoonGegevens()
    {
        await ApiService.VerstuurGegevens(new RootFormulierViewModel
        {
            PersoonGegevens = persoonsgegevensModel,
            AdresGegevens = adresgegevensModel,
            Polissen = polisnummersModel,
            TelefoonNummers = telefoonNummersModel
        });
        await HaalGegevensOp();

        persoonsgegevensModel.Add(new PersoonsGegevensViewModel());
        StateHasChanged();
    }

    /// <summary>
    /// Same save, reload and append sequence as AddPolissen, applied to the address list.
    /// </summary>
    private async Task AddAdresGegevens()
    {
        await ApiService.VerstuurGegevens(new RootFormulierViewModel
        {
            PersoonGegevens = persoonsgegevensModel,
            AdresGegevens = adresgegevensModel,
            Polissen = polisnummersModel,
            TelefoonNummers = telefoonNummersModel
        });
        await HaalGegevensOp();

        adresgegevensModel.Add(new AdresGegevensViewModel());
        StateHasChanged();
    }

    /// <summary>
    /// value comes either from the automatic login (true) or from InlogFormulier's formFilled
    /// callback, where false means the fields were not filled. For the header number, URL d=123
    /// shows 123. Without d, whatever DossierNummer the user typed, say 456, is shown.
    /// </summary>
    private async Task Inloggen(bool value)
    {
        if (value)
        {
            inlogFormulierModel.GeheimeCode = geheimeCode;
            if (!string.IsNullOrEmpty(uniekeCode))
            {
                inlogFormulierModel.UniekeCode = uniekeCode;
            }

            if (dossierNummer != 0)
            {
                inlogFormulierModel.DossierNummer = dossierNummer;
                dossierNummerLabel = dossierNummer;
            }
            else
            {
                dossierNummerLabel = inlogFormulierModel.DossierNummer;
            }

            // result.LoggedInSucces decides the outcome. Success loads the stored data, and
            // failure produces the same error state as a missing secret code.
            var result = await ApiService.Inloggen(inlogFormulierModel);

            LoggedIn = result.LoggedInSucces;

            if (LoggedIn)
            {
                await HaalGegevensOp();
            }
            else
            {
                authorized = false;
                LoggedIn = false;
                message = $"De inloggegevens zijn onjuist.";
                alertClass = "alert-danger";
            }
        }
        else
        {
            showMessage = true;
            message = $"Vul uw dossiernummer en unieke code in!";
            alertClass = "alert-danger";
        }

        // Re-renders so the login form gives way to the wizard, or the alert appears.
        StateHasChanged();
    }

    /// <summary>
    /// Child entry components report their validity through this callback. BlockStep is then read
    /// by ValidateStep and ValidFormSubmitted.
    /// </summary>
    private async Task ValidEntrie(bool validEntry)
    {
        wizard.BlockStep = !validEntry;
    }

    /// <summary>
    /// Nothing is removed here. The id and endpoint are remembered and the confirmation dialog
    /// opens, and Confirmation does the deletion. The ?. covers a dialog that has not been rendered
    /// yet.
    /// </summary>
    private async Task DeleteEntrie(int id, string endpoint)
    {
        deleteEntrieId = id;
        deleteEndpoint = endpoint;

        deleteConfirmationDialog?.ShowPop();
    }

    /// <summary>
    /// Wired to both BackStep and NextStep. Only forward moves are validated per step. A backward
    /// move always saves and reloads, and a forward move saves only when BlockStep ends false.
    /// </summary>
    private async Task ValidateStep(WizardStep step)
    {
        var registerIsValid = true;

        // Stays disabled across the API and JS awaits below and is re-enabled in the last line.
        wizard.DisableNextButton = true;

        if (wizard.StepDirection == EnumStepDirection.Forward)
        {
            // step.Name is matched against the BaseWizardStepsViewModel constants. Polisgegevens
            // and Einde have no case, so a forward move from them depends only on the BlockStep
            // value already set.
            switch (step.Name)
            {
                case BaseWizardStepsViewModel.Persoonsgegevens:
                    // Persons are checked in list order and fields in the order below. A failing
                    // check flags that entry's Id, asks the captured component to refresh through
                    // State, scrolls to the entry, and break leaves the foreach rather than the
                    // switch. So one click reports only the first error of the first faulty
                    // person. A passing check removes its flag, which clears an earlier error on
                    // that field.
                    foreach (var persoonGegeven in persoonsgegevensModel)
                    {
                        if (string.IsNullOrEmpty(persoonGegeven.Geslacht))
                        {
                            registerIsValid = false;
                            wizard.BlockStep = true;
                            StateContainer.ObjectTunnel.TryAdd($"showErrorGeslacht_{persoonGegeven.Id}", true);
                            persoonsgegevens.State();

                            await JS.InvokeAsync<object>("scrollInViewById", persoonGegeven.Id);
                            break;
                        }
                        else
                        {
                            StateContainer.ObjectTunnel.Remove($"showErrorGeslacht_{persoonGegeven.Id}");
                        }

                        if (string.IsNullOrEmpty(persoonGegeven.Voorletters))
                        {
                            registerIsValid = false;
                            wizard.BlockStep = true;
                            StateContainer.ObjectTunnel.TryAdd($"showErrorVoorletters_{persoonGegeven.Id}", true);
                            persoonsgegevens.State();

                            await JS.InvokeAsync<object>("scrollInViewById", persoonGegeven.Id);
                            break;
                        }
                        else
                        {
                            StateContainer.ObjectTunnel.Remove($"showErrorVoorletters_{persoonGegeven.Id}");
                        }

                        if (string.IsNullOrEmpty(persoonGegeven.Achternaam))
                        {
                            registerIsValid = false;
                            wizard.BlockStep = true;
                            StateContainer.ObjectTunnel.TryAdd($"showErrorAchternaam_{persoonGegeven.Id}", true);
                            persoonsgegevens.State();
                            await JS.InvokeAsync<object>("scrollInViewById", persoonGegeven.Id);

                            break;
                        }
                        else
                        {
                            StateContainer.ObjectTunnel.Remove($"showErrorAchternaam_{persoonGegeven.Id}");
                        }

                        // For non-CB data the relation is required. The placeholder option,
                        // compared in lower case, counts as empty.
                        if (!isCB && (string.IsNullOrEmpty(persoonGegeven.RelatieTotDeelnemer) || persoonGegeven.RelatieTotDeelnemer.ToLower() == "selecteer relatie tot deelnemer"))
                        {
                            registerIsValid = false;
                            wizard.BlockStep = true;
                            StateContainer.ObjectTunnel.TryAdd($"showErrorRelatieTotDeelnemer_{persoonGegeven.Id}", true);
                            persoonsgegevens.State();
                            await JS.InvokeAsync<object>("scrollInViewById", persoonGegeven.Id);
                            break;
                        }
                        else
                        {
                            StateContainer.ObjectTunnel.Remove($"showErrorRelatieTotDeelnemer_{persoonGegeven.Id}");
                        }

                        // Choosing to be the participant sets consent automatically. Otherwise,
                        // for a living person without consent, the first forward click blocks the
                        // step and opens the popup. registerIsValid stays true, and because
                        // toestemmingPopupGetoond is then true, a second click passes this check
                        // without consent.
                        if (!isCB && persoonGegeven.RelatieTotDeelnemer == "Ik ben zelf de deelnemer (dossier staat op mijn naam)")
                        {
                            persoonGegeven.Toestemming = true;
                        }
                        else if (!persoonGegeven.Toestemming && !persoonGegeven.Overleden && !toestemmingPopupGetoond)
                        {
                            wizard.BlockStep = true;
                            StateContainer.ObjectTunnel.TryAdd($"showErrorToestemming_{persoonGegeven.Id}", true);
                            persoonsgegevens.State();

                            toestemmingPopupGetoond = true;
                            informationDialogToestemming?.ShowPop();

                            break;
                        }

                        // Reached only when consent is given, the person is deceased, or the popup
                        // was already shown.
                        StateContainer.ObjectTunnel.Remove($"showErrorToestemming_{persoonGegeven.Id}");

                        // A null birth date and a date rejected by ValidateDate set the same flag.
                        if (persoonGegeven.GeboorteDatum == null)
                        {
                            registerIsValid = false;
                            wizard.BlockStep = true;
                            StateContainer.ObjectTunnel.TryAdd($"showErrorGeboorteDatum_{persoonGegeven.Id}", true);
                            persoonsgegevens.State();
                            await JS.InvokeAsync<object>("scrollInViewById", persoonGegeven.Id);

                            break;
                        }
                        else if (!persoonsgegevens.ValidateDate((DateOnly)persoonGegeven.GeboorteDatum))
                        {
                            registerIsValid = false;
                            wizard.BlockStep = true;
                            StateContainer.ObjectTunnel.TryAdd($"showErrorGeboorteDatum_{persoonGegeven.Id}", true);
                            persoonsgegevens.State();
                            await JS.InvokeAsync<object>("scrollInViewById", persoonGegeven.Id);

                            break;
                        }
                        else
                        {
                            StateContainer.ObjectTunnel.Remove($"showErrorGeboorteDatum_{persoonGegeven.Id}");
                        }

                        // The e-mail address is required only for persons not marked Overleden.
                        if (!persoonGegeven.Overleden && string.IsNullOrEmpty(persoonGegeven.EmailAdres))
                        {
                            registerIsValid = false;
                            wizard.BlockStep = true;
                            StateContainer.ObjectTunnel.TryAdd($"showErrorEmailAdres_{persoonGegeven.Id}", true);
                            persoonsgegevens.State();
                            await JS.InvokeAsync<object>("scrollInViewById", persoonGegeven.Id);

                            break;
                        }
                        else
                        {
                            StateContainer.ObjectTunnel.Remove($"showErrorEmailAdres_{persoonGegeven.Id}");
                        }

                        //checkbox voor CB
                        if (isCB && !persoonGegeven.Opdrachtbevestiging)
                        {
                            registerIsValid = false;
                            wizard.BlockStep = true;
                            StateContainer.ObjectTunnel.TryAdd($"showErrorOpdracht_{persoonGegeven.Id}", true);
                            persoonsgegevens.State();
                            await JS.InvokeAsync<object>("scrollInViewById", persoonGegeven.Id);

                            break;
                        }
                        else
                        {
                            StateContainer.ObjectTunnel.Remove($"showErrorOpdracht_{persoonGegeven.Id}");
                        }

                        // Reached when this person passes every check. A later person may set
                        // BlockStep again, and when all persons pass it ends false.
                        wizard.BlockStep = false;

                    }
                    break;
                case BaseWizardStepsViewModel.Adresgegevens:
                    // Resetting here means that a later forward move from the persons step can
                    // show the consent popup again.
                    toestemmingPopupGetoond = false;
                    foreach (var adresGegeven in adresgegevensModel)
                    {
                        // The postcode is required and is checked by the last captured
                        // AdresGegevens component. No State call is made here, unlike in the
                        // persons step.
                        if (string.IsNullOrEmpty(adresGegeven.PostCode) || !adresGegevens.ValidatePostCode(adresGegeven.PostCode))
                        {
                            registerIsValid = false;
                            wizard.BlockStep = true;
                            StateContainer.ObjectTunnel.TryAdd($"showErrorPostCode_{adresGegeven.Id}", true);
                            await JS.InvokeAsync<object>("scrollInViewById", adresGegeven.Id);
                            break;
                        }
                        else
                        {
                            StateContainer.ObjectTunnel.Remove($"showErrorPostCode_{adresGegeven.Id}");
                        }

                        // The house number is optional and is validated only when it has a value.
                        if (adresGegeven.HuisNummer != null && !adresGegevens.ValidateHuisnummer((int)adresGegeven.HuisNummer))
                        {
                            registerIsValid = false;
                            wizard.BlockStep = true;
                            StateContainer.ObjectTunnel.TryAdd($"showErrorHuisNummer_{adresGegeven.Id}", true);
                            await JS.InvokeAsync<object>("scrollInViewById", adresGegeven.Id);
                            break;
                        }
                        else
                        {
                            StateContainer.ObjectTunnel.Remove($"showErrorHuisNummer_{adresGegeven.Id}");
                        }

                        wizard.BlockStep = false;
                    }
                    break;
                case BaseWizardStepsViewModel.Bevestigen:
                    // An empty number sets BlockStep and tells the captured VersturenGegevens to
                    // show its required message. Each pass overwrites BlockStep, so with several
                    // numbers the last entry decides. registerIsValid is not touched, so the
                    // scroll to the top below still runs.
                    foreach (var nummer in telefoonNummersModel)
                    {
                        if (string.IsNullOrEmpty(nummer.Telefoonnummer))
                        {
                            wizard.BlockStep = true;
                            verstuurGegevens.showTelefoonnummerIsVerplicht = true;
                        }
                        else
                        {
                            wizard.BlockStep = false;
                        }
                    }
                    break;
            }
        }

        // Saves on an unblocked forward move or on any backward move, then reloads. Moving forward
        // with IsOneLastStep true opens the thank-you dialog. Clear removes every error flag,
        // since only a passing or backward move reaches this point.
        if (wizard.BlockStep == false || wizard.StepDirection == EnumStepDirection.Backward)
        {
            await ApiService.VerstuurGegevens(new RootFormulierViewModel
            {
                PersoonGegevens = persoonsgegevensModel,
                AdresGegevens = adresgegevensModel,
                Polissen = polisnummersModel,
                TelefoonNummers = telefoonNummersModel
            });

            await HaalGegevensOp();

            if (wizard.IsOneLastStep && wizard.StepDirection == EnumStepDirection.Forward)
            {
                informationDialog?.ShowPop();
            }

            StateContainer.ObjectTunnel.Clear();

            StateHasChanged();
        }

        // registerIsValid becomes false only in the field checks that already scrolled to an
        // entry. Otherwise the page scrolls through the scrollInView script call, even when the
        // consent popup or the phone check blocked the step.
        if (registerIsValid)
        {
            await JS.InvokeAsync<object>("scrollInView", "");
        }

        wizard.DisableNextButton = false;
    }

    /// <summary>
    /// EditForm calls this after DataAnnotations validation of rootFormulierViewModel. It still
    /// honours BlockStep, then saves without reloading. Setting einde makes the next render show
    /// the end card, and the thank-you dialog opens.
    /// </summary>
    private async Task ValidFormSubmitted(EditContext editContext)
    {
        if (wizard.BlockStep)
        {
            return;
        }

        await ApiService.VerstuurGegevens(new RootFormulierViewModel
        {
            PersoonGegevens = persoonsgegevensModel,
            AdresGegevens = adresgegevensModel,
            Polissen = polisnummersModel,
            TelefoonNummers = telefoonNummersModel
        });

        einde = true;

        informationDialog?.ShowPop();
    }

    /// <summary>
    /// Fetches the stored data and the gender list. When gegevens is null, only geslacht changes.
    /// Otherwise it sets the flags, reloads the texts, picks the verzekeraar name, replaces lists
    /// that the server filled, and sets the participant header values.
    /// </summary>
    private async Task HaalGegevensOp()
    {
        var gegevens = await ApiService.HaalGegevensOp();

        geslacht = await ApiService.HaalGeslachtOp();

        if (gegevens != null)
        {
            isAsr = gegevens.IsAsr;
            isAchmea = gegevens.IsAchmea;
            isReaal = gegevens.IsReaal;
            isNN = gegevens.IsNN;
            isCB = gegevens.IsCB;


            // Now runs with the server's flags, replacing the texts chosen at start from the fresh
            // root model.
            LoadTeksten(label, gegevens);

            // When several flags are set, IsAsr wins, then IsAchmea, then IsReaal. IsNN and IsCB
            // fall through to the Default name.
            if (gegevens.IsAsr == true)
            {
                verzekeraar = SettingsFile.GetSettings().Verzekeraars.ASR;
                bezwaarDialogTekst = $"Er is een persoon toegevoegd in het formulier die niet heeft aangegeven geen bezwaar te hebben tegen het delen van diens gegevens met ons en {verzekeraar}. Hierdoor komt deze persoon <b>niet in aanmerking voor een vergoeding</b>. Om wél voor een vergoeding in aanmerking te komen, dient deze persoon een vinkje te zetten bij ‘Geen bezwaar’.";
            }
            else if (gegevens.IsAchmea == true)
            {
                verzekeraar = SettingsFile.GetSettings().Verzekeraars.ACHMEA;
                bezwaarDialogTekst = $"Er is een persoon toegevoegd in het formulier die niet heeft aangegeven geen bezwaar te hebben tegen het delen van diens gegevens met ons en {verzekeraar}. Hierdoor komt deze persoon <b>niet in aanmerking voor een vergoeding</b>. Om wél voor een vergoeding in aanmerking te komen, dient deze persoon een vinkje te zetten bij ‘Geen bezwaar’.";
            }
            else if (gegevens.IsReaal == true)
            {
                verzekeraar = SettingsFile.GetSettings().Verzekeraars.REAAL;
                bezwaarDialogTekst = $"Er is een persoon toegevoegd in het formulier die niet heeft aangegeven geen bezwaar te hebben tegen het delen van diens gegevens met ons en {verzekeraar}. Hierdoor komt deze persoon <b>niet in aanmerking voor een vergoeding</b>. Om wél voor een vergoeding in aanmerking te komen, dient deze persoon een vinkje te zetten bij ‘Geen bezwaar’.";
            }
            else
            {
                verzekeraar = SettingsFile.GetSettings().Verzekeraars.Default;
                bezwaarDialogTekst = $"Er is een persoon toegevoegd in het formulier die niet heeft aangegeven geen bezwaar te hebben tegen het delen van diens gegevens met ons en {verzekeraar}. Hierdoor komt deze persoon <b>niet in aanmerking voor een vergoeding</b>. Om wél voor een vergoeding in aanmerking te komen, dient deze persoon een vinkje te zetten bij ‘Geen bezwaar’.";
            }

            // A null list makes Count > 0 evaluate to false, the same as an empty one. In both
            // cases the local list, including its blank seed entry, stays in place.
            if (gegevens?.Polissen?.Count > 0)
            {
                polisnummersModel = gegevens.Polissen;
            }

            if (gegevens?.PersoonGegevens?.Count > 0)
            {
                persoonsgegevensModel = gegevens.PersoonGegevens;
            }

            if (gegevens?.AdresGegevens?.Count > 0)
            {
                adresgegevensModel = gegevens.AdresGegevens;
            }

            if (gegevens?.TelefoonNummers?.Count > 0)
            {
                telefoonNummersModel = gegevens.TelefoonNummers;
            }

            // Trim only cuts the ends. For example "A.B.", null and "Dijk" give "A.B.  Dijk" with
            // two inner spaces, and an all-null Relatie gives "".
            aanhef = $"{gegevens.Relatie?.Initialen} {gegevens.Relatie?.Tussenvoegsel} {gegevens.Relatie?.Achternaam}".Trim();
            var gb = gegevens.Relatie?.Geboortedatum;
            if (gb != null)
            {
                // "d" is the short date pattern of the current culture.
                geboortedatum = ((DateTime)gb).ToString("d");
            }
        }
    }

    /// <summary>
    /// The delete dialog calls this with the user's answer, and false does nothing. True deletes on
    /// the server through the stored endpoint, then drops the entry with that Id from the local
    /// list chosen by the endpoint constant. There is no reload here, and an endpoint with no case
    /// below changes only the server.
    /// </summary>
    private async Task Confirmation(bool value)
    {
        if (!value)
        {
            return;
        }

        if (value)
        {
            verwijderen = true;
            await ApiService.Delete(deleteEntrieId, deleteEndpoint);

            switch (deleteEndpoint)
            {
                case DefaultConstants.DELETE_ENDPOINT_DELETE_RELATIE_GEGEVENS:
                    persoonsgegevensModel = persoonsgegevensModel.Where(c => c.Id != deleteEntrieId).ToList();
                    break;
                case DefaultConstants.DELETE_ENDPOINT_DELETE_RELATIE_ADRES:
                    adresgegevensModel = adresgegevensModel.Where(c => c.Id != deleteEntrieId).ToList();
                    break;
                case DefaultConstants.DELETE_ENDPOINT_DELETE_RELATIE_POLIS:
                    polisnummersModel = polisnummersModel.Where(c => c.Id != deleteEntrieId).ToList();
                    break;
            }

            StateHasChanged();
        }
    }

    /// <summary>
    /// Only triggers a re-render once the thank-you dialog closes.
    /// </summary>
    private void CloseInfoDialog(bool value)
    {
        StateHasChanged();
    }

    /// <summary>
    /// Clears the block set by the consent popup. The person's consent flag stays in ObjectTunnel
    /// until the next validation or Clear.
    /// </summary>
    private void CloseInfoDialogToestemming(bool value)
    {
        wizard.BlockStep = false;
    }

    /// <summary>
    /// Each case copies the seven text fields from the TekstenHelper set for that label and puts
    /// the label's link into Polisgegevens1 at "#href". An unmatched label, including "", leaves
    /// all fields as they were, which is null before any set was loaded.
    /// </summary>
    private void LoadTekstenAsr(string label)
    {
        switch (label.ToUpper())
        {
            case "WPP":
                var tekstenWPP = TekstenHelper.GetAsrWPP;
                tekstPersoonsgegevens = tekstenWPP.Persoonsgegevens;
                tekstAdresgegevens = tekstenWPP.Adresgegevens;
                tekstPolisgegevens1 = tekstenWPP.Polisgegevens1.Replace("#href", hyperLinkWpWpp);
                tekstPolisgegevens2 = tekstenWPP.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenWPP.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenWPP.Verstuurgegevens2;
                tekstEinde = tekstenWPP.Einde;
                break;
            case "WP":
                var tekstenWp = TekstenHelper.GetAsrWP;
                tekstPersoonsgegevens = tekstenWp.Persoonsgegevens;
                tekstAdresgegevens = tekstenWp.Adresgegevens;
                tekstPolisgegevens1 = tekstenWp.Polisgegevens1.Replace("#href", hyperLinkWpWpp);
                tekstPolisgegevens2 = tekstenWp.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenWp.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenWp.Verstuurgegevens2;
                tekstEinde = tekstenWp.Einde;
                break;
            case "CC":
                var tekstenCC = TekstenHelper.GetAsrCC;
                tekstPersoonsgegevens = tekstenCC.Persoonsgegevens;
                tekstAdresgegevens = tekstenCC.Adresgegevens;
                tekstPolisgegevens1 = tekstenCC.Polisgegevens1.Replace("#href", hyperLinkCc);
                tekstPolisgegevens2 = tekstenCC.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenCC.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenCC.Verstuurgegevens2;
                tekstEinde = tekstenCC.Einde;
                break;
            case "CCS":
                var tekstenCCS = TekstenHelper.GetAsrCCS;
                tekstPersoonsgegevens = tekstenCCS.Persoonsgegevens;
                tekstAdresgegevens = tekstenCCS.Adresgegevens;
                tekstPolisgegevens1 = tekstenCCS.Polisgegevens1.Replace("#href", hyperLinkCcs);
                tekstPolisgegevens2 = tekstenCCS.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenCCS.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenCCS.Verstuurgegevens2;
                tekstEinde = tekstenCCS.Einde;
                break;
        }
    }

    /// <summary>
    /// Same case layout as LoadTekstenAsr, using the Achmea text sets.
    /// </summary>
    private void LoadTekstenAchmea(string label)
    {
        switch (label.ToUpper())
        {
            case "WPP":
                var tekstenWPP = TekstenHelper.GetAchmeaWPP;
                tekstPersoonsgegevens = tekstenWPP.Persoonsgegevens;
                tekstAdresgegevens = tekstenWPP.Adresgegevens;
                tekstPolisgegevens1 = tekstenWPP.Polisgegevens1.Replace("#href", hyperLinkWpWpp);
                tekstPolisgegevens2 = tekstenWPP.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenWPP.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenWPP.Verstuurgegevens2;
                tekstEinde = tekstenWPP.Einde;
                break;
            case "WP":
                var tekstenWp = TekstenHelper.GetAchmeaWP;
                tekstPersoonsgegevens = tekstenWp.Persoonsgegevens;
                tekstAdresgegevens = tekstenWp.Adresgegevens;
                tekstPolisgegevens1 = tekstenWp.Polisgegevens1.Replace("#href", hyperLinkWpWpp);
                tekstPolisgegevens2 = tekstenWp.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenWp.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenWp.Verstuurgegevens2;
                tekstEinde = tekstenWp.Einde;
                break;
            case "CC":
                var tekstenCC = TekstenHelper.GetAchmeaCC;
                tekstPersoonsgegevens = tekstenCC.Persoonsgegevens;
                tekstAdresgegevens = tekstenCC.Adresgegevens;
                tekstPolisgegevens1 = tekstenCC.Polisgegevens1.Replace("#href", hyperLinkCc);
                tekstPolisgegevens2 = tekstenCC.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenCC.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenCC.Verstuurgegevens2;
                tekstEinde = tekstenCC.Einde;
                break;
            case "CCS":
                var tekstenCCS = TekstenHelper.GetAchmeaCCS;
                tekstPersoonsgegevens = tekstenCCS.Persoonsgegevens;
                tekstAdresgegevens = tekstenCCS.Adresgegevens;
                tekstPolisgegevens1 = tekstenCCS.Polisgegevens1.Replace("#href", hyperLinkCcs);
                tekstPolisgegevens2 = tekstenCCS.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenCCS.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenCCS.Verstuurgegevens2;
                tekstEinde = tekstenCCS.Einde;
                break;
        }
    }

    /// <summary>
    /// Same case layout as LoadTekstenAsr, using the Reaal text sets.
    /// </summary>
    private void LoadTekstenReaal(string label)
    {
        switch (label.ToUpper())
        {
            case "WPP":
                var tekstenWPP = TekstenHelper.GetReaalWPP;
                tekstPersoonsgegevens = tekstenWPP.Persoonsgegevens;
                tekstAdresgegevens = tekstenWPP.Adresgegevens;
                tekstPolisgegevens1 = tekstenWPP.Polisgegevens1.Replace("#href", hyperLinkWpWpp);
                tekstPolisgegevens2 = tekstenWPP.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenWPP.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenWPP.Verstuurgegevens2;
                tekstEinde = tekstenWPP.Einde;
                break;
            case "WP":
                var tekstenWp = TekstenHelper.GetReaalWP;
                tekstPersoonsgegevens = tekstenWp.Persoonsgegevens;
                tekstAdresgegevens = tekstenWp.Adresgegevens;
                tekstPolisgegevens1 = tekstenWp.Polisgegevens1.Replace("#href", hyperLinkWpWpp);
                tekstPolisgegevens2 = tekstenWp.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenWp.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenWp.Verstuurgegevens2;
                tekstEinde = tekstenWp.Einde;
                break;
            case "CC":
                var tekstenCC = TekstenHelper.GetReaalCC;
                tekstPersoonsgegevens = tekstenCC.Persoonsgegevens;
                tekstAdresgegevens = tekstenCC.Adresgegevens;
                tekstPolisgegevens1 = tekstenCC.Polisgegevens1.Replace("#href", hyperLinkCc);
                tekstPolisgegevens2 = tekstenCC.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenCC.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenCC.Verstuurgegevens2;
                tekstEinde = tekstenCC.Einde;
                break;
            case "CCS":
                var tekstenCCS = TekstenHelper.GetReaalCCS;
                tekstPersoonsgegevens = tekstenCCS.Persoonsgegevens;
                tekstAdresgegevens = tekstenCCS.Adresgegevens;
                tekstPolisgegevens1 = tekstenCCS.Polisgegevens1.Replace("#href", hyperLinkCcs);
                tekstPolisgegevens2 = tekstenCCS.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenCCS.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenCCS.Verstuurgegevens2;
                tekstEinde = tekstenCCS.Einde;
                break;
        }
    }

    /// <summary>
    /// Same case layout as LoadTekstenAsr, using the CB text sets.
    /// </summary>
    private void LoadTekstenCB(string label)
    {
        switch (label.ToUpper())
        {
            case "WPP":
                var tekstenWPP = TekstenHelper.GetCBWPP;
                tekstPersoonsgegevens = tekstenWPP.Persoonsgegevens;
                tekstAdresgegevens = tekstenWPP.Adresgegevens;
                tekstPolisgegevens1 = tekstenWPP.Polisgegevens1.Replace("#href", hyperLinkWpWpp);
                tekstPolisgegevens2 = tekstenWPP.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenWPP.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenWPP.Verstuurgegevens2;
                tekstEinde = tekstenWPP.Einde;
                break;
            case "WP":
                var tekstenWp = TekstenHelper.GetCBWP;
                tekstPersoonsgegevens = tekstenWp.Persoonsgegevens;
                tekstAdresgegevens = tekstenWp.Adresgegevens;
                tekstPolisgegevens1 = tekstenWp.Polisgegevens1.Replace("#href", hyperLinkWpWpp);
                tekstPolisgegevens2 = tekstenWp.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenWp.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenWp.Verstuurgegevens2;
                tekstEinde = tekstenWp.Einde;
                break;
            case "CC":
                var tekstenCC = TekstenHelper.GetCBCC;
                tekstPersoonsgegevens = tekstenCC.Persoonsgegevens;
                tekstAdresgegevens = tekstenCC.Adresgegevens;
                tekstPolisgegevens1 = tekstenCC.Polisgegevens1.Replace("#href", hyperLinkCc);
                tekstPolisgegevens2 = tekstenCC.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenCC.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenCC.Verstuurgegevens2;
                tekstEinde = tekstenCC.Einde;
                break;
            case "CCS":
                var tekstenCCS = TekstenHelper.GetCBCCS;
                tekstPersoonsgegevens = tekstenCCS.Persoonsgegevens;
                tekstAdresgegevens = tekstenCCS.Adresgegevens;
                tekstPolisgegevens1 = tekstenCCS.Polisgegevens1.Replace("#href", hyperLinkCcs);
                tekstPolisgegevens2 = tekstenCCS.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenCCS.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenCCS.Verstuurgegevens2;
                tekstEinde = tekstenCCS.Einde;
                break;
        }
    }


    /// <summary>
    /// Same case layout as LoadTekstenAsr, using the Default text sets. This path covers data with
    /// IsNN or with no flag set.
    /// </summary>
    private void LoadTekstenDefault(string label)
    {
        switch (label.ToUpper())
        {
            case "WPP":
                var tekstenWPP = TekstenHelper.GetDefaultWPP;
                tekstPersoonsgegevens = tekstenWPP.Persoonsgegevens;
                tekstAdresgegevens = tekstenWPP.Adresgegevens;
                tekstPolisgegevens1 = tekstenWPP.Polisgegevens1.Replace("#href", hyperLinkWpWpp);
                tekstPolisgegevens2 = tekstenWPP.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenWPP.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenWPP.Verstuurgegevens2;
                tekstEinde = tekstenWPP.Einde;
                break;
            case "WP":
                var tekstenWp = TekstenHelper.GetDefaultWP;
                tekstPersoonsgegevens = tekstenWp.Persoonsgegevens;
                tekstAdresgegevens = tekstenWp.Adresgegevens;
                tekstPolisgegevens1 = tekstenWp.Polisgegevens1.Replace("#href", hyperLinkWpWpp);
                tekstPolisgegevens2 = tekstenWp.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenWp.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenWp.Verstuurgegevens2;
                tekstEinde = tekstenWp.Einde;
                break;
            case "CC":
                var tekstenCC = TekstenHelper.GetDefaultCC;
                tekstPersoonsgegevens = tekstenCC.Persoonsgegevens;
                tekstAdresgegevens = tekstenCC.Adresgegevens;
                tekstPolisgegevens1 = tekstenCC.Polisgegevens1.Replace("#href", hyperLinkCc);
                tekstPolisgegevens2 = tekstenCC.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenCC.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenCC.Verstuurgegevens2;
                tekstEinde = tekstenCC.Einde;
                break;
            case "CCS":
                var tekstenCCS = TekstenHelper.GetDefaultCCS;
                tekstPersoonsgegevens = tekstenCCS.Persoonsgegevens;
                tekstAdresgegevens = tekstenCCS.Adresgegevens;
                tekstPolisgegevens1 = tekstenCCS.Polisgegevens1.Replace("#href", hyperLinkCcs);
                tekstPolisgegevens2 = tekstenCCS.Polisgegevens2;
                tekstVerstuurgegevens1 = tekstenCCS.Verstuurgegevens1;
                tekstVerstuurgegevens2 = tekstenCCS.Verstuurgegevens2;
                tekstEinde = tekstenCCS.Einde;
                break;
        }
    }

    /// <summary>
    /// Priority is IsAsr, IsAchmea, IsReaal, IsCB, then default. For example, data with both IsAsr
    /// and IsCB gets the Asr texts, while isCB still shapes the steps and validation.
    /// </summary>
    private void LoadTeksten(string label, RootFormulierViewModel rootModel)
    {
        if (rootModel.IsAsr)
        {
            LoadTekstenAsr(label);
        }
        else if (rootModel.IsAchmea)
        {
            LoadTekstenAchmea(label);
        }
        else if (rootModel.IsReaal)
        {
            LoadTekstenReaal(label);
        }
        else if (rootModel.IsCB)
        {
            LoadTekstenCB(label);
        }
        else
        {
            LoadTekstenDefault(label);
        }
    }

    /// <summary>
    /// Builds the page by hand. Sequence numbers are fixed per source position so Blazor's diff can
    /// match nodes, and inside loops the same numbers repeat for each item. Order: logo, then
    /// header, login, end card or form, then the overlay, the three dialogs and the brand style
    /// block. The dialogs always render so their references exist.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-logo");
        builder.OpenElement(3, "img");
        builder.AddAttribute(4, "src", currentLogo);
        builder.AddAttribute(5, "alt", "logo");
        builder.CloseElement();
        builder.CloseElement();

        // The dossier number header appears only after a successful login.
        if (LoggedIn)
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row mt-5 mb-5");
            builder.AddAttribute(9, "style", "margin:auto;width:50%;text-align:center;");
            builder.OpenElement(11, "span");
            builder.AddContent(13, "Dossiernummer: ");
            builder.OpenElement(14, "b");
            builder.AddContent(16, dossierNummerLabel);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Exactly one of three bodies renders: the login form, the end card after the final
        // submit, or the wizard form.
        if (!LoggedIn)
        {
            builder.OpenComponent<InlogFormulier>(17);
            builder.AddComponentParameter(18, "inlogFormulier", inlogFormulierModel);
            builder.AddComponentParameter(19, "formFilled", EventCallback.Factory.Create<bool>(this, Inloggen));
            builder.AddComponentReferenceCapture(20, value => inlogFormulier = (InlogFormulier)value);
            builder.CloseComponent();

            // Both alerts use the same message and alertClass, so both can show at once.
            if (!authorized)
            {
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "alert " + alertClass);
                builder.AddAttribute(23, "role", "alert");
                builder.OpenElement(25, "strong");
                builder.AddContent(27, message);
                builder.CloseElement();
                builder.CloseElement();
            }

            if (showMessage)
            {
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "alert " + alertClass);
                builder.AddAttribute(30, "role", "alert");
                builder.OpenElement(32, "strong");
                builder.AddContent(34, message);
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        else if (einde)
        {
            // Static end card that replaces the wizard once ValidFormSubmitted has run.
            builder.AddMarkupContent(35, "<div class=\"container\"><div class=\"mt-2 mb-2\"><div class=\"card\"><h3>Einde</h3>\n<p>U mag het scherm sluiten.</p></div></div></div>");
        }
        else
        {
            // The four lists are not part of the EditForm model. They are sent in separate
            // RootFormulierViewModel instances when saving.
            builder.OpenComponent<EditForm>(36);
            builder.AddComponentParameter(37, "Model", rootFormulierViewModel);
            builder.AddComponentParameter(38, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, ValidFormSubmitted));
            builder.AddAttribute(39, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                formBuilder.OpenComponent<DataAnnotationsValidator>(40);
                formBuilder.CloseComponent();

                formBuilder.OpenElement(42, "div");
                formBuilder.AddAttribute(43, "class", "container");

                formBuilder.OpenComponent<Wizard.Wizard>(45);
                formBuilder.AddComponentParameter(46, "Id", "StappenWizard");
                // Both directions call ValidateStep, which uses wizard.StepDirection to tell back
                // from next.
                formBuilder.AddComponentParameter(47, "BackStep", EventCallback.Factory.Create<WizardStep>(this, ValidateStep));
                formBuilder.AddComponentParameter(48, "NextStep", EventCallback.Factory.Create<WizardStep>(this, ValidateStep));
                formBuilder.AddAttribute(49, "ChildContent", (RenderFragment)(wizardBuilder =>
                {
                    // Empty marker paragraph with id "scrollinview" placed at the top of the
                    // wizard.
                    wizardBuilder.AddMarkupContent(50, "<p id=\"scrollinview\"></p>");

                    wizardBuilder.OpenComponent<WizardStep>(51);
                    // ValidateStep switches on these Name strings against the
                    // BaseWizardStepsViewModel constants, so a step's checks run only when its
                    // name matches.
                    wizardBuilder.AddComponentParameter(52, "Name", "Persoonsgegevens");
                    wizardBuilder.AddAttribute(53, "ChildContent", (RenderFragment)(stepBuilder =>
                    {
                        stepBuilder.OpenElement(54, "blockquote");
                        stepBuilder.AddAttribute(55, "class", "blockquote");
                        stepBuilder.AddMarkupContent(57, "<h2>Namen en geboortedata</h2>");
                        // For non-CB data, shows the verzekeraar name and the participant values
                        // set in HaalGegevensOp.
                        if (!isCB)
                        {
                            stepBuilder.OpenElement(58, "p");
                            stepBuilder.AddContent(60, "Voor de volledigheid tref je hieronder de informatie aan die wij al eerder aan ");
                            stepBuilder.AddContent(61, verzekeraar);
                            stepBuilder.AddContent(62, " hebben doorgegeven. Wij verzoeken je deze informatie te controleren en aan te vullen, zodat wij eventuele typefouten kunnen voorkomen.");
                            stepBuilder.CloseElement();

                            stepBuilder.OpenElement(64, "div");
                            stepBuilder.AddAttribute(65, "class", "persoons-gegevens-blok");
                            stepBuilder.OpenElement(67, "span");
                            stepBuilder.AddContent(69, "Deelnemer: ");
                            stepBuilder.AddContent(70, aanhef);
                            stepBuilder.CloseElement();
                            stepBuilder.AddMarkupContent(71, "<br>");
                            stepBuilder.OpenElement(72, "span");
                            stepBuilder.AddContent(74, "Geboortedatum: ");
                            stepBuilder.AddContent(75, geboortedatum);
                            stepBuilder.CloseElement();
                            stepBuilder.CloseElement();
                        }
                        stepBuilder.OpenElement(76, "p");
                        stepBuilder.AddAttribute(77, "class", "mb-0");
                        // The MarkupString cast renders the text set's HTML as markup rather than
                        // as escaped text.
                        stepBuilder.AddContent(79, (MarkupString)tekstPersoonsgegevens);
                        stepBuilder.CloseElement();
                        stepBuilder.CloseElement();

                        stepBuilder.OpenElement(81, "div");
                        stepBuilder.AddAttribute(82, "class", "row");
                        // Pairing each entry with its index hides delete on the first entry only.
                        // The capture in the loop leaves the last instance in persoonsgegevens.
                        foreach (var (persoonGegeven, index) in persoonsgegevensModel.Select((model, i) => (model, i)))
                        {
                            stepBuilder.OpenComponent<Persoonsgegevens>(84);
                            // The child supplies the (id, endpoint) pair, and DeleteEntrie only
                            // stores it for Confirmation.
                            stepBuilder.AddComponentParameter(85, "DeleteCallback", EventCallback.Factory.Create<(int, string)>(this, args => DeleteEntrie(args.Item1, args.Item2)));
                            stepBuilder.AddComponentParameter(86, "PersoonsGegevens", persoonGegeven);
                            stepBuilder.AddComponentParameter(87, "ListGeslacht", geslacht);
                            stepBuilder.AddComponentParameter(88, "RelatieTotDeelnemer", relatieTotDeelnemer);
                            stepBuilder.AddComponentParameter(89, "ValidEntriesCallback", EventCallback.Factory.Create<bool>(this, ValidEntrie));
                            stepBuilder.AddComponentParameter(90, "Label", label?.ToLower());
                            stepBuilder.AddComponentParameter(91, "HideDeleteButton", index == 0);
                            stepBuilder.AddComponentParameter(92, "IsASR", isAsr);
                            stepBuilder.AddComponentParameter(93, "IsAchmea", isAchmea);
                            stepBuilder.AddComponentParameter(94, "IsReaal", isReaal);
                            stepBuilder.AddComponentParameter(95, "IsNN", isNN);
                            stepBuilder.AddComponentParameter(96, "IsCB", isCB);
                            stepBuilder.AddComponentParameter(97, "Meldingen", meldingen);
                            stepBuilder.AddComponentReferenceCapture(98, value => persoonsgegevens = (Persoonsgegevens)value);
                            stepBuilder.CloseComponent();
                        }
                        stepBuilder.CloseElement();

                        stepBuilder.AddMarkupContent(100, "<div id=\"verplicht\" class=\"form-text\">Velden met een <span style=\"color:red;\">*</span> zijn verplicht!</div>");

                        stepBuilder.OpenElement(101, "div");
                        stepBuilder.AddAttribute(102, "class", "d-flex flex-row-reverse");
                        stepBuilder.OpenElement(104, "button");
                        stepBuilder.AddAttribute(105, "type", "button");
                        stepBuilder.AddAttribute(106, "class", "btn main-button col-sm-auto my-2 col-2 mb-3 toevoegen-button");
                        stepBuilder.AddAttribute(107, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddPersoonGegevens));
                        stepBuilder.AddMarkupContent(109, "<span class=\"bi bi-plus-square-fill-nav-menu\" aria-hidden=\"true\"></span>\n+ meer personen toevoegen");
                        stepBuilder.CloseElement();
                        stepBuilder.CloseElement();
                    }));
                    wizardBuilder.CloseComponent();

                    // Reaal data gets no address step.
                    if (!isReaal)
                    {
                        wizardBuilder.OpenComponent<WizardStep>(110);
                        wizardBuilder.AddComponentParameter(111, "Name", "Adresgegevens");
                        wizardBuilder.AddAttribute(112, "ChildContent", (RenderFragment)(stepBuilder =>
                        {
                            stepBuilder.OpenElement(113, "blockquote");
                            stepBuilder.AddAttribute(114, "class", "blockquote");
                            stepBuilder.AddMarkupContent(116, "<h2>Adresgegevens</h2>");
                            stepBuilder.OpenElement(117, "p");
                            stepBuilder.AddAttribute(118, "class", "mb-0");
                            stepBuilder.AddContent(120, (MarkupString)tekstAdresgegevens);
                            stepBuilder.CloseElement();
                            stepBuilder.CloseElement();

                            stepBuilder.OpenElement(122, "div");
                            stepBuilder.AddAttribute(123, "class", "row");
                            foreach (var (adresGegeven, index) in adresgegevensModel.Select((model, i) => (model, i)))
                            {
                                stepBuilder.OpenComponent<AdresGegevens>(125);
                                stepBuilder.AddComponentParameter(126, "DeleteCallback", EventCallback.Factory.Create<(int, string)>(this, args => DeleteEntrie(args.Item1, args.Item2)));
                                stepBuilder.AddComponentParameter(127, "adresGegevens", adresGegeven);
                                stepBuilder.AddComponentParameter(128, "ValidEntriesCallback", EventCallback.Factory.Create<bool>(this, ValidEntrie));
                                stepBuilder.AddComponentParameter(129, "HideDeleteButton", index == 0);
                                stepBuilder.AddComponentReferenceCapture(130, value => adresGegevens = (AdresGegevens)value);
                                stepBuilder.CloseComponent();
                            }
                            stepBuilder.CloseElement();

                            // For CB data there is no add button, so only the seeded or
                            // server-returned addresses appear.
                            if (!isCB)
                            {
                                stepBuilder.OpenElement(131, "div");
                                stepBuilder.AddAttribute(132, "class", "d-flex flex-row-reverse");
                                stepBuilder.OpenElement(134, "button");
                                stepBuilder.AddAttribute(135, "type", "button");
                                stepBuilder.AddAttribute(136, "class", "btn main-button col-sm-auto my-2 col-2 mb-3 toevoegen-button");
                                stepBuilder.AddAttribute(137, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddAdresGegevens));
                                stepBuilder.AddMarkupContent(139, "<span class=\"bi bi-plus-square-fill-nav-menu\" aria-hidden=\"true\"></span>\n+ meer adressen toevoegen");
                                stepBuilder.CloseElement();
                                stepBuilder.CloseElement();
                            }
                        }));
                        wizardBuilder.CloseComponent();
                    }

                    // The policy step renders unless the data is Reaal or CB.
                    if (!isReaal && !isCB)
                    {
                        wizardBuilder.OpenComponent<WizardStep>(140);
                        wizardBuilder.AddComponentParameter(141, "Name", "Polisgegevens");
                        wizardBuilder.AddAttribute(142, "ChildContent", (RenderFragment)(stepBuilder =>
                        {
                            stepBuilder.OpenElement(143, "blockquote");
                            stepBuilder.AddAttribute(144, "class", "blockquote");
                            stepBuilder.AddMarkupContent(146, "<h2>Polisnummer(s)</h2>");
                            stepBuilder.OpenElement(147, "p");
                            stepBuilder.AddAttribute(148, "class", "mb-0");
                            stepBuilder.AddContent(150, (MarkupString)tekstPolisgegevens1);
                            stepBuilder.CloseElement();
                            stepBuilder.CloseElement();

                            stepBuilder.OpenElement(152, "div");
                            stepBuilder.AddAttribute(153, "class", "row");
                            foreach (var (polisNummer, index) in polisnummersModel.Select((model, i) => (model, i)))
                            {
                                stepBuilder.OpenComponent<PolisNummerVragen>(155);
                                stepBuilder.AddComponentParameter(156, "DeleteCallback", EventCallback.Factory.Create<(int, string)>(this, args => DeleteEntrie(args.Item1, args.Item2)));
                                stepBuilder.AddComponentParameter(157, "Polisnummer", polisNummer);
                                stepBuilder.AddComponentParameter(158, "ValidEntriesCallback", EventCallback.Factory.Create<bool>(this, ValidEntrie));
                                stepBuilder.AddComponentParameter(159, "HideDeleteButton", index == 0);
                                stepBuilder.AddComponentReferenceCapture(160, value => polisNummerVragen = (PolisNummerVragen)value);
                                stepBuilder.CloseComponent();
                            }
                            stepBuilder.CloseElement();

                            stepBuilder.OpenElement(162, "p");
                            stepBuilder.AddContent(164, (MarkupString)tekstPolisgegevens2);
                            stepBuilder.CloseElement();

                            stepBuilder.OpenElement(166, "div");
                            stepBuilder.AddAttribute(167, "class", "d-flex flex-row-reverse");
                            stepBuilder.OpenElement(169, "button");
                            stepBuilder.AddAttribute(170, "type", "button");
                            stepBuilder.AddAttribute(171, "class", "btn main-button col-sm-auto my-2 col-2 mb-3 toevoegen-button");
                            stepBuilder.AddAttribute(172, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddPolissen));
                            stepBuilder.AddMarkupContent(174, "<span class=\"bi bi-plus-square-fill-nav-menu\" aria-hidden=\"true\"></span>\n+ meer polissen toevoegen");
                            stepBuilder.CloseElement();
                            stepBuilder.CloseElement();
                        }));
                        wizardBuilder.CloseComponent();
                    }

                    wizardBuilder.OpenComponent<WizardStep>(175);
                    wizardBuilder.AddComponentParameter(176, "Name", "Bevestigen");
                    wizardBuilder.AddAttribute(177, "ChildContent", (RenderFragment)(stepBuilder =>
                    {
                        stepBuilder.OpenElement(178, "div");
                        stepBuilder.AddAttribute(179, "class", "mt-2 mb-2");
                        stepBuilder.OpenElement(181, "blockquote");
                        stepBuilder.AddAttribute(182, "class", "blockquote");
                        stepBuilder.AddMarkupContent(184, "<h3>Contactgegevens</h3>");
                        stepBuilder.OpenElement(185, "p");
                        stepBuilder.AddAttribute(186, "class", "mb-0");
                        stepBuilder.AddContent(188, (MarkupString)tekstVerstuurgegevens1);
                        stepBuilder.CloseElement();
                        // One VersturenGegevens per phone entry. No add button exists for this
                        // list, so its length comes from the seed or the server.
                        foreach (var telefoonNummers in telefoonNummersModel)
                        {
                            stepBuilder.OpenComponent<VersturenGegevens>(189);
                            stepBuilder.AddComponentParameter(190, "TelefoonNummers", telefoonNummers);
                            stepBuilder.AddComponentParameter(191, "TekstOnder", (MarkupString)tekstVerstuurgegevens2);
                            stepBuilder.AddComponentParameter(192, "ValidEntriesCallback", EventCallback.Factory.Create<bool>(this, ValidEntrie));
                            stepBuilder.AddComponentReferenceCapture(193, value => verstuurGegevens = (VersturenGegevens)value);
                            stepBuilder.CloseComponent();
                        }
                        stepBuilder.CloseElement();
                        stepBuilder.AddMarkupContent(195, "<div id=\"verplicht\" class=\"form-text\">Velden met een <span style=\"color:red;\">*</span> zijn verplicht!</div>");
                        stepBuilder.CloseElement();
                    }));
                    wizardBuilder.CloseComponent();

                    // Final wizard step showing tekstEinde.
                    wizardBuilder.OpenComponent<WizardStep>(197);
                    wizardBuilder.AddComponentParameter(198, "Name", "Einde");
                    wizardBuilder.AddAttribute(199, "ChildContent", (RenderFragment)(stepBuilder =>
                    {
                        stepBuilder.OpenElement(200, "div");
                        stepBuilder.AddAttribute(201, "class", "mt-2 mb-2");
                        stepBuilder.OpenElement(203, "div");
                        stepBuilder.AddAttribute(204, "class", "card");
                        stepBuilder.OpenElement(206, "div");
                        stepBuilder.AddAttribute(207, "class", "card-body");
                        stepBuilder.AddMarkupContent(209, "<h3>Einde</h3>");
                        stepBuilder.OpenElement(210, "p");
                        stepBuilder.AddContent(212, (MarkupString)tekstEinde);
                        stepBuilder.CloseElement();
                        stepBuilder.CloseElement();
                        stepBuilder.CloseElement();
                        stepBuilder.CloseElement();
                    }));
                    wizardBuilder.CloseComponent();
                }));
                // ValidateStep, ValidEntrie, ValidFormSubmitted and CloseInfoDialogToestemming use
                // this reference without a null check, and it is set only once the form part has
                // rendered.
                formBuilder.AddComponentReferenceCapture(213, value => wizard = (Wizard.Wizard)value);
                formBuilder.CloseComponent();

                formBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }

        // Shown only during the automatic login.
        if (isLoading)
        {
            builder.AddMarkupContent(214, "<div class=\"loading\">Loading&#8230;</div>");
        }

        // Thank-you dialog, opened by ValidateStep on its forward move with IsOneLastStep true and
        // by ValidFormSubmitted.
        builder.OpenComponent<InformationDialog>(215);
        builder.AddComponentParameter(216, "Title", "Bedankt!");
        builder.AddComponentParameter(217, "Message", "Wij hebben uw gegevens ontvangen.");
        builder.AddComponentParameter(218, "ConfirmedChanged", EventCallback.Factory.Create<bool>(this, CloseInfoDialog));
        builder.AddComponentReferenceCapture(219, value => informationDialog = (InformationDialog)value);
        builder.CloseComponent();

        // Consent dialog showing bezwaarDialogTekst. Closing it runs CloseInfoDialogToestemming,
        // which clears BlockStep.
        builder.OpenComponent<InformationDialog>(221);
        builder.AddComponentParameter(222, "Title", "Let op");
        builder.AddComponentParameter(223, "Message", bezwaarDialogTekst);
        builder.AddComponentParameter(224, "ConfirmedChanged", EventCallback.Factory.Create<bool>(this, CloseInfoDialogToestemming));
        builder.AddComponentReferenceCapture(225, value => informationDialogToestemming = (InformationDialog)value);
        builder.CloseComponent();

        // Delete confirmation, opened by DeleteEntrie. The answer goes to Confirmation.
        builder.OpenComponent<ConfirmationDialog>(227);
        builder.AddComponentParameter(228, "Title", "Verwijderen");
        builder.AddComponentParameter(229, "Message", "Weet je zeker dat je dit wilt verwijderen?");
        builder.AddComponentParameter(230, "ConfirmedChanged", EventCallback.Factory.Create<bool>(this, Confirmation));
        builder.AddComponentReferenceCapture(231, value => deleteConfirmationDialog = (ConfirmationDialog)value);
        builder.CloseComponent();

        // Puts the label's colour, huidigHuisStijlKleur, into the active tab, tab border and
        // main-button rules, and styles the participant block.
        builder.OpenElement(233, "style");
        builder.AddAttribute(234, "type", "text/css");
        builder.AddMarkupContent(236, "\n.nav-tabs .nav-item .nav-link.active:after {\n    border-bottom-color: ");
        builder.AddContent(237, huidigHuisStijlKleur);
        builder.AddMarkupContent(238, " !important;\n}\n\n.wizard .nav-tabs .nav-item .nav-link.active {\n    border: 2px solid ");
        builder.AddContent(239, huidigHuisStijlKleur);
        builder.AddMarkupContent(240, " !important;\n    color: ");
        builder.AddContent(241, huidigHuisStijlKleur);
        builder.AddMarkupContent(242, " !important;\n}\n\n.main-button {\n    background-color: ");
        builder.AddContent(243, huidigHuisStijlKleur);
        builder.AddMarkupContent(244, " !important;\n}\n\n.persoons-gegevens-blok {\n    border: 1px solid grey;\n    padding: 10px 15px 10px 15px;\n    margin: 30px 0 30px 0;\n}\n");
        builder.CloseElement();
    }

}

/*
 * Data shapes with no logic: a form root that groups lists of person, address, policy and phone
 * entries with insurer flags and a relation, plus login input and response, a company entry and
 * wizard step names. Lists on the form root start empty, while the other reference properties
 * start null.
 */
namespace Dalratro.Shared
{
    public class PersoonsGegevensViewModel
    {
        public int Id { get; set; }
        public string Geslacht { get; set; }
        public string Voorletters { get; set; }
        public string TussenVoegsel { get; set; }
        public string Achternaam { get; set; }
        /// <summary>
        /// This is a nullable date-only value, whereas RelatieViewModel.Geboortedatum below is a
        /// nullable DateTime, so values copied between them need converting.
        /// </summary>
        public DateOnly? GeboorteDatum { get; set; }
        public bool Overleden { get; set; }
        public string Polisnummer { get; set; }
        public string RelatieTotDeelnemer { get; set; }
        public string RelatieTotDeelnemerOverig { get; set; }
        public bool Toestemming { get; set; }
        public string EmailAdres { get; set; }
        public bool Opdrachtbevestiging { get; set; }
    }

    public class AdresGegevensViewModel
    {
        public int Id { get; set; }
        public string PostCode { get; set; }
        /// <summary>
        /// Nullable, so a missing house number can be told apart from zero.
        /// </summary>
        public int? HuisNummer { get; set; }
        public string HuisnummerToevoeging { get; set; }
    }

    public class PolisViewModel
    {
        public int Id { get; set; }
        public string Polisnummer { get; set; }
        public string PolisnummerExtra { get; set; }
    }

    public class TelefoonNummersViewModel
    {
        public string Telefoonnummer { get; set; }
    }

    public class RelatieViewModel
    {
        public string Initialen { get; set; }
        public string Tussenvoegsel { get; set; }
        public string Achternaam { get; set; }
        public DateTime? Geboortedatum { get; set; }
    }

    public class RootFormulierViewModel
    {
        public string Label { get; set; }
        public List<PersoonsGegevensViewModel> PersoonGegevens { get; set; } = new List<PersoonsGegevensViewModel>();
        public List<AdresGegevensViewModel> AdresGegevens { get; set; } = new List<AdresGegevensViewModel>();
        public List<PolisViewModel> Polissen { get; set; } = new List<PolisViewModel>();
        public List<TelefoonNummersViewModel> TelefoonNummers { get; set; } = new List<TelefoonNummersViewModel>();
        /// <summary>
        /// These five booleans are independent, and nothing in this class stops more than one from
        /// being true at once.
        /// </summary>
        public bool IsAsr { get; set; }
        public bool IsAchmea { get; set; }
        public bool IsReaal { get; set; }
        public bool IsNN { get; set; }
        public bool IsCB { get; set; }
        /// <summary>
        /// Not initialized, so it stays null until it is assigned, unlike the lists above.
        /// </summary>
        public RelatieViewModel Relatie { get; set; }
    }

    public class InlogViewModel
    {
        public string GeheimeCode { get; set; }
        public string UniekeCode { get; set; }
        public int DossierNummer { get; set; }
    }

    public class ResponseViewModel
    {
        public bool LoggedInSucces { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// BadRequestRootobject declares no members, so this property can only show whether it is
        /// set or null.
        /// </summary>
        public BadRequestRootobject BadRequest { get; set; }
    }

    public class BadRequestRootobject
    {
    }

    public class HoofdmaatschappijViewModel
    {
        public int Id { get; set; }
        public string Naam { get; set; }
    }

    public class BaseWizardStepsViewModel
    {
        /// <summary>
        /// These are constants rather than properties, so the step names are compile-time values
        /// that can be used in switch cases and attribute arguments.
        /// </summary>
        public const string Persoonsgegevens = "Persoonsgegevens";
        public const string Adresgegevens = "Adresgegevens";
        public const string Bevestigen = "Bevestigen";
    }
}

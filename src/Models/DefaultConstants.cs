/*
 * Holds compile-time string constants; because they are const, their values are copied into
 * calling code at build time, so a change needs those callers rebuilt.
 */
namespace Dalratro.Aanvullend.Models
{
    public class DefaultConstants
    {
        public const string API = "api";
        public const string PERSOONS_GEGEVENS = "Persoonsgegevens";
        public const string ADRES_GEGEVENS = "Adresgegevens";
        public const string POLIS_NUMMER = "Polisgegevens";
        public const string VERSTUREN = "Bevestigen";
        public const string EINDE = "Einde";
        public const string WELKOM = "Welkom";
        /// <summary>
        /// These values differ from the section constants above only in letter case, e.g.
        /// "AdresGegevens" versus "Adresgegevens", which matters for case-sensitive comparison.
        /// </summary>
        public const string DELETE_ENDPOINT_DELETE_RELATIE_GEGEVENS = "RelatieGegevens";
        public const string DELETE_ENDPOINT_DELETE_RELATIE_ADRES = "AdresGegevens";
        public const string DELETE_ENDPOINT_DELETE_RELATIE_POLIS = "PolisGegevens";
    }
}

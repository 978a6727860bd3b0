/*
 * Plain data classes for settings: a root holding three sections, which are a list of relation
 * choices, two message texts, and one text per insurer plus a default.
 */
namespace Dalratro.Shared
{
    public class AppSettingsFile
    {
        /// <summary>
        /// Each section is created along with the root, so a freshly constructed instance has no
        /// null section.
        /// </summary>
        public Settings Settings { get; set; } = new Settings();
        public Meldingen Meldingen { get; set; } = new Meldingen();
        public Verzekeraars Verzekeraars { get; set; } = new Verzekeraars();
    }

    public class Settings
    {
        public List<string> LijstRelatieTotDeelnemer { get; set; } = new List<string>();
    }

    public class Meldingen
    {
        public string Bezwaar { get; set; }
        public string Opdrachtbevestiging { get; set; }
    }

    public class Verzekeraars
    {
        public string ASR { get; set; }
        public string ACHMEA { get; set; }
        public string REAAL { get; set; }
        public string Default { get; set; }
    }
}

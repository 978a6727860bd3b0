/*
 * Plain data classes for display texts. Teksten holds five TekstenVerzekeraar values, one per
 * property. Each TekstenVerzekeraar holds four groups, and each group holds seven strings named
 * after stages of the form. The four group classes add nothing to TekstenLabel, so they differ
 * only by their type name.
 */
namespace Dalratro.Aanvullend.Helpers
{
    public class Teksten
    {
        public TekstenVerzekeraar ASR { get; set; }
        public TekstenVerzekeraar ACHMEA { get; set; }
        public TekstenVerzekeraar REAAL { get; set; }
        public TekstenVerzekeraar CB { get; set; }
        public TekstenVerzekeraar Default { get; set; }
    }

    public class TekstenVerzekeraar
    {
        public WP WP { get; set; }
        public WPP WPP { get; set; }
        public CCS CCS { get; set; }
        public CC CC { get; set; }
    }

    public class TekstenLabel
    {
        public string Persoonsgegevens { get; set; }
        public string Adresgegevens { get; set; }
        public string Polisgegevens1 { get; set; }
        public string Polisgegevens2 { get; set; }
        public string Verstuurgegevens1 { get; set; }
        public string Verstuurgegevens2 { get; set; }
        public string Einde { get; set; }
    }

    public class WP : TekstenLabel { }

    public class WPP : TekstenLabel { }

    public class CCS : TekstenLabel { }

    public class CC : TekstenLabel { }
}

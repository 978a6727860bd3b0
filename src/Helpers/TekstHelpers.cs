/*
 * Loads the "Teksten" configuration section once into a Teksten object and exposes its WP, WPP,
 * CCS and CC groups for ASR, ACHMEA, REAAL, CB and Default as read-only properties. Each getter
 * walks the chain with null-conditional access, so a missing section or group yields null instead
 * of an exception; the trailing ! only silences the nullable warning. The bound texts are never
 * reassigned after the constructor, so every getter reads the same snapshot.
 */
using Microsoft.Extensions.Configuration;

namespace Dalratro.Aanvullend.Helpers
{
    public class TekstHelpers
    {
        private readonly IConfiguration _configuration;
        private readonly Teksten _teksten;

        public TekstHelpers(IConfiguration configuration)
        {
            _configuration = configuration;
            _teksten = new Teksten();
            // Only the "Teksten" section is bound, and non-public setters on its model are filled
            // too; if the section is absent, the new Teksten object keeps whatever its constructor
            // set.
            _configuration.GetSection("Teksten").Bind(_teksten, c => c.BindNonPublicProperties = true);
        }

        public WP GetAsrWP
        {
            get
            {
                // Null if ASR or its WP group is not configured, so callers must handle a null
                // result.
                return  _teksten?.ASR?.WP!;
            }
        }
        public WPP GetAsrWPP
        {
            get
            {
                return _teksten?.ASR?.WPP!;
            }
        }
        public CCS GetAsrCCS
        {
            get
            {
                return _teksten?.ASR?.CCS!;
            }
        }
        public CC GetAsrCC
        {
            get
            {
                return _teksten?.ASR?.CC!;
            }
        }




        /// <summary>
        /// ACHMEA getters follow the same null-propagating pattern over their own group.
        /// </summary>
        public WP GetAchmeaWP
        {
            get
            {
                return _teksten?.ACHMEA?.WP!;
            }
        }
        public WPP GetAchmeaWPP
        {
            get
            {
                return _teksten?.ACHMEA?.WPP!;
            }
        }
        public CCS GetAchmeaCCS
        {
            get
            {
                return _teksten?.ACHMEA?.CCS!;
            }
        }
        public CC GetAchmeaCC
        {
            get
            {
                return _teksten?.ACHMEA?.CC!;
            }
        }



        public WP GetReaalWP
        {
            get
            {
                return _teksten?.REAAL?.WP!;
            }
        }
        public WPP GetReaalWPP
        {
            get
            {
                return _teksten?.REAAL?.WPP!;
            }
        }
        public CCS GetReaalCCS
        {
            get
            {
                return _teksten?.REAAL?.CCS!;
            }
        }
        public CC GetReaalCC
        {
            get
            {
                return _teksten?.REAAL?.CC!;
            }
        }



        public WP GetCBWP
        {
            get
            {
                return _teksten?.CB?.WP!;
            }
        }
        public WPP GetCBWPP
        {
            get
            {
                return _teksten?.CB?.WPP!;
            }
        }
        public CCS GetCBCCS
        {
            get
            {
                return _teksten?.CB?.CCS!;
            }
        }
        public CC GetCBCC
        {
            get
            {
                return _teksten?.CB?.CC!;
            }
        }





        /// <summary>
        /// These getters read only the Default group; none of the named getters fall back to it
        /// when their own group is null.
        /// </summary>
        public WP GetDefaultWP
        {
            get
            {
                return _teksten?.Default?.WP!;
            }
        }
        public WPP GetDefaultWPP
        {
            get
            {
                return _teksten?.Default?.WPP!;
            }
        }
        public CCS GetDefaultCCS
        {
            get
            {
                return _teksten?.Default?.CCS!;
            }
        }
        public CC GetDefaultCC
        {
            get
            {
                return _teksten?.Default?.CC!;
            }
        }
    }
}

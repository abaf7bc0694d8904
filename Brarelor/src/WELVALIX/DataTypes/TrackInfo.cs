/*
 * Describes a track for display by pairing a Track with a CountryInfo and editable notes. Name and
 * Length return "Unknown track" and 0.0 when the track is null, which is how the static Unknown
 * instance behaves.
 */
namespace Brarelor.WELVALIX.DataTypes {
    public class TrackInfo {
        public static TrackInfo Unknown;

        static TrackInfo() {
            Unknown = new TrackInfo( null );
        }

        private readonly Track track;
        private readonly CountryInfo countryInfo = CountryInfo.Unknown;

        private string notes = "";

        internal TrackInfo(Track track) {
            this.track = track;
            this.countryInfo = CountryInfo.Unknown;
        }
        /// <summary>
        /// The country comes from CountryRepository by its alpha-3 code; the single-argument
        /// constructor uses CountryInfo.Unknown instead.
        /// </summary>
        internal TrackInfo( Track track, string countryAlpha3 ) {
            this.track = track;
            this.countryInfo = CountryRepository.GetCountryInfoByAlpha3( countryAlpha3 );
        }

        public string Name {
            get { return (track != null ? track.name : "Unknown track"); }
        }

        public double Length {
            get { return (track != null ? track.length : 0.0); }
        }

        public CountryInfo Country {
            get { return this.countryInfo; }
        }
        public string Notes {
            get { return notes; }
            set { this.notes = value; }
        }
    }
}

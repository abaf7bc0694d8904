/*
 * Country record pairing a display name with a flag image and free-text notes; the shared Unknown
 * instance carries the bundled "unknown" image. ToString returns the name, so a CountryInfo
 * displays as its name wherever ToString is used.
 */
using System.ComponentModel;

namespace Brarelor.WELVALIX.DataTypes {
    public class CountryInfo {
        public static CountryInfo Unknown;

        static CountryInfo() {
            Unknown = new CountryInfo("Unknown country", global::Brarelor.Properties.Resources.unknown);
        }

        private System.Drawing.Image flag;

        private string name = "";

        private string notes = "";

        public CountryInfo(string name, System.Drawing.Image flag) {
            this.name = name;
            this.Flag = flag;
        }

        [Description("Name")]
        public string Name {
            get { return name; }
            set { name = value; }
        }

        [Description("Flag")]
        public System.Drawing.Image Flag {
            get { return flag; }
            set { flag = value; }
        }

        public string Notes {
            get { return notes; }
            set { notes = value; }
        }

        public override string ToString() {
            return Name;
        }
    }
}

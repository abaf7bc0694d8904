/*
 * Holds a country's display name, flag image and free-form notes, with ToString giving the name so
 * lists show it. The static constructor creates one shared Unknown instance that uses a bundled
 * resource image.
 */
using System;
using System.Drawing;
using System.ComponentModel;

namespace Brarelor.DataTypes
{
    public class CountryInfo
    {
        private String name = "";
        private Image flag;
        private String notes = "";


        /// <summary>
        /// This is assigned by the static constructor before any member of the class is first used.
        /// It is a public field, so any code can replace it.
        /// </summary>
        public static CountryInfo Unknown;


        public CountryInfo(String name, Image flag)
        {
            this.name = name;
            this.flag = flag;
        }
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Description attributes give the display text for tools that read component metadata,
        /// such as property grids.
        /// </summary>
        [Description("Name")]
        public String Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        [Description("Flag")]
        public Image Flag
        {
            get { return this.flag; }
            set { this.flag = value; }
        }
        public String Notes
        {
            get { return this.notes; }
            set { this.notes = value; }
        }


        static CountryInfo()
        {
            CountryInfo.Unknown = new CountryInfo("Unknown country", Properties.Resources.unknown);
        }
    }
}

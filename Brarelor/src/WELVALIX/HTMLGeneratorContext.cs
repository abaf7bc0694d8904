/*
 * Bundles the values an HTML report export passes around: target folder and pages, driver
 * numbering and sorting choices, highlight flags, picture sizes, the report itself, and column
 * counts.
 */
using System.Drawing;


namespace Brarelor.WELVALIX
{
    internal class HTMLGeneratorContext
    {
        internal ExportReportPage pages;
        internal string folder;

        internal string driverNumberQual;
        internal string driverNumberRace;
        internal string sortDriversQual;
        internal string sortDriversRace;
        internal string countryName;
        internal string trackName;
        internal bool highlightQualFastest;
        internal bool highlightRaceFastest;

        internal Size gapsPictureSize;
        internal Size positionsPictureSize;
        internal Size raceLaptimesSize;

        internal int legendWidth;
        internal bool showCarNumbers;
        internal GrandPrixReport report;
        /// <summary>
        /// These column counts start at 10, 10 and 7 unless the creator assigns other values.
        /// </summary>
        internal int columnsNumberQual = 10;
        internal int columnsNumberRace = 10;
        internal int columnsNumberGaps = 7;
    }


}

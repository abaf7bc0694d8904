/*
 * Carries the inputs for building HTML report pages: the GrandPrixReport, output folder, track and
 * country names, picture sizes, page selection, and highlighting, numbering and sorting options.
 * The column counts default to 7 for gaps and 10 each for qualifying and race. It is a plain
 * mutable holder with no logic.
 */
namespace Brarelor
{
    using System.Drawing;

    internal class HTMLGeneratorContext
    {
        internal int columnsNumberGaps = 7;
        internal int columnsNumberQual = 10;
        internal int columnsNumberRace = 10;
        internal string countryName;
        internal GrandPrixReport report;
        internal string folder;
        internal int legendWidth;
        internal Size raceLaptimesSize;
        internal Size positionsPictureSize;
        internal Size gapsPictureSize;
        internal bool highlightQualFastest;
        internal bool highlightRaceFastest;
        internal ExportReportPage pages;
        internal bool showCarNumbers;
        internal string driverNumberQual;
        internal string driverNumberRace;
        internal string sortDriversQual;
        internal string sortDriversRace;
        internal string trackName;
    }
}

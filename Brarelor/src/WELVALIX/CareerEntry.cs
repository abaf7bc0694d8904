/*
 * Holds one parsed career record: car, track, lap count and best lap time.
 */
namespace Brarelor.WELVALIX {

    internal class CareerEntry {
        internal Car car;
        internal int lapCount;
        internal double time;
        internal Track track;
    }
}

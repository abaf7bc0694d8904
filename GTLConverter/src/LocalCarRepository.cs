/*
 * Keeps a shared, publicly writable list of cars and finds one by short name, trying an exact
 * number match first.
 */
using System;
using System.Collections.Generic;

namespace Brarelor
{
    internal static class LocalCarRepository
    {
        public static List<CarInfo> cars = new List<CarInfo>();

        public static CarInfo GetCarByShortNameAndNumber(
            String shortName,
            String number)
        {
            foreach (CarInfo car in cars)
            {
                if (car.ShortName == shortName && car.Number == number)
                {
                    return car;
                }
            }

            // This fallback returns the first car with that short name, whatever its number, or
            // null if none matches.
            foreach (CarInfo car in cars)
            {
                if (car.ShortName == shortName)
                {
                    return car;
                }
            }

            return null;
        }
    }
}

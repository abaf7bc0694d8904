using System;

namespace Brarelor {
    /// <summary>
    /// Car is a class that represents one of the racing cars that took part in any of the competitions.
    /// </summary>
    public class Car : IComparable
    {
        /// <summary>
        /// The full name of the car. Also used when displaying the car in the GUI.
        /// </summary>
        public string name;
        /// <summary>
        /// The short identification name of the car.
        /// </summary>
        public string shortName;
        /// <summary>
        /// The racing class of the car.
        /// </summary>
        public string carClass;

        /// <summary>
        /// Constructs the Car with specifical strings.
        /// </summary>
        /// <param name="name">The full name of the car. Also being used when displaying the car in the GUI.</param>
        /// <param name="shortName">The short identification name of the car.</param>
        /// <param name="carClass">The racing class of the car.</param>
        public Car(string name, string shortName, string carClass)
        {
            // The argument order differs from the field order here: name comes first in the
            // signature.
            this.shortName = shortName;
            this.name = name;
            this.carClass = carClass;
        }

        /// <summary>
        /// Returns the full name of the car.
        /// </summary>
        /// <returns>The full name of the car</returns>
        public override string ToString()
        {
            return name;
        }

        #region IComparable Members

        /// <summary>
        /// Compares two instances of class Car and returns consistent value of integer. 
        /// See <see href="ms-help://MS.NETFrameworkSDK.v1/cpref/html/frlrfSystemIComparableClassTopic.htm">IComparable</see> for reference.
        /// Internal compare functionality is based on IComparable of the named field <see cref="Brarelor.Car.name"/>.
        /// </summary>
        /// <param name="obj">Another instance of the Car class to compare with.</param>
        /// <returns>A value that indicates the relative order of the two objects being compared</returns>
        public int CompareTo(object obj)
        {
            // Compares by full name only; a non-Car argument gives null and throws
            // NullReferenceException.
            return name.CompareTo((obj as Car).name);
        }

        #endregion
    }
}

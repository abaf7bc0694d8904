/*
 * Holds four strings describing a car. They are set once by the constructor and exposed only
 * through get-only properties, so an instance never changes after it is created.
 */
namespace Brarelor
{
    internal class CarInfo
    {
        private readonly string shortName;
        private readonly string fullName;
        private readonly string carClass;
        private readonly string number;

        /// <summary>
        /// No argument is checked, so null values are stored and returned exactly as given.
        /// </summary>
        public CarInfo(
            string shortName, 
            string fullName,
            string carClass,
            string number)
        {
            this.shortName = shortName;
            this.fullName = fullName;
            this.carClass = carClass;
            this.number = number;
        }

        public string ShortName { get { return this.shortName; } }
        public string FullName { get { return this.fullName; } }
        public string CarClass { get { return this.carClass; } }
        public string Number { get { return this.number; } }
    }
}

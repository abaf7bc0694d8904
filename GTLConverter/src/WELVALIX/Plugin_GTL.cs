/*
 * Keeps car descriptions in one shared static list and finds a car by short name, preferring one
 * whose number also matches; callers fill the list themselves.
 */
using System.Collections.Generic;

namespace Brarelor.WELVALIX
{
	class CarInfo
	{
		private readonly string carClass;
		private readonly string fullName;
		private readonly string number;
		private readonly string shortName;

		public CarInfo(string shortName, string fullName, string carClass, string number)
		{
			this.shortName = shortName;
			this.fullName = fullName;
			this.carClass = carClass;
			this.number = number;
		}

		public string ShortName
		{
			get { return shortName; }
		}

		public string FullName
		{
			get { return fullName; }
		}

		public string CarClass
		{
			get { return carClass; }
		}

		public string Number
		{
			get { return number; }
		}
	}

	static class LocalCarRepository
	{
		public static List<CarInfo> cars;

		static LocalCarRepository()
		{
			cars = new List<CarInfo>();
		}

		/// <summary>
		/// The first pass needs both short name and number to match; otherwise the first car with
		/// that short name is returned, so with A/"1" and A/"2" stored, A/"3" yields A/"1".
		/// </summary>
		public static CarInfo GetCarByShortNameAndNumber(string shortName, string number)
		{
			foreach (CarInfo car in cars)
			{
				if(car.ShortName == shortName && car.Number == number)
				{
					return car;
				}
			}
			foreach (CarInfo car in cars)
			{
				if (car.ShortName == shortName)
				{
					return car;
				}
			}
			// Reached only when no car has the short name.
			return null;
		}
	}
}

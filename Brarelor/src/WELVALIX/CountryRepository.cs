using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;

using Brarelor.WELVALIX.DataTypes;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Contains country names, codes and flags
	/// </summary>
	public static class CountryRepository
	{
		const String FILE_NAME = "countries.csv";
		private static readonly Dictionary<String, Dictionary<String, String> > data;
		private static readonly List<CountryInfo> items;
		private static readonly List<String> languages;

		/// <summary>
		/// Offers the loaded country names as a fixed drop-down list in a property grid.
		/// </summary>
		public class CountryTypeConverter : StringConverter
		{
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}
			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				// The items are CountryInfo objects, so the list offers their names as strings.
				return new StandardValuesCollection(CountryRepository.Items.ConvertAll(c => c.Name));
			}
		}

		/// <summary>
		/// Draws the flag of the selected country beside its value in a property grid.
		/// </summary>
		public class CountryEditor : UITypeEditor
		{
			public override bool GetPaintValueSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			public override void PaintValue(PaintValueEventArgs e)
			{
				string countryName = e.Value as string;
				// Unknown names give CountryInfo.Unknown, so the flag drawn is never missing.
				CountryInfo country = CountryRepository.GetCountryInfoByName(countryName);

				Rectangle r = e.Bounds;
				e.Graphics.DrawImage(country.Flag, r);
			}
		}


		public static List<CountryInfo> Items
		{
			get { return items; }
		}

		/// <summary>
		/// Reads countries from countries.csv file
		/// </summary>
		static CountryRepository()
		{
			languages = new List<string>();
			data = new Dictionary<string, Dictionary<string, string>>();
			items = new List<CountryInfo>();
			// LoadData must run before the loop, because items are built from the keys it fills.
			LoadData();

			// Items keep the order of the rows in the file.
			foreach (String alpha3 in data.Keys)
			{
				CountryInfo item = GetCountryInfoByAlpha3(alpha3);
				Items.Add(item);
			}
		}

		private static void LoadData()
		{
			// The first line is a header: a label column, then one column per language. Each later
			// line is a code followed by names in that header order.
			String[] lines = File.ReadAllLines(DB.rootDirectory + "\\" + FILE_NAME);

			// read language list
			String[] lang = lines[0].Trim().Split(';');
			// read all languages except the first one
			for (int i = 1; i < lang.Length; i++)
				languages.Add(lang[i].ToUpper());

			// A duplicate code throws, and a row with fewer columns than the header throws; either
			// stops the static constructor and makes the class unusable.
			for (int i = 1; i < lines.Length; i++)
			{
				String[] countryData = lines[i].Trim().Split(';');
				Dictionary<String, String> countryLanguage = new Dictionary<string, string>();
				// Codes are stored in upper case so lookups ignore case.
				data.Add(countryData[0].ToUpper(), countryLanguage);
				for (int j = 0; j < languages.Count; j++)
					countryLanguage.Add(lang[j + 1].ToUpper(), countryData[j + 1]);
			}
		}

		/// <summary>
		/// Returns English name of the country
		/// </summary>
		/// <param name="alpha3">Three-letter code of the country</param>
		public static String GetCountryName(String alpha3)
		{
			// A null code throws here instead of returning the "Unknown" text.
			alpha3 = alpha3.ToUpper();
			if (!data.ContainsKey(alpha3))
				return "Unknown alpha3 (" + alpha3 + ")";
			Dictionary<String, String> country = data[alpha3];
			if (!country.ContainsKey("ENGLISH"))
				return "English name for '" + alpha3 + "' not found";
			return country["ENGLISH"];
		}

		/// <summary>
		/// Returns a country name in a specific language
		/// </summary>
		/// <param name="alpha3">Three-letter code of the country</param>
		/// <param name="language">Language of the country name</param>
		public static String GetCountryName(String alpha3, String language)
		{
			alpha3 = alpha3.ToUpper();
			if (!data.ContainsKey(alpha3))
				return "Unknown alpha3 (" + alpha3 + ")";
			Dictionary<String, String> country = data[alpha3];
			language = language.ToUpper();
			// A missing language falls back to English, and only then to an error text.
			if (!country.ContainsKey(language))
			{
				if (!country.ContainsKey("ENGLISH"))
					return "Unknown language (" + language + ")";
				return country["ENGLISH"];
			}
			return country[language];
		}

		/// <summary>
		/// Returns information about a country
		/// </summary>
		/// <param name="alpha3">Three-letter code of the country</param>
		public static CountryInfo GetCountryInfoByAlpha3(String alpha3)
		{
			String name = GetCountryName(alpha3);
			// The flag path uses the code as given, not in upper case.
			String flagFilename = DB.rootDirectory + "\\Flags\\" + alpha3 + ".png";
			Image img;
			if (File.Exists(flagFilename))
				img = Image.FromFile(flagFilename);
			else
				img = Brarelor.Properties.Resources.unknown;
			CountryInfo info = new CountryInfo(name, img);
			return info;
		}

		/// <summary>
		/// Returns CountryInfo info about a country by its name
		/// </summary>
		/// <param name="name">Country name in English</param>
		public static CountryInfo GetCountryInfoByName(String name)
		{
			// Matching is exact and case-sensitive, against the English name.
			foreach (CountryInfo item in items)
				if (item.Name == name)
					return item;
			return CountryInfo.Unknown;
		}
	}
}

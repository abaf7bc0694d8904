using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.IO;
using Brarelor.DataTypes;

namespace Brarelor
{
	/// <summary>
	/// This class makes access to the repository of countries available.
	/// The data that are not accessible in the System.Globalization are placed into the file called "countries.csv".
	/// The first line of the file lists the languages of the following columns.
	/// Every other line from the file "countries.csv" symbolizes one country:
	/// the first position defines the alpha3 ISO 3166 name and the following positions
	/// define the names of the same country in the languages listed in the first line.
	/// The <see cref="Brarelor.CountryRepository.Items"/> fills the information about every country loaded from the 'countries.csv'.
	/// The method <see cref="Brarelor.CountryRepository.GetCountryName(string)"/> acquires the country name in english.
	/// The method <see cref="Brarelor.CountryRepository.GetCountryName(string, string)"/> gets the name of a country by the ISO 3166 alpha3 parameter in a defined culture language.
	/// If the methods are not succesful in a given language, the english language is passed as an alternative.
	/// </summary>
	public static class CountryRepository
	{
		private const string FILE_NAME = "countries.csv";
		static List<string> languages = new List<string>();
		static Dictionary< string, Dictionary<string, string> > data = new Dictionary<string,Dictionary<string,string>>();
		private static List<CountryInfo> items = new List<CountryInfo>();
		
		static CountryRepository()
		{
			LoadData();
			foreach( string alpha3 in data.Keys )
			{
				CountryInfo cInfo = GetCountryInfoByAlpha3(alpha3);
				Items.Add( cInfo );
			}
		}

		/// <summary>
		/// This object provides the access to the repository of countries grouped into the List of Brarelor.Country.
		/// </summary>
		public static List<CountryInfo> Items
		{
			get
			{
				return items;
			}
		}


		/// <summary>
		/// Loads all the data in the file <see cref="Brarelor.CountryRepository.FILE_NAME"/> into the repository <see cref="Brarelor.CountryRepository.data"/>.
		/// </summary>
		private static void LoadData()
		{
			// The file must sit in the program root; a missing or empty file throws, and since
			// this runs from the static constructor the class becomes unusable.
			string[] lines = File.ReadAllLines(DB.rootDirectory+"\\"+FILE_NAME);
			// The first column of the header is the alpha3 column; the rest name the languages,
			// upper-cased so lookups ignore case.
			string firstLine = lines[0].Trim();
				string[] partialLine = firstLine.Split(new char[]{';'});
				for( int i=1; i<partialLine.Length; i++ )
				{
					languages.Add(partialLine[i].ToUpper());
				}
			for( int ln = 1; ln<lines.Length; ln++ )
			{
				string line = lines[ln].Trim();
				partialLine = line.Split(new char[]{';'});
				Dictionary<string,string> countryData = new Dictionary<string,string>();
				// A repeated alpha3 code throws on Add; codes are upper-cased.
				data.Add( partialLine[0].ToUpper(), countryData );
				for( int i=0; i<languages.Count; i++ )
				{
					// Each row needs a value for every language in the header, or the index is out
					// of range.
					countryData.Add( languages[i], partialLine[i+1] );
				}
			}
		}

		/// <summary>
		/// This method returns the country information on the basis of the ISO 3166 alpha3 attribute.
		/// </summary>
		/// <param name="alpha3">The alpha3 attribute of the country information that should be acquired</param>
		/// <returns>The country information for the given alpha3</returns>
		public static CountryInfo GetCountryInfoByAlpha3( string alpha3 )
		{
			string countryName = GetCountryName( alpha3 );
			// Flags are looked up as Flags\<alpha3>.png; a missing file falls back to the built-in
			// unknown image.
			string imgPath = DB.rootDirectory+"\\Flags\\"+alpha3+".png";
			Image flag;
			if( File.Exists(imgPath) )
			{
				// Image.FromFile keeps the file locked while the image is alive.
				flag = Image.FromFile(imgPath);
			}
			else
			{
				flag = Brarelor.Properties.Resources.unknown;
			}
			CountryInfo result = new CountryInfo(countryName, flag);
			return result;
		}

		/// <summary>
		/// This method returns the <see cref="Brarelor.DataTypes.CountryInfo"/> in which the paramater <paramref name="name"/> equals <see cref="Brarelor.DataTypes.CountryInfo.Name"/>/>.
		/// </summary>
		/// <param name="name">The name of the country information to return</param>
		/// <returns>The country information for that the name <paramref name="name"/> equals <see cref="Brarelor.DataTypes.CountryInfo.Name"/></returns>
		public static CountryInfo GetCountryInfoByName( string name )
		{
			foreach( CountryInfo cInfo in items )
			{
				if( cInfo.Name == name )
				{
					return cInfo;
				}
			}
			// Linear search by display name; no match gives CountryInfo.Unknown.
			return CountryInfo.Unknown;
		}

		/// <summary>
		/// This method returns the country name on the basis of the ISO 3166 alpha3 attribute - in English language
		/// </summary>
		/// <param name="alpha3">The ISO 3166 alpha3 attribute of the country to get</param>
		/// <returns>Country name in English language</returns>
		public static string GetCountryName( string alpha3 )
		{
			// Unknown codes return a readable message instead of throwing, so callers always get
			// text.
			alpha3 = alpha3.ToUpper();
			if( !data.ContainsKey(alpha3) )
			{
				return "Unknown alpha3 ("+alpha3+")";
			}
			Dictionary<string,string> countryData = data[alpha3];
			if( !countryData.ContainsKey("ENGLISH") )
			{
				return "English name for '"+alpha3+"' not found";
			}
			return countryData["ENGLISH"];
		}

		/// <summary>
		/// This method returns the country name on the basis of the ISO 3166 alpha3 attribute in a given language.
		/// </summary>
		/// <param name="alpha3">The ISO 3166 alpha3 attribute of the country to get</param>
		/// <param name="language">The country name language to get</param>
		/// <returns>The name of the country with given ISO 3166 in required language</returns>
		public static string GetCountryName( string alpha3, string language )
		{
			alpha3 = alpha3.ToUpper();
			if( !data.ContainsKey(alpha3) )
			{
				return "Unknown alpha3 ("+alpha3+")";
			}
			Dictionary<string,string> countryData = data[alpha3];
			language = language.ToUpper();
			// A missing language falls back to English, and only a missing English name gives the
			// error text.
			if( !countryData.ContainsKey(language) )
			{
				if( !countryData.ContainsKey("ENGLISH") )
				{
					return "Unknown language ("+language+")";
				}
				return countryData["ENGLISH"];
			}
			return countryData[language];
		}

		/// <summary>
		///	This class provides the conversion from string object into the collection of acceptable values.
		///	It is required for the UI editation of the DisputedRaceDateTime.countryAlpha3 attribute.
		/// </summary>
		public class CountryTypeConverter : StringConverter
		{
			/// <summary>
			/// Provides information if the converter object supports acquiring of a standard set of all possible and unambiguous <see cref="Brarelor.CountryRepository"/> 
			///	objects to suit the countryAlpha3 attribute.
			/// </summary>
			/// <param name="context">Additional description of the editation context (such as a type descriptor handling the conversion)</param>
			/// <returns>The value is true all the time</returns>
			public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}

			/// <summary>
			/// Provides information if the set of acceptable values to suit the countryAlpha3 attribute is exclusive.
			/// </summary>
			/// <param name="context">Additional description of the editation context (such as a type descriptor handling the conversion)</param>
			/// <returns>The value is true all the time</returns>
			public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
			{
				// Exclusive, so the editor allows only the listed countries.
				return true;
			}

			/// <summary>
			/// This method returns all the possible values for the <see cref="Brarelor.DisputedRaceDateTime.countryAlpha3"/> attribute.
			/// </summary>
			/// <param name="context">Additional description of the editation context (such as a type descriptor handling the conversion)</param>
			/// <returns>All possible values for the StringConverter type</returns>
			public override StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
			{
				return new StandardValuesCollection(Items);
			}
		}
	
		/// <summary>
		///	This class provides the visual representation of given string object. 
		///	It returns to the editor the flag that belongs to the string value in the editor.
		/// </summary>
		public class CountryEditor : UITypeEditor
		{
			/// <summary>
			/// This method tell if the visual object is accessible to the converter.
			/// </summary>
			/// <param name="context">Additional description of the editation context (such as a type descriptor handling the conversion)</param>
			public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}

			/// <summary>
			/// This method acquires the information about the flag of the country typed in 
			/// the editor in the <see cref="Brarelor.DisputedRaceDateTime.countryAlpha3"/>'s UI value editation window.
			/// </summary>
			/// <param name="e">PaintValueEventArgs from the UIv editor</param>
			public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
			{
				// Looks the country up by name, so a value that is not a country name paints the
				// unknown flag.
				string countryName = e.Value as string;
				CountryInfo country = CountryRepository.GetCountryInfoByName(countryName);
				Rectangle r = e.Bounds;
				e.Graphics.DrawImage(country.Flag,r);
			}

		}

	}
}

/*
 * Builds championship data from text in a bracketed format whose values sit between backticks.
 * Each input string is split by ExtractSection into [GrandPrix], [Competitors], [Qualification]
 * and [Race] sections, and each section is read with multiline regular expressions into one
 * GrandPrix object. Competitors must be parsed before qualification and race, because those loops
 * look up competitors by their 1-based number in the list that step stores. Drivers, cars and
 * tracks are shared: they are looked up by name in the Championship or TrackRepository and created
 * only when missing. The context and championship fields are set by ConvertToChampionship and read
 * by the parsing methods.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Brarelor
{
	class CommonFormatConverter
	{
		/// <summary>
		/// Receives each parsed grand prix and holds the shared driver and car lookups; assigned
		/// from the context by ConvertToChampionship.
		/// </summary>
		Championship championship;
		/// <summary>
		/// The grand prix being built; it is replaced at the start of each ParseCommonFormat call
		/// and read by the section parsers, so it is valid only inside that call.
		/// </summary>
		GrandPrix grandPrix;
		/// <summary>
		/// Conversion settings; only championship, fileNames and ignoreAborted are read here.
		/// </summary>
		NativePluginContext context;


		/// <summary>
		/// Parses one input string into a grand prix. A missing section or required key throws, and
		/// then nothing is added to the championship, though drivers and tracks registered earlier
		/// in the attempt stay registered.
		/// </summary>
		void ParseCommonFormat( string commonFormat )
		{
			// grandprix section
			string grandPrixSection = ExtractSection( commonFormat, "[GrandPrix]" );

			grandPrix = new GrandPrix( championship );
			ParseGrandPrixSection( grandPrixSection );

			// competitors section
			string competitorsSection = ExtractSection( commonFormat, "[Competitors]" );

			grandPrix.competitorItems = ParseCompetitorsSection( competitorsSection );

			// qualification section
			string qualificationSection = ExtractSection( commonFormat, "[Qualification]" );

			grandPrix.qualification = ParseQualificationSection( qualificationSection );

			// race section
			string raceSection = ExtractSection( commonFormat, "[Race]" );

			grandPrix.race = ParseRaceSection( raceSection );

			// Fix-up and derived values run only after all four sections are in place, before the
			// winner check below.
			grandPrix.FixGrandPrixData();
			grandPrix.CalculateAdditionalInformation();

			// With ignoreAborted set, a grand prix whose race has no winner is dropped; otherwise
			// every parsed grand prix is kept.
			if ( context.ignoreAborted )
			{
				if ( grandPrix.race.winner != null )
				{
					championship.grandPrixItems.Add( grandPrix );
				}
			}
			else
			{
				championship.grandPrixItems.Add( grandPrix );
			}
		}

		/// <summary>
		/// Reads the four required keys Game, GameVersion, Track and TrackLength; each pattern must
		/// fill a whole line with its value between backticks, and the key is matched
		/// case-insensitively.
		/// </summary>
		void ParseGrandPrixSection( string grandPrixSection )
		{
			// game
			Regex regex = new Regex( @"^\s*Game\s*=\s*`(?<game>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m = regex.Match( grandPrixSection );

			if ( !m.Success )
			{
				throw new Exception( "'GrandPrix.Game' value is incorrect or not found." );
			}

			grandPrix.game = m.Result( "${game}" );

			// gameVersion
			regex = new Regex( @"^\s*GameVersion\s*=\s*`(?<gameversion>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			m = regex.Match( grandPrixSection );

			if ( !m.Success )
			{
				throw new Exception( "'GrandPrix.GameVersion' value is incorrect or not found." );
			}

			grandPrix.gameVersion = m.Result( "${gameversion}" );

			// track
			regex = new Regex( @"^\s*Track\s*=\s*`(?<track>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			m = regex.Match( grandPrixSection );

			if ( !m.Success )
			{
				throw new Exception( "'GrandPrix.Track' value is incorrect or not found." );
			}

			string trackAcronym = m.Result( "${track}" );

			// tracklength
			regex = new Regex( @"^\s*TrackLength\s*=\s*`(?<tracklength>\d+(\.\d+)?)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			m = regex.Match( grandPrixSection );

			if ( !m.Success )
			{
				throw new Exception( "'GrandPrix.TrackLength' value is incorrect or not found." );
			}

			// The pattern allows only digits with an optional dot fraction; the dot is swapped for
			// the current culture's decimal separator so that Double.Parse, which uses that
			// culture, reads it, e.g. `5.3` becomes `5,3` under a comma culture.
			double trackLength = Double.Parse( m.Result( "${tracklength}" ).Replace( ".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator ) );
			
			Track track;

			// Known tracks are reused by acronym; a stored length below zero is treated as unset
			// and filled from this file, while a stored length of zero or more wins over the
			// file's value.
			if ( TrackRepository.Contains( trackAcronym ) )
			{
				track = TrackRepository.GetTrackByShortName( trackAcronym );

				if ( track.length < 0.0 )
				{
					track.length = trackLength;
				}
			}
			else
			{
				track = TrackRepository.AddNewTrack( trackAcronym, trackLength );
			}

			grandPrix.track = track;
		}

		/// <summary>
		/// Reads the Competitors count N, then the blocks [Competitor 001] to [Competitor N] in
		/// order, so list index i holds competitor number i+1; a count of zero gives an empty list.
		/// </summary>
		List<Competitor> ParseCompetitorsSection( string competitorsSection )
		{
			List<Competitor> competitorItems = new List<Competitor>();

			// competitors
			Regex regex = new Regex( @"^\s*Competitors\s*=\s*`(?<competitorsN>\d+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m = regex.Match( competitorsSection );

			if ( !m.Success )
			{
				throw new Exception( "'Competitors' value is incorrect or not found." );
			}

			int competitorsN = int.Parse( m.Result( "${competitorsN}" ) );

			// competitors sections
			for ( int competitorNumber = 1; competitorNumber <= competitorsN; competitorNumber++ )
			{
				// The 000 format pads to three digits, e.g. competitor 7 gives [Competitor 007]
				// with end marker [/Competitor 007].
				string competitorSection = ExtractSection( competitorsSection, string.Format( "[Competitor {0:000}]", competitorNumber ) );
				Competitor competitor = ParseCompetitor( competitorNumber, competitorSection );

				competitorItems.Add( competitor );
			}

			return competitorItems;
		}

		/// <summary>
		/// Only DriverName, CarType, CarClass and CarNumber are required; CarNumber and Team may be
		/// empty between the backticks, and Team, PenaltyMass, Player and StartPosition may be
		/// absent.
		/// </summary>
		Competitor ParseCompetitor( int competitorNumber, string competitorSection )
		{
			// driver
			Regex regex = new Regex( @"^\s*DriverName\s*=\s*`(?<driver>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m = regex.Match( competitorSection );

			// cartype
			regex = new Regex( @"^\s*CarType\s*=\s*`(?<cartype>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m2 = regex.Match( competitorSection );

			// carclass
			regex = new Regex( @"^\s*CarClass\s*=\s*`(?<carclass>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m3 = regex.Match( competitorSection );

			// carnumber
			regex = new Regex( @"^\s*CarNumber\s*=\s*`(?<carnumber>.*)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m4 = regex.Match( competitorSection );

			// team
			regex = new Regex( @"^\s*Team\s*=\s*`(?<team>.*)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m5 = regex.Match( competitorSection );

			// ballast
			regex = new Regex( @"^\s*PenaltyMass\s*=\s*`(?<ballast>\d+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m6 = regex.Match( competitorSection );

			// humanity
			regex = new Regex( @"^\s*Player\s*=\s*`(?<player>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m7 = regex.Match( competitorSection );

			// startPosition
			regex = new Regex( @"^\s*StartPosition\s*=\s*`(?<startPosition>\d+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m8 = regex.Match( competitorSection );
			
			if ( !m.Success )
			{
				throw new Exception( "'GrandPrix.Competitor" + competitorNumber + ".DriverName' value is incorrect or not found." );
			}

			if ( !m2.Success )
			{
				throw new Exception( "'GrandPrix.Competitor" + competitorNumber + ".CarType' value is incorrect or not found." );
			}

			if ( !m3.Success )
			{
				throw new Exception( "'GrandPrix.Competitor" + competitorNumber + ".CarClass' value is incorrect or not found." );
			}

			if ( !m4.Success )
			{
				throw new Exception( "'GrandPrix.Competitor" + competitorNumber + ".CarNumber' value is incorrect or not found." );
			}

			Competitor competitor = new Competitor( grandPrix );

			string carType = m2.Result( "${cartype}" );
			string carClass = m3.Result( "${carclass}" );

			string carNumber = m4.Result( "${carnumber}" );
			competitor.carNumber = carNumber;

			string driverName = m.Result( "${driver}" );
			// Drivers are shared across grands prix by name: an unknown name gets a new Driver,
			// registered in the championship dictionary under driver.name.
			Driver driver = championship.GetDriverByName( driverName );

			if ( driver == null )
			{
				driver = new Driver( driverName );
				championship.driverDictionary.Add( driver.name, driver );
			}

			competitor.driver = driver;

			if ( m5.Success )
			{
				string teamString = m5.Result( "${team}" );
				
				// For these classes the team value becomes the car type and the team is cleared,
				// so the car is keyed by the team text; both 2005 class names map to CTDP F1 2005,
				// while CTDP F1 2005SE keeps its own class.
				if ( carClass == "FIA F1 2005" || carClass == "CTDP F1 2005" )
				{
					carType = teamString;
					carClass = "CTDP F1 2005";
					teamString = "";
				}
				else if ( carClass == "CTDP F1 2005SE" )
				{
					carType = teamString;
					carClass = "CTDP F1 2005SE";
					teamString = "";
				}
				else if ( carType == "1979" || carType == "1979_un" )
				{
					carClass = "F1 1979";
					// Drops leading non-digits, then digits, then spaces from the team, e.g. `Team
					// 12 Blue` gives car type `Blue`.
					Regex regexTeam = new Regex( @"^\D*\d*\s*(?<team>.*)$" );

					carType = regexTeam.Match( teamString ).Result( "${team}" );
					teamString = "";
				}

				competitor.team = teamString;
			}
			
			// Without a Team key the raw CarType and CarClass are used; carType is passed for both
			// name arguments of the lookup.
			Car car = championship.GetCarByName( carType, carType, carClass );
			competitor.car = car;

			if ( m6.Success )
			{
				competitor.ballast = int.Parse( m6.Result( "${ballast}" ) );
			}

			// Humanity is stored on the shared driver, so the last grand prix parsed decides it;
			// any value other than human or bot, in any letter case, becomes Unknown.
			if ( m7.Success )
			{
				string playerString = m7.Result( "${player}" );

				switch ( playerString.ToLower() )
				{
					case "human":
						driver.humanity = Humanity.Human;
						break;

					case "bot":
						driver.humanity = Humanity.Bot;
						break;

					default:
						driver.humanity = Humanity.Unknown;
						break;
				}
			}

			if ( m8.Success )
			{
				// The file's start position is 1-based and is stored 0-based, e.g. `3` becomes 2.
				competitor.StartPosition = int.Parse( m8.Result( "${startPosition}" ) ) - 1;
			}

			return competitor;
		}

		/// <summary>
		/// Reads the required DateTime and the optional LogFile, then each competitor's laps, which
		/// are added straight to that competitor's qualLapItems rather than to the returned
		/// Qualification.
		/// </summary>
		Qualification ParseQualificationSection( string qualificationSection )
		{
			Qualification qualification = new Qualification( grandPrix );

			// datetime
			Regex regex = new Regex( @"^\s*DateTime\s*=\s*`(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m = regex.Match( qualificationSection );

			if ( !m.Success )
			{
				throw new Exception( "'Qualification.DateTime' value is incorrect or not found." );
			}

			int qy = int.Parse( m.Result( "${1}" ) );
			int qm = int.Parse( m.Result( "${2}" ) );
			int qd = int.Parse( m.Result( "${3}" ) );

			int qhr = int.Parse( m.Result( "${4}" ) );
			int qmin = int.Parse( m.Result( "${5}" ) );
			int qs = int.Parse( m.Result( "${6}" ) );

			// The pattern checks only digit counts; an impossible date such as month 13 passes it,
			// and the DateTime constructor then throws ArgumentOutOfRangeException.
			DateTime start = new DateTime( qy, qm, qd, qhr, qmin, qs );
			qualification.start = start;

			// logFile
			regex = new Regex( @"^\s*LogFile\s*=\s*`(?<filename>.*)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			m = regex.Match( qualificationSection );

			if ( m.Success )
			{
				qualification.logFile = m.Result( "${filename}" );
			}
			
			// Block k here is paired with competitorItems[k-1], so the blocks must be numbered the
			// same way as in [Competitors].
			for ( int competitorNumber = 1; competitorNumber <= grandPrix.competitorsCount; competitorNumber++ )
			{
				string competitor = ExtractSection( qualificationSection, string.Format( "[Competitor {0:000}]", competitorNumber ) );

				regex = new Regex( @"^\s*Laps\s*=\s*`(?<laps>\d+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
				m = regex.Match( competitor );

				if ( !m.Success )
				{
					throw new Exception( "'Qualification.Competitor" + competitorNumber + ".Laps' value is incorrect or not found." );
				}

				int competitorLaps = int.Parse( m.Result( "${laps}" ) );

				for ( int lapNumber = 1; lapNumber <= competitorLaps; lapNumber++ )
				{
					string lapSection = ExtractSection( competitor, string.Format( "[Lap {0:000}]", lapNumber ) );
					// Lap blocks [Lap 001] to [Lap n] are read in order; a missing one throws
					// through ExtractSection.
					Lap lap = ParseQualificationLap( competitorNumber, lapNumber, lapSection, grandPrix[competitorNumber - 1] );
					
					grandPrix.competitorItems[competitorNumber - 1].qualLapItems.Add( lap );
				}
			}

			return qualification;
		}

		/// <summary>
		/// LapTime and the three Sector keys are required, but these patterns are not anchored to
		/// line starts, and a sector may be empty between the backticks, which gives 0.0.
		/// </summary>
		static Lap ParseQualificationLap( int competitorNumber, int lapNumber, string lapSection, Competitor competitor )
		{
			// laptime
			Regex regex = new Regex( @"LapTime\s*=\s*`(?<laptime>\d+(\.\d+)?)`", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m = regex.Match( lapSection );

			// sector1
			regex = new Regex( @"Sector1\s*=\s*`(?<sector1>(\d+(\.\d+)?)?)`", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m2 = regex.Match( lapSection );

			// sector2
			regex = new Regex( @"Sector2\s*=\s*`(?<sector2>(\d+(\.\d+)?)?)`", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m3 = regex.Match( lapSection );

			// sector3
			regex = new Regex( @"Sector3\s*=\s*`(?<sector3>(\d+(\.\d+)?)?)`", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m4 = regex.Match( lapSection );

			// Unlike a race lap, a malformed qualification lap throws and aborts the whole grand
			// prix.
			if ( !( m.Success & m2.Success & m3.Success & m4.Success ) )
			{
				throw new Exception( "Wrong qualification lap format (Competitor" + competitorNumber + ".Lap" + lapNumber + "): '" + lapSection + "'" );
			}
			
			Lap qualificationLap = new Lap( competitor );
			qualificationLap.time = Double.Parse( m.Result( "${laptime}" ).Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) );

			string s1 = m2.Result( "${sector1}" ).Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
			string s2 = m3.Result( "${sector2}" ).Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
			string s3 = m4.Result( "${sector3}" ).Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

			qualificationLap.sectors[0] = s1.Length > 0 ? Double.Parse( s1 ) : 0.0;
			qualificationLap.sectors[1] = s2.Length > 0 ? Double.Parse( s2 ) : 0.0;
			qualificationLap.sectors[2] = s3.Length > 0 ? Double.Parse( s3 ) : 0.0;

			return qualificationLap;
		}

		/// <summary>
		/// Same header handling as qualification, plus each competitor's finish status; laps go to
		/// each competitor's raceLapItems.
		/// </summary>
		Race ParseRaceSection( string raceSection )
		{
			Race race = new Race( grandPrix );

			// datetime
			Regex regex = new Regex( @"^\s*DateTime\s*=\s*`(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m = regex.Match( raceSection );

			if ( !m.Success )
			{
				throw new Exception( "'Race.DateTime' value is incorrect or not found." );
			}

			int qy = int.Parse( m.Result( "${1}" ) );
			int qm = int.Parse( m.Result( "${2}" ) );
			int qd = int.Parse( m.Result( "${3}" ) );

			int qhr = int.Parse( m.Result( "${4}" ) );
			int qmin = int.Parse( m.Result( "${5}" ) );
			int qs = int.Parse( m.Result( "${6}" ) );

			DateTime start = new DateTime( qy, qm, qd, qhr, qmin, qs );
			race.start = start;

			regex = new Regex( @"^\s*LogFile\s*=\s*`(?<filename>.*)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			m = regex.Match( raceSection );

			// logFile
			if ( m.Success )
			{
				race.logFile = m.Result( "${filename}" );
			}

			for ( int competitorNumber = 1; competitorNumber <= grandPrix.competitorsCount; competitorNumber++ )
			{
				string competitor = ExtractSection( raceSection, string.Format( "[Competitor {0:000}]", competitorNumber ) );

				regex = new Regex( @"^\s*Laps\s*=\s*`(?<laps>\d+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
				m = regex.Match( competitor );

				if ( !m.Success )
				{
					throw new Exception( "'Race.Competitor" + competitorNumber + ".Laps' value is incorrect or not found." );
				}

				int competitorLaps = int.Parse( m.Result( "${laps}" ) );

				// finished
				regex = new Regex( @"^\s*Finished\s*=\s*`(?<finished>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
				m = regex.Match( competitor );

				if ( !m.Success )
				{
					throw new Exception( "'Race.Competitor" + competitorNumber + ".Finished' value is incorrect or not found." );
				}

				// Only a case-insensitive `True` counts as finished; any other value, such as
				// `yes`, is read as not finished and then requires DNFReason.
				bool didFinish = string.Compare( m.Result( "${finished}" ), "True", true ) == 0;
				grandPrix.competitorItems[competitorNumber - 1].didFinish = didFinish;
				
				if ( !didFinish )
				{
					// dnfreason
					regex = new Regex( @"^\s*DNFReason\s*=\s*`(?<reason>.*)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase );
					m = regex.Match( competitor );

					if ( !m.Success )
					{
						throw new Exception( "'Race.Competitor" + competitorNumber + ".DNFReason' value is incorrect or not found." );
					}

					string dnfReason = m.Result( "${reason}" );

					// Only an exact, case-sensitive `DQ` is recognised; every other reason,
					// including an empty one, gives Unknown, and the raw text is kept in
					// FinishStatusString.
					if ( dnfReason == "DQ" )
					{
						grandPrix.competitorItems[competitorNumber - 1].FinishStatus = FinishStatus.DQ;
					}
					else
					{
						grandPrix.competitorItems[competitorNumber - 1].FinishStatus = FinishStatus.Unknown;
					}

					grandPrix.competitorItems[competitorNumber - 1].FinishStatusString = dnfReason;
				}
				else
				{
					grandPrix.competitorItems[competitorNumber - 1].FinishStatus = FinishStatus.Finished;
				}

				for ( int lapNumber = 1; lapNumber <= competitorLaps; lapNumber++ )
				{
					string lapSection = ExtractSection( competitor, string.Format( "[Lap {0:000}]", lapNumber ) );
					Lap raceLap = ParseRaceLap( lapSection, grandPrix.competitorItems[competitorNumber - 1] );

					grandPrix.competitorItems[competitorNumber - 1].raceLapItems.Add( raceLap );
				}
			}

			return race;
		}

		/// <summary>
		/// A complete lap needs Position, LapStartTime, LapTime, the three sectors, Accurate and
		/// Pit; Accurate and Pit match TRUE or FALSE in any letter case.
		/// </summary>
		static Lap ParseRaceLap( string lapSection, Competitor competitor )
		{
			// position
			Regex regex = new Regex( @"Position\s*=\s*`(?<position>\d+)`", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m = regex.Match( lapSection );

			// start
			regex = new Regex( @"LapStartTime\s*=\s*`(?<start>\d+(\.\d+)?)`", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m2 = regex.Match( lapSection );

			// laptime
			regex = new Regex( @"LapTime\s*=\s*`(?<laptime>\d+(\.\d+)?)`", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m3 = regex.Match( lapSection );

			// sector1
			regex = new Regex( @"Sector1\s*=\s*`(?<sector1>(\d+(\.\d+)?)?)`", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m4 = regex.Match( lapSection );

			// sector2
			regex = new Regex( @"Sector2\s*=\s*`(?<sector2>(\d+(\.\d+)?)?)`", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m5 = regex.Match( lapSection );

			// sector3
			regex = new Regex( @"Sector3\s*=\s*`(?<sector3>(\d+(\.\d+)?)?)`", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m6 = regex.Match( lapSection );

			// accurate
			regex = new Regex( @"Accurate\s*=\s*`(?<accurate>(TRUE|FALSE))`", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m7 = regex.Match( lapSection );

			// pit
			regex = new Regex( @"Pit\s*=\s*`(?<pit>(TRUE|FALSE))`", RegexOptions.Multiline | RegexOptions.IgnoreCase );
			Match m8 = regex.Match( lapSection );

			// All eight fields must match for the lap's values to be read; empty sectors again
			// give 0.0.
			if ( m3.Success & m4.Success & m5.Success & m6.Success & m.Success & m2.Success & m7.Success & m8.Success )
			{
				Lap raceLap = new Lap( competitor );

				raceLap.position = int.Parse( m.Result( "${position}" ) );
				raceLap.startTime = Double.Parse( m2.Result( "${start}" ).Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) );
				raceLap.time = Double.Parse( m3.Result( "${laptime}" ).Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) );

				string s1 = m4.Result( "${sector1}" ).Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
				string s2 = m5.Result( "${sector2}" ).Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
				string s3 = m6.Result( "${sector3}" ).Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

				raceLap.sectors[0] = s1.Length > 0 ? Double.Parse( s1 ) : 0.0;
				raceLap.sectors[1] = s2.Length > 0 ? Double.Parse( s2 ) : 0.0;
				raceLap.sectors[2] = s3.Length > 0 ? Double.Parse( s3 ) : 0.0;

				raceLap.accurate = string.Compare( m7.Result( "${accurate}" ), "True", true ) == 0;
				raceLap.pit = string.Compare( m8.Result( "${pit}" ), "True", true ) == 0;

				// Pit laps get the shared pit label as their comment.
				if ( raceLap.pit )
				{
					raceLap.comment = DB.STRING_LapLabelPit;
				}

				return raceLap;
			}
			else
			{
				// A lap with any field missing or malformed is not rejected: an empty Lap marked
				// inaccurate is returned, so it still takes its place in raceLapItems.
				Lap raceLap = new Lap( competitor );
				raceLap.accurate = false;

				return raceLap;
			}
		}

		/// <summary>
		/// Stores the context, then parses each string of context.fileNames in order as
		/// common-format text itself, not as a path; the first exception stops the loop and leaves
		/// earlier grands prix in the championship.
		/// </summary>
		public Championship ConvertToChampionship( NativePluginContext localContext )
		{
			context = localContext;
			championship = context.championship;

			List<string> commonFormats = context.fileNames;

			for ( int i = 0; i < commonFormats.Count; i++ )
			{
				this.ParseCommonFormat( commonFormats[i] );
			}

			return championship;
		}

		/// <summary>
		/// Returns the text between the first occurrence of begin and the first occurrence of its
		/// end marker, excluding both markers; matching is case-sensitive, so marker case matters.
		/// </summary>
		static string ExtractSection( string source, string begin )
		{
			int sectionBegin = source.IndexOf( begin );

			if ( sectionBegin == -1 )
			{
				throw new Exception( "Section `" + begin + "` not found." );
			}

			sectionBegin += begin.Length;
			// The end marker inserts a slash after the opening bracket, e.g. [Race] becomes
			// [/Race].
			string end = begin.Insert( 1, "/" );
			int sectionEnd = source.IndexOf( end );

			if ( sectionEnd == -1 )
			{
				throw new Exception( "Section `" + begin + "` never ends." );
			}

			// The end marker is searched from the start of source, not from the begin marker, so
			// the first end marker must come after the begin marker.
			return source.Substring( sectionBegin, sectionEnd - sectionBegin );
		}
	}
}

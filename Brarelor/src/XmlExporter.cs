/*
 * Exports one grand prix result as an XML file in a fixed element layout. Export stores the event
 * in a field, asks the user for a target path, opens an indented XmlWriter and hands off to
 * WriteBody. WriteBody then writes event info, competitors, one qualification and one race in that
 * order. Every helper reads the shared grand prix field, so they only work after Export has set
 * it. Competitors are referred to throughout by their index in the competitor list rather than by
 * name.
 */
using Brarelor.Properties;
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Brarelor.WELVALIX;

namespace Brarelor {
    class XmlExporter : ReportPlugin {

        private const string version = "0.1";

        /// <summary>
        /// Set at the start of each Export call and read by every Write helper; it holds the last
        /// exported event between calls.
        /// </summary>
        private GrandPrix gp;

        public override string GetAboutInfo() {
            return "Common Format 2 (v0.1)";
        }

        public override string GetButtonCaption() {
            return "Export results";
        }

        public override Image GetButtonImage() {
            return Resources.export;
        }

        /// <summary>
        /// Returns without creating a file when the save dialog is cancelled, since GetFilename
        /// then yields null.
        /// </summary>
        public override void Export(ReportPluginContext context) {
            gp = context.grandPrix;

            string filename = GetFilename();
            if(filename == null) return;

            XmlWriterSettings settings = new XmlWriterSettings();
            // Entitize writes line breaks inside text as character references, so they survive the
            // round trip instead of being normalised by a reader.
            settings.NewLineHandling = NewLineHandling.Entitize;
            settings.Indent = true;
            settings.IndentChars = '\t'.ToString();

            XmlWriter xml = XmlWriter.Create(filename, settings);

            xml.WriteStartElement("EventLog");
            xml.WriteAttributeString("formatVersion", "2.00");
            xml.WriteAttributeString("xmlExporterVersion", version);

            // Closing the root element and the writer below completes the document and flushes it
            // to disk; if either step is skipped the file can be left truncated.
            WriteBody(xml);
          

            xml.WriteEndElement();
            xml.Close();
        }

        /// <summary>
        /// Runs while the Qualifications element is still open, so the count attribute lands on
        /// that parent; attributes must be written before any child element, which is why count
        /// comes first.
        /// </summary>
        private void WriteQualification(XmlWriter xml) {
            // A start of DateTime.MinValue is treated as no qualification held, giving an empty
            // Qualifications element with count 0.
            if(gp.qualification.start == DateTime.MinValue) {
                xml.WriteAttributeString("count", "0");
                return;
            }
            
            xml.WriteAttributeString("count", "1");
            xml.WriteStartElement("Qualification");
            xml.WriteAttributeString("number", "0");
            xml.WriteElementString("DateTime", "" + gp.qualification.start);
            // The pole sitter is written as its index in the competitor list, matching the
            // competitor attribute used on each lap.
            xml.WriteElementString("PoleOwner", "" + gp.competitorItems.IndexOf(gp.qualification.polePosition));

            xml.WriteStartElement("Laps");
            foreach(Competitor competitor in gp.competitorItems) {
                foreach(Lap lap in competitor.qualLapItems) {
                    xml.WriteStartElement("Lap");
                    xml.WriteAttributeString("competitor", "" + gp.competitorItems.IndexOf(competitor));
                    xml.WriteValue(lap.time.ToString(CultureInfo.InvariantCulture));
                    xml.WriteEndElement();
                }
            }
            xml.WriteEndElement();
            xml.WriteEndElement();
        }

        /// <summary>
        /// Writes one Positions block per competitor, with one entry per stored position where the
        /// beforeLap attribute is the array index.
        /// </summary>
        private void WritePositions(XmlWriter xml) {
            xml.WriteStartElement("RaceChart");
            foreach(Competitor competitor in gp.competitorItems) {
                xml.WriteStartElement("Positions");
                xml.WriteAttributeString("competitor", "" + gp.competitorItems.IndexOf(competitor));

                for(int i = 0; i < competitor.positions.Length; i++) {
                    xml.WriteStartElement("Position");
                    xml.WriteAttributeString("beforeLap", "" + i);
                    // Stored positions are zero-based and written one-based, so a stored 0 before
                    // lap 0 becomes 1, meaning first place.
                    xml.WriteValue(competitor.positions[i] + 1);
                    xml.WriteEndElement();
                }

                xml.WriteEndElement();
            }

            xml.WriteEndElement();
        }

        private void WriteStartPositions(XmlWriter xml) {
            xml.WriteStartElement("StartPositions");
            xml.WriteEndElement();
        }

        /// <summary>
        /// Writes one entry per competitor: the n attribute runs from 1 and the value is the
        /// zero-based index. With three competitors this gives n=1→0, n=2→1, n=3→2.
        /// </summary>
        private void WriteFinishPositions(XmlWriter xml) {
            xml.WriteStartElement("FinishPositions");
            for(int j = 0; j < gp.competitorItems.Count; j++) {
                xml.WriteStartElement("Position");
                xml.WriteAttributeString("n", "" + (j + 1));
                xml.WriteValue("" + j);
                xml.WriteEndElement();
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// Produces a single race numbered 0. Start and finish positions, all race laps and the
        /// race chart are nested inside that one Race element.
        /// </summary>
        private void WriteRaces(XmlWriter xml) {
            xml.WriteStartElement("Race");
            xml.WriteAttributeString("number", "0");
            xml.WriteElementString("DateTime", "" + gp.race.start);
            xml.WriteElementString("Winner", "" + gp.competitorItems.IndexOf(gp.race.winner));
            WriteStartPositions(xml);
            WriteFinishPositions(xml);
            xml.WriteStartElement("Laps");
            foreach(Competitor competitor in gp.competitorItems) {
                foreach(Lap lap in competitor.raceLapItems) {
                    xml.WriteStartElement("Lap");
                    xml.WriteAttributeString("competitor", "" + gp.competitorItems.IndexOf(competitor));
                    // Lap times and start times use the invariant culture so the decimal separator
                    // does not depend on the user's locale.
                    xml.WriteAttributeString("start", lap.startTime.ToString(CultureInfo.InvariantCulture));
                    // Boolean lap flags are written as 1 or 0 rather than true or false.
                    xml.WriteAttributeString("pitstop", (lap.pit ? "1" : "0"));
                    xml.WriteAttributeString("calculated", (lap.calculated ? "1" : "0"));
                    xml.WriteAttributeString("accurate", (lap.accurate ? "1" : "0"));
                    xml.WriteAttributeString("cut", (lap.cut ? "1" : "0"));
                    xml.WriteValue(lap.time.ToString(CultureInfo.InvariantCulture));
                    xml.WriteEndElement();
                }
            }
            xml.WriteEndElement();

            WritePositions(xml);

            xml.WriteEndElement();
        }

        /// <summary>
        /// FinishPosition is taken as the loop index plus one, so the order in which gp yields
        /// competitors is the finishing order in the output.
        /// </summary>
        private void WriteCompetitors(XmlWriter xml) {
            for(int i = 0; i < gp.competitorsCount; i++) {
                Competitor competitor = gp[i];
                xml.WriteStartElement("Competitor");
                xml.WriteAttributeString("number", "" + i);
                xml.WriteElementString("Name", "" + competitor.driver.name);
                xml.WriteElementString("Team", "" + competitor.team);
                xml.WriteElementString("Vehicle", "" + competitor.car.name);
                xml.WriteElementString("VehicleNumber", "" + competitor.carNumber);
                xml.WriteElementString("VehicleClass", "" + competitor.car.carClass);
                xml.WriteElementString("FinishStatus", "" + competitor.FinishStatusString);
                xml.WriteElementString("Laps", "" + competitor.raceLapsCount);
                // A race duration is written only for competitors whose status is Finished; all
                // others get an empty element.
                xml.WriteElementString("RaceDuration", "" + (competitor.FinishStatus == FinishStatus.Finished
                    ? "" + competitor.raceDuration.ToString(CultureInfo.InvariantCulture)
                    : ""));
                
                // The time gap to the winner is written only for competitors on the winner's lap
                // count. With a 50-lap winner, a 49-lap competitor gets an empty TimeGap and a
                // LapsGap of 1.
                xml.WriteElementString("TimeGap", "" + (competitor.raceLapsCount < gp.race.winner.raceLapsCount
                    ? ""
                    : "" + ((competitor.raceDuration - gp.race.winner.raceDuration).ToString(CultureInfo.InvariantCulture))));
                xml.WriteElementString("LapsGap", "" + (gp.race.winner.raceLapsCount - competitor.raceLapsCount));
                xml.WriteElementString("StartPosition", "" + competitor.StartPosition);
                xml.WriteElementString("FinishPosition", "" + (i + 1));
                xml.WriteElementString("Overtakes", "" + competitor.overtakes);
                xml.WriteElementString("LapsLed", "" + competitor.lapsLed);
                // If a competitor has no fastest race lap or no qualifying lap, the element is
                // written empty rather than left out.
                xml.WriteElementString("FastestLap", "" + (competitor.raceFastestLap != null ? competitor.raceFastestLap.time.ToString(CultureInfo.InvariantCulture) : ""));
                xml.WriteElementString("QualificationTime", "" + (competitor.qualFastestLap != null ? competitor.qualFastestLap.time.ToString(CultureInfo.InvariantCulture) : ""));
                xml.WriteElementString("AverageSpeed", "" + competitor.averageSpeed.ToString(CultureInfo.InvariantCulture));
                xml.WriteElementString("Pitstops", "" + competitor.pitstops);
                xml.WriteElementString("Ballast", "" + competitor.ballast);
                xml.WriteElementString("Penalty", "" + competitor.penalty);
                xml.WriteEndElement();
            }
        }

        /// <summary>
        /// The Qualifications element gets its count attribute inside WriteQualification, while
        /// Competitors and Races set theirs here.
        /// </summary>
        private void WriteBody(XmlWriter xml) {
            WriteEventInfo(xml);

            xml.WriteStartElement("Competitors");
            xml.WriteAttributeString("count", "" + gp.competitorsCount);
            WriteCompetitors(xml);
            xml.WriteEndElement();

            xml.WriteStartElement("Qualifications");
            WriteQualification(xml);

            xml.WriteEndElement();

            xml.WriteStartElement("Races");
            xml.WriteAttributeString("count", "1");
            WriteRaces(xml);
            xml.WriteEndElement();
        }

        private void WriteEventInfo(XmlWriter xml) {
            xml.WriteStartElement("EventInfo");
            xml.WriteStartElement("Game");
            xml.WriteAttributeString("name", gp.game);
            xml.WriteAttributeString("version", gp.gameVersion);
            xml.WriteEndElement();
            // Any event type other than Online or Offline is written as unknown.
            xml.WriteElementString("Type", gp.type == EventType.Online
                ? "online"
                : gp.type == EventType.Offline ? "offline" : "unknown");
            xml.WriteStartElement("Track");
            xml.WriteAttributeString("name", gp.track.name);
            xml.WriteAttributeString("length", gp.track.length.ToString(CultureInfo.InvariantCulture));
            xml.WriteAttributeString("country", gp.track.countryName);
            xml.WriteEndElement();
            xml.WriteEndElement();
            
        }

        /// <summary>
        /// Returns the chosen path, or null if the dialog is cancelled.
        /// </summary>
        private static string GetFilename() {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.DefaultExt = ".cf.xml";
            // Lets the dialog treat .cf.xml as a single extension, so the filter and default
            // extension match the whole suffix.
            dialog.SupportMultiDottedExtensions = true;
            dialog.Filter = "Common format v2|*.cf.xml|All files|*.*";

            if (dialog.ShowDialog() == DialogResult.OK) {
                return dialog.FileName;
            } else {
                return null;
            }
        }
    }
}

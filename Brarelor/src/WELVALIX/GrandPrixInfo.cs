/*
 * Read-only view of one imported grand prix. Generate builds a new Championship into
 * DB.championship, gives each converter plugin the logs it accepts, and runs native converters
 * directly or common-format converters followed by the shared common-format converter. It then
 * computes each grand prix's extra data and wraps it with its results; the properties read through
 * to the wrapped GrandPrix and build new info objects on each access.
 */
using System;
using System.Collections.Generic;
using Brarelor.WELVALIX.DataTypes;

namespace Brarelor.WELVALIX {
  public class GrandPrixInfo {
    private GrandPrix grandPrix;
    private CompetitorInfo[] items;

    /// <summary>
    /// Private so instances come only from Generate, which sets both fields.
    /// </summary>
    private GrandPrixInfo() {
    }

    public CompetitorInfo[] Competitors {
      get { return items; }
    }

    public TrackInfo Track {
      get {
        return new TrackInfo(grandPrix.track, grandPrix.track.countryAlpha3);
      }
    }

    public CompetitorInfo PoleOwner {
      get { return new CompetitorInfo(grandPrix.qualification.polePosition); }
    }

    public CompetitorInfo FastestLapInRaceOwner {
      get { return new CompetitorInfo(grandPrix.race.fastestLap.competitor); }
    }

    public DateTime RaceDateTime {
      get { return grandPrix.race.start; }
    }

    public static GrandPrixInfo[] Generate(List<string> logFileNames) {
      DB.championship = new Championship();

      // fileName[i] holds the logs converter i accepts; a log accepted by several converters is
      // listed, and counted, under each.
      List<List<string>> fileName = new List<List<string>>();
      int numberOfGPsInFile = 0;

      for (int i = 0; i < Plugins.converters.Count; i++) {
        fileName.Add(new List<string>());
        for (int j = 0; j < logFileNames.Count; j++) {
          if (Plugins.converters[i].IsSupportedLogFile(logFileNames[j])) {
            fileName[i].Add(logFileNames[j]);
          }
        }
        numberOfGPsInFile += fileName[i].Count;
      }
      if (numberOfGPsInFile == 0)
        throw new Exception("No useful logs found.");

      for (int i = 0; i < Plugins.converters.Count; i++) {
        if (fileName[i].Count > 0) {
          // Each converter gets its own context, but all of them fill the same DB.championship, so
          // every grand prix lands in one season.
          NativePluginContext ctx = new NativePluginContext();
          ctx.championship = DB.championship;
          ctx.ignoreOfflineGPs = DB.options.ignoreOfflineRaces;
          ctx.playerNicks = DB.options.nicks;
          if (Plugins.converters[i] as INativeConverter != null) {
            ctx.fileNames = fileName[i];
            try {
              (Plugins.converters[i] as INativeConverter).ConvertToChampionship(ctx);
            } catch (Exception e) {
              // Any converter error stops the whole import, with the plugin type in the message
              // and the original exception kept as the inner one.
              throw new Exception("Some problems encountered with '" + Plugins.converters[i].GetType() + "' plugin. Process has been terminated.", e);
            }
          } else if (Plugins.converters[i] as ICommonFormatConverter != null) {
            ctx.fileNames = fileName[i];
            try {
              // The common-format converter returns the names of the files it produced; these
              // replace the log list before Plugins.cfConverter reads them into the championship.
              ctx.fileNames = (Plugins.converters[i] as ICommonFormatConverter).ConvertToCommonFormat(ctx);
            } catch (Exception e) {
              throw new Exception("Some problems encountered with '" + Plugins.converters[i].GetType() + "' plugin. Process has been terminated.", e);
            }
            try {
              Plugins.cfConverter.ConvertToChampionship(ctx);
            } catch (Exception e) {
              throw new Exception("Some problems encountered with '" + Plugins.cfConverter.GetType() + "' plugin. Process has been terminated.", e);
            }
          }
        }
      }

      // Accepted logs can still yield no grand prix; that case is reported with its own exception
      // type.
      if (DB.championship.grandPrixItems.Count < 1)
        throw new FenbeTecWrongLogFilesException("Import failure. No Grand Prix available.");

      GrandPrixInfo[] res = new GrandPrixInfo[DB.championship.grandPrixItems.Count];
      for (int i = 0; i < res.Length; i++) {
        res[i] = new GrandPrixInfo();
        // Extra data is calculated for each grand prix first, then its results are captured once
        // into Competitors.
        DB.championship.grandPrixItems[i].CalculateAdditionalInformation();
        res[i].grandPrix = DB.championship.grandPrixItems[i];
        res[i].items = res[i].grandPrix.GetResults();
      }

      return res;
    }
  }
}

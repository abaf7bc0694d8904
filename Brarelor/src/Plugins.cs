using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Brarelor
{
    /// <summary>
    /// The static constructor runs once, on first use of Plugins. If it throws, the type stays
    /// unusable for the rest of the run.
    /// </summary>
    static internal class Plugins
    {
        static internal List<ILogConverter> converters;
        static internal double min = 0;
        static internal double max = 100;
        static internal CommonFormatConverter cfConverter;
        static internal List<ReportPlugin> exporters;

        static Plugins()
        {
            converters = new List<ILogConverter>();
            cfConverter = new CommonFormatConverter();
            exporters = new List<ReportPlugin>();

            List<string> pluginFolders = new List<string>();

            // Only subfolders, at any depth, are scanned. DLLs placed directly in Plugins are
            // never loaded.
            pluginFolders.AddRange(Directory.GetDirectories(DB.rootDirectory + "\\Plugins", "*.*", SearchOption.AllDirectories));

            foreach (string pluginFolder in pluginFolders)
            {
                string[] dlls = Directory.GetFiles(pluginFolder, "*.dll");
                foreach (string filename in dlls)
                {
                    Assembly asm = Assembly.LoadFile(filename);
                    // Matching is by interface name only. Each type needs a public parameterless
                    // constructor. A type implementing both interfaces is created twice, once for
                    // each list.
                    foreach (Type t in asm.GetTypes())
                    {
                        if (t.GetInterface("ILogConverter") != null)
                        {
                            ILogConverter o = (ILogConverter)Activator.CreateInstance(t);
                            // Each plugin receives the folder its DLL was found in.
                            o.Initialize(pluginFolder);
                            converters.Add(o);
                        }

                        if (t.GetInterface("IReportPlugin") != null)
                        {
                            // Types with IReportPlugin are cast to ReportPlugin, so they must
                            // derive from it.
                            ReportPlugin o = (ReportPlugin)Activator.CreateInstance(t);
                            o.SetWorkingDirectory(pluginFolder);
                            exporters.Add(o);
                        }
                    }
                }


                // A folder holding DriverProfiles.txt plus either template file adds the built-in
                // exporter, even when it has no DLLs.
                if (File.Exists(pluginFolder + "\\DriverProfiles.txt") &&
                    (File.Exists(pluginFolder + "\\plugin_brarelor_template.txt") || File.Exists(pluginFolder + "\\Template.txt")))
                {
                    BrareLorResults o = new BrareLorResults();
                    o.SetWorkingDirectory(pluginFolder);
                    exporters.Add(o);
                }
            }
        }
    }

    public class PluginContext
    {
        // File(s) being read in. Might be a zip file, in which case all of its contents are eligible.
        public List<string> fileNames;
        // Plugin can call this (from the worker thread) to update the main form's progress bar.
        // minProgress and maxProgress are 0-100. So if File-1 of 3 is finished, the plugin could
        // call ReportProgress( 0+25, "Processing File 2 of 3" ).
        public ReportProgress ReportProgress;
        // The range of values the plugin is free to write progress values (named above) in.
        // Just informational at this point, and they'll always be min=0 and max=100
        public float minProgress;
        public float maxProgress;
        // Set these before calling, and every new GP from plugin will get these values. 
        public bool ignoreOfflineGPs;
        public bool ignoreAborted;
        public string playerNicks;
    }

    public class NativePluginContext : PluginContext
    {
        // Plugin has to return this (if it's not null).
        public Championship championship;
    }

    public class ReportPluginContext
    {
        // Plugin can read and write the GP. Brarelor will apply the changes.
        public GrandPrix grandPrix;
        // Plugin can write the report, to be saved to a file, written
        // to the console, etc..
        public GrandPrixReport report;
    }

    public class ReportPluginActionInfo
    {
        public string name = "unnamed action";
        public ReportPluginAction action;
    }

    public class ReportPluginCapabilities
    {
        public bool supportMultipleActions;
        public List<ReportPluginActionInfo> actions;

        public ReportPluginCapabilities()
        {
            supportMultipleActions = false;
            // Never null, so callers can enumerate it without a check.
            actions = new List<ReportPluginActionInfo>();
        }
    }
}

/*
 * Declares the data exchanged with plugins and discovers plugins in the static constructor of
 * Plugins. Every directory below the Plugins folder of DB.rootDirectory is searched for DLLs whose
 * types implement ILogConverter or IReportPlugin. Each such type is instantiated and given its own
 * directory. Folders holding the required text files also get a built-in BrareLorResults exporter.
 * An XmlExporter is appended after the scan, so it is always the last exporter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Drawing;

namespace Brarelor.WELVALIX
{
    public class PluginContext
    {
        public List<string> fileNames;
        public bool ignoreAborted;
        public bool ignoreOfflineGPs;
        public float maxProgress;
        public float minProgress;
        public string playerNicks;
        public ReportProgress ReportProgress;
    }

    public class NativePluginContext : PluginContext
    {
        public Championship championship;
    }

    public class ReportPluginContext
    {
        public GrandPrix grandPrix;
        public GrandPrixReport report;
    }

    public class ReportPluginActionInfo
    {
        public ReportPluginAction action;
        public string name = "unnamed action";
    }

    public class ReportPluginCapabilities
    {
        public List<ReportPluginActionInfo> actions;
        public bool supportMultipleActions;

        public ReportPluginCapabilities()
        {
            this.supportMultipleActions = false;
            this.actions = new List<ReportPluginActionInfo>();
        }
    }

    
    public abstract class ReportPlugin : IReportPlugin
    {
        protected string workingDirectory;

        public abstract string GetAboutInfo();   

        public void SetWorkingDirectory(string workingDir)
        {
            this.workingDirectory = workingDir;
        }

        /// <summary>
        /// By default, reports an empty action list and no support for multiple actions; subclasses
        /// override this to offer actions.
        /// </summary>
        public virtual ReportPluginCapabilities GetCapatibilities()
        {
            ReportPluginCapabilities result = new ReportPluginCapabilities();
            
            result.supportMultipleActions = false;

            return result;
        }

        public abstract string GetButtonCaption();

        public virtual Image GetButtonImage()
        {
            return null;
        }

        /// <summary>
        /// Does nothing unless overridden.
        /// </summary>
        public virtual void Export(ReportPluginContext context)
        {

        }
    }

    internal static class Plugins
    {
        internal static CommonFormatConverter cfConverter;
        internal static List<ILogConverter> converters;
        internal static List<ReportPlugin> exporters;
        internal static double max = 100;
        internal static double min;

        /// <summary>
        /// Runs once, on first access to any Plugins member. An exception here, such as a missing
        /// Plugins folder or a DLL that fails to load, surfaces as TypeInitializationException on
        /// that and every later access.
        /// </summary>
        static Plugins()
        {
            Plugins.converters = new List<ILogConverter>();
            Plugins.cfConverter = new CommonFormatConverter();
            Plugins.exporters = new List<ReportPlugin>();
            List<string> directories = new List<string>();
            // GetDirectories returns subdirectories only, so DLLs placed directly in the Plugins
            // folder itself are not scanned.
            directories.AddRange(Directory.GetDirectories(DB.rootDirectory + "\\Plugins", "*.*", SearchOption.AllDirectories));

            foreach (string dir in directories)
            {
                string[] files = Directory.GetFiles(dir, "*.dll");

                foreach (string name in files)
                {
                    Assembly myDLL = Assembly.LoadFile(name);

                    foreach (Type type in myDLL.GetTypes())
                    {
                        // Interfaces are matched by simple name, and each matching type needs a
                        // public parameterless constructor for Activator.CreateInstance.
                        Type baseLogConverter = type.GetInterface("ILogConverter");
                        if (baseLogConverter != null)
                        {                  
                            ILogConverter converter = (ILogConverter)Activator.CreateInstance(type);
                            converter.Initialize(dir);
                            Plugins.converters.Add(converter);
                        }

                        Type baseExporter = type.GetInterface("IReportPlugin");

                        if (baseExporter != null)
                        {
                            // The instance is cast to the ReportPlugin class, so a type that
                            // implements IReportPlugin without deriving from ReportPlugin makes
                            // this cast throw.
                            ReportPlugin exporter = (ReportPlugin)Activator.CreateInstance(type);
                            exporter.SetWorkingDirectory(dir);
                            Plugins.exporters.Add(exporter);                                          
                        }
                    }
                }

                // Registers the built-in BrareLorResults for any folder holding DriverProfiles.txt
                // plus either template file. No DLL is needed there.
                if (File.Exists(dir + "\\DriverProfiles.txt") & (File.Exists(dir + "\\plugin_brarelor_template.txt") | File.Exists(dir + "\\Template.txt")))
				{
                    ReportPlugin rp = new BrareLorResults();
					rp.SetWorkingDirectory(dir);
					Plugins.exporters.Add(rp);
				}
            }

            {
                ReportPlugin rp = new XmlExporter();
                rp.SetWorkingDirectory("");
                Plugins.exporters.Add(rp);         
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using GarreBex.BusinessLayer.Properties;
using GarreBex.InstrumentPlugins;
using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.Util;
using NLog;

namespace GarreBex.BusinessLayer.Utility
{
    /// <summary>
    /// The instrument plug-ins: every public, non-abstract class implementing IInstrumentPlugin
    /// with a public parameterless constructor in the assemblies (*.dll) of the folder
    /// Configuration.PluginsFolder beside the executable, one instance each (the same Guid
    /// is taken once), loaded on first use. Finds the connected instrument by asking each
    /// plug-in on each serial port.
    /// </summary>
    public static class InstrumentPluginManager
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private static readonly object syncObject = new object();
        private static InstrumentPluginCollection plugins;
        private static volatile bool cancelSearch;
        private static IInstrumentPlugin searchingPlugin;

        /// <summary>Folder the plug-ins are loaded from.</summary>
        public static string PluginsPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Configuration.PluginsFolder); }
        }

        public static InstrumentPluginCollection Plugins
        {
            get
            {
                lock (syncObject)
                {
                    if (plugins == null)
                        plugins = loadPlugins(PluginsPath);
                    return plugins;
                }
            }
        }

        private static InstrumentPluginCollection loadPlugins(string folder)
        {
            InstrumentPluginCollection loaded = new InstrumentPluginCollection();
            if (!Directory.Exists(folder))
            {
                logger.Warn("Plugin folder {0} not found.", folder);
                return loaded;
            }
            // Assemblies the plug-ins build on (their family's base) are looked for in the folder too.
            AppDomain.CurrentDomain.AssemblyResolve += delegate(object sender, ResolveEventArgs args)
            {
                string file = Path.Combine(folder, new AssemblyName(args.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            string[] files = Directory.GetFiles(folder, "*.dll");
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetExportedTypes();
                }
                catch (Exception ex)
                {
                    logger.ErrorException(string.Format("Assembly {0} could not be loaded.", file), ex);
                    continue;
                }
                foreach (Type type in types)
                {
                    try
                    {
                        if (!type.IsClass || type.IsAbstract || !typeof(IInstrumentPlugin).IsAssignableFrom(type)
                            || type.GetConstructor(Type.EmptyTypes) == null)
                            continue;
                        IInstrumentPlugin plugin = (IInstrumentPlugin)Activator.CreateInstance(type);
                        if (loaded.Exists(delegate(IInstrumentPlugin p) { return p.Guid == plugin.Guid; }))
                            continue;
                        loaded.Add(plugin);
                        logger.Trace("Plugin {0} loaded from {1}.", plugin.Name, file);
                    }
                    catch (Exception ex)
                    {
                        logger.ErrorException(string.Format("Plugin {0} could not be created.", type.FullName), ex);
                    }
                }
            }
            return loaded;
        }

        /// <summary>The plug-in of that name (as the instruments table keeps it), or null.</summary>
        public static IInstrumentPlugin GetPlugin(string name)
        {
            return Plugins.Find(delegate(IInstrumentPlugin p) { return MString.Equals(p.Name, name); });
        }

        /// <summary>The plug-ins offered for reading results.</summary>
        public static InstrumentPluginCollection findShowablePlugins()
        {
            return new InstrumentPluginCollection(Plugins);
        }

        /// <summary>The plug-ins whose instruments keep check-box records.</summary>
        public static InstrumentPluginCollection findPluginsWithCheckBoxes()
        {
            return Plugins.FindAll(delegate(IInstrumentPlugin p) { return p.SupportedDataListTypes.Contains(NewDataListType.CheckBoxes); });
        }

        /// <summary>The plug-ins whose instruments can be told to clear their check-box records.</summary>
        public static InstrumentPluginCollection findPluginsWithClearCheckBoxes()
        {
            return findPluginsWithCheckBoxes();
        }

        /// <summary>
        /// Serial ports to search: the port named in the settings first (Mono lists only
        /// /dev/ttyS*, so a USB adapter or a pseudo-terminal is reached through the setting),
        /// then the ports the system lists.
        /// </summary>
        public static List<string> GetPortNames()
        {
            List<string> ports = new List<string>();
            string configured = Settings.Default.PortName;
            if (!string.IsNullOrEmpty(configured))
                ports.Add(configured);
            try
            {
                foreach (string port in SerialPort.GetPortNames())
                {
                    if (!ports.Contains(port))
                        ports.Add(port);
                }
            }
            catch (Exception ex)
            {
                logger.ErrorException("Serial ports could not be listed.", ex);
            }
            return ports;
        }

        /// <summary>
        /// Asks on each port each plug-in (the default one first), at each of its baud rates, for
        /// the instrument's data; the plug-in named as the instrument names itself is returned,
        /// set to that port and rate. Null when nothing answered or the search was cancelled.
        /// </summary>
        public static IInstrumentPlugin GetConnectedInstrumentPlugin(IInstrumentPlugin defaultPlugin)
        {
            cancelSearch = false;
            List<IInstrumentPlugin> candidates = new List<IInstrumentPlugin>();
            if (defaultPlugin != null)
                candidates.Add(defaultPlugin);
            foreach (IInstrumentPlugin plugin in Plugins)
            {
                if (!candidates.Contains(plugin))
                    candidates.Add(plugin);
            }

            foreach (string port in GetPortNames())
            {
                bool portOpens = true;
                foreach (IInstrumentPlugin plugin in candidates)
                {
                    List<int> rates = new List<int>(plugin.AvailableBaudRates);
                    if (rates.Count == 0)
                        rates.Add(0);
                    foreach (int rate in rates)
                    {
                        if (cancelSearch)
                            return null;
                        IInstrumentPlugin found = askInstrument(plugin, port, rate, candidates, ref portOpens);
                        if (found != null)
                            return found;
                        if (!portOpens)
                            break;
                    }
                    // A port that cannot be opened is not asked again.
                    if (!portOpens)
                        break;
                }
            }
            return null;
        }

        private static IInstrumentPlugin askInstrument(IInstrumentPlugin plugin, string port, int rate, List<IInstrumentPlugin> candidates, ref bool portOpens)
        {
            searchingPlugin = plugin;
            InstrumentData data = null;
            try
            {
                plugin.PortName = port;
                plugin.BaudRate = rate;
                if (plugin.OpenCommunication() != PluginStatus.Success)
                {
                    portOpens = false;
                    return null;
                }
                if (plugin.ReadInstrumentData(ref data) != PluginStatus.Success || data == null)
                    return null;
            }
            catch (Exception ex)
            {
                logger.ErrorException(string.Format("Asking {0} on {1} failed.", plugin.Name, port), ex);
                return null;
            }
            finally
            {
                plugin.CloseCommunication();
                searchingPlugin = null;
            }

            IInstrumentPlugin found = candidates.Find(delegate(IInstrumentPlugin p) { return MString.Equals(p.Name, data.Name); });
            if (found != null)
            {
                found.PortName = port;
                found.BaudRate = rate;
                logger.Trace("Instrument {0} found on {1} at {2} Bd.", data.Name, port, rate);
            }
            return found;
        }

        /// <summary>The plug-in set to the port of the settings (else the first port listed) at its first baud rate.</summary>
        public static IInstrumentPlugin GetInstrumentSettings(IInstrumentPlugin plugin)
        {
            if (plugin == null)
                return null;
            List<string> ports = GetPortNames();
            plugin.PortName = ports.Count > 0 ? ports[0] : null;
            plugin.BaudRate = 0;
            return plugin;
        }

        /// <summary>Stops a running GetConnectedInstrumentPlugin.</summary>
        public static void CancelSearch()
        {
            cancelSearch = true;
            IInstrumentPlugin plugin = searchingPlugin;
            if (plugin != null)
                plugin.CancelCommunication();
        }
    }
}

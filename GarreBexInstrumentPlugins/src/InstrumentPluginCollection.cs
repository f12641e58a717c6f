/*
 * List of plug-ins with a name lookup that ignores case, and a FindAll whose result is again this
 * type.
 */
using System;
using System.Collections.Generic;
using GarreBex.InstrumentPlugins.Interfaces;

namespace GarreBex.InstrumentPlugins
{
    public class InstrumentPluginCollection : List<IInstrumentPlugin>
    {
        public InstrumentPluginCollection()
        {
        }

        public InstrumentPluginCollection(IInstrumentPlugin plugin)
        {
            Add(plugin);
        }

        public InstrumentPluginCollection(IEnumerable<IInstrumentPlugin> plugins)
            : base(plugins)
        {
        }

        /// <summary>True when a plug-in of that name is in the collection (names compared without regard to case).</summary>
        public bool Contains(string pluginName)
        {
            // Ordinal comparison ignoring case: "Demo" and "DEMO" match.
            return Exists(delegate(IInstrumentPlugin p) { return string.Equals(p.Name, pluginName, StringComparison.OrdinalIgnoreCase); });
        }

        public new InstrumentPluginCollection FindAll(Predicate<IInstrumentPlugin> match)
        {
            // base.FindAll returns a plain List; wrapping it copies the matches into a new
            // collection and leaves this one unchanged.
            return new InstrumentPluginCollection(base.FindAll(match));
        }
    }
}

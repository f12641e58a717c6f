/*
 * Caches, per appliance type id (PATId), the basic and additional property name collections that
 * an appliance's instrument plugin reports, in two static dictionaries shared by all callers. Both
 * getters return null for a null row or one without a PATS row. On a miss they fill both caches
 * together from the plugin. They return null when no plugin is assigned; since nothing is cached
 * then, that type is looked up again on every call.
 */
using System.Collections.Generic;

using System.Collections.Specialized;

namespace GarreBex.BusinessLayer
{
    public class SupportedAppliancePropertiesCache
    {
        /// <summary>
        /// key = appliance.PATId, value = StringCollection
        /// </summary>
        private static Dictionary<int, StringCollection> basicPropertiesCache;
        private static Dictionary<int, StringCollection> additionalPropertiesCache;


        static SupportedAppliancePropertiesCache()
        {
            basicPropertiesCache = new Dictionary<int, StringCollection>();
            additionalPropertiesCache = new Dictionary<int, StringCollection>();
        }

        public static StringCollection GetSupportedApplianceProperties(BrowserDataSet.AppliancesRow applianceRow)
        {
            if (applianceRow == null || applianceRow.PATSRow == null)
            {
                return null;
            }
            // A miss here means the PATId is in neither cache, because getProperties adds to both
            // in one step.
            if (!basicPropertiesCache.ContainsKey(applianceRow.PATId))
            {
                getProperties(applianceRow);
            }

            // Checked again because getProperties stores nothing when the appliance has no plugin.
            if (!basicPropertiesCache.ContainsKey(applianceRow.PATId))
            {
                return null;
            }
            else
            {
                return basicPropertiesCache[applianceRow.PATId];
            }

        }
        public static StringCollection GetSupportedAdditionalProperties(BrowserDataSet.AppliancesRow applianceRow)
        {
            if (applianceRow == null || applianceRow.PATSRow == null)
            {
                return null;
            }
            // The basic cache is filled at the same time, so a later basic lookup for this PATId
            // is a hit.
            if (!additionalPropertiesCache.ContainsKey(applianceRow.PATId))
            {
                getProperties(applianceRow);
            }

            if (!additionalPropertiesCache.ContainsKey(applianceRow.PATId))
            {
                return null;
            }
            else
            {
                return additionalPropertiesCache[applianceRow.PATId];
            }
            
        }

        private static void getProperties(BrowserDataSet.AppliancesRow applianceRow)
        {
            //If no plugin assigned to the appliance type,it return
            if ((object)applianceRow.InstrumentPlugin == null)
            {
                return;
            }
            // Add throws on a duplicate key; callers only get here after a cache miss.
            basicPropertiesCache.Add(applianceRow.PATId, applianceRow.InstrumentPlugin.ShownApplianceProperties);
            additionalPropertiesCache.Add(applianceRow.PATId, applianceRow.InstrumentPlugin.SupportedAdditionalProperties);
        }

    }
}

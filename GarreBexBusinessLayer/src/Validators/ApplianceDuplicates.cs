using System.Data;
using System.Linq;

namespace GarreBex.BusinessLayer.Validators
{
    /// <summary>
    /// Duplicate check of downloaded appliances. Instruments that give each stored record a unique
    /// code report it as the additional property "UniqueCode"; a record whose code is already
    /// stored with an appliance of the browser data is a duplicate. Records without that property
    /// cannot be checked and are never duplicates.
    /// </summary>
    public static class ApplianceDuplicates
    {
        public const string UniqueCodeProperty = "UniqueCode";

        public static bool IsDuplicate(BrowserDataSet dataSet, GarreBex.InstrumentPlugins.Appliance appliance)
        {
            if (appliance.AdditionalProperties == null || !appliance.AdditionalProperties.ContainsKey(UniqueCodeProperty))
            {
                return false;
            }
            string code = appliance.AdditionalProperties[UniqueCodeProperty];
            return dataSet.ApplianceProperties.Any(row => row.RowState != DataRowState.Deleted && row.Name == UniqueCodeProperty
                                                          && !row.IsValueNull() && row.Value == code);
        }
    }
}

/*
 * Defines the insulation special function, which sets Name from the constructor argument and
 * judges results with the AboveLimit status rule.
 */
using GarreBex.BusinessLayer.DataLayerControl;
using GarreBex.BusinessLayer.ResultStatusRules;
using GarreBex.InstrumentPlugins;
using GarreBex.BusinessLayer.Properties;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    internal class SpecialInsualtionFunction : SpecialFunction
    {



        public SpecialInsualtionFunction(BrowserDataSet.AppliancesRow applianceRow, string name) : base(applianceRow, name)
        {
            Name = name;
            this.resultStatusRule = ResultStatusRules.ResultStatusRules.AboveLimit;
        }
    }

}

/*
 * An insulation function keeps GeneralFunction's behaviour but uses the AboveLimit rule, which
 * changes both pass judgement and how FindTrend compares results.
 */
using System.Xml.Serialization;
using GarreBex.BusinessLayer.Factories;
using GarreBex.InstrumentPlugins;
using GarreBex.BusinessLayer.ResultStatusRules;
using GarreBex.BusinessLayer.FunctionDefinitions;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    public class InsulationFunction : GeneralFunction
    {
        public InsulationFunction(BrowserDataSet.AppliancesRow applianceRow, string name)
            : base(applianceRow, name)
        {
            this.Name = name;
            this.resultStatusRule = ResultStatusRules.ResultStatusRules.AboveLimit;
        }
    }
}

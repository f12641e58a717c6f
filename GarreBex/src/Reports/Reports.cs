/*
 * Holds the application's catalogue of report types, built on the first read of AvailableReports
 * and kept in a static field afterwards. Each registration wraps a report form type in a Lite or
 * Pro report and sets its localized display name. It then attaches only the listed instrument
 * names that the plugin manager has loaded, so a report can end up supporting fewer instruments
 * than it lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.Utility;
using GarreBex.Util;

namespace GarreBex.Reports
{
    public class Reports : List<Report>
    {
        private static Reports availableReports = null;
        public static Reports AvailableReports
        {
            get
            {
                if (availableReports == null)
                    initAvailableReports();

                return availableReports;
            }
        }

        private static void initAvailableReports()
        {
            // The field is assigned before the add helpers run because each helper appends
            // straight to availableReports. Most display names join the company name and a
            // localized pattern filled with the pro name, separated by a space.
            availableReports = new Reports();

            //ALPHA BETA END USER
            addLiteReport(typeof(PATZVEHPro),
                "AlphaBetaOmegaLite",
                string.Format("{0} {1}", VersionDependencies.GetCompanyName(),
                    string.Format(Localization.ReportRes.ElsalixPatPro, 
                    VersionDependencies.getProName())), new string[] { "CA6155 PAT", "CA6155 MULTI" });

            // The detailed report uses its localized pattern alone, without the company-name
            // prefix.
            addLiteReport(typeof(DetailedPATZVEHPro),
                "DetailedProReport",
                string.Format(Localization.ReportRes.FullDetailedReport, VersionDependencies.getProName()),
                 new string[] { "CA6155 PAT", "CA6155 MULTI" });

            //ALPHA BETA MULTISERVICER
            addProReport(typeof(PATZVEHProPlus),
                "SimpleAlphaBetaOmegaPro",
                string.Format("{0} {1}", VersionDependencies.GetCompanyName(),
                    string.Format(Localization.ReportRes.ElsalixPatProPlus,
                    VersionDependencies.getProName())), new string[] { "CA6155 PAT", "CA6155 MULTI" });

            // Unlike the first three entries, this one and the next also list the bare instrument
            // name. ReportTypePro.removeNotSupported builds that bare key when an appliance has no
            // type, so such appliances stay in these reports.
            addProReport(typeof(SinglePATZVEHProPlus),
                "SingleAlphaBetaOmegaMultiservicerPro",
                string.Format("{0} {1}", VersionDependencies.GetCompanyName(), 
                    string.Format(Localization.ReportRes.ElsalixProPlusSingle,
                    VersionDependencies.getProName())),
                    new string[] { "CA6155", "CA6155 PAT", "CA6155 MULTI" });

            addProReport(typeof(DetailedPATZVEHProPlus),
                "DetailedProReport",
                string.Format(Localization.ReportRes.FullDetailedReportProPlus, VersionDependencies.getProName()),
                new string[] { "CA6155", "CA6155 PAT", "CA6155 MULTI" });
        }

        static void addLiteReport(Type type, string name, string displayName, string[] supportedPlugins)
        {
            Report report = new ReportTypeLite(type);
            report.DisplayName = displayName;
            addSupportedInstruments(supportedPlugins, report);
            availableReports.Add(report);
        }

        /// <summary>
        /// Names missing from InstrumentPluginManager.Plugins are skipped silently. If none of the
        /// names are loaded, the report gets no supported plugins.
        /// </summary>
        private static void addSupportedInstruments(string[] supportedPlugins, Report report)
        {
            foreach (string pluginName in supportedPlugins)
                if (InstrumentPluginManager.Plugins.Contains(pluginName))
                    report.AddSupportedPlugin(pluginName);
        }

        /// <summary>
        /// Same as addLiteReport, except the wrapper is ReportTypePro, which narrows appliances to
        /// licensed ones on supported instruments before building its form.
        /// </summary>
        static void addProReport(Type type, string name, string displayName, string[] supportedPlugins)
        {
            Report report = new ReportTypePro(type);
            report.DisplayName = displayName;
            addSupportedInstruments(supportedPlugins, report);
            availableReports.Add(report);
        }

        static void addWeldingReport(Type type, string name, string displayName, string[] supportedPlugins)
        {
            Report report = new ReportTypeWelding(type);
            report.DisplayName = displayName;
            addSupportedInstruments(supportedPlugins, report);
            availableReports.Add(report);
        }
    }
}

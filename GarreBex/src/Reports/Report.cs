using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using Stimulsoft.Report;

namespace GarreBex.Reports
{
    /// <summary>
    /// A report offered in ReportSelection: the report class to build, its display name, the instrument names it
    /// supports and the appliances it is built from. The report class needs a constructor taking the appliances and
    /// the preview flag; this base passes the appliances as they are.
    /// </summary>
    public abstract class Report : IReportType
    {
        protected ApplianceRowCollection appliances;
        protected int applianceCount;
        protected int licensedAppliaceCount;
        protected string name;
        protected List<string> supportedPlugins = new List<string>();
        protected Type reportFormType;

        protected Report(Type reportFormType)
        {
            this.reportFormType = reportFormType;
        }

        public string Name
        {
            get { return reportFormType.Name; }
        }

        public string DisplayName { get; set; }

        public string Description
        {
            get { return DisplayName; }
        }

        public bool IsEditable { get; protected set; }

        public string SupportedInstruments
        {
            get { return string.Join(", ", supportedPlugins.ToArray()); }
        }

        /// <summary>
        /// Setting the appliances counts them all and the licensed ones among them.
        /// </summary>
        public ApplianceRowCollection Appliances
        {
            get { return appliances; }
            set
            {
                appliances = value;
                applianceCount = value == null ? 0 : value.Count;
                licensedAppliaceCount = value == null ? 0 : value.FindAll(appl => appl.IsLicensed).Count;
            }
        }

        public void AddSupportedPlugin(string pluginName)
        {
            supportedPlugins.Add(pluginName);
        }

        public virtual string GetApplianceSummary()
        {
            return applianceCount.ToString();
        }

        public virtual string GetToolTipText()
        {
            return SupportedInstruments;
        }

        public virtual bool CanBeDisplayed()
        {
            return appliances != null && applianceCount != 0;
        }

        public virtual ApplianceRowCollection removeNotSupported(ApplianceRowCollection appls)
        {
            return appls;
        }

        public virtual Form GetReportForm()
        {
            return Activator.CreateInstance(reportFormType, appliances) as Form;
        }

        public virtual StiReport GetStiReport(bool previewMode)
        {
            return Activator.CreateInstance(reportFormType, appliances, previewMode) as StiReport;
        }
    }
}

/*
 * Defines two report kinds that differ in whether they are editable and in how they summarise and
 * require appliances. The Pro kind also filters its appliances before building the report form, or
 * the report object, by reflection from the stored form type.
 */
using System;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.Utility;
using GarreBex.Util;
using Stimulsoft.Report;

namespace GarreBex.Reports
{
    public class ReportTypeLite : Report
    {
        public ReportTypeLite(Type reportFormType)
            : base(reportFormType)
        {
            IsEditable = false;
        }

        public override string GetApplianceSummary()
        {
            return applianceCount.ToString();
        }

        public override bool CanBeDisplayed()
        {
            return appliances != null && applianceCount != 0;
        }
    }

    public class ReportTypePro : Report
    {
        public ReportTypePro(Type reportFormType)
            : base(reportFormType)
        {
            IsEditable = true;
        }

        public override string GetApplianceSummary()
        {
            // Shows the licensed count and the total count, each after its localized label, so 3
            // licensed out of 5 gives the licensed label with 3, then the all label with 5.
            return string.Format("{0}: {1}, {2}: {3}", Main.Properties.Res.Licensed, licensedAppliaceCount, Main.Properties.Res.All, applianceCount);
        }

        public override bool CanBeDisplayed()
        {
            return appliances != null && licensedAppliaceCount != 0;
        }

        public override ApplianceRowCollection removeNotSupported(ApplianceRowCollection appls)
        {
            ApplianceRowCollection newAppls = new ApplianceRowCollection();
            // Builds each appliance's key from its PATS name plus type, so name X with type PAT
            // gives "X PAT". An empty type leaves a trailing space, which Trim removes. Only
            // licensed appliances whose key is in the supported list are kept.
            appls.ForEach(delegate(BrowserDataSet.AppliancesRow appl)
            {
                if (appl.PATSRow.IsTypeNull())
                    name = appl.PATSRow.Name;
                else
                {
                    name = appl.PATSRow.Name + " " + appl.PATSRow.Type;
                    name = name.Trim();
                }
                if (appl.IsLicensed && supportedPlugins.Contains(name))
                    newAppls.Add(appl);
            });
            return newAppls;
        }

        public override Form GetReportForm()
        {
            // The form type needs a public constructor that takes the filtered collection, or
            // Activator throws. A created object that is not a Form becomes null through the as
            // cast.
            return Activator.CreateInstance(reportFormType, removeNotSupported(appliances)) as Form;
        }

        public override StiReport GetStiReport(bool previewMode)
        {
            // This needs a constructor taking the filtered collection and the preview flag, and
            // the result must derive from StiReport or it comes back null.
            return Activator.CreateInstance(reportFormType, removeNotSupported(appliances), previewMode) as StiReport;
        }
    }
}

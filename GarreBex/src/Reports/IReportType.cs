/*
 * Contract for one report: its names and description, the appliances it covers, building its
 * Stimulsoft report in preview or normal mode, an optional form, and whether it can be shown.
 */
using System.Windows.Forms;
using Stimulsoft.Report;
using GarreBex.BusinessLayer;

namespace GarreBex.Reports
{
	/// <summary>
	/// Defines methods and properties of a single report.
	/// </summary>
	public interface IReportType
	{
		string Name { get; }
		string DisplayName { get; }
		string Description { get; }
		StiReport GetStiReport(bool previewMode);
		ApplianceRowCollection Appliances { get; set; }
		string GetApplianceSummary();
		string GetToolTipText();
		string SupportedInstruments { get; }
		bool IsEditable { get; }
		Form GetReportForm();
		bool CanBeDisplayed();
	}
}

/*
 * Contract for a project browser view: text search, deleting the selection, queries on what is
 * selected, and fetching selected or all appliances, optionally only licensed ones.
 */
using GarreBex.BusinessLayer;

namespace GarreBex.ProjectBrowser
{
	public interface IBrowser
	{
		void FindAndSelectNextResult(string textToSearch);
		void DeleteSelected();
		bool IsAnyApplianceSelected();
		bool IsAnyLicensedApplianceSelected();
		bool IsAnyElementSelected();
		bool SelectionInSingleProject { get; }
		bool SingleApplianceSelected { get; }
		ApplianceRowCollection GetSelectedAppliances(bool onlyLicensed);
		ApplianceRowCollection GetAllAppliances(bool onlyLicensed);
		BrowserContextMenuStrip ContextMenuStrip { get; set; }
	}
}

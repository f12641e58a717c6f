using System.Collections.Generic;
using System.Data;
using GarreBex.BusinessLayer;
using GarreBex.Main.Properties;

namespace GarreBex
{
	/// <summary>
	/// Edits the business subjects (clients, client representatives, contractors, validators) in
	/// one list; each row's kind is chosen in the first column. On OK validators go to the
	/// browser's validators, the other kinds to its customers; a subject whose kind changes keeps
	/// its place until the browser data is read again.
	/// </summary>
	public partial class ListSubjectForm : ListManagerForm
	{
		public ListSubjectForm(string caption)
			: base(caption)
		{
			InitializeComponent();
			nameTypeColumn.DataSource = new List<KeyValuePair<int, string>>
			{
				new KeyValuePair<int, string>((int)BusinessSubjectsNameType.Client, Res.Client),
				new KeyValuePair<int, string>((int)BusinessSubjectsNameType.ClientsRepresentative, Res.ClientRepresentative),
				new KeyValuePair<int, string>((int)BusinessSubjectsNameType.Contractor, Res.Contractor),
				new KeyValuePair<int, string>((int)BusinessSubjectsNameType.Validator, Res.Validator)
			};
		}

		/// <summary>The browser's validators (BrowserDataTable holds its customers).</summary>
		public DataTable BrowserDataTableValidators { get; set; }

		protected override DataTable BrowserTableFor(DataRow listRow, DataRowVersion version)
		{
			bool validator = !listRow.IsNull("NameType") && (int)listRow["NameType", version] == (int)BusinessSubjectsNameType.Validator;
			return validator && BrowserDataTableValidators != null ? BrowserDataTableValidators : BrowserDataTable;
		}

		protected override DataRow FindBrowserRow(object key)
		{
			DataRow row = base.FindBrowserRow(key);
			return row ?? (BrowserDataTableValidators == null ? null : BrowserDataTableValidators.Rows.Find(key));
		}
	}
}

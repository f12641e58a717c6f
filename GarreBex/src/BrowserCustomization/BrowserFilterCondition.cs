using System;

namespace GarreBex.BrowserCustomization
{
	/// <summary>
	/// One condition of a saved browser view: a grid column (by name), a comparison operator
	/// ("=", "&lt;&gt;", "&lt;", "&gt;", "&lt;=", "&gt;=", "LIKE") and the value text.
	/// </summary>
	[Serializable]
	public class BrowserFilterCondition
	{
		public static readonly string[] Operators = { "=", "<>", "<", ">", "<=", ">=", "LIKE" };

		private string column;
		private string op = "=";
		private string value = string.Empty;

		public BrowserFilterCondition()
		{
		}

		public BrowserFilterCondition(string column, string op, string value)
		{
			this.column = column;
			this.op = op;
			this.value = value;
		}

		public string Column
		{
			get { return column; }
			set { column = value; }
		}

		public string Operator
		{
			get { return op; }
			set { op = value; }
		}

		public string Value
		{
			get { return value; }
			set { this.value = value; }
		}
	}
}

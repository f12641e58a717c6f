using System;

namespace GarreBex.Main.CustomFormatters
{
	/// <summary>
	/// Dictionary with keys containing property names to format and custom format providers.
	/// </summary>
	public class FormatterDictionary: System.Collections.Generic.Dictionary<string, IFormatProvider>
	{
		/// <summary>
		/// Adds new element with the specified key and a null value.
		/// </summary>
		/// <param name="key">Key to use.</param>
		public void Add(string key)
		{
			// A null value leaves the key registered with no custom provider; a duplicate key
			// throws as with any Dictionary.
			Add(key, null);
		}
	}
}

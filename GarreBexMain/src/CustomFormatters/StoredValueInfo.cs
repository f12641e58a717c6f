using System;
using System.Windows.Forms;
using GarreBex.Util;
using System.Globalization;

namespace GarreBex.Main.CustomFormatters
{
	/// <summary>
	/// Format provider and formatter for formatting instrument stored values.
	/// </summary>
	public class StoredValueInfo: IFormatProvider, ICustomFormatter
	{
		/// <summary>
		/// Creates new instance of <see cref="StoredValueInfo"/> class.
		/// </summary>
		/// <returns></returns>
		public static StoredValueInfo Create()
		{
			return new StoredValueInfo();
		}

		/// <summary>
		/// Returns an object that provides formatting services for the specified type.
		/// </summary>
		/// <param name="formatType">An object that specifies the type of format object to return.</param>
		/// <returns>An instance of the object specified by <paramref name="formatType"/>, if the <see cref="IFormatProvider"/> implementation can supply that type of object; otherwise, null.</returns>
		public object GetFormat(Type formatType)
		{
			// Only ICustomFormatter is served, so string.Format routes every argument through
			// Format below; any other requested type gets null and the caller falls back to its
			// defaults.
			if (typeof(ICustomFormatter).Equals(formatType))
			{
				return this;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Converts the value of a specified object to an equivalent string representation using specified format and culture-specific format information.
		/// </summary>
		/// <param name="format">A format string containing formatting specifications.</param>
		/// <param name="arg">An object to format.</param>
		/// <param name="formatProvider">An object that supplies format information about the current instance.</param>
		/// <returns>The string representation of the value of arg, formatted as specified by format and provider.</returns>
		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			if (arg is string)
			{
				// Strings go through StoredValue.Format with the current culture, ignoring both
				// the format string and the supplied provider.
				return StoredValue.Format(arg.ToString(), CultureInfo.CurrentCulture);
			}
			else if (arg is IFormattable)
			{
				// Passing formatProvider back here hands this instance to the value's own
				// ToString; types that do not ask for ICustomFormatter still get null from
				// GetFormat.
				return((IFormattable)arg).ToString(format, formatProvider);
			}
			else
			{
				// A null arg reaches this branch and throws NullReferenceException.
				return arg.ToString();
			}
		}

	}
}

using System;

namespace GarreBex.Util
{
	/// <summary>
	/// Keys that name a record unambiguously outside this database (e.g. in exchange files).
	/// </summary>
	public static class Ambivalence
	{
		/// <summary>A new key, never given before: a GUID in its 32-digit upper-case form.</summary>
		public static string GetUniqueKey()
		{
			return Guid.NewGuid().ToString("N").ToUpperInvariant();
		}
	}
}

using System;
using System.ComponentModel;

namespace GarreBex.BrowserCustomization
{
	/// <summary>
	/// The saved browser views, in the order they were made. A bound list box sees every change.
	/// </summary>
	[Serializable]
	public class BrowserSettingsColl : BindingList<BrowserSettings>
	{
		public bool Contains(string name)
		{
			return this[name] != null;
		}

		/// <summary>The first view with this name, or null.</summary>
		public BrowserSettings this[string name]
		{
			get
			{
				foreach (BrowserSettings settings in this)
				{
					if (settings.Name == name)
						return settings;
				}
				return null;
			}
		}
	}
}

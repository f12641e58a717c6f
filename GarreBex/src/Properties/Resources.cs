/*
 * Gives the program's pictures and icons by name from the resources embedded in its assembly. One
 * ResourceManager, made on the first read of ResourceManager, serves every property; each property
 * asks it for its own name and casts the object it gets to Bitmap or Icon. Culture, when set, is
 * the culture passed to every lookup; left null, the manager uses the current UI culture. A name
 * the resources lack gives null rather than an error.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace GarreBex.Properties
{
	/// <summary>
	/// The program's pictures and icons (Resources.resx), read by name from the embedded resources.
	/// </summary>
	internal class Resources
	{
		/// <summary>
		/// Created on the first read of ResourceManager and kept for the rest of the process.
		/// </summary>
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		internal static ResourceManager ResourceManager
		{
			get
			{
				// The base name has to match the embedded resource's namespace-qualified name, or
				// no resource set is found for the lookups.
				if (resourceMan == null)
					resourceMan = new ResourceManager("GarreBex.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		internal static CultureInfo Culture
		{
			get { return resourceCulture; }
			// Set it before reading a picture to take that picture from this culture's resources;
			// the field is static, so it holds for every later lookup.
			set { resourceCulture = value; }
		}

		/// <summary>
		/// Shared by the bitmap properties; a resource that is not a Bitmap makes the cast throw
		/// InvalidCastException.
		/// </summary>
		private static Bitmap bitmap(string name)
		{
			return (Bitmap)ResourceManager.GetObject(name, resourceCulture);
		}

		/// <summary>
		/// Read directly rather than through bitmap, since this resource is an icon.
		/// </summary>
		internal static Icon CAIcon
		{
			get { return (Icon)ResourceManager.GetObject("CAIcon", resourceCulture); }
		}

		/// <summary>
		/// Each property calls GetObject again on every read, with the property's own name as the
		/// resource name.
		/// </summary>
		internal static Bitmap Appliance { get { return bitmap("Appliance"); } }
		internal static Bitmap CascadeWindowsHS { get { return bitmap("CascadeWindowsHS"); } }
		internal static Bitmap Collapsed { get { return bitmap("Collapsed"); } }
		internal static Bitmap Copy { get { return bitmap("Copy"); } }
		internal static Bitmap Customize { get { return bitmap("Customize"); } }
		internal static Bitmap Cut { get { return bitmap("Cut"); } }
		internal static Bitmap Delete { get { return bitmap("Delete"); } }
		internal static Bitmap DeleteHS { get { return bitmap("DeleteHS"); } }
		internal static Bitmap DocumentHS { get { return bitmap("DocumentHS"); } }
		internal static Bitmap DownArrow { get { return bitmap("DownArrow"); } }
		internal static Bitmap EditCodeHS { get { return bitmap("EditCodeHS"); } }
		internal static Bitmap Exit { get { return bitmap("Exit"); } }
		internal static Bitmap Expanded { get { return bitmap("Expanded"); } }
		internal static Bitmap Export { get { return bitmap("Export"); } }
		internal static Bitmap Find { get { return bitmap("Find"); } }
		internal static Bitmap GetResults { get { return bitmap("GetResults"); } }
		internal static Bitmap Help { get { return bitmap("Help"); } }
		internal static Bitmap LogoSmall { get { return bitmap("LogoSmall"); } }
		internal static Bitmap LogoSmallCA { get { return bitmap("LogoSmallCA"); } }
		internal static Bitmap Options { get { return bitmap("Options"); } }
		internal static Bitmap Paste { get { return bitmap("Paste"); } }
		internal static Bitmap Premises { get { return bitmap("Premises"); } }
		internal static Bitmap Project { get { return bitmap("Project"); } }
		internal static Bitmap Rename { get { return bitmap("Rename"); } }
		internal static Bitmap Report { get { return bitmap("Report"); } }
		internal static Bitmap Save { get { return bitmap("Save"); } }
		internal static Bitmap SearchWebHS { get { return bitmap("SearchWebHS"); } }
		internal static Bitmap SendResults { get { return bitmap("SendResults"); } }
		internal static Bitmap SmallCircle { get { return bitmap("SmallCircle"); } }
		internal static Bitmap UpArrow { get { return bitmap("UpArrow"); } }
		internal static Bitmap attach { get { return bitmap("attach"); } }
		internal static Bitmap empty { get { return bitmap("empty"); } }
		internal static Bitmap error { get { return bitmap("error"); } }
		internal static Bitmap logo_very_small { get { return bitmap("logo_very_small"); } }
		internal static Bitmap logo_very_smallCA { get { return bitmap("logo_very_smallCA"); } }
		internal static Bitmap ok { get { return bitmap("ok"); } }
	}
}

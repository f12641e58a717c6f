/*
 * Derives a CA6155 plugin variant with its own name and Guid, no data upload and the multiservicer
 * flag set.
 */
namespace GarreBex.InstrumentPlugins.CA6155multi
{
	using System;
	using GarreBex.InstrumentPlugins.CA6155;


	public class CA6155multiPlugin : CA6155Plugin
	{
		public CA6155multiPlugin()
		{
			Name = "CA6155 MULTI";
			SupportsDataUpload = false;
			isMultiservicer = true;
		}
		public override Guid Guid
		{
			// Parsed from the same string on each read, so every result compares equal.
			get { return new Guid("{db06ce70-e8e7-11df-9492-0800200c9a66}"); }
		}
	}
}

/*
 * Sets up a PAT variant of the CA6155 plugin with data upload on, multiservicer mode off and its
 * own fixed Guid.
 */
using System;
using GarreBex.InstrumentPlugins.CA6155;


namespace GarreBex.InstrumentPlugins.CA6155pat
{
	public class CA6155patPlugin : CA6155Plugin
	{
		public CA6155patPlugin()
		{
            Name = "CA6155 PAT";
            SupportsDataUpload = true;
            this.isMultiservicer = false;
		}

        public override Guid Guid
        {
            get
            {
                // Parsed anew on each read, but the value never changes.
                return new Guid("{d562d370-e8e6-11df-9492-0800200c9a66}");
            }
        }

	}
}

// Stand-in for Stimulsoft Reports (stubs/Stimulsoft), not the vendor's library: report components, the unit of
// measure, the begin-render event and the globalization interfaces that the report classes use.
using System.Collections.Generic;
using System.Drawing;

namespace Stimulsoft.Report.Components
{
    public class StiComponent
    {
        public string Name { get; set; }
    }

    public class StiImage : StiComponent
    {
        public Image Image { get; set; }
    }

    /// <summary>The components of a report, found by name; an unknown name gives null.</summary>
    public class StiComponentsCollection : List<StiComponent>
    {
        public StiComponent this[string name]
        {
            get { return Find(c => c.Name == name); }
        }
    }
}

namespace Stimulsoft.Report.Units
{
    public class StiUnit
    {
        public static readonly StiUnit Centimeters = new StiUnit("cm");

        private StiUnit(string shortName)
        {
            ShortName = shortName;
        }

        public string ShortName { get; private set; }
    }
}

namespace Stimulsoft.Report.Events
{
    /// <summary>Script run when rendering begins (here: read for the page watermark only).</summary>
    public class StiBeginRenderEvent
    {
        public string Script { get; set; }
    }
}

namespace Stimulsoft.Report
{
    public interface IStiGlobalizationManager
    {
        string GetString(string name);
        object GetObject(string name);
    }

    public interface IStiGlobalizationManagerList
    {
        string[] GetTextGlobalizedNames();
        string[] GetImageGlobalizedNames();
    }
}

/*
 * Base control for report pages; all three panel properties return null here, so callers get null
 * unless a derived page overrides them.
 */
using System.Windows.Forms;

namespace GarreBex.Reports
{
    public class ReportPage : UserControl
    {
        public virtual Panel TopPanel
        {
            get { return null; }
        }

        public virtual Panel MiddlePanel
        {
            get { return null; }
        }

        public virtual Panel BottomPanel
        {
            get { return null; }
        }
    }
}

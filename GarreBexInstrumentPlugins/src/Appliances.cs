/*
 * A plain list of Appliance records; it adds nothing to List.
 */
using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins
{
    public class Appliances : List<Appliance>
    {
    }
}

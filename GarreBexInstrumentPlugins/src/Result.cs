/*
 * A measured value with an optional quantity name and a status.
 */
namespace GarreBex.InstrumentPlugins
{
    public class Result
    {
        public string Value { get; set; }
        public string Quantity { get; set; }
        public Status Status { get; set; }
    }
}

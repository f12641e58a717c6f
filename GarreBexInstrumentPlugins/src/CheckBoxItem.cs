namespace GarreBex.InstrumentPlugins
{
    /// <summary>One checked function of a check-box (test instrument) record.</summary>
    public class CheckBoxItem
    {
        public int FunctionIndex { get; set; }
        public string FunctionName { get; set; }
        public string Group { get; set; }
        /// <summary>A <see cref="CheckBoxStatus"/> value.</summary>
        public short Status { get; set; }
        public string Result { get; set; }
        public string Reference { get; set; }
        public string LimitLo { get; set; }
        public string LimitHi { get; set; }
    }
}

/*
 * Static lookup tables of display strings for break-time tests: the selectable standards, device
 * types and multipliers, plus one array of expected trip-time limits per standard.
 * BreakTimesWithCurrent holds a second set that is keyed by rated current instead of device type.
 */
using GarreBex.Util;
using GarreBex.BusinessLayer.Properties;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    public static class BreakTimes
    {
        /// <summary>
        /// Eight names, with one limit array declared below for each of them. The arrays follow the
        /// same order and are named after the standard, with punctuation replaced by underscores.
        /// </summary>
        public static readonly string[] Standards = {"EN61008/EN61009", "IEC 60364-4-41", "BS 7671", "AS/NZS 3760", "PRCD", "PRCD UK", "PRCD AUS-NZ", "CEI 64-8"};
        public static readonly string[] Types = {"AC", "A", "B", "AC S", "A S", "B S" };
        public static readonly string[] Multiplicators = { "X0.5", "X1", "X2", "X5" };

        /// <summary>
        /// Every standard's array has eight entries, so code reading them by position can rely on
        /// the same length for all standards.
        /// </summary>
        public static readonly string[] EN_61008_EN_61009 = {">300ms", "<300ms", "<150ms", "<40ms", ">500ms", "130ms<t<500ms", "60ms<t<200ms", "50ms<t<150ms"};
        public static readonly string[] IEC_60364_4_41 = {">999ms", "<999ms", "<150ms", "<40ms", ">999ms", "130ms<t<999ms", "60ms<t<200ms", "50ms<t<150ms" };
        public static readonly string[] BS_7671 = {">1999ms", "<300ms", "<150ms", "<40ms", ">1999ms", "130ms<t<500ms", "60ms<t<200ms", "50ms<t<150ms" };
        public static readonly string[] AS_NZS_3760 = {">999ms", "<999ms", "<150ms", "<40ms", ">999ms", "130ms<t<999ms", "60ms<t<200ms", "50ms<t<150ms" };
        /// <summary>
        /// The PRCD arrays keep the eight-entry length of the others, and their last four entries
        /// are left empty.
        /// </summary>
        public static readonly string[] PRCD = {">300ms", "<300ms", "0.000ms", "<40ms", "", "", "", ""};
        public static readonly string[] PRCD_UK = {">1999ms", "<300ms", "0.000ms", "<40ms", "", "", "", "" };
        public static readonly string[] PRCD_AUS_NZ = {">300ms", "<300ms", "0.000ms", "<40ms", "", "", "", "" };
        public static readonly string[] CEI_64_8 = { ">999ms", "<300ms", "<150ms", "<40ms", ">999ms", "130ms<t<500ms", "60ms<t<200ms", "40ms<t<150ms" };
    }

    public static class BreakTimesWithCurrent
    {
        public static readonly string[] Standards = { "NZ1" };
        public static readonly string[] Currents = { "10mA", "15mA", "30mA" };
        public static readonly string[] Multiplicators = { "X0.5", "X1", "X5" };

        /// <summary>
        /// Nine entries, which equals Currents times Multiplicators (3 × 3).
        /// </summary>
        public static readonly string[] NZ1 = {">999ms", "<40ms", "<40ms", ">999ms", "<40ms", "<40ms", ">999ms" , "<300ms", "<40ms"};
    }
}

/*
 * Declares what a detail line exposes for display and editing: result identity, caption, limit and
 * result texts, quantity, a numeric status and nine fixed parameter slots.
 */
using GarreBex.Util;

namespace GarreBex.BusinessLayer
{
    /// <summary>One detail line of a measured function: a result with its limit, status and parameters.</summary>
    public interface ITestResultDetails
    {
        int ResultId { get; set; }
        string Caption { get; set; }
        string Limit { get; set; }
        string Result { get; set; }
        string Quantity { get; set; }
        short Status { get; set; }
        /// <summary>
        /// AFunction fills the slots by parameter position, the first parameter going into
        /// Parameter1.
        /// </summary>
        NameValuePair Parameter1 { get; set; }
        NameValuePair Parameter2 { get; set; }
        NameValuePair Parameter3 { get; set; }
        NameValuePair Parameter4 { get; set; }
        NameValuePair Parameter5 { get; set; }
        NameValuePair Parameter6 { get; set; }
        NameValuePair Parameter7 { get; set; }
        NameValuePair Parameter8 { get; set; }
        NameValuePair Parameter9 { get; set; }
    }
}

/*
 * Welding report type that only passes its form type on to ReportTypePro.
 */
using System;

namespace GarreBex.Reports
{
    public class ReportTypeWelding : ReportTypePro
    {
        public ReportTypeWelding(Type reportFormType)
            : base(reportFormType)
        {
        }
    }
}

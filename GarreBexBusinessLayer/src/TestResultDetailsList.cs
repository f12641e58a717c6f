/*
 * A list of ITestResultDetails that adds only a named type over List.
 */
using System.Collections.Generic;
using GarreBex.BusinessLayer.Tests.GeneralTest.Definitions;
using GarreBex.BusinessLayer.Tests.GeneralTest;

namespace GarreBex.BusinessLayer
{
    public class TestResultDetailsList : List<ITestResultDetails>
    {
        public TestResultDetailsList()
        {
        }
    }
}

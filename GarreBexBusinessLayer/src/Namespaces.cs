// Namespaces that files of this part import but that hold nothing of their own.
namespace GarreBex.BusinessLayer.Factories
{
}

namespace GarreBex.BusinessLayer.Tests.GeneralTest
{
}

namespace GarreBex.BusinessLayer.Tests.GeneralTest.Definitions
{
}

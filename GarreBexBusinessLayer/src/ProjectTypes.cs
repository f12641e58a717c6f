// GarreBex.Main's StepSequence imports this namespace but uses nothing from it. A namespace exists in
// an assembly's metadata only through a type, so this internal class carries it.
namespace GarreBex.BusinessLayer.ProjectTypes
{
    internal static class NamespaceCarrier
    {
    }
}

// The namespace that IStepSequence.2.cs imports. The first commit's code uses no type from it, so
// it is only declared here.
namespace GarreBex.Main.ConnectionManager
{
}

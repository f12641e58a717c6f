/*
 * Three list modes, None, Edit and Select, numbered from zero by default.
 */
namespace GarreBex
{
	public enum DataListManagerMode
	{
		None,
		Edit,
		Select
	}
}

namespace GarreBex.Controls
{
	/// <summary>
	/// Editor of an auto-test code of the text instrument family (the DorbeRia plug-ins'
	/// AutoTestNewDefinition): the same rows of mode, limit and parameters per function.
	/// </summary>
	public class AutoTestDefinitionNewControl : AutoTestDefinitionControl
	{
	}
}

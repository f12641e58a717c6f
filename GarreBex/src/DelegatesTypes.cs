namespace GarreBex
{
	// Summary:
	//     Represents the method that will handle common operations.
	public delegate
		bool UpdateDatabase();
}

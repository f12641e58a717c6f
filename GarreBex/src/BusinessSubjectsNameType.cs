/*
 * Four kinds of business party, given explicit values one through four.
 */
namespace GarreBex
{
	public enum BusinessSubjectsNameType
	{
		Client = 1,
		ClientsRepresentative = 2,
		Contractor = 3,
		Validator = 4
	}
}

namespace GarreBex.WindowsComponents
{
	/// <summary>Horizontal alignment of the item texts of an <see cref="ExtendedComboBox"/>.</summary>
	public enum ExtendedComboBoxAlignment
	{
		Left,
		Center,
		Right
	}
}

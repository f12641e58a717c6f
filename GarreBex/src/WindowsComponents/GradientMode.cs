namespace GarreBex.WindowsComponents
{
	/// <summary>Direction of the colour gradient of an <see cref="XpProgressBar"/>'s bar.</summary>
	public enum GradientMode
	{
		Vertical,
		Horizontal
	}
}

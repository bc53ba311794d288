namespace C1.Framework
{
	/// <summary>
	/// Describes how a background is filled.
	/// </summary>
	public interface IBrushProvider
	{
	}
}

namespace C1.Framework
{
	/// <summary>
	/// The style an element is drawn with: its style with the current state style over it. An
	/// owned style (<see cref="Style(Element)"/>) lets its owner change it in
	/// <see cref="Element.UpdateStyle"/> before it is used.
	/// </summary>
	public class DynamicStyle : Style
	{
	}
}

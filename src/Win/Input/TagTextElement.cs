/*
 * A plain text element for a tag's label, adding nothing to TextElement.
 */
namespace C1.Win.Input
{
	using System.Windows.Forms;

	using C1.Framework;
	using C1.Win.Input.C1Resources;

	internal class TagTextElement : TextElement
	{
		public TagTextElement(string text) : base(text)
		{
		}
	}
}

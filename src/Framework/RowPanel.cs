using System.Drawing;

namespace C1.Framework
{
	/// <summary>
	/// Places its visible children side by side, ChildSpacing.Width apart and right to left when
	/// RightToLeft, and aligns them by its style's alignments (Stretch gives each child the
	/// panel's height).
	/// </summary>
	public class RowPanel : BasePanel
	{
		protected override void LayoutChildren(Graphics g) => StackChildren(g, false);

		protected override void AlignChildren(Graphics g) => AlignStack(g, false);
	}
}

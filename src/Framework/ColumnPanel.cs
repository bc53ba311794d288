using System.Drawing;

namespace C1.Framework
{
	/// <summary>
	/// Stacks its visible children from top to bottom, ChildSpacing.Height apart, and aligns
	/// them by its style's alignments (Stretch gives each child the panel's width).
	/// </summary>
	public class ColumnPanel : BasePanel
	{
		protected override void LayoutChildren(Graphics g) => StackChildren(g, true);

		protected override void AlignChildren(Graphics g) => AlignStack(g, true);
	}
}

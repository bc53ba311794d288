using System;
using System.Drawing;

namespace C1.Framework
{
	/// <summary>
	/// An element that lays out children. The base panel keeps the children where they are put
	/// and sizes itself around them; derived panels place them.
	/// </summary>
	public class BasePanel : Element
	{
		private bool _sized;

		/// <summary>
		/// When marked for layout: lays out and places the children, aligns them, and sizes an
		/// auto-sized panel to them.
		/// </summary>
		public override void Layout(Graphics g)
		{
			if (!IsDirty)
				return;
			_sized = false;
			LayoutChildren(g);
			AlignChildren(g);
			if (!_sized)
			{
				Rectangle content = ContentBounds;
				int right = content.X, bottom = content.Y;
				foreach (Element e in Children)
					if (e.Visible)
					{
						right = Math.Max(right, e.Left + e.Width);
						bottom = Math.Max(bottom, e.Top + e.Height);
					}
				SizeToContent(g, false, new Size(right - content.X, bottom - content.Y));
			}
			SetDirty(false);
		}

		/// <summary>Lays out the visible children that are marked for layout, leaving them where they are.</summary>
		protected virtual void LayoutChildren(Graphics g)
		{
			foreach (Element e in Children)
				if (e.Visible && e.IsDirty)
					e.Layout(g);
		}

		/// <summary>Aligns the children after they were placed; the base panel does nothing.</summary>
		protected virtual void AlignChildren(Graphics g) { }

		/// <summary>
		/// Sizes the panel to a content size plus its style's padding, border and margins: the
		/// auto-sized directions, or with <paramref name="force"/> both.
		/// </summary>
		protected void SizeToContent(Graphics g, bool force, Size contentSize)
		{
			Size s = RenderStyle.Inflate(contentSize);
			SetSize(force || AutoWidth ? s.Width : Width, force || AutoHeight ? s.Height : Height);
			_sized = true;
		}

		/// <summary>Gives the auto-sized directions the size of the parent's content area.</summary>
		protected void SizeToParent()
		{
			if (Parent == null)
				return;
			Size s = Parent.ContentBounds.Size;
			SetSize(AutoWidth ? s.Width : Width, AutoHeight ? s.Height : Height);
		}

		/// <summary>Moves the visible children in [startIndex, startIndex + count) together to align them horizontally in <paramref name="rect"/>.</summary>
		protected void AlignHorizontally(Rectangle rect, Alignment alignment, int startIndex, int count) => Align(rect, alignment, startIndex, count, true);

		/// <summary>Moves the visible children in [startIndex, startIndex + count) together to align them vertically in <paramref name="rect"/>.</summary>
		protected void AlignVertically(Rectangle rect, Alignment alignment, int startIndex, int count) => Align(rect, alignment, startIndex, count, false);

		private void Align(Rectangle rect, Alignment alignment, int start, int count, bool horizontal)
		{
			if (alignment == Alignment.Stretch)
				return;
			int min = int.MaxValue, max = int.MinValue;
			for (int i = start; i < start + count && i < Children.Count; i++)
			{
				Element e = Children[i];
				if (!e.Visible)
					continue;
				min = Math.Min(min, horizontal ? e.Left : e.Top);
				max = Math.Max(max, horizontal ? e.Left + e.Width : e.Top + e.Height);
			}
			if (min > max)
				return;
			int near = horizontal ? rect.X : rect.Y, size = horizontal ? rect.Width : rect.Height;
			int to = alignment == Alignment.Center ? near + (size - (max - min)) / 2
				: alignment == Alignment.Right ? near + size - (max - min) : near;
			int d = to - min;
			if (d == 0)
				return;
			for (int i = start; i < start + count && i < Children.Count; i++)
			{
				Element e = Children[i];
				if (e.Visible)
					e.Location = horizontal ? new Point(e.Left + d, e.Top) : new Point(e.Left, e.Top + d);
			}
		}

		#region Stacking (ColumnPanel, RowPanel)

		/// <summary>
		/// Places the visible children one after another, down (<paramref name="vertical"/>) or
		/// across, separated by ChildSpacing; a row runs right to left when RightToLeft. Before
		/// it is laid out, an auto-sized child is offered the panel's content size across the
		/// stack.
		/// </summary>
		internal void StackChildren(Graphics g, bool vertical)
		{
			Rectangle r = ContentBounds;
			Size spacing = RenderStyle.ChildSpacing;
			int gap = vertical ? spacing.Height : spacing.Width, length = 0, across = 0;
			bool first = true;
			foreach (Element e in Children)
			{
				if (!e.Visible)
					continue;
				if (vertical && e.AutoWidth)
					e.SetSize(r.Width, e.Height);
				else if (!vertical && e.AutoHeight)
					e.SetSize(e.Width, r.Height);
				if (e.IsDirty)
					e.Layout(g);
				length += (first ? 0 : gap) + (vertical ? e.Height : e.Width);
				across = Math.Max(across, vertical ? e.Width : e.Height);
				first = false;
			}
			SizeToContent(g, false, vertical ? new Size(across, length) : new Size(length, across));
			r = ContentBounds;
			bool rtl = !vertical && RightToLeft;
			int pos = 0;
			foreach (Element e in Children)
			{
				if (!e.Visible)
					continue;
				e.Location = vertical ? new Point(r.X, r.Y + pos)
					: new Point(rtl ? r.Right - pos - e.Width : r.X + pos, r.Y);
				pos += (vertical ? e.Height : e.Width) + gap;
			}
		}

		/// <summary>
		/// Aligns stacked children: as a group along the stack, and one by one across it, where
		/// Stretch gives each child the whole content size across.
		/// </summary>
		internal void AlignStack(Graphics g, bool vertical)
		{
			if (!HasChildren)
				return;
			Rectangle r = ContentBounds;
			Style s = RenderStyle;
			Alignment along = vertical ? s.VerticalAlignment : s.HorizontalAlignment;
			Alignment across = vertical ? s.HorizontalAlignment : s.VerticalAlignment;
			if (along == Alignment.Center || (along == Alignment.Right && !(RightToLeft && !vertical)))
				Align(r, along, 0, Children.Count, !vertical);
			for (int i = 0; i < Children.Count; i++)
			{
				Element e = Children[i];
				if (!e.Visible)
					continue;
				if (across != Alignment.Stretch)
					Align(r, across, i, 1, vertical);
				else if (vertical)
					e.SetBounds(g, new Rectangle(r.X, e.Top, r.Width, e.Height));
				else
					e.SetBounds(g, new Rectangle(e.Left, r.Y, e.Width, r.Height));
			}
		}

		#endregion
	}
}

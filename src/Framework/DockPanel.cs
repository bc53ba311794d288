/*
 * Docks children in two passes. First it lays out each visible child and sums their sizes to size
 * an auto-sized panel. Then it gives each child a strip of the content rectangle that is still
 * free. A child's dock comes from the map filled by AddChild, and a child added through Children
 * directly counts as None.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// Docks its children, in the order they were added, to the sides of what is left of its
	/// content area; a Fill child takes the rest.
	/// </summary>
	public class DockPanel : BasePanel
	{
		private readonly Dictionary<Element, DockStyle> _docks = new Dictionary<Element, DockStyle>();

		/// <summary>Adds a child docked to a side, or filling the rest.</summary>
		public void AddChild(Element element, DockStyle dock)
		{
			_docks[element] = dock;
			Children.Add(element);
		}

		private DockStyle GetDock(Element e)
		{
			DockStyle d;
			return _docks.TryGetValue(e, out d) ? d : DockStyle.None;
		}

		protected override void LayoutChildren(Graphics g)
		{
			int w = 0, h = 0;
			foreach (Element e in Children)
			{
				if (!e.Visible)
					continue;
				if (e.IsDirty)
					e.Layout(g);
				// Top and Bottom children add their heights and widen to the widest; every other
				// dock adds its width. A Left child of 50x100 then a Top child of 200x30 give w =
				// 200, h = 130.
				bool side = GetDock(e) == DockStyle.Top || GetDock(e) == DockStyle.Bottom;
				w = side ? Math.Max(w, e.Width) : w + e.Width;
				h = side ? h + e.Height : Math.Max(h, e.Height);
			}
			SizeToContent(g, false, new Size(w, h));
			Rectangle r = ContentBounds;
			bool rtl = RightToLeft;
			foreach (Element e in Children)
			{
				if (!e.Visible)
					continue;
				DockStyle d = GetDock(e);
				// In right-to-left layout, Left and Right trade sides.
				if (rtl && (d == DockStyle.Left || d == DockStyle.Right))
					d = d == DockStyle.Left ? DockStyle.Right : DockStyle.Left;
				switch (d)
				{
					case DockStyle.Left:
						e.SetBounds(g, new Rectangle(r.X, r.Y, e.Width, r.Height));
						// Left moves the free area's origin past the child; Right, below, only
						// narrows it.
						r = new Rectangle(r.X + e.Width, r.Y, r.Width - e.Width, r.Height);
						break;
					case DockStyle.Right:
						e.SetBounds(g, new Rectangle(r.Right - e.Width, r.Y, e.Width, r.Height));
						r.Width -= e.Width;
						break;
					case DockStyle.Top:
						e.SetBounds(g, new Rectangle(r.X, r.Y, r.Width, e.Height));
						r = new Rectangle(r.X, r.Y + e.Height, r.Width, r.Height - e.Height);
						break;
					case DockStyle.Bottom:
						e.SetBounds(g, new Rectangle(r.X, r.Bottom - e.Height, r.Width, e.Height));
						r.Height -= e.Height;
						break;
					case DockStyle.Fill:
						e.SetBounds(g, r);
						break;
					default:
						// A child with no dock keeps its size, sits at the free area's top-left
						// and takes no space from it.
						e.Location = r.Location;
						break;
				}
			}
		}
	}
}

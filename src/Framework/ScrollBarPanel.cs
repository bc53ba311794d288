using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// Shows its content element through a viewport, with a vertical and a horizontal
	/// <see cref="ScrollBarElement"/> shown when the content is taller or wider than the
	/// viewport. An auto-sized panel takes the content's size; the mouse wheel scrolls it.
	/// </summary>
	public class ScrollBarPanel : BasePanel
	{
		/// <summary>Creates the panel with its viewport and hidden scroll bars.</summary>
		public ScrollBarPanel()
		{
			ScrollablePanel = new ScrollablePanel();
			ScrollBarVertical = new ScrollBarElement(true) { Visible = false };
			ScrollBarHorizontal = new ScrollBarElement(false) { Visible = false };
			ScrollBarVertical.ValueChanged += (s, e) => SetDirty(true);
			ScrollBarHorizontal.ValueChanged += (s, e) => SetDirty(true);
			Children.Add(ScrollablePanel);
			Children.Add(ScrollBarVertical);
			Children.Add(ScrollBarHorizontal);
		}

		/// <summary>Gets the viewport that holds the content element.</summary>
		public ScrollablePanel ScrollablePanel { get; }

		/// <summary>Gets the vertical scroll bar.</summary>
		public ScrollBarElement ScrollBarVertical { get; }

		/// <summary>Gets the horizontal scroll bar.</summary>
		public ScrollBarElement ScrollBarHorizontal { get; }

		/// <summary>Gets or sets the scrolled content.</summary>
		public Element ContentElement
		{
			get { return ScrollablePanel.HasChildren ? ScrollablePanel.Children[0] : null; }
			set
			{
				ScrollablePanel.Children.Clear();
				if (value != null)
					ScrollablePanel.Children.Add(value);
			}
		}

		protected override void LayoutChildren(Graphics g)
		{
			if (ScrollablePanel.IsDirty)
				ScrollablePanel.Layout(g);
			Element content = ContentElement;
			Size cs = content != null && content.Visible ? content.Size : Size.Empty;
			Rectangle r = ContentBounds;
			int vw = (int)(SystemInformation.VerticalScrollBarWidth * HDPIService.ZoomFactor + 0.5f);
			int hh = (int)(SystemInformation.HorizontalScrollBarHeight * HDPIService.ZoomFactor + 0.5f);
			bool needV = !AutoHeight && cs.Height > r.Height;
			bool needH = !AutoWidth && cs.Width > r.Width - (needV ? vw : 0);
			needV = needV || (needH && !AutoHeight && cs.Height > r.Height - hh);
			Size view = new Size(AutoWidth ? cs.Width : r.Width - (needV ? vw : 0), AutoHeight ? cs.Height : r.Height - (needH ? hh : 0));
			SizeToContent(g, false, new Size(view.Width + (needV ? vw : 0), view.Height + (needH ? hh : 0)));
			r = ContentBounds;
			bool rtl = RightToLeft;
			int x = rtl && needV ? r.X + vw : r.X;
			ScrollablePanel.SetBounds(g, new Rectangle(x, r.Y, Math.Max(0, view.Width), Math.Max(0, view.Height)));
			Arrange(g, ScrollBarVertical, needV, new Rectangle(rtl ? r.X : r.Right - vw, r.Y, vw, view.Height), cs.Height, view.Height);
			Arrange(g, ScrollBarHorizontal, needH, new Rectangle(x, r.Y + view.Height, view.Width, hh), cs.Width, view.Width);
			if (content != null)
				content.Location = new Point(-ScrollBarHorizontal.Value, -ScrollBarVertical.Value);
		}

		private static void Arrange(Graphics g, ScrollBarElement bar, bool show, Rectangle bounds, int content, int view)
		{
			bar.Visible = show;
			bar.Maximum = show ? content : 0;
			bar.LargeChange = view;
			if (!show)
				return;
			bar.SetBounds(g, bounds);
			if (bar.IsDirty)
				bar.Layout(g);
		}

		/// <summary>Scrolls the content by three lines per wheel notch while it does not fit.</summary>
		public override bool OnMouseWheel(MouseEventArgs e)
		{
			ScrollBarElement bar = ScrollBarVertical.Visible ? ScrollBarVertical : ScrollBarHorizontal.Visible ? ScrollBarHorizontal : null;
			if (bar == null)
				return false;
			bar.Value -= Math.Sign(e.Delta) * 3 * bar.SmallChange;
			return true;
		}
	}
}

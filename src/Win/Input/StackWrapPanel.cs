/*
 * Lays out child elements in one horizontal row, or, with Wrap on, in rows that break when the
 * next child would pass the content edge. Both left-to-right and right-to-left are handled, the
 * latter placing children from the right edge leftwards. In single-row mode, Layout runs only
 * while the panel is dirty: it lays out dirty children, positions them, sizes the panel to the row
 * and then aligns. Wrap mode hands off to the base Layout. Changing Wrap marks the panel dirty.
 */
namespace C1.Win.Input
{
	using System;

	using C1.Framework;
	using System.Drawing;

	internal class StackWrapPanel : BasePanel
	{
		private bool _wrap = false;

		public StackWrapPanel(Style style, bool wrap)
		{
			Style = style;
			_wrap = wrap;
		}
  
		public StackWrapPanel(Style style) : this(style, false)
		{
		}

		public StackWrapPanel(bool wrap) : this(null, wrap)
		{
		}
        
		public StackWrapPanel() : this(null, false)
		{
		}
    
		public bool Wrap
		{
			get { return _wrap; }
			set
			{
				if(value != _wrap)
				{
					_wrap = value;
					SetDirty();
				}
			}
		} 
        
		public override void Layout(Graphics g)
		{
			if(!_wrap)
			{
				if(IsDirty)
				{
					LayoutChildren(g);
					AlignChildren(g);
					SetDirty(false);
				}
				
			}
			else
			{
				base.Layout(g);
			}
		}
        
		protected override void LayoutChildren(Graphics g)
		{
			if(!_wrap)
			{
				// laysout the children right next to each other
				Rectangle rect = ContentBounds;
				Point loc = rect.Location;
				Size content = Size.Empty;
        
				Style style = RenderStyle;
				int childhspace = style.ChildSpacing.Width;
				int childvspace = style.ChildSpacing.Height;
        
				// force the children to have the same height
				bool noWidth;
				// Stretch marks every child HostedByRow before any child is laid out.
				if (style.VerticalAlignment == Alignment.Stretch)
				{
					foreach(Element e in Children)
					{
						e.SetFlags(Element.ElementFlags.HostedByRow, true);
					}
				}

				// noWidth stays true until a visible child with positive width is met, so the
				// trailing spacing is only removed after at least one advance.
				noWidth = true;
				if (!RightToLeft)
				{
					foreach(Element e in Children)
					{
						if (e.Visible)
						{
							if (e.IsDirty)
							{
								bool autoSize = false;
								if (style.VerticalAlignment == Alignment.Stretch)
								{
									// An auto-height child in a fixed-height panel is given the
									// content height before its layout, and its AutoHeight flag is
									// set again afterwards.
									if (!AutoHeight && e.AutoHeight)
									{
										autoSize = true;
										e.Height = rect.Height;
									}
									e.Layout(g);
									if (autoSize)
									{
										e.SetFlags(Element.ElementFlags.AutoHeight, true, false);
									}
								}
								else
								{
									e.Layout(g);
								}
							}
                    
							// Zero-width children are placed at the current spot without advancing
							// it. Example: widths 30, 0 and 20 with spacing 4 put the children at
							// offsets 0, 34 and 34, and the content width is 58 minus 4, which is
							// 54.
							e.Location = loc;
							if (e.Width > 0)
							{
								noWidth = false;
								loc.X += e.Width + childhspace;
							}
							if (e.Height > content.Height)
								content.Height = e.Height;
						}
					}

					if (!noWidth)
						loc.X -= childhspace;

					content.Width = loc.X - rect.X;
				}
				else
				{
					// Right-to-left starts at the right content edge. Each child ends where the
					// previous one began, and right records the leftmost left edge reached.
					loc.X += rect.Width;
					int right = loc.X;

					foreach(Element e in Children)
					{
						if (e.Visible)
						{
							if (e.IsDirty)
							{
								bool autoSize = false;
								if (style.VerticalAlignment == Alignment.Stretch)
								{
									if (!AutoHeight && e.AutoHeight)
									{
										autoSize = true;
										e.Height = rect.Height;
									}
									e.Layout(g);
									if (autoSize)
									{
										e.SetFlags(Element.ElementFlags.AutoHeight, true, false);
									}
								}
								else
								{
									e.Layout(g);
								}
							}
                    
							int left = loc.X - e.Width;
							e.Location = new Point(left, loc.Y);
        
							if (left < right)
								right = left;
							if (e.Width > 0)
							{
								noWidth = false;
								loc.X -= e.Width + childhspace;
							}
							if (e.Height > content.Height)
								content.Height = e.Height;
						}
					}
            
					if (!noWidth)
						loc.X += childhspace;
            
					content.Width = rect.Right - loc.X;

					// move children if stack is too long
					if (AutoWidth)
					{
						// Example: with content from 0 to 50, children 40 and 30 wide and spacing
						// 4, the children land at 10 and -24. So dx is 24 and every visible child
						// moves right by 24.
						int dx = rect.X - right;
						if (dx > 0)
						{
							foreach(Element e in Children)
							{
								if (e.Visible)
								{
									e.Location = new Point(e.Left + dx, e.Top);
								}
							}
						}
					}
				}
        
				// Passes the row's total width and its tallest child's height to SizeToContent.
				SizeToContent(g, false, content);
			}
			else
			{
				// Wrap mode recomputes positions only while the panel is dirty.
				if (IsDirty)
				{
					// laysout the children right next to each other
					Rectangle rect = ContentBounds;
					Point loc = rect.Location;
					Style style = RenderStyle;
					int childhspace = style.ChildSpacing.Width;
					int childvspace = style.ChildSpacing.Height;
					bool rtl = RightToLeft;
					int maxRowHeight = 0;
                    bool newRow = true;

					if (rtl)
						loc.X += rect.Width; 

					foreach(Element e in Children)
					{
						if (!e.Visible)
							continue;

						if (e.IsDirty)
							e.Layout(g);

						// wrap the element

						if (!rtl) // LTR
						{
							// A row breaks only after it holds a positive-width child, so a child
							// wider than the panel still gets a row of its own. Example: with
							// width 100, spacing 4 and widths 60 and 50, the first child sits at 0
							// and moves X to 64. The second would end at 114, so it starts at the
							// left edge on a row lowered by the first row's height plus the
							// vertical spacing.
							if (!newRow)
							{
								if (loc.X + e.Width > (rect.Right))
								{
                                    newRow = true;
									loc.Y += maxRowHeight + childvspace;
									loc.X = rect.X;
									maxRowHeight = 0;
								}
							}

							e.Location = loc;

							if (e.Width > 0)
							{
                                newRow = false;
								maxRowHeight = Math.Max(maxRowHeight, e.Height);

								loc.X += e.Width + childhspace;
							}

						}
						else // RTL
						{
							// Mirrors the left-to-right rule, breaking when a child would start
							// left of the content edge.
							if (!newRow)
							{
								if (loc.X - e.Width < rect.X)
								{
                                    newRow = true;
                                    loc.Y += maxRowHeight + childvspace;
									loc.X = rect.Right;
									maxRowHeight = 0;
								}
							}
							
							e.Location = new Point(loc.X - e.Width, loc.Y);

							if (e.Width > 0)
							{
                                newRow = false;
								maxRowHeight = Math.Max(maxRowHeight, e.Height);
								loc.X -= e.Width + childhspace;
							}
						}
					}
				}
			}
		}
        
		protected override void AlignChildren(Graphics g)
		{
			if (!_wrap)
			{
				if (HasChildren)
				{
					Style style = RenderStyle;
					Rectangle rect = ContentBounds;
					bool rtl = RightToLeft;
        
					// vertical alignment
					Alignment alignment = style.VerticalAlignment;
					// Top needs no pass here, as children are laid out at the top; the other
					// alignments are applied child by child.
					if (alignment != Alignment.Top)
					{
						if (alignment == Alignment.Stretch)
						{
							// stretch children vertically across width of panel
							AlignSpread(g, false);
						}
						else
						{
							for (int i = 0 ; i < Children.Count ; i ++)
							{
								AlignVertically(rect, alignment, i, 1);
							}
						}
					}
        
					// horizontal alignment
					alignment = style.HorizontalAlignment;
					// Left and Right get no horizontal pass. Stretch spreads only a lone child,
					// and any other alignment aligns all children as one group.
					if (alignment != Alignment.Left && alignment != Alignment.Right)
					{
						if (alignment == Alignment.Stretch && Children.Count == 1)
						{
							// stretch children horizontally across width of panel
							AlignSpread(g, true);
						}
						else
						{
							AlignHorizontally(rect, alignment, 0, Children.Count);
						}
					}
				}
			}
			else
			{
				if (HasChildren)
				{
					Style style = RenderStyle;
					Rectangle rect = ContentBounds;
					
					// find first visible
					int iFirst = 0;
					// Wrap mode aligns each row separately. A row ends at a visible child whose
					// Top is greater than the current row's, and the count passed covers every
					// index from the row's first child up to that one, hidden ones included. The
					// last row is aligned after the loop.
					while(iFirst < Children.Count && !Children[iFirst].Visible)
						iFirst++;

					if (iFirst >= Children.Count)
						return;

					Alignment alignment = style.HorizontalAlignment;
					if (alignment != Alignment.Left && alignment != Alignment.Right)
					{
						int rowY = Children[iFirst].Top;
						for (int i = iFirst+1 ; i < Children.Count ; i ++)
						{
							Element e = Children[i];

							if (e.Visible)
							{
								// align by row
								if (e.Top > rowY) 
								{
									AlignHorizontally(rect, alignment, iFirst, i-iFirst);
									iFirst = i;
									rowY = e.Top;
								}
							}
						}

						AlignHorizontally(rect, alignment, iFirst, Children.Count-iFirst);
					}
				}
			}
		}

		/// <summary>
		/// Sets each visible child's height (vertical) or width (horizontal) to the content size
		/// through SetBounds.
		/// </summary>
		private void AlignSpread(Graphics g, bool horizontal)
		{
			Size contentSize = ContentBounds.Size;
			bool rtl = RightToLeft;

			foreach(Element e in Children)
			{
				if (e.Visible)
				{
					Rectangle rect = e.Bounds;
					if (!horizontal)
					{
						rect.Height = contentSize.Height;
					}
					else
					{
						if (!rtl)
							rect.Width = contentSize.Width;
						else
						{
							// adjust width for rtl, RightBounds-Width will be diff
							// than LeftBounds sometimes
							int dWidth = contentSize.Width - rect.Width;
							// Example: content width 100 and child width 30 give dWidth 70. The
							// width becomes 100 and X moves 70 left, which keeps the right edge
							// fixed.
							rect.Width += dWidth;
							rect.X -= dWidth;
						}
					}
        
					e.SetBounds(g, rect);
				}
			}
		}
	}
}

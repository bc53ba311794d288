using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Framework
{
	/// <summary>
	/// Places elements in the cells of a grid. A column or row with a fixed size keeps it; the
	/// others take the size of their largest element, and share what is left when the panel is
	/// wider or taller than that. Each element is stretched over its cell.
	/// </summary>
	public class GridPanel : BasePanel
	{
		#region Nested types

		/// <summary>A grid column.</summary>
		public class Column
		{
			/// <summary>Gets or sets a fixed width; 0 sizes the column to its elements.</summary>
			public int Width { get; set; }
		}

		/// <summary>A grid row.</summary>
		public class Row
		{
			/// <summary>Gets or sets a fixed height; 0 sizes the row to its elements.</summary>
			public int Height { get; set; }
		}

		/// <summary>The columns or rows of a grid.</summary>
		public class LineCollection<T> : List<T> where T : new()
		{
			/// <summary>Appends a new line and returns it.</summary>
			public new T Add()
			{
				var line = new T();
				base.Add(line);
				return line;
			}
		}

		/// <summary>A grid cell, which holds at most one element.</summary>
		public class Cell
		{
			private readonly GridPanel _owner;
			private Element _element;

			internal Cell(GridPanel owner) { _owner = owner; }

			/// <summary>Gets or sets the element in the cell; it becomes a child of the grid.</summary>
			public Element Element
			{
				get { return _element; }
				set
				{
					if (_element != null)
						_owner.Children.Remove(_element);
					_element = value;
					if (value != null)
						_owner.Children.Add(value);
				}
			}
		}

		#endregion

		private readonly Dictionary<Point, Cell> _cells = new Dictionary<Point, Cell>();

		/// <summary>Gets the columns.</summary>
		public LineCollection<Column> Columns { get; } = new LineCollection<Column>();

		/// <summary>Gets the rows.</summary>
		public LineCollection<Row> Rows { get; } = new LineCollection<Row>();

		/// <summary>Gets the cell at a row and a column.</summary>
		public Cell this[int row, int column]
		{
			get
			{
				Cell c;
				var key = new Point(column, row);
				if (!_cells.TryGetValue(key, out c))
					_cells[key] = c = new Cell(this);
				return c;
			}
		}

		protected override void LayoutChildren(Graphics g)
		{
			int[] widths = new int[Columns.Count], heights = new int[Rows.Count];
			for (int i = 0; i < widths.Length; i++)
				widths[i] = Columns[i].Width;
			for (int i = 0; i < heights.Length; i++)
				heights[i] = Rows[i].Height;
			foreach (var kv in _cells)
			{
				Element e = kv.Value.Element;
				if (e == null || !e.Visible || kv.Key.X >= widths.Length || kv.Key.Y >= heights.Length)
					continue;
				if (e.IsDirty)
					e.Layout(g);
				if (Columns[kv.Key.X].Width <= 0)
					widths[kv.Key.X] = Math.Max(widths[kv.Key.X], e.Width);
				if (Rows[kv.Key.Y].Height <= 0)
					heights[kv.Key.Y] = Math.Max(heights[kv.Key.Y], e.Height);
			}
			SizeToContent(g, false, new Size(Sum(widths), Sum(heights)));
			Rectangle r = ContentBounds;
			Share(widths, r.Width, i => Columns[i].Width <= 0);
			Share(heights, r.Height, i => Rows[i].Height <= 0);
			bool rtl = RightToLeft;
			foreach (var kv in _cells)
			{
				Element e = kv.Value.Element;
				if (e == null || !e.Visible || kv.Key.X >= widths.Length || kv.Key.Y >= heights.Length)
					continue;
				int x = Sum(widths, kv.Key.X), y = Sum(heights, kv.Key.Y), w = widths[kv.Key.X];
				e.SetBounds(g, new Rectangle(rtl ? r.Right - x - w : r.X + x, r.Y + y, w, heights[kv.Key.Y]));
			}
		}

		private static int Sum(int[] sizes, int count = int.MaxValue)
		{
			int s = 0;
			for (int i = 0; i < sizes.Length && i < count; i++)
				s += sizes[i];
			return s;
		}

		/// <summary>Spreads the space left over in <paramref name="total"/> evenly over the lines that size to their elements.</summary>
		private static void Share(int[] sizes, int total, Func<int, bool> flexible)
		{
			int n = 0;
			for (int i = 0; i < sizes.Length; i++)
				if (flexible(i))
					n++;
			int extra = total - Sum(sizes);
			for (int i = 0; i < sizes.Length && n > 0 && extra > 0; i++)
				if (flexible(i))
				{
					int d = extra / n--;
					sizes[i] += d;
					extra -= d;
				}
		}
	}
}

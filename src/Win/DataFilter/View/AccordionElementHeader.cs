/*
 * Builds a one-row, two-column header. Cell [0,0] holds an expand/collapse button centered in a
 * RowPanel, and cell [0,1] holds a caption text element. Clicking the button flips Expanded, which
 * raises ExpandedChanged only when the value actually changes. The button has no fixed image.
 * UpdateStyle picks its glyph each time the dynamic style named ExpandButton is resolved, based on
 * the expanded state and on whether the button is pressed or hot, using glyph colors from the
 * theme of the enclosing DataFilterView.
 */
using System;
using System.Drawing;
using C1.Framework;
using C1.Win.DataFilter.Styles;

namespace C1.Win.DataFilter.View
{
	/// <summary>
	/// Represents the accordion element header.
	/// </summary>
	internal class AccordionElementHeader: GridPanel
	{
		#region Ctor

		/// <summary>
		/// Unscaled side of the square expand button; the constructor passes it through
		/// HDPIService.ScaleSize before use.
		/// </summary>
		private const int BUTTON_SIZE = 16;
		
		private HeaderTextElement _headerText;
		private ButtonElement _expandButton;
		/// <summary>
		/// Starts true, so a new header shows the expanded glyph, and assigning true first raises
		/// no event.
		/// </summary>
		private bool _expanded = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="AccordionElementHeader"/> class.
		/// </summary>
		public AccordionElementHeader()
		{
			// The two columns and one row create the cells addressed below as this[row, column]:
			// [0,0] for the button and [0,1] for the text.
			Columns.Add();
			Columns.Add();
			Rows.Add();
			Style = new C1.Framework.Style();

			// The style is created with this header as its owner and named ExpandButton.
			// UpdateStyle matches that same name to supply the glyph image, so the two strings
			// must stay equal.
			_expandButton = new ButtonElement
			{
				Style = new C1.Framework.Style(this)
				{
					Name = "ExpandButton",
					BackImageAlignment = ImageAlignment.Center,
					BackImageScaling = ImageScaling.AutoSize
				},
				Size = HDPIService.ScaleSize(new Size(BUTTON_SIZE, BUTTON_SIZE))
			};

			_expandButton.Click += this.ExpandButton_Click;

			// The centered RowPanel keeps the fixed-size button in the middle of its cell.
			var rowPanel = new RowPanel
			{
				Style = new C1.Framework.Style { VerticalAlignment = Alignment.Center, HorizontalAlignment = Alignment.Center }
			};

			rowPanel.Children.Add(_expandButton);

			this[0, 0].Element = rowPanel;

			_headerText = new HeaderTextElement();
			this[0, 1].Element = _headerText;
		}

		#endregion
		
		#region Properties

		protected Win.DataFilter.Styles.DataFilterTheme Theme
		{
			// Looks up the nearest DataFilterView ancestor on every read, so the header must
			// already sit under such a view.
			get { return ((DataFilterView)GetParentOfType(typeof(DataFilterView))).Theme; }
		}

		/// <summary>
		/// Gets or sets the value that determines whether header is expanded or collapsed.
		/// </summary>
		public bool Expanded
		{
			get
			{
				return _expanded;
			}

			set
			{
				// Assigning the current value does nothing, so ExpandedChanged fires only on real
				// transitions.
				if (value != _expanded)
				{
					_expanded = value;
					OnExpandedChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text value for header.
		/// </summary>
		public string HeaderText
		{
			get
			{
				return _headerText.Text;
			}

			set
			{
				_headerText.Text = value;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Copies the theme's FilterCaption settings onto the header style and widens column 0 to
		/// the button width plus the rendered left and right padding. For example, a 16-pixel
		/// button with 4 pixels of padding on each side gives a 24-pixel column. It then passes the
		/// header's word-wrap setting to the caption.
		/// </summary>
		public void ApplyStyle(DataFilterTheme theme)
		{
			theme.FilterCaption.ApplyToStyle(Style);
			_expandButton.Style.ImageAlignment = ImageAlignment.Center;

			Columns[0].Width = _expandButton.Width + RenderStyle.Padding.Right + RenderStyle.Padding.Left;
			_headerText.Style.WordWrap = Style.WordWrap;

			// Marks the header for re-layout so the new width and style take effect.
			SetDirty();
		}
		
		/// <summary>
		/// Chooses the button image at render time. The Expanded state selects the expanded or
		/// collapsed glyph set; within that set, pressed takes precedence over hot, and normal is
		/// the fallback. The view draws each glyph with the back, border and fore colors from the
		/// matching theme entry.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
		{
			if (ds.Name == "ExpandButton")
			{
				var glyphStyle = Theme.FilterCaption.Glyph;
				DataFilterView view = (DataFilterView)GetParentOfType(typeof(DataFilterView));
				if (Expanded)
				{
					if (targetElement.IsPressed)
						ds.BackImage = view.GetImage(Glyphs.ExpandedPressed, glyphStyle.Expanded.Pressed.BackColor, glyphStyle.Expanded.Pressed.BorderColor, glyphStyle.Expanded.Pressed.ForeColor);
					else if (targetElement.IsHot)
						ds.BackImage = view.GetImage(Glyphs.ExpandedHot, glyphStyle.Expanded.Hot.BackColor, glyphStyle.Expanded.Hot.BorderColor, glyphStyle.Expanded.Hot.ForeColor);
					else
						ds.BackImage = view.GetImage(Glyphs.Expanded, glyphStyle.Expanded.BackColor, glyphStyle.Expanded.BorderColor, glyphStyle.Expanded.ForeColor);
				}
				else
				{
					if (targetElement.IsPressed)
						ds.BackImage = view.GetImage(Glyphs.CollapsedPressed, glyphStyle.Collapsed.Pressed.BackColor, glyphStyle.Collapsed.Pressed.BorderColor, glyphStyle.Collapsed.Pressed.ForeColor);
					else if (targetElement.IsHot)
						ds.BackImage = view.GetImage(Glyphs.CollapsedHot, glyphStyle.Collapsed.Hot.BackColor, glyphStyle.Collapsed.Hot.BorderColor, glyphStyle.Collapsed.Hot.ForeColor);
					else
						ds.BackImage = view.GetImage(Glyphs.Collapsed, glyphStyle.Collapsed.BackColor, glyphStyle.Collapsed.BorderColor, glyphStyle.Collapsed.ForeColor);
				}

				// Returning true reports the style as handled here, so the base implementation
				// runs only for other styles.
				return true;
			}

			return base.UpdateStyle(ds, targetElement);
		}
		#endregion

		#region Events
		public event EventHandler ExpandedChanged;

		/// <summary>
		/// Called from the Expanded setter after the field is stored, so handlers read the new
		/// value.
		/// </summary>
		protected void OnExpandedChanged()
		{
			if (ExpandedChanged != null)
				ExpandedChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Toggles through the property rather than the field, so the event logic stays in one
		/// place.
		/// </summary>
		void ExpandButton_Click(object sender, EventArgs e)
		{
			this.Expanded = !this.Expanded;
		}
		#endregion
	}
}

using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// Shows a text with its style's font and fore colour. An auto-sized text element takes the
	/// size of its text; with a fixed width and WordWrap, the text wraps at that width.
	/// </summary>
	public class TextElement : Element
	{
		private string _text;

		/// <summary>Creates an element without text.</summary>
		public TextElement() { }

		/// <summary>Creates an element showing <paramref name="text"/>.</summary>
		public TextElement(string text) { _text = text; }

		/// <summary>Gets or sets the text.</summary>
		public string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;
					SetDirty(true);
				}
			}
		}

		private static TextFormatFlags GetFlags(Style s)
		{
			TextFormatFlags f = TextFormatFlags.NoPrefix | (s.WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
			if (!s.FontPadding)
				f |= TextFormatFlags.NoPadding;
			if (s.HorizontalAlignment == Alignment.Center)
				f |= TextFormatFlags.HorizontalCenter;
			else if (s.HorizontalAlignment == Alignment.Right)
				f |= TextFormatFlags.Right;
			if (s.VerticalAlignment == Alignment.Center)
				f |= TextFormatFlags.VerticalCenter;
			else if (s.VerticalAlignment == Alignment.Bottom)
				f |= TextFormatFlags.Bottom;
			return f;
		}

		internal override Size MeasureContent(Graphics g)
		{
			if (string.IsNullOrEmpty(_text))
				return Size.Empty;
			Style s = RenderStyle;
			int width = AutoWidth || !s.WordWrap ? int.MaxValue : ContentBounds.Width;
			return TextRenderer.MeasureText(g, _text, s.Font, new Size(width, int.MaxValue), GetFlags(s) & ~TextFormatFlags.EndEllipsis);
		}

		public override void RenderContent(Graphics g, Rectangle r)
		{
			if (string.IsNullOrEmpty(_text))
				return;
			Style s = RenderStyle;
			TextRenderer.DrawText(g, _text, s.Font, r, s.ForeColor, GetFlags(s));
		}
	}
}

using System;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// A clickable row of elements, such as a caption: a left click released over the pressed
	/// button, or Space while it has the focus, clicks it.
	/// </summary>
	public class ButtonElement : RowPanel, IToolTipElement
	{
		/// <summary>Creates a hit-testable button.</summary>
		public ButtonElement()
		{
			HitTestable = true;
		}

		/// <summary>Occurs when the button is clicked.</summary>
		public event EventHandler Click;

		/// <summary>Gets or sets the caption, shown by the button's text element.</summary>
		public string Text
		{
			get { return GetTextElement(false)?.Text; }
			set { GetTextElement(true).Text = value; }
		}

		/// <summary>Gets the tooltip text; none by default.</summary>
		public virtual string ToolTipText => null;

		/// <summary>Returns the child that shows the caption, adding one when <paramref name="create"/> is true.</summary>
		public TextElement GetTextElement(bool create)
		{
			foreach (Element e in Children)
				if (e is TextElement)
					return (TextElement)e;
			if (!create)
				return null;
			var text = new TextElement();
			Children.Add(text);
			return text;
		}

		/// <summary>Called when the button is clicked; raises Click.</summary>
		protected virtual void OnClick() => Click?.Invoke(this, EventArgs.Empty);

		/// <summary>Whether releasing the mouse over the pressed button clicks it.</summary>
		internal virtual bool ClickOnRelease => true;

		public override void OnMouseUp(MouseEventArgs e)
		{
			bool click = IsPressed && IsHot && e.Button == MouseButtons.Left && ClickOnRelease;
			base.OnMouseUp(e);
			if (click)
				OnClick();
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!e.Handled && e.KeyData == Keys.Space)
			{
				OnClick();
				e.Handled = true;
			}
		}
	}
}

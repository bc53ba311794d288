using System;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// Hosts the text box that <see cref="CreateTextBoxControl"/> makes: its Tag is the element,
	/// and its text changes reach <see cref="OnTextChanged"/>.
	/// </summary>
	public class TextBoxElement : ControlHostElement
	{
		/// <summary>Creates the element and its text box.</summary>
		public TextBoxElement()
		{
			TextBox textBox = CreateTextBoxControl();
			textBox.BorderStyle = BorderStyle.None;
			textBox.Tag = this;
			textBox.TextChanged += (s, e) => OnTextChanged(e);
			Control = textBox;
		}

		/// <summary>Gets or sets the text of the text box.</summary>
		public string Text
		{
			get { return Control?.Text; }
			set { if (Control != null) Control.Text = value; }
		}

		/// <summary>Creates the hosted text box.</summary>
		protected virtual TextBox CreateTextBoxControl() => new TextBox();

		/// <summary>Called when the text of the text box changes.</summary>
		public virtual void OnTextChanged(EventArgs e) { }

		/// <summary>Called by the text box on a key press, before it handles the key.</summary>
		public virtual void OnKeyPress(KeyPressEventArgs e) { }

		/// <summary>Called by the text box when a key is released, before it handles the key.</summary>
		public virtual void OnKeyUp(KeyEventArgs e) { }

		/// <summary>Called when the mouse enters the text box; the element becomes hot.</summary>
		public virtual void OnMouseEnter(EventArgs e) => IsHot = true;

		/// <summary>Called when the mouse leaves the text box; the element is no longer hot.</summary>
		public virtual void OnMouseLeave(EventArgs e) => IsHot = false;
	}
}

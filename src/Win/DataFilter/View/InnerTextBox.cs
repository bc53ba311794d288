/*
 * Single-line text box that forwards its key, mouse enter/leave and focus events to the
 * TextBoxElement stored in its Tag before the standard handling runs. When its parent XView
 * manages element focus, it lets that view decide how Tab, Enter and Escape are treated. It starts
 * outside the tab order and accepts neither Tab nor Return, which is why those keys are routed to
 * the view.
 */
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.DataFilter.View
{
	internal class InnerTextBox : TextBox
	{
		public InnerTextBox()
		{
			this.Multiline = false;
			this.AcceptsReturn = false;
			this.AcceptsTab = false;
			this.TabStop = false;
		}

		/// <summary>
		/// The view decides whether Tab, Shift+Tab, Enter or Escape count as input only when the
		/// parent is an XView with HandleElementFocus on. Ctrl+Enter is claimed only by a multiline
		/// box. All other keys, and boxes with other parents, use the standard rule.
		/// </summary>
		protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
		{
			var xView = this.Parent as XView;

			if (xView != null && xView.HandleElementFocus)
			{
				switch (keyData)
				{
					case Keys.Tab:
					case Keys.Tab | Keys.Shift:
						if (!this.AcceptsTab) { return xView.IsInputKey(this, keyData); };
						break;
					case Keys.Enter:
						if (!this.AcceptsReturn) { return xView.IsInputKey(this, keyData); };
						break;
					case Keys.Enter | Keys.Control:
						if (this.Multiline) { return true; }
						break;
					case Keys.Escape:
						return xView.IsInputKey(this, keyData);
				}
			}

			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			var element = this.Tag as TextBoxElement;
			if (element != null)
			{
				element.OnKeyDown(e);
			}

			// Tab is suppressed only after the element has seen the key, so the box does not type
			// a tab character while AcceptsTab is false.
			if (e.KeyData == Keys.Tab || e.KeyData == (Keys.Tab | Keys.Shift))
			{
				if (!this.AcceptsTab)
				{
					e.SuppressKeyPress = true;
				}
			}

			base.OnKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			var element = this.Tag as TextBoxElement;
			if (element != null)
			{
				element.OnKeyPress(e);
			}

			base.OnKeyPress(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			var element = this.Tag as TextBoxElement;
			if (element != null)
			{
				element.OnKeyUp(e);
			}

			base.OnKeyUp(e);
		}

		protected override void OnMouseEnter(System.EventArgs e)
		{
			var element = this.Tag as TextBoxElement;
			if (element != null)
			{
				element.OnMouseEnter(e);
			}

			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			var element = this.Tag as TextBoxElement;
			if (element != null)
			{
				element.OnMouseLeave(e);
			}

			base.OnMouseLeave(e);
		}

		protected override void OnLostFocus(System.EventArgs e)
		{
			var element = this.Tag as TextBoxElement;
			if (element != null)
			{
				element.OnLostFocus(e);
			}

			base.OnLostFocus(e);
		}

		protected override void OnGotFocus(System.EventArgs e)
		{
			var element = this.Tag as TextBoxElement;
			if (element != null)
			{
				element.OnGotFocus(e);
			}

			base.OnGotFocus(e);
		}
	}
}

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// A button with a check glyph in its first child (at CheckBoxIndex); a click toggles
	/// Checked.
	/// </summary>
	public class CheckButtonElement : ButtonElement
	{
		#region Glyph

		/// <summary>The child that shows the check glyph of its parent.</summary>
		private class GlyphElement : Element
		{
			private CheckButtonElement Owner => (CheckButtonElement)Parent;

			private Image GetImage() => Parent is CheckButtonElement && Owner.Children.IndexOf(this) == Owner.CheckBoxIndex ? Owner.GetCheckboxImage() : null;

			internal override Size MeasureContent(Graphics g) => GetImage()?.Size ?? Size.Empty;

			public override void RenderContent(Graphics g, Rectangle r)
			{
				Image img = GetImage();
				if (img != null)
					DrawImage(g, img, r, RenderStyle.ImageAlignment == ImageAlignment.Stretch);
			}
		}

		#endregion

		private static readonly Dictionary<ButtonState, Image> s_glyphs = new Dictionary<ButtonState, Image>();

		private CheckState _checkState;

		/// <summary>Creates the button with its glyph child.</summary>
		public CheckButtonElement()
		{
			Children.Add(new GlyphElement());
		}

		/// <summary>Gets or sets the index of the child that shows the check glyph.</summary>
		public int CheckBoxIndex { get; set; }

		/// <summary>Gets or sets whether the button is checked (Indeterminate counts as checked).</summary>
		public bool Checked
		{
			get { return _checkState != CheckState.Unchecked; }
			set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
		}

		/// <summary>Gets or sets the check state; every change calls OnCheckedChanged.</summary>
		public CheckState CheckState
		{
			get { return _checkState; }
			set
			{
				if (_checkState == value)
					return;
				_checkState = value;
				SetDirty(true);
				OnCheckedChanged();
			}
		}

		/// <summary>Toggles Checked, then raises Click.</summary>
		protected override void OnClick()
		{
			Checked = !Checked;
			base.OnClick();
		}

		/// <summary>Called after the check state changed, by a click or in code.</summary>
		protected virtual void OnCheckedChanged() { }

		/// <summary>Returns the glyph for the current check, pressed and enabled state; it is asked for on every draw.</summary>
		protected virtual Image GetCheckboxImage()
		{
			ButtonState state = (_checkState != CheckState.Unchecked ? ButtonState.Checked : 0) | (IsPressed ? ButtonState.Pushed : 0) | (IsEnabled ? 0 : ButtonState.Inactive);
			bool mixed = _checkState == CheckState.Indeterminate;
			ButtonState key = state | (mixed ? ButtonState.Flat : 0);
			Image img;
			if (!s_glyphs.TryGetValue(key, out img))
			{
				img = new Bitmap(13, 13);
				using (Graphics g = Graphics.FromImage(img))
				{
					if (mixed)
						ControlPaint.DrawMixedCheckBox(g, 0, 0, 13, 13, state);
					else
						ControlPaint.DrawCheckBox(g, 0, 0, 13, 13, state);
				}
				s_glyphs[key] = img;
			}
			return img;
		}
	}
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// Hosts a Windows Forms control: while the element is in a tree shown by an
	/// <see cref="XView"/>, the control is a child of the view, covers the element's content
	/// area and is shown only while the element is visible. An auto-sized element takes the
	/// control's size plus its style's padding, border and margins.
	/// </summary>
	public class ControlHostElement : Element
	{
		private Control _control;
		private bool _syncing;

		/// <summary>Gets or sets the hosted control.</summary>
		public Control Control
		{
			get { return _control; }
			set
			{
				if (_control == value)
					return;
				XView view = View;
				if (_control != null)
				{
					_control.SizeChanged -= Control_SizeChanged;
					if (view != null)
						view.Controls.Remove(_control);
				}
				_control = value;
				if (value != null)
				{
					value.SizeChanged += Control_SizeChanged;
					if (view != null)
						AttachControl(view);
				}
				SetDirty(true);
			}
		}

		/// <summary>Gets or sets whether the font is being pushed to the control, so the change it causes is not handled again.</summary>
		protected bool SettingFont { get; set; }

		/// <summary>Pushes the element's enabled state, font and colours to the control.</summary>
		public virtual void ApplyStyle()
		{
			if (_control == null)
				return;
			_control.Enabled = IsEnabled;
			if (!SettingFont)
			{
				SettingFont = true;
				_control.Font = GetFont(this);
				SettingFont = false;
			}
			_control.ForeColor = Color.FromArgb(255, GetForeColor(this));
			_control.BackColor = Color.FromArgb(255, GetBackColor(this));
		}

		internal override void OnRenderStyleChanged()
		{
			if (View != null)
				ApplyStyle();
		}

		internal override void Attach(XView view, bool attach)
		{
			base.Attach(view, attach);
			if (_control == null)
				return;
			if (attach)
				AttachControl(view);
			else
				view.Controls.Remove(_control);
		}

		private void AttachControl(XView view)
		{
			_control.Visible = IsVisible;
			view.Controls.Add(_control);
			ApplyStyle();
			SyncControl(view);
		}

		internal override Size MeasureContent(Graphics g) => _control?.Size ?? Size.Empty;

		/// <summary>Places the control over the element's content area, once the element is laid out, and shows it while the element is visible.</summary>
		internal void SyncControl(XView view)
		{
			if (_control == null || _control.Parent != view)
				return;
			_syncing = true;
			try
			{
				// An element not laid out yet would squeeze the control, whose size it measures, to nothing.
				Rectangle r = RenderStyle.Insets.Deflate(view.GetBounds(this));
				if (_control.Bounds != r && !IsDirty)
					_control.Bounds = r;
				bool visible = IsVisible;
				if (_control.Visible != visible)
					_control.Visible = visible;
			}
			finally
			{
				_syncing = false;
			}
		}

		private void Control_SizeChanged(object sender, EventArgs e)
		{
			if (!_syncing)
				SetDirty(true);
		}
	}
}

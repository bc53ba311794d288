using System;
using System.Drawing;
using C1.Framework;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;
using C1.Win.Input.Theme.MultiSelect;

namespace C1.Win.Input.Theme.MultiSelect
{
	internal abstract class BaseThemeProvider : IDisposable
	{
		private BaseTheme _defaultTheme;
		private BaseTheme _theme;
		private Font _controlFont;

		/// <summary>
		/// The constructor calls the abstract EmptyTheme, so derived overrides run before their own
		/// constructors.
		/// </summary>
		public BaseThemeProvider()
		{
			_theme = this.EmptyTheme;
			// Theme property changes are forwarded with this provider as sender.
			_theme.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
		}

		public abstract BaseTheme EmptyTheme { get; }

		#region Events

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e) 
		{
			if(PropertyChanged != null)
				PropertyChanged(this, e);
		}

		#endregion

		#region Public members

		public virtual Font ControlFont
		{
			get
			{
				return _controlFont;
			}
			set
			{
				// Font is pushed to both default and current themes so either one renders with it.
				if (_controlFont != value)
				{
					_controlFont = value;
					this.DefaultTheme.SetFont(_controlFont);
					this.CurrentTheme.SetFont(_controlFont);
				}
			}
		}

		public BaseTheme DefaultTheme
		{
			get
			{
				// The default theme is created lazily on first access.
				if (_defaultTheme == null)
					_defaultTheme = this.EmptyTheme;

				return _defaultTheme;
			}
			protected set
			{
				_defaultTheme = value;
			}
		}

		public virtual BaseTheme CurrentTheme
		{
			get
			{
				return _theme;
			}
			set
			{
				_theme = value;
			}
		}

		public void ApplyTheme(C1ThemeProxy tp)
		{
			// A null proxy clears the current theme; the derived providers reset to fresh defaults.
			if (tp == null)
				CurrentTheme = null;
			else
			{
				// Fresh defaults are themed, so a value this theme lacks falls back to the built-in
				// default rather than to an earlier theme's value. The font is set before applying
				// the theme so theme values can build on it.
				this.DefaultTheme = this.EmptyTheme;
				this.DefaultTheme.SetFont(ControlFont);
				this.DefaultTheme.ApplyTheme(tp);

				CurrentTheme = DefaultTheme;
			}
		}

		#endregion

		#region Private members

		// Protected implementation of Dispose pattern. 
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Free managed resources.
				if (_theme != null)
				{
					// The current theme is subscribed, at construction or by the derived
					// CurrentTheme setters, so it is unhooked before it is disposed.
					_theme.PropertyChanged -= new PropertyChangedEventHandler(OnPropertyChanged);
					_theme.Dispose();
				}
			}
		}

		// Dispose method for users.
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}

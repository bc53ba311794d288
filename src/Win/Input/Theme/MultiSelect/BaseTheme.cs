/*
 * Keeps a theme's styles in a collection keyed by style name, and raises PropertyChanged when a
 * style is replaced or when a stored style or one of its state sub-styles changes. Styles enter
 * through SetStyle as clones, are subscribed to on entry and unsubscribed on replacement or
 * disposal. FiresEvent lets callers batch several changes and announce them once. Copying a theme
 * clones every style of the prototype into a fresh collection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.C1Themes.Shared;

namespace C1.Win.Input.Theme.MultiSelect
{
	internal class StyleCollection : KeyedCollection<string, Style>
	{
        /// <summary>
        /// Exposes the protected replace-at-index so SetStyle can swap a style without changing its
        /// position.
        /// </summary>
        internal void SetItem(int index, Style item)
		{
			base.SetItem(index, item);
		}

		protected override string GetKeyForItem(Style style)
		{
			// The key is the name at insertion time, which is why PrepareStyle renames a clone
			// before it is added.
			return style.Name;
		}
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class BaseTheme : IDisposable
	{
		private StyleCollection _items;
		private BaseThemeProvider _themeProvider;

		#region events
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Events are dropped, not queued, while FiresEvent is false, so a batch raises a
			// single change afterward.
			if (_firesEvent && PropertyChanged != null)
				PropertyChanged(sender, e);
		}

		private void OnStyleChanged(object sender, EventArgs e)
		{
			if (_firesEvent && PropertyChanged != null)
				PropertyChanged(sender, new PropertyChangedEventArgs(((Style)sender).Name));
		}
		#endregion

		#region constructors
		private bool _firesEvent = true;

		public BaseTheme()
		{
			_items = new StyleCollection();
		}

		public BaseTheme(BaseTheme prototype)
		{
			// This constructor doesn't create the collection itself; CloneProperties builds it.
			ThemeProvider = prototype.ThemeProvider;
			CloneProperties(prototype);
		}

		internal BaseTheme(BaseThemeProvider provider)
		{
			if (provider == null)
				throw new NullReferenceException("ThemeProvider is null!");
			_items = new StyleCollection();
			_themeProvider = provider;
		}

		internal BaseTheme(BaseTheme prototype, BaseThemeProvider provider)
		{
			ThemeProvider = provider;
			CloneProperties(prototype);
		}
		#endregion

		#region properties
		internal bool FiresEvent
		{
			get { return _firesEvent; }
			set { _firesEvent = value; }
		}

		internal BaseThemeProvider ThemeProvider
		{
			get { return _themeProvider; }
			set { _themeProvider = value; }
		}
		#endregion

		#region methods
		public abstract void Reset();
		internal abstract bool IsDefault { get; }
		internal abstract void ApplyTheme(C1ThemeProxy tp);

        internal Style Clone(Style style)
		{
			// Events are off during the copy, and the clone is then detached from OnStyleChanged,
			// so it starts unsubscribed until PrepareStyle attaches it.
			_firesEvent = false;
			Style clone = style.Clone();
			_firesEvent = true;
			UnsubscribeOnStyleChanged(clone);
			return clone;
		}

		internal StyleCollection Items
		{
			get { return _items; }
		}

		internal void CloneProperties(BaseTheme prototype)
		{
			_items = new StyleCollection();
			foreach (Style item in prototype.Items)
				SetStyle(Clone(item), item.Name);
		}

		protected Style GetStyle(string name)
		{
			try
			{
				// A missing name yields null instead of an exception.
				return _items[name];
			}
			catch (System.Collections.Generic.KeyNotFoundException)
			{
				return null;
			}
		}

		protected void SetStyle(Style value, string name)
		{
            // Null is ignored, and setting the same stored instance again changes nothing and
            // raises no event.
            if (value != null)
			{
				if (_items.Contains(name))
				{
					Style style = _items[name];
					if (!ReferenceEquals(value, style))
					{
						UnsubscribeOnStyleChanged(style);
						// The incoming style is cloned, so later edits to the caller's object
						// don't reach the theme.
						_items.SetItem(_items.IndexOf(style), PrepareStyle(value, name));
						OnPropertyChanged(this, new PropertyChangedEventArgs(name));
					}
				}
				else
				{
					_items.Add(PrepareStyle(value, name));
					OnPropertyChanged(this, new PropertyChangedEventArgs(name));
				}
			}
		}

		private Style PrepareStyle(Style value, string name)
		{
			Style clone = Clone(value);
			clone.Name = name;
			SubscribeOnStyleChanged(clone);
			return clone;
		}

		internal virtual void SetFont(Font font) { }

		protected virtual void SubscribeOnStyleChanged(Style item)
		{
			item.StyleChanged += OnStyleChanged;
			// State sub-styles are optional; each one present forwards its own changes under its
			// own name.
			if (item.Hot != null)
				item.Hot.StyleChanged += OnStyleChanged;
			if (item.Pressed != null)
				item.Pressed.StyleChanged += OnStyleChanged;
			if (item.HotPressed != null)
				item.HotPressed.StyleChanged += OnStyleChanged;
			if (item.Disabled != null)
				item.Disabled.StyleChanged += OnStyleChanged;
		}

		protected virtual void UnsubscribeOnStyleChanged(Style item)
		{
			item.StyleChanged -= OnStyleChanged;
			if (item.Hot != null)
				item.Hot.StyleChanged -= OnStyleChanged;
			if (item.Pressed != null)
				item.Pressed.StyleChanged -= OnStyleChanged;
			if (item.HotPressed != null)
				item.HotPressed.StyleChanged -= OnStyleChanged;
			if (item.Disabled != null)
				item.Disabled.StyleChanged -= OnStyleChanged;
		}
		#endregion

        #region Theme
        protected virtual string ComponentType
        {
            get { return null; }
        }
        #endregion

        #region IDisposable Members
        protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (Style s in _items)
					UnsubscribeOnStyleChanged(s);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
        }
        #endregion
    }
}

using System;
using System.ComponentModel;
using C1.DataFilter;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Styles;

namespace C1.Win.DataFilter.View
{
	/// <summary>
	/// One item of the accordion: the filter's header above a body that holds the filter's element.
	/// Header text, header visibility and the expanded state follow the filter, and the header's
	/// expand button sets the filter's Expanded.
	/// </summary>
	internal class AccordionElement : ColumnPanel
	{
		#region Fields

		private readonly Filter _filter;
		private readonly AccordionElementHeader _header;
		private readonly ColumnPanel _body;
		private Element _filterElement;
		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="AccordionElement"/> class.
		/// </summary>
		public AccordionElement(Filter filter)
		{
			_filter = filter;
			Style = new C1.Framework.Style { HorizontalAlignment = Alignment.Stretch };
			_header = new AccordionElementHeader
			{
				HeaderText = filter.HeaderText,
				Visible = filter.ShowHeader,
				Expanded = filter.Expanded
			};
			_header.ExpandedChanged += Header_ExpandedChanged;
			Children.Add(_header);
			_body = new ColumnPanel { Style = new C1.Framework.Style { HorizontalAlignment = Alignment.Stretch } };
			Children.Add(_body);
			_filter.PropertyChanged += Filter_PropertyChanged;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the filter shown by this item.
		/// </summary>
		public Filter Filter => _filter;

		/// <summary>
		/// Gets or sets the element that edits the filter; it is shown in the body.
		/// </summary>
		public Element FilterElement
		{
			get { return _filterElement; }
			set
			{
				if (_filterElement != null)
					_body.Children.Remove(_filterElement);
				_filterElement = value;
				if (value != null)
					_body.Children.Add(value);
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Shows the body when the filter is expanded and hides it when collapsed.
		/// </summary>
		public void UpdateExpandedState()
		{
			_header.Expanded = _filter.Expanded;
			_body.Visible = _filter.Expanded;
			if (_filterElement != null)
				_filterElement.Visible = _filter.Expanded;
		}

		/// <summary>
		/// Styles the header, the body and the filter's element with the provider's current theme;
		/// a filter element that hosts a themed control gets the applied theme object too.
		/// </summary>
		public void ApplyStyle(BaseThemeProvider provider, bool themeApplied)
		{
			var theme = (DataFilterTheme)provider.CurrentTheme;
			_header.ApplyStyle(theme);
			theme.Filter.ApplyToStyle(_body.Style);
			(_filterElement as IFilterWithStyle)?.ApplyStyle(theme);
			if (themeApplied)
				(_filterElement as IFilterWithTheme)?.ApplyTheme(provider);
			SetDirty(true);
		}

		private void Header_ExpandedChanged(object sender, EventArgs e)
		{
			_filter.Expanded = _header.Expanded;
		}

		private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "HeaderText":
					_header.HeaderText = _filter.HeaderText;
					break;
				case "ShowHeader":
					_header.Visible = _filter.ShowHeader;
					break;
				case "Expanded":
					UpdateExpandedState();
					break;
			}
		}
		#endregion
	}
}

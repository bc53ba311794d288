/*
 * Shows a BoolFilter as a check box and keeps the two in step in both directions. Filter changes
 * to Text or Value update the box, and a change to Checked is written back to the filter's Value.
 * The tooltip comes from the enclosing DataFilterView raising BeforeTooltipShow with the filter
 * and its current value; the result is empty if a handler cancels or if there is no such view.
 */
using System.Collections.Generic;
using System.ComponentModel;
using C1.DataFilter;
using C1.Framework;

namespace C1.Win.DataFilter.View
{
	/// <summary>
	/// Represents the element for <see cref="BoolFilter"/> editing.
	/// </summary>
	internal class BoolFilterElement : CheckBoxElement, IFilterWithStyle, IFocusContainer
	{
		#region Fields

		private BoolFilter _filter;
		#endregion

		#region Ctor

		/// <summary>
		/// Creates a new instance of <see cref="BoolFilterElement"/>.
		/// </summary>
		public BoolFilterElement(BoolFilter filter)
		{
			_filter = filter;
			Text = filter.Text;
			Checked = filter.Value;
			filter.PropertyChanged += Filter_PropertyChanged;

			HitTestable = true;
			Focusable = true;
		}

		/// <summary>
		/// Only the Text and Value property names are mirrored; all others are ignored.
		/// </summary>
		void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "Text":
					Text = _filter.Text;
					break;
				case "Value":
					Checked = _filter.Value;
					break;
			}
		}
		#endregion

		#region IToolTipElement
		public override string ToolTipText
		{
			get
			{
				var view = (DataFilterView)this.GetParentOfType(typeof(DataFilterView));
				if (view != null)
				{
					var e = new BeforeTooltipShowEventArgs(_filter, _filter.Value);
					view.RaiseBeforeTooltipShow(e);

					if (e.Cancel)
						return string.Empty;

					return e.ToolTip;
				}

				return string.Empty;
			}
		}
		#endregion

		/// <summary>
		/// Writes the new check state into the filter. When the change came from
		/// Filter_PropertyChanged, the filter already holds that value.
		/// </summary>
		protected override void OnCheckedChanged()
		{
			base.OnCheckedChanged();
			_filter.Value = Checked;
		}



		/// <summary>
		/// The check box is its own single focus target.
		/// </summary>
		public List<Element> GetFocusableElements()
		{
			return new List<Element>() { this };
		}
	}
}

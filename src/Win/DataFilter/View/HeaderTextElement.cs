/*
 * Caption text for an accordion header. Its tooltip comes from the Filter of the enclosing
 * AccordionElement. A null or empty filter tooltip means no tooltip; otherwise the enclosing
 * DataFilterView raises BeforeTooltipShow so handlers can replace or cancel it.
 */
using C1.DataFilter;
using C1.Framework;

namespace C1.Win.DataFilter.View
{
	internal class HeaderTextElement : TextElement, IToolTipElement
	{
		public HeaderTextElement()
		{
			Style = new C1.Framework.Style();
			HitTestable = true;
		}

		#region IToolTipElement
		public string ToolTipText
		{
			get
			{
				var accordionElement = (AccordionElement)GetParentOfType(typeof(AccordionElement));

				var toolTip = accordionElement.Filter.ToolTip;

				if (!string.IsNullOrEmpty(toolTip))
				{
					var view = (DataFilterView)GetParentOfType(typeof(DataFilterView));

					// The filter tooltip is passed both as the event value and as the initial
					// ToolTip, so it is returned unchanged when no handler edits it.
					var e = new BeforeTooltipShowEventArgs(accordionElement.Filter, accordionElement.Filter.ToolTip) { ToolTip = accordionElement.Filter.ToolTip };
					view.RaiseBeforeTooltipShow(e);

					if (e.Cancel)
						return string.Empty;

					return e.ToolTip;
				}

				return string.Empty;
			}
		}
		#endregion
	}
}

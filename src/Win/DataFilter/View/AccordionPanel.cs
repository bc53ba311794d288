using C1.Framework;
using C1.Win.C1Themes;

namespace C1.Win.DataFilter.View
{
	/// <summary>
	/// Represents accordion element.
	/// </summary>
	internal class AccordionPanel : ColumnPanel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AccordionPanel"/> class.
		/// </summary>
		public AccordionPanel()
		{
			// Stretch makes every section fill the panel width.
			Style = new C1.Framework.Style { HorizontalAlignment = Alignment.Stretch };
		}

		/// <summary>
		/// Gets the number of elements in the children collection.
		/// </summary>
		public int Count
		{
			get { return Children.Count; }
		}

		/// <summary>
		/// Applies the style elements with the current settings from theme provider.
		/// </summary>
		public void ApplyStyle(BaseThemeProvider provider, bool themeApplied)
		{
			// Every child is cast to AccordionElement, so any other child type throws
			// InvalidCastException here.
			foreach (AccordionElement elem in Children)
				elem.ApplyStyle(provider, themeApplied);
		}

		/// <summary>
		/// Inserts element into a collection.
		/// </summary>
		/// <param name="element">Element to be placed into a collection.</param>
		/// <param name="position">Position where the element should be inserted into the collection.</param>
		public void Insert(AccordionElement element, int position)
		{
			this.Children.Insert(position, element);
		}

		/// <summary>
		/// Moves the element to particular location in a collection.
		/// </summary>
		/// <param name="element">Element to be moved.</param>
		/// <param name="index">New position of the element.</param>
		public void MoveTo(AccordionElement element, int index)
		{
			// An index at or past Count, or equal to the current index, leaves the order
			// unchanged. Because the element is removed before it is inserted, the index is its
			// position in the final order: moving A to 2 in [A,B,C] gives [B,C,A].
			if (index < Children.Count && index != Children.IndexOf(element))
			{
				Children.Remove(element);
				Children.Insert(index, element);
			}
		}

		/// <summary>
		/// Removes the element from inner collection.
		/// </summary>
		/// <param name="index">index of the element to be removed.</param>
		public void Remove(int index)
		{
			Children.RemoveAt(index);
		}

		/// <summary>
		/// Clears collection.
		/// </summary>
		public void Clear()
		{
			Children.Clear();
		}
	}
}

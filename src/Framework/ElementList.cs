using System.Collections;
using System.Collections.Generic;

namespace C1.Framework
{
	/// <summary>
	/// The ordered children of an element. Adding a child makes the owner its parent; removing
	/// it takes it, and any control it hosts, out of the view.
	/// </summary>
	public class ElementList : IEnumerable<Element>
	{
		private readonly Element _owner;
		private readonly List<Element> _items = new List<Element>();

		internal ElementList(Element owner)
		{
			_owner = owner;
		}

		/// <summary>Gets the number of children.</summary>
		public int Count => _items.Count;

		/// <summary>Gets the child at an index.</summary>
		public Element this[int index] => _items[index];

		/// <summary>Adds a child at the end.</summary>
		public void Add(Element element) => Insert(_items.Count, element);

		/// <summary>Inserts a child at an index; an element that has a parent leaves it first.</summary>
		public void Insert(int index, Element element)
		{
			element.Parent?.Children.Remove(element);
			element.Parent = _owner;
			_items.Insert(index, element);
			XView view = _owner.View;
			if (view != null)
				element.Attach(view, true);
			_owner.SetDirty(true);
		}

		/// <summary>Removes a child; null or an element that is not a child is ignored.</summary>
		public void Remove(Element element)
		{
			int i = element == null ? -1 : _items.IndexOf(element);
			if (i >= 0)
				RemoveAt(i);
		}

		/// <summary>Removes the child at an index.</summary>
		public void RemoveAt(int index)
		{
			Element element = _items[index];
			XView view = _owner.View;
			if (view != null)
			{
				view.OnElementRemoved(element);
				element.Attach(view, false);
			}
			_items.RemoveAt(index);
			element.Parent = null;
			_owner.SetDirty(true);
		}

		/// <summary>Removes all children.</summary>
		public void Clear()
		{
			for (int i = _items.Count - 1; i >= 0; i--)
				RemoveAt(i);
		}

		/// <summary>Returns the index of a child, or -1.</summary>
		public int IndexOf(Element element) => _items.IndexOf(element);

		/// <summary>Returns the children as an array.</summary>
		public Element[] ToArray() => _items.ToArray();

		public IEnumerator<Element> GetEnumerator() => _items.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
	}
}

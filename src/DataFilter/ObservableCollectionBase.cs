using System;
using System.Collections.ObjectModel;

namespace C1.DataFilter
{
	/// <summary>
	/// Represents the auxilary <see cref="ObservableCollection{T}"/> used by <see cref="FilterCollection"/>
	/// </summary>
	/// <typeparam name="T">Type of an item that will be stored in the collection.</typeparam>
	public class ObservableCollectionBase<T> : ObservableCollection<T>
	{
		public event EventHandler CollectionResetting;
		private void OnCollectionResetting(EventArgs e)
		{
			CollectionResetting?.Invoke(this, e);
		}

		/// <summary>
		/// Raised before base.ClearItems so listeners can still enumerate the old items; the Reset
		/// notification that follows carries none.
		/// </summary>
		protected override void ClearItems()
		{
			OnCollectionResetting(EventArgs.Empty);
			base.ClearItems();
		}

	}
}

/*
 * Collection of Filter objects that signals before it is cleared.
 */
namespace C1.DataFilter
{
	public class FilterCollection : ObservableCollectionBase<Filter>
	{
		public FilterCollection()
		{

		}
	}
}

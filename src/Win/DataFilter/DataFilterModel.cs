using C1.DataFilter;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.DataFilter
{
    /// <summary>
    /// The model of the data filter control: it generates the Win filters and filters its
    /// <see cref="DataFilterModelBase.View"/>, a list a grid can bind to.
    /// </summary>
    internal class DataFilterModel : DataFilterModelBase
    {
        protected override FilterInitializerBase GetFilterInitializer(PropertyDescriptor property)
        {
            return new FilterInitializer(property);
        }

        /// <summary>
        /// A list source (a DataTable, a DataSet) gives its list, and MemberPath a list or a property of
        /// the source; a MemberPath the source lacks is ignored.
        /// </summary>
        protected override object GetItemsSource()
        {
            if (ListBindingHelper.GetListItemProperties(ItemsSource).Find(MemberPath, true) == null)
                return ListBindingHelper.GetList(ItemsSource);
            return ListBindingHelper.GetList(ItemsSource, MemberPath);
        }

        /// <summary>
        /// The properties of the list's items, the columns of a table's rows included.
        /// </summary>
        protected override PropertyDescriptorCollection GetSourceProperties()
        {
            return ListBindingHelper.GetListItemProperties(GetItemsSource());
        }
    }
}

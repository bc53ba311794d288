using C1.DataFilter;
using System.ComponentModel;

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
    }
}

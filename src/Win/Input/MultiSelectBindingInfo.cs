namespace C1.Win.Input
{
    using System.ComponentModel;
    using C1.Win.Input.Localization;

    /// <summary>
    /// Binding information of a C1MultiSelect: the drop-down list's data and the tags' data.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MultiSelectBindingInfo : CheckListBindingInfo
    {
        private object _tagsDataSource;
        private string _tagsMemberPath = string.Empty;

        internal MultiSelectBindingInfo() { }

        /// <summary>
        /// Gets or sets the list whose items are shown as tags.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1MultiSelect.TagsDataSource", "Gets or sets the list whose items are shown as tags.")]
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public object TagsDataSource
        {
            get { return _tagsDataSource; }
            set { SetField(ref _tagsDataSource, value, nameof(TagsDataSource)); }
        }

        /// <summary>
        /// Gets or sets the path to the value of a tags list item that is shown as its tag.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1MultiSelect.TagsMemberPath", "Gets or sets the path to the value of a tags list item that is shown as its tag.")]
        [DefaultValue("")]
        public string TagsMemberPath
        {
            get { return _tagsMemberPath; }
            set { SetField(ref _tagsMemberPath, value, nameof(TagsMemberPath)); }
        }
    }
}

namespace C1.Win.Input
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using C1.Win.Input.Localization;

    /// <summary>
    /// Binding information for the tags of a tag editor.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TagEditorBindingInfo : INotifyPropertyChanged
    {
        private object _dataSource;
        private string _displayMemberPath = string.Empty;

        internal TagEditorBindingInfo() { }

        /// <summary>
        /// Gets or sets the list whose items are shown as tags.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1TagEditor.DataSource", "Gets or sets the list whose items are shown as tags.")]
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return _dataSource; }
            set { SetField(ref _dataSource, value, nameof(DataSource)); }
        }

        /// <summary>
        /// Gets or sets the path to the value of a list item that is shown as its tag.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1TagEditor.DisplayMemberPath", "Gets or sets the path to the value of a list item that is shown as its tag.")]
        [DefaultValue("")]
        public string DisplayMemberPath
        {
            get { return _displayMemberPath; }
            set { SetField(ref _displayMemberPath, value, nameof(DisplayMemberPath)); }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void SetField<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

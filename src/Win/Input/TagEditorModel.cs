/*
 * Holds a tag editor's display settings, its tag collection and the list the tags are bound to.
 * Every setting goes through SetField, which raises PropertyChanged only when the value actually
 * changes. RefreshBinding turns the bound list into tag texts, reading each item through
 * DisplayMemberPath, and replaces all the tags in a single reset.
 */
namespace C1.Win.Input
{
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// The settings and tags of a tag editor, and the list its tags are bound to.
    /// </summary>
    internal class TagEditorModel : INotifyPropertyChanged
    {
        private DisplayMode _displayMode = DisplayMode.Tag;
        private string _placeholder = string.Empty;
        private string _separator = ",";
        private bool _showRemoveButton = true;
        private bool _tagWrap;
        private string _headerFormat = "{count} items selected";
        private int _maxHeaderItems = -1;
        private IList _dataSource;
        private string _displayMemberPath = string.Empty;

        public TagEditorModel()
        {
            Tags = new TagCollection();
        }

        public TagCollection Tags { get; private set; }

        public DisplayMode DisplayMode
        {
            get { return _displayMode; }
            set { SetField(ref _displayMode, value, "DisplayMode"); }
        }

        public string Placeholder
        {
            get { return _placeholder; }
            set { SetField(ref _placeholder, value, "Placeholder"); }
        }

        public string Separator
        {
            get { return _separator; }
            set { SetField(ref _separator, value, "Separator"); }
        }

        public bool ShowRemoveButton
        {
            get { return _showRemoveButton; }
            set { SetField(ref _showRemoveButton, value, "ShowRemoveButton"); }
        }

        public bool TagWrap
        {
            get { return _tagWrap; }
            set { SetField(ref _tagWrap, value, "TagWrap"); }
        }

        public string HeaderFormat
        {
            get { return _headerFormat; }
            // A null value is stored as an empty string, so readers never see null;
            // DisplayMemberPath does the same.
            set { SetField(ref _headerFormat, value ?? string.Empty, "HeaderFormat"); }
        }

        public int MaxHeaderItems
        {
            get { return _maxHeaderItems; }
            set { SetField(ref _maxHeaderItems, value, "MaxHeaderItems"); }
        }

        /// <summary>
        /// The bound list, handed in by the data source; null when the tags are not bound.
        /// </summary>
        public IList DataSource
        {
            get { return _dataSource; }
            set { SetField(ref _dataSource, value, "DataSource"); }
        }

        public string DisplayMemberPath
        {
            get { return _displayMemberPath; }
            set { SetField(ref _displayMemberPath, value ?? string.Empty, "DisplayMemberPath"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Refills the tags from the bound list, each item through DisplayMemberPath.
        /// </summary>
        public void RefreshBinding()
        {
            // With no bound list the tags are left as they are, so tags added by hand survive a
            // refresh.
            if (_dataSource == null)
                return;
            // ToArray reads every item before Reset clears the tags, so an exception from a
            // property getter leaves the old tags in place. Reset then raises a single Reset
            // notification rather than one event per tag.
            Tags.Reset(_dataSource.Cast<object>().Select(GetDisplayValue).ToArray());
        }

        private object GetDisplayValue(object item)
        {
            // A null item, or an empty path, uses the item itself; Reset then stores that item's
            // ToString text, or null.
            if (item == null || string.IsNullOrEmpty(_displayMemberPath))
                return item;
            // The lookup is by one property name with case ignored, so the path "name" matches a
            // Name property. If no property matches, the tag becomes null.
            var property = TypeDescriptor.GetProperties(item).Find(_displayMemberPath, true);
            return property != null ? property.GetValue(item) : null;
        }

        private void SetField<T>(ref T field, T value, string propertyName)
        {
            // Equal values return before the event fires, so assigning the current value raises no
            // PropertyChanged.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

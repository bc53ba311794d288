namespace C1.Win.Input
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using C1.Win.C1Input;

    /// <summary>
    /// The settings of a C1MultiSelect, and the link between its tags and the selection of its
    /// drop-down list: each side's change reaches the other once, and never comes back. It also
    /// fills and filters the suggestion list and completes typed text from the items.
    /// </summary>
    internal class MultiSelectViewModel : INotifyPropertyChanged
    {
        #region Fields

        private readonly C1CheckList _checkList;
        private readonly C1CheckList _autoSuggestCheckList;
        private AutoCompleteMode _autoCompleteMode = AutoCompleteMode.None;
        private AutoSuggestMode _autoSuggestMode = AutoSuggestMode.None;
        private DisplayMode _displayMode = DisplayMode.Tag;
        private string _headerFormat = "{count} items selected";
        private int _maxHeaderItems = -1;
        private string _placeholder = string.Empty;
        private string _separator = ",";
        private bool _showDropDownButton = true;
        private bool _showRemoveButton = true;
        private bool _tagWrap;
        private object _tagsDataSource;
        private string _tagsMemberPath = string.Empty;

        // The selection changes that the tags themselves caused, so they are not sent back as
        // tags; while a selection change is being sent to the tags, tag changes are not sent back.
        private readonly List<NotifyCollectionChangedAction> _fromTags = new List<NotifyCollectionChangedAction>();
        private bool _toTags;

        #endregion

        #region Ctor

        public MultiSelectViewModel(C1CheckList checkList, C1CheckList autoSuggestCheckList)
        {
            _checkList = checkList;
            _autoSuggestCheckList = autoSuggestCheckList;
            _checkList.SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
            _checkList.Items.CollectionChanged += Items_CollectionChanged;
            _autoSuggestCheckList.SelectionChanged += AutoSuggestCheckList_SelectionChanged;
        }

        #endregion

        #region Settings

        public AutoCompleteMode AutoCompleteMode
        {
            get { return _autoCompleteMode; }
            set { SetField(ref _autoCompleteMode, value, "AutoCompleteMode"); }
        }

        public AutoSuggestMode AutoSuggestMode
        {
            get { return _autoSuggestMode; }
            set { SetField(ref _autoSuggestMode, value, "AutoSuggestMode"); }
        }

        public DisplayMode DisplayMode
        {
            get { return _displayMode; }
            set { SetField(ref _displayMode, value, "DisplayMode"); }
        }

        public string HeaderFormat
        {
            get { return _headerFormat; }
            set { SetField(ref _headerFormat, value ?? string.Empty, "HeaderFormat"); }
        }

        public int MaxHeaderItems
        {
            get { return _maxHeaderItems; }
            set { SetField(ref _maxHeaderItems, value, "MaxHeaderItems"); }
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

        public bool ShowDropDownButton
        {
            get { return _showDropDownButton; }
            set { SetField(ref _showDropDownButton, value, "ShowDropDownButton"); }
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

        public object TagsDataSource
        {
            get { return _tagsDataSource; }
            set { SetField(ref _tagsDataSource, value, "TagsDataSource"); }
        }

        public string TagsMemberPath
        {
            get { return _tagsMemberPath; }
            set { SetField(ref _tagsMemberPath, value, "TagsMemberPath"); }
        }

        #endregion

        #region Selection and tags

        /// <summary>
        /// The selected items of the drop-down list, oldest first.
        /// </summary>
        public C1CheckListItem[] SelectedItems
        {
            get { return _checkList.SelectedItems.ToArray(); }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public void AddTagToSelection(string tag)
        {
            FromTags(() => _checkList.AddTagToSelection(tag), NotifyCollectionChangedAction.Add);
        }

        public void RemoveTagFromSelection(string tag)
        {
            FromTags(() => _checkList.RemoveTagFromSelection(tag), NotifyCollectionChangedAction.Remove);
        }

        public void ReplaceTagInSelection(string oldTag, string newTag)
        {
            FromTags(() => _checkList.ReplaceTagInSelection(oldTag, newTag), NotifyCollectionChangedAction.Remove, NotifyCollectionChangedAction.Add);
        }

        public void ResetTagsInSelection(string[] tags)
        {
            FromTags(() => _checkList.ResetTagsInSelection(tags), NotifyCollectionChangedAction.Remove, NotifyCollectionChangedAction.Add);
        }

        /// <summary>
        /// Changes the selection for a tag change. The selection changes of the kinds given
        /// stand for the tag change and go no further; any other (a single-selection list
        /// dropping its earlier item for the new one) still reaches the tags.
        /// </summary>
        private void FromTags(Action change, params NotifyCollectionChangedAction[] actions)
        {
            if (_toTags)
                return;
            _fromTags.AddRange(actions);
            try
            {
                change();
            }
            finally
            {
                _fromTags.Clear();
            }
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_fromTags.Contains(e.Action))
                return;
            _toTags = true;
            try
            {
                CollectionChanged?.Invoke(this, e);
            }
            finally
            {
                _toTags = false;
            }
        }

        #endregion

        #region Auto-complete and auto-suggest

        public event AutoCompletingEventHandler AutoCompleting;

        /// <summary>
        /// Filters the suggestion list by the typed text when AutoCompleteMode suggests (items that
        /// start with it, or contain it with AutoSuggestMode.Contains), and offers the first
        /// unselected item that starts with it when AutoCompleteMode appends. Cancelled when
        /// there is neither.
        /// </summary>
        public void HandleAutoCompleting(AutoCompletingEventArgs e)
        {
            string text = e.Candidate;
            bool suggest = _autoCompleteMode == AutoCompleteMode.Suggest || _autoCompleteMode == AutoCompleteMode.SuggestAppend;
            bool append = _autoCompleteMode == AutoCompleteMode.Append || _autoCompleteMode == AutoCompleteMode.SuggestAppend;
            bool found = false;
            if (!string.IsNullOrEmpty(text))
            {
                if (suggest)
                    found = _autoSuggestCheckList.FilterItems(text, _checkList.Items, _autoSuggestMode != AutoSuggestMode.Contains);
                if (append)
                {
                    C1CheckListItem item = _checkList.FindNotSelectedItem(text, true);
                    if (item != null)
                    {
                        e.CompleteText = text + item.GetText().Substring(text.Length);
                        found = true;
                    }
                }
            }
            e.Cancel = !found;
            e.Handled = true;
            AutoCompleting?.Invoke(this, e);
        }

        /// <summary>
        /// The suggestion list holds a copy of each item of the drop-down list, in the same order.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _autoSuggestCheckList.Items.Clear();
            _autoSuggestCheckList.Items.AddRange(_checkList.Items.Select(item => new C1CheckListItem(item.Value)).ToArray());
        }

        /// <summary>
        /// A picked suggestion selects its item of the drop-down list, which places its tag, and
        /// closes the suggestions.
        /// </summary>
        private void AutoSuggestCheckList_SelectionChanged(object sender, EventArgs e)
        {
            C1CheckListItem picked = _autoSuggestCheckList.SelectedItem;
            if (picked == null)
                return;
            int index = _autoSuggestCheckList.Items.IndexOf(picked);
            _autoSuggestCheckList.UnselectAll();
            _checkList.Items[index].Selected = true;
            AutoCompleting?.Invoke(this, new AutoCompletingEventArgs(picked.GetText()) { Cancel = true });
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        private void SetField<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}

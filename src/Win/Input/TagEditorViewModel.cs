/*
 * Sits between a tag editor's model and its view, passing on the model's property and
 * tag-collection notifications with itself as sender, and turning edits into changes on the
 * model's Tags. It also tracks two positions: AddingTagIndex, an insertion point, and
 * EditingTagIndex, the tag being edited, where -1 means none. Setting either one to a real index
 * clears the other, and PlaceTag commits text to whichever is active.
 */
namespace C1.Win.Input
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;

    internal class TagEditorViewModel : INotifyPropertyChanged, INotifyCollectionChanged, IDisposable
    {
        private TagEditorModel _tagEditorModel = null;
        /// <summary>
        /// -1 means no insertion point. Otherwise it is the index at which PlaceTag inserts.
        /// </summary>
        private int _addingTagIndex = -1;
        /// <summary>
        /// -1 means no tag is being edited. Otherwise it is the index that PlaceTag overwrites or
        /// removes.
        /// </summary>
        private int _editingTagIndex = -1;

        public TagEditorViewModel(TagEditorModel tagEditorModel)
        {
            _tagEditorModel = tagEditorModel;
            _tagEditorModel.PropertyChanged += _tagEditorModel_PropertyChanged;
            _tagEditorModel.Tags.CollectionChanged += Tags_CollectionChanged;
        }

        public int AddingTagIndex
        {
            get { return _addingTagIndex; }
            set
            {
                // Setting a real index clears the other index, and the other index's notification
                // therefore fires before this one. Example: with EditingTagIndex at 3, setting
                // AddingTagIndex to 2 leaves 2 and -1 and raises EditingTagIndex, then
                // AddingTagIndex. Clearing to -1 never touches the other index, so the two setters
                // do not recurse.
                if (_addingTagIndex != value)
                {
                    _addingTagIndex = value;
                    if (value != -1)
                        EditingTagIndex = -1;
                    OnPropertyChanged("AddingTagIndex");
                }
            }
        }

        public int EditingTagIndex
        {
            get { return _editingTagIndex; }
            set
            {
                if (_editingTagIndex != value)
                {
                    _editingTagIndex = value;
                    if (value != -1)
                        AddingTagIndex = -1;
                    OnPropertyChanged("EditingTagIndex");
                }
            }
        }

        public DisplayMode DisplayMode { get { return _tagEditorModel.DisplayMode; } }
        public string HeaderFormat { get { return _tagEditorModel.HeaderFormat; } }
        public int MaxHeaderItems { get { return _tagEditorModel.MaxHeaderItems; } }
        public string Placeholder { get { return _tagEditorModel.Placeholder; } }
        public string Separator { get { return _tagEditorModel.Separator; } }
        public bool ShowRemoveButton { get { return _tagEditorModel.ShowRemoveButton; } }
        public string[] Tags { get { return _tagEditorModel.Tags.ToArray(); } }
        public bool TagWrap { get { return _tagEditorModel.TagWrap; } }

        #region Events

        public event AutoCompletingEventHandler AutoCompleting;
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Moves the insertion point left; while editing, it starts just before the edited tag.
        /// </summary>
        public void DecrementAddingTagIndex()
        {
            // From 0 this gives -1, which leaves neither position set. While tag 3 is being edited
            // it gives insertion index 3, and the edit ends.
            if (_addingTagIndex > -1)
            {
                AddingTagIndex--;
            }
            else if (_editingTagIndex > -1)
            {
                AddingTagIndex = _editingTagIndex;
            }
        }

        public void Dispose()
        {
            if (_tagEditorModel != null)
            {
                _tagEditorModel.PropertyChanged -= _tagEditorModel_PropertyChanged;
                _tagEditorModel.Tags.CollectionChanged -= Tags_CollectionChanged;
            }
        }

        public void HandleAutoCompleting(AutoCompletingEventArgs e)
        {
            OnAutoCompleting(e);
            // If no subscriber marked the event handled, auto-completion is cancelled, so
            // cancelling is the default outcome.
            if (!e.Handled)
            {
                e.Cancel = true;
                e.Handled = true;
            }
        }

        public void IncrementAddingTagIndex()
        {
            if (_addingTagIndex > -1)
            {
                // While tag 3 is being edited, the insertion point becomes 4, just after the
                // edited tag.
                AddingTagIndex++;
            }
            else if (_editingTagIndex > -1)
            {
                AddingTagIndex = _editingTagIndex + 1;
            }
        }

        public void PlaceTag(string tagText)
        {
            if (_addingTagIndex > -1)
            {
                // Null or empty text is ignored at an insertion point. Neither index is reset by
                // PlaceTag.
                if (!string.IsNullOrEmpty(tagText))
                {
                    _tagEditorModel.Tags.Insert(_addingTagIndex, tagText);
                }
            }
            else if (_editingTagIndex > -1)
            {
                if (!string.IsNullOrEmpty(tagText))
                {
                    // Only the same string instance counts as unchanged, so an equal but separate
                    // string still goes through the assignment. In the unchanged case a Replace
                    // notification with identical old and new values is raised directly, so
                    // listeners still see the commit.
                    if (!object.ReferenceEquals(_tagEditorModel.Tags[_editingTagIndex].ToString(), tagText))
                    {
                        _tagEditorModel.Tags[_editingTagIndex] = tagText;
                    }
                    else
                    {
                        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, _tagEditorModel.Tags[_editingTagIndex], tagText, _editingTagIndex));
                    }
                }
                else
                {
                    // Committing empty text during an edit deletes the edited tag.
                    _tagEditorModel.Tags.RemoveAt(_editingTagIndex);
                }
            }
        }

        public void RefreshBinding()
        {
            _tagEditorModel.RefreshBinding();
        }

        public void InsertTag(int tagIndex, string tag)
        {
            _tagEditorModel.Tags.Insert(tagIndex, tag);
        }

        public void RemoveTagAt(int tagIndex)
        {
            // Indices at or above Count are ignored rather than passed to RemoveAt.
            if (_tagEditorModel.Tags.Count > tagIndex)
                _tagEditorModel.Tags.RemoveAt(tagIndex);
        }

        public void ReplaceTag(int tagIndex, string tag)
        {
            // This writes straight to the model, and the resulting change comes back through
            // Tags_CollectionChanged.
            _tagEditorModel.Tags[tagIndex] = tag;
        }

        public void ResetTags(string[] tags)
        {
            _tagEditorModel.Tags.Reset(tags);
        }

        #region Event Handlers

        private void _tagEditorModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e);
        }

        #endregion

        #region Event Raisers

        private void OnAutoCompleting(AutoCompletingEventArgs e)
        {
            AutoCompleting?.Invoke(this, e);
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        private void Tags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The same arguments are sent on with the view model as sender.
            OnCollectionChanged(e);
        }

        #endregion
    }
}

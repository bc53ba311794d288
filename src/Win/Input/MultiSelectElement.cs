/*
 * A row panel that puts a tag editor element and a drop-down button side by side and links them to
 * a view model and to the parent C1MultiSelect control. Collection changes in the view model are
 * copied into the editor's tag collection, and property changes are sent to matching editor or
 * button updates. Tag edits and auto-completion coming from the editor go back to the view model.
 * Input events and drop-down toggling reach the control found through HostControl.Parent. Border
 * styles come from the theme provider's current theme, and a flag keeps the border hidden when
 * styles are reapplied.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents the multi select element.
    /// </summary>
    internal class MultiSelectElement : C1.Framework.RowPanel, IDisposable
    {
        #region Ctor

        /// <summary>
        /// The order here matters: _themeProvider must be set and both children created before
        /// UpdateStyles runs at the end, because UpdateStyles reads Theme through the provider and
        /// restyles both children.
        /// </summary>
        public MultiSelectElement(MultiSelectViewModel multiSelectViewModel, C1.Win.Input.Theme.MultiSelect.MultiSelectThemeProvider themeProvider)
        {
            _themeProvider = themeProvider;

            _multiSelectViewModel = multiSelectViewModel;
            // These view model subscriptions are removed again in Dispose.
            _multiSelectViewModel.CollectionChanged += _multiSelectViewModel_CollectionChanged;
            _multiSelectViewModel.PropertyChanged += _multiSelectViewModel_PropertyChanged;

            var children = Children;
            _multiSelectEditorElement = new MultiSelectEditorElement();
            // The multi-select theme provider is given the tag editor's own theme provider before
            // any style is applied.
            _themeProvider.TagEditorThemeProvider = _multiSelectEditorElement.TagEditor.ThemeProvider;
            _multiSelectEditorElement.TagEditor.SizeChanged += TagEditor_SizeChanged;
            _multiSelectEditorElement.TagEditor.StylesChanged += TagEditor_StylesChanged;
            _multiSelectEditorElement.AutoCompleting += _multiSelectEditorElement_AutoCompleting;
            // The editor is added before the button, so the button is the last child; the
            // auto-size branch of LayoutChildren reads the last child to find the outer edge.
            children.Add(_multiSelectEditorElement);

            _multiSelectDropDownButtonElement = new MultiSelectDropDownButtonElement(_themeProvider);
            children.Add(_multiSelectDropDownButtonElement);

            // Hot and Disabled sub-styles are created here so UpdateStyles, HideBorder and
            // ShowBorder can write to them without null checks; Stretch makes the children fill
            // the row height in every state.
            Style = new C1.Framework.Style();
            Style.Hot = new C1.Framework.Style();
            Style.Disabled = new C1.Framework.Style();
            Style.VerticalAlignment = C1.Framework.Alignment.Stretch;
            Style.Hot.VerticalAlignment = C1.Framework.Alignment.Stretch;
            Style.Disabled.VerticalAlignment = C1.Framework.Alignment.Stretch;
            UpdateStyles();
        }
        #endregion

        #region properties

        internal MultiSelectEditorElement multiSelectEditorElement
        {
            get
            {
                return _multiSelectEditorElement;
            }
        }

        /// <summary>
        /// Passes through to the tag editor. It reads false when the editor or its tag editor is
        /// null, and setting it then does nothing.
        /// </summary>
        public bool IsSingle
        {
            get
            {
                if (_multiSelectEditorElement != null && _multiSelectEditorElement.TagEditor != null)
                {
                    return _multiSelectEditorElement.TagEditor.IsSingle;
                }
                return false;
            }
            set
            {
                if (_multiSelectEditorElement != null && _multiSelectEditorElement.TagEditor != null)
                {
                    _multiSelectEditorElement.TagEditor.IsSingle = value;
                }
            }
        }

        /// <summary>
        /// Selects one of two layout modes in LayoutChildren: fill the available width, or take the
        /// tag editor's own size and resize the host control to fit. It also decides whether
        /// TagEditor_SizeChanged triggers a new layout.
        /// </summary>
        public bool AutoSizeTagEditor
        {
            get
            {
                if (_multiSelectEditorElement != null && _multiSelectEditorElement.TagEditor != null)
                {
                    return _multiSelectEditorElement.TagEditor.AutoSize;
                }
                return false;
            }
            set
            {
                if (_multiSelectEditorElement != null && _multiSelectEditorElement.TagEditor != null)
                {
                    _multiSelectEditorElement.TagEditor.AutoSize = value;
                }
            }
        }

        /// <summary>
        /// Unlike IsSingle, this has no null check, so it is only usable before Dispose sets the
        /// editor to null.
        /// </summary>
        public string Text
        {
            get
            {
                return _multiSelectEditorElement.Text;
            }
            set
            {
                _multiSelectEditorElement.Text = value;
            }
        }

        public bool IsEditing
        {
            get
            {
                return this._multiSelectEditorElement.IsEditing;
            }
        }

        public MultiSelectDropDownButtonElement ButtonElement
        {
            get
            {
                return _multiSelectDropDownButtonElement;
            }
        }
        #endregion

        #region Methods

        MultiSelectViewModel _multiSelectViewModel = null;
        MultiSelectEditorElement _multiSelectEditorElement = null;
        MultiSelectDropDownButtonElement _multiSelectDropDownButtonElement = null;

        /// <summary>
        /// Tag edits from the editor go to the view model. The editor's own tag collection is
        /// refreshed from the view model through _multiSelectViewModel_CollectionChanged.
        /// </summary>
        public void AddTagToSelectedItemCollection(string tag)
        {
            _multiSelectViewModel.AddTagToSelection(tag);
        }

        /// <summary>
        /// Handlers are detached before the editor is disposed. Setting the editor to null makes a
        /// second call skip that block, and the view model handlers are removed with -=, so calling
        /// this twice does no harm.
        /// </summary>
        public void Dispose()
        {
            if (_multiSelectEditorElement != null)
            {
                _multiSelectEditorElement.AutoCompleting -= _multiSelectEditorElement_AutoCompleting;
                _multiSelectEditorElement.TagEditor.SizeChanged -= TagEditor_SizeChanged;
                _multiSelectEditorElement.TagEditor.StylesChanged -= TagEditor_StylesChanged;
                _multiSelectEditorElement.Dispose();
                _multiSelectEditorElement = null;
            }
            if (_multiSelectViewModel != null)
            {
                _multiSelectViewModel.CollectionChanged -= _multiSelectViewModel_CollectionChanged;
                _multiSelectViewModel.PropertyChanged -= _multiSelectViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Editing is finished before the drop-down is toggled. The toggle flips the current state,
        /// so an open list closes and a closed one opens.
        /// </summary>
        public void HandleDropDownButtonMouseDown()
        {
            if (_multiSelectEditorElement != null)
            {
                _multiSelectEditorElement.FinishEditing();
            }
            // If the host's parent is not a C1MultiSelect, the cast gives null and nothing is
            // toggled.
            C1MultiSelect ms = HostControl.Parent as C1MultiSelect;
            if (ms != null)
            {
                ms.DroppedDown = !ms.DroppedDown;
            }
        }

        /// <summary>
        /// A mouse down in the editor always closes the drop-down and never opens it.
        /// </summary>
        public void HandleEditorMouseDown()
        {
            C1MultiSelect ms = HostControl.Parent as C1MultiSelect;
            if (ms != null)
            {
                ms.DroppedDown = false;
            }
        }

        /// <summary>
        /// This and the next few handlers raise the editor's input events again on the parent
        /// control, so that control's subscribers see them. They do nothing when the parent is not
        /// a C1MultiSelect.
        /// </summary>
        public void HandleEditorClick(EventArgs e)
        {
            C1MultiSelect ms = HostControl.Parent as C1MultiSelect;
            if (ms != null)
            {
                ms.RaiseClick(e);
            }
        }

        public void HandleEditorMouseClick(MouseEventArgs e)
        {
            C1MultiSelect ms = HostControl.Parent as C1MultiSelect;
            if (ms != null)
            {
                ms.RaiseMouseClick(e);
            }
        }

        public void HandleEditorDoubleClick(EventArgs e)
        {
            C1MultiSelect ms = HostControl.Parent as C1MultiSelect;
            if (ms != null)
            {
                ms.RaiseDoubleClick(e);
            }
        }

        public void HandleEditorMouseDoubleClick(MouseEventArgs e)
        {
            C1MultiSelect ms = HostControl.Parent as C1MultiSelect;
            if (ms != null)
            {
                ms.RaiseMouseDoubleClick(e);
            }
        }

        public void HandleEditorKeyDown(KeyEventArgs e)
        {
            C1MultiSelect ms = HostControl.Parent as C1MultiSelect;
            if (ms != null)
            {
                ms.RaiseKeyDown(e);
            }
        }

        public void RemoveTagFromSelectedItemCollection(string tag)
        {
            _multiSelectViewModel.RemoveTagFromSelection(tag);
        }

        /// <summary>
        /// Sends both tag values to the view model, which does the replacing.
        /// </summary>
        public void ReplaceTagInSelectedItemCollection(string oldTag, string newTag)
        {
            _multiSelectViewModel.ReplaceTagInSelection(oldTag, newTag);
        }

        /// <summary>
        /// Sends the full tag array to the view model for a reset; the editor's collection is
        /// rebuilt in the Reset branch of _multiSelectViewModel_CollectionChanged.
        /// </summary>
        public void ResetTagsInSelectedItemCollection(string[] tags)
        {
            _multiSelectViewModel.ResetTagsInSelection(tags);
        }

        /// <summary>
        /// Only RightToLeft.Yes sets the element's flag to true; No and Inherit both give false.
        /// The tag editor still receives the original enum value.
        /// </summary>
        public void SetRightToLeft(RightToLeft rightToLeft)
        {
            this.RightToLeft = rightToLeft == System.Windows.Forms.RightToLeft.Yes;
            _multiSelectEditorElement.TagEditor.SetRightToLeft(rightToLeft);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Example in fill mode: with ContentBounds.Width 200 and a visible button of width 17, the
        /// editor gets 183. In auto-size mode the editor takes the tag editor's size, and the
        /// button is made as tall as the editor.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            int xLeft = ContentBounds.X;
            int yTop = ContentBounds.Y;

            if (_multiSelectDropDownButtonElement.Visible)
            {
                // The button is as wide as the system's vertical scroll bar; a hidden button gets
                // width 0, so the editor gets the whole content width.
                _multiSelectDropDownButtonElement.Width = System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
            }
            else
            {
                _multiSelectDropDownButtonElement.Width = 0;
            }

            if (!AutoSizeTagEditor)
            {
                _multiSelectEditorElement.Width = ContentBounds.Width - _multiSelectDropDownButtonElement.Width;
            }
            else
            {
                _multiSelectEditorElement.Width = _multiSelectEditorElement.TagEditor.Width;
                _multiSelectEditorElement.Height = _multiSelectEditorElement.TagEditor.Height;
                _multiSelectDropDownButtonElement.Height = _multiSelectEditorElement.Height;
            }

            // The base layout positions the children first, because the host size below is
            // computed from their final locations.
            base.LayoutChildren(g);

            if (AutoSizeTagEditor)
            {
                C1MultiSelect ms = HostControl.Parent as C1MultiSelect;
                if (ms != null)
                {
                    C1.Framework.ElementList children = Children;
                    if (children.Count > 0)
                    {
                        // The last child is the drop-down button added second in the constructor.
                        // In left-to-right mode, its right and bottom edges plus the content
                        // offset give the control size. For example, with xLeft 1, button X 121
                        // and width 17, the width is 139.
                        var last = children[children.Count - 1];
                        if (!this.RightToLeft)
                        {
                            ms.Width = last.Location.X + last.Width + xLeft;
                            ms.Height = last.Location.Y + last.Height + yTop;
                        }
                        else
                        {
                            // In right-to-left mode the last child's location does not give the
                            // outer edge, so the width is the sum of all child widths plus xLeft.
                            // For example, with editor 120, button 17 and xLeft 1, the width is
                            // 138.
                            int width = 0;
                            foreach (C1.Framework.Element child in children)
                            {
                                width += child.Width;
                            }
                            ms.Width = width + xLeft;
                            ms.Height = last.Location.Y + last.Height + yTop;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// When the tag editor's styles change, the panel's border styles and both children are
        /// restyled.
        /// </summary>
        private void TagEditor_StylesChanged(object sender, EventArgs e)
        {
            UpdateStyles();
        }

        /// <summary>
        /// The current theme is cast with as, so a theme that is not MultiSelectStyles gives null.
        /// UpdateStyles and ShowBorder expect it to be non-null.
        /// </summary>
        private C1.Win.Input.Theme.MultiSelect.MultiSelectStyles Theme
        {
            get
            {
                return _themeProvider.CurrentTheme as C1.Win.Input.Theme.MultiSelect.MultiSelectStyles;
            }
        }

        /// <summary>
        /// Records a HideBorder call so that UpdateStyles, which resets borders from the theme,
        /// hides them again afterwards.
        /// </summary>
        private bool _hideBorder = false;
        private C1.Win.Input.Theme.MultiSelect.MultiSelectThemeProvider _themeProvider;

        /// <summary>
        /// All three states get the Common border and border color. The children are restyled next,
        /// and a hidden border is applied again last so it overrides the theme values.
        /// </summary>
        internal void UpdateStyles()
        {
            Style.Border = Theme.TagEditor.Common.Border;
            Style.BorderColor = Theme.TagEditor.Common.BorderColor;
            Style.Hot.Border = Theme.TagEditor.Common.Border;
            Style.Hot.BorderColor = Theme.TagEditor.Common.BorderColor;
            Style.Disabled.Border = Theme.TagEditor.Common.Border;
            Style.Disabled.BorderColor = Theme.TagEditor.Common.BorderColor;

            if (_multiSelectEditorElement != null)
                _multiSelectEditorElement.ApplyStyle(Theme.TagEditor.Common.Style);
            if (_multiSelectDropDownButtonElement != null)
                _multiSelectDropDownButtonElement.UpdateStyles();

            if (_hideBorder)
                HideBorder();
        }

        /// <summary>
        /// Sets the border width to zero in every state and hides the button's border too. Border
        /// colors are left unchanged.
        /// </summary>
        internal void HideBorder()
        {
            _hideBorder = true;
            Style.Border = 0;
            Style.Hot.Border = 0;
            Style.Disabled.Border = 0;
            _multiSelectDropDownButtonElement.HideBorder();
        }

        /// <summary>
        /// This restores the Hot and Disabled borders from the theme's Hot and Disabled styles,
        /// while UpdateStyles uses the Common border for all three states.
        /// </summary>
        internal void ShowBorder()
        {
            _hideBorder = false;
            Style.Border = Theme.TagEditor.Common.Border;
            Style.Hot.Border = Theme.TagEditor.Common.Hot.Border;
            Style.Disabled.Border = Theme.TagEditor.Common.Disabled.Border;
            _multiSelectDropDownButtonElement.ShowBorder();
        }

        /// <summary>
        /// Passes auto-complete requests from the editor straight to the view model.
        /// </summary>
        private void _multiSelectEditorElement_AutoCompleting(object sender, AutoCompletingEventArgs e)
        {
            _multiSelectViewModel.HandleAutoCompleting(e);
        }

        /// <summary>
        /// Only the first item of NewItems or OldItems is applied, and Replace and Move actions are
        /// ignored. Reset rebuilds the tags from the view model's SelectedItems. The as cast gives
        /// null for an item that is not a C1CheckListItem.
        /// </summary>
        private void _multiSelectViewModel_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    AddItemToTagCollection(e.NewItems[0] as C1CheckListItem);
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    RemoveItemFromTagCollection(e.OldItems[0] as C1CheckListItem);
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    ResetItemsInTagCollection(_multiSelectViewModel.SelectedItems);
                    break;
            }
        }

        /// <summary>
        /// Property names that are not listed are ignored. A change to either TagsMemberPath or
        /// TagsDataSource rebinds with both current values, so the pair always matches.
        /// </summary>
        private void _multiSelectViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "DisplayMode":
                    UpdateDisplayMode(_multiSelectViewModel.DisplayMode);
                    break;
                case "HeaderFormat":
                    UpdateHeaderFormat(_multiSelectViewModel.HeaderFormat);
                    break;
                case "MaxHeaderItems":
                    UpdateMaxHeaderItems(_multiSelectViewModel.MaxHeaderItems);
                    break;
                case "Placeholder":
                    UpdatePlaceholder(_multiSelectViewModel.Placeholder);
                    break;
                case "ShowDropDownButton":
                    UpdateShowDropDownButton(_multiSelectViewModel.ShowDropDownButton);
                    break;
                case "Separator":
                    UpdateSeparator(_multiSelectViewModel.Separator);
                    break;
                case "ShowRemoveButton":
                    UpdateShowRemoveButton(_multiSelectViewModel.ShowRemoveButton);
                    break;
                case "TagWrap":
                    UpdateTagWrap(_multiSelectViewModel.TagWrap);
                    break;
                case "TagsMemberPath":
                case "TagsDataSource":
                    UpdateBinding(_multiSelectViewModel.TagsDataSource, _multiSelectViewModel.TagsMemberPath);
                    break;
            }
        }

        /// <summary>
        /// Sets the tag editor's display member path first and its data source second.
        /// </summary>
        private void UpdateBinding(object dataSource, string displayMember)
        {
            _multiSelectEditorElement.TagEditor.BindingInfo.DisplayMemberPath = displayMember;
            _multiSelectEditorElement.TagEditor.BindingInfo.DataSource = dataSource;
        }

        private void AddItemToTagCollection(C1CheckListItem item)
        {
            _multiSelectEditorElement.AddItemToTagCollection(item);
        }

        private void RemoveItemFromTagCollection(C1CheckListItem item)
        {
            _multiSelectEditorElement.RemoveItemFromTagCollection(item);
        }

        private void ResetItemsInTagCollection(C1CheckListItem[] items)
        {
            _multiSelectEditorElement.ResetItemsInTagCollection(items);
        }

        /// <summary>
        /// Runs only in auto-size mode. Marking the panel dirty and laying it out again reruns
        /// LayoutChildren, which resizes the host control to the new tag editor size.
        /// </summary>
        private void TagEditor_SizeChanged(object sender, EventArgs e)
        {
            if (AutoSizeTagEditor)
            {
                SetDirty(true);
                Layout();
            }
        }

        private void UpdateDisplayMode(DisplayMode displayMode)
        {
            _multiSelectEditorElement.UpdateDisplayMode(displayMode);
        }

        private void UpdateHeaderFormat(string headerFormat)
        {
            _multiSelectEditorElement.UpdateHeaderFormat(headerFormat);
        }

        private void UpdateMaxHeaderItems(int maxHeaderItems)
        {
            _multiSelectEditorElement.UpdateMaxHeaderItems(maxHeaderItems);
        }

        private void UpdatePlaceholder(string placeholder)
        {
            _multiSelectEditorElement.UpdatePlaceholder(placeholder);
        }

        private void UpdateSeparator(string separator)
        {
            _multiSelectEditorElement.UpdateSeparator(separator);
        }

        /// <summary>
        /// This does not start a layout itself; the new visibility takes effect at the next
        /// LayoutChildren, which sets the button width to 0 or to the scroll bar width.
        /// </summary>
        private void UpdateShowDropDownButton(bool showDropDownButton)
        {
            _multiSelectDropDownButtonElement.Visible = showDropDownButton;
        }

        private void UpdateShowRemoveButton(bool showRemoveButton)
        {
            _multiSelectEditorElement.UpdateShowRemoveButton(showRemoveButton);
        }

        private void UpdateTagWrap(bool tagWrap)
        {
            _multiSelectEditorElement.UpdateTagWrap(tagWrap);
        }

        #endregion
    }
}

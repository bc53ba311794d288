/*
 * Hosts a tag editor control inside a multi-select element and keeps the two in step in both
 * directions. The owner pushes settings and checked items into the editor through the Update and
 * tag-collection methods. Each change that Tags_CollectionChanged receives from the editor's Tags
 * collection goes back to the owner's selected-item collection. Mouse and key events from the
 * control are forwarded to the owner, and AutoCompleting is raised again with this element as
 * sender. After Dispose no control is hosted, and every method here does nothing.
 */
namespace C1.Win.Input
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Framework;

    internal class MultiSelectEditorElement : ControlHostElement, IDisposable
    {
        public MultiSelectEditorElement()
        {
            // Control is set before the subscription because TagEditor reads it. The null check
            // covers a Control that is not a C1TagEditor.
            Control = CreateC1TagEditorControl();
            if (TagEditor != null)
            {
                TagEditor.Tags.CollectionChanged += Tags_CollectionChanged;
            }
            // Starts as an empty style, and ApplyStyle later copies only the font into it.
            Style = new Framework.Style();
        }

        #region Public

        public bool IsEditing
        {
            get
            {
                // False when no editor is hosted, as after Dispose.
                if (TagEditor != null)
                    return TagEditor.IsEditing;
                else
                    return false;
            }
        }

        public string Text
        {
            get
            {
                if (TagEditor != null)
                    return TagEditor.Text;
                else
                    return string.Empty;
            }
            set
            {
                // Without a hosted editor the assigned text is dropped.
                if (TagEditor != null)
                {
                    TagEditor.Text = value;
                }
            }
        }

        #endregion

        #region Internal

        internal C1TagEditor TagEditor
        {
            // Null once Dispose has cleared Control, and that is what turns the public methods
            // into no-ops.
            get { return Control as C1TagEditor; }
        }

        #endregion

        #region Helpers

        private MultiSelectElement Owner
        {
            get { return Parent as MultiSelectElement; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised from TagEditor_AutoCompleting with this element as sender instead of the control.
        /// </summary>
        public event AutoCompletingEventHandler AutoCompleting;

        #endregion

        #region Internal

        internal void ApplyStyle(Framework.Style style)
        {
            // Only the font is taken from the given style, and its other settings are ignored.
            Style.Font = style.Font;
        }

        #endregion

        #region Public

        public void AddItemToTagCollection(C1CheckListItem item)
        {
            if (TagEditor != null)
            {
                // The item's Value becomes the tag. Any CollectionChanged that Tags raises for
                // this is sent back to the owner by Tags_CollectionChanged, so the owner is told
                // of a change it made itself.
                TagEditor.Tags.Add(item.Value);
            }
        }

        public void Dispose()
        {
            if (TagEditor != null)
            {
                // Every handler attached in CreateC1TagEditorControl and the constructor is
                // detached before the control is disposed, so the disposed control no longer calls
                // into this element.
                TagEditor.MouseDown -= TagEditor_MouseDown;
                TagEditor.Click -= TagEditor_Click;
                TagEditor.MouseClick -= TagEditor_MouseClick;
                TagEditor.DoubleClick -= TagEditor_DoubleClick;
                TagEditor.MouseDoubleClick -= TagEditor_MouseDoubleClick;
                TagEditor.KeyDown -= TagEditor_KeyDown;
                TagEditor.AutoCompleting -= TagEditor_AutoCompleting;
                TagEditor.Tags.CollectionChanged -= Tags_CollectionChanged;
                TagEditor.Dispose();
                // Clearing Control makes TagEditor null, so a second Dispose and all later calls
                // do nothing.
                Control = null;
            }
        }

        public void FinishEditing()
        {
            if (TagEditor != null)
            {
                TagEditor.FinishEditing();
            }
        }

        public void RemoveItemFromTagCollection(C1CheckListItem item)
        {
            if (TagEditor != null)
            {
                // Removal goes by the item's Value, the same key AddItemToTagCollection stored.
                TagEditor.Tags.Remove(item.Value);
            }
        }

        public void ResetItemsInTagCollection(C1CheckListItem[] items)
        {
            if (TagEditor != null)
            {
                // The values are collected in the order of items and passed in one Reset call,
                // which replaces the whole tag set. An empty array clears it.
                List<object> tags = new List<object>();
                foreach (C1CheckListItem item in items)
                {
                    tags.Add(item.Value);
                }
                TagEditor.Tags.Reset(tags);
            }
        }

        public void UpdateDisplayMode(DisplayMode displayMode)
        {
            if (TagEditor != null)
            {
                TagEditor.DisplayMode = displayMode;
            }
        }

        public void UpdateHeaderFormat(string headerFormat)
        {
            if (TagEditor != null)
            {
                TagEditor.HeaderFormat = headerFormat;
            }
        }

        public void UpdateMaxHeaderItems(int maxHeaderItems)
        {
            if (TagEditor != null)
            {
                TagEditor.MaxHeaderItems = maxHeaderItems;
            }
        }

        public void UpdatePlaceholder(string placeholder)
        {
            if (TagEditor != null)
            {
                TagEditor.Placeholder = placeholder;
            }
        }

        public void UpdateSeparator(string separator)
        {
            if (TagEditor != null)
            {
                TagEditor.Separator = separator;
            }
        }

        public void UpdateShowRemoveButton(bool showRemoveButton)
        {
            if (TagEditor != null)
            {
                TagEditor.ShowRemoveButton = showRemoveButton;
            }
        }

        public void UpdateTagWrap(bool tagWrap)
        {
            if (TagEditor != null)
            {
                TagEditor.TagWrap = tagWrap;
            }
        }

        #endregion

        #region Private

        private Control CreateC1TagEditorControl()
        {
            C1TagEditorInternal tagEditor = new C1TagEditorInternal();
            // The editor takes no tab stop of its own and draws no border inside the element.
            tagEditor.TabStop = false;
            tagEditor.BorderStyle = BorderStyle.None;
            // These subscriptions are the ones Dispose removes, so a handler added here must also
            // be removed there.
            tagEditor.AutoCompleting += TagEditor_AutoCompleting;
            tagEditor.MouseDown += TagEditor_MouseDown;
            tagEditor.Click += TagEditor_Click;
            tagEditor.MouseClick += TagEditor_MouseClick;
            tagEditor.DoubleClick += TagEditor_DoubleClick;
            tagEditor.MouseDoubleClick += TagEditor_MouseDoubleClick;
            tagEditor.KeyDown += TagEditor_KeyDown;
            return tagEditor;
        }

        private void AddTagToSelectedItemCollection(string tag)
        {
            MultiSelectElement owner = Owner;
            if (owner != null)
            {
                owner.AddTagToSelectedItemCollection(tag);
            }
        }

        private void OnAutoCompleting(AutoCompletingEventArgs e)
        {
            // The null check covers the case where nothing has subscribed.
            if (AutoCompleting != null)
                AutoCompleting(this, e);
        }

        private void RemoveTagFromSelectedItemCollection(string tag)
        {
            MultiSelectElement owner = Owner;
            if (owner != null)
            {
                owner.RemoveTagFromSelectedItemCollection(tag);
            }
        }

        private void ReplaceTagInSelectedItemCollection(string oldTag, string newTag)
        {
            MultiSelectElement owner = Owner;
            if (owner != null)
            {
                owner.ReplaceTagInSelectedItemCollection(oldTag, newTag);
            }
        }

        private void ResetTagsInSelectedItemCollection(string[] tags)
        {
            MultiSelectElement owner = Owner;
            if (owner != null)
            {
                owner.ResetTagsInSelectedItemCollection(tags);
            }
        }

        #endregion

        #region Event Handlers

        private void TagEditor_AutoCompleting(object sender, AutoCompletingEventArgs e)
        {
            OnAutoCompleting(e);
        }

        private void TagEditor_MouseDown(object sender, MouseEventArgs e)
        {
            MultiSelectElement owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorMouseDown();
            }
        }

        private void TagEditor_Click(object sender, EventArgs e)
        {
            MultiSelectElement owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorClick(e);
            }
        }

        private void TagEditor_MouseClick(object sender, MouseEventArgs e)
        {
            MultiSelectElement owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorMouseClick(e);
            }
        }

        private void TagEditor_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            MultiSelectElement owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorMouseDoubleClick(e);
            }
        }

        private void TagEditor_DoubleClick(object sender, EventArgs e)
        {
            MultiSelectElement owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorDoubleClick(e);
            }
        }

        private void TagEditor_KeyDown(object sender, KeyEventArgs e)
        {
            MultiSelectElement owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorKeyDown(e);
            }
        }

        private void Tags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only the first entry of NewItems or OldItems is forwarded, so a change
                    // carrying several items passes one tag to the owner. A value that is not a
                    // string arrives as null.
                    AddTagToSelectedItemCollection(e.NewItems[0] as string);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveTagFromSelectedItemCollection(e.OldItems[0] as string);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    ReplaceTagInSelectedItemCollection(e.OldItems[0] as string, e.NewItems[0] as string);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset arguments carry no items, so the current contents are read back from
                    // the editor and sent as a full array.
                    if (TagEditor != null)
                    {
                        ResetTagsInSelectedItemCollection(TagEditor.Tags.ToArray());
                    }
                    break;
            }
        }

        #endregion

        /// <summary>
        /// The editor this element hosts. Its ThemeChanged does nothing unless ThemeChangedInternal
        /// calls it.
        /// </summary>
        private class C1TagEditorInternal : C1TagEditor
        {
            /// <summary>
            /// True only while a ThemeChangedInternal call is running.
            /// </summary>
            private bool _allowThemeChanging = false;

            public void ThemeChangedInternal(object newTheme)
            {
                // Raising the flag around the call lets the guarded ThemeChanged below pass once
                // to the base, and the flag is lowered right after.
                _allowThemeChanging = true;
                ThemeChanged(newTheme);
                _allowThemeChanging = false;
            }

            /// <summary>
            /// The method is declared with new, so this guard applies only to calls made through a
            /// C1TagEditorInternal reference. A call through a C1TagEditor reference does not reach
            /// this method.
            /// </summary>
            public new void ThemeChanged(object newTheme)
            {
                if (_allowThemeChanging)
                {
                    base.ThemeChanged(newTheme);
                }
            }
        }
    }
}

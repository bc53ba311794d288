/*
 * Shows a list of tags as child elements of a wrapping panel, along with an optional header
 * element and a single text editor, and keeps them in step with a tag view model. Changes to the
 * view model's collection add, remove, replace or rebuild tag elements in Tag mode, or rewrite the
 * editor's text in Text mode. Changes to its properties move or recreate the editor at
 * AddingTagIndex, or swap it in for the tag at EditingTagIndex. Typing goes the other way through
 * ProcessEditorTextChanged, which compares the editor text with the _previousText snapshot and
 * sends the smallest matching edit to the view model. Many calls are passed to the hosting
 * C1TagEditor, found as HostControl.Parent, and do nothing when the parent is not one.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using C1.Framework;
using C1.Win.Input.Theme.MultiSelect;
using System.ComponentModel;

namespace C1.Win.Input
{
    /// <summary>
    /// Child elements mix TagElement, EditorElement and HeaderFormatElement, so a tag's position in
    /// the view model differs from its child index; the Get…Index helpers below convert between the
    /// two by counting TagElements. Dispose detaches the event handlers and disposes the editor.
    /// </summary>
    internal class TagEditorElement : StackWrapPanel, IDisposable
    {
        /// <summary>
        /// Remembered so that UpdateStyles, which replaces Style with a fresh clone, can hide the
        /// border again.
        /// </summary>
        private bool _hideBorder;
        /// <summary>
        /// At most one editor exists. It is null when there is no adding or editing position; it is
        /// created by CreateEditorElement and removed by RemoveEditorElement, which also detaches
        /// its AutoCompleting handler.
        /// </summary>
        private EditorElement _editorElement = null;
        /// <summary>
        /// Set while the tag count is above MaxHeaderItems. While it exists, the tag elements are
        /// removed and collection changes skip their per-element updates.
        /// </summary>
        private HeaderFormatElement _headerFormatElement = null;
        private TagEditorThemeProvider _themeProvider;

        /// <summary>
        /// Editor text as of the last comparison or programmatic write; ProcessEditorTextChanged
        /// compares new text against it.
        /// </summary>
        private string _previousText = string.Empty;

        private TagEditorViewModel _tagEditorViewModel = null;

        /// <summary>
        /// The editor is reset to this size before each layout pass, so the panel measures it at
        /// 100x20 before AdjustEditorWidth may stretch it.
        /// </summary>
        private static Size c_defaultEditorSize = new Size(100, 20);

        private bool _isSingle = false;

        /// <summary>
        /// The handlers are attached before AddingTagIndex is set to 0, so the AddingTagIndex case
        /// in the PropertyChanged handler can insert the editor at child index 0 if the view model
        /// raises the event for this assignment. UpdateStyles requires the theme provider's current
        /// theme to be a TagEditorStyles.
        /// </summary>
        public TagEditorElement(TagEditorViewModel tagEditorViewModel, TagEditorThemeProvider themeProvider)
        {
            _themeProvider = themeProvider;
            _tagEditorViewModel = tagEditorViewModel;

            _tagEditorViewModel.CollectionChanged += _tagEditorViewModel_CollectionChanged;
            _tagEditorViewModel.PropertyChanged += _tagEditorViewModel_PropertyChanged;
            _tagEditorViewModel.AddingTagIndex = 0;

            // Lets the panel itself be hit; HandleDoubleClickFromPoint acts only when the hit
            // element is the panel, meaning a gap between children.
            HitTestable = true;

            UpdateStyles();
        }

        /// <summary>
        /// In single mode with Tag display, the editor is visible only while AddingTagIndex is 0 or
        /// less, so setting this flag recomputes visibility at once.
        /// </summary>
        public bool IsSingle
        {
            get
            {
                return _isSingle;
            }

            set
            {
                _isSingle = value;
                UpdateEditorVisibleState();
            }
        }

        /// <summary>
        /// These read-only properties have no backing field and always read the current value from
        /// the view model.
        /// </summary>
        public DisplayMode DisplayMode
        {
            get
            {
                return _tagEditorViewModel.DisplayMode;
            }
        }

        public string HeaderFormat
        {
            get
            {
                return _tagEditorViewModel.HeaderFormat;
            }
        }

        public int MaxHeaderItems
        {
            get
            {
                return _tagEditorViewModel.MaxHeaderItems;
            }
        }

        public string Separator
        {
            get
            {
                return _tagEditorViewModel.Separator;
            }
        }

        /// <summary>
        /// In Tag mode the text is rebuilt from the tags plus the editor's text at its position;
        /// for example tags {a,b}, separator ",", AddingTagIndex 2, no editing index and editor "c"
        /// give "a,b,c". In Text mode the editor holds the whole string.
        /// </summary>
        public string Text
        {
            get
            {
                if (DisplayMode == DisplayMode.Tag)
                    return TagsAndEditorToText();
                else
                    if (_editorElement != null)
                        return _editorElement.Text;

                return string.Empty;
            }
            // In Tag mode the string is split into tags, and the unfinished last piece goes into
            // the editor. In Text mode without an editor, the value is dropped.
            set
            {
                if (DisplayMode == DisplayMode.Tag)
                    TextAndEditorToTags(value);
                else
                    if (_editorElement != null)
                        _editorElement.Text = value;
            }
        }

        /// <summary>
        /// A null or empty tag is always accepted, as is any tag when the host is not a
        /// C1TagEditor; FinishEditing relies on the empty case being accepted as its fallback.
        /// </summary>
        public bool CanPlaceTag(string tagText)
        {
            if (!String.IsNullOrEmpty(tagText))
            {
                C1TagEditor tagEditor = HostControl.Parent as C1TagEditor;
                if (tagEditor != null)
                {
                    return tagEditor.CanPlaceTag(tagText);
                }
            }

            return true;
        }

        /// <summary>
        /// Detaching from the view model's events stops later collection or property changes from
        /// reaching this element.
        /// </summary>
        public void Dispose()
        {
            if (_editorElement != null)
            {
                _editorElement.AutoCompleting -= _editorElement_AutoCompleting;
                _editorElement.Dispose();
                _editorElement = null;
            }

            if (_tagEditorViewModel != null)
            {
                _tagEditorViewModel.CollectionChanged -= _tagEditorViewModel_CollectionChanged;
                _tagEditorViewModel.PropertyChanged -= _tagEditorViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Passes the search to the host's drop-down; does nothing without a C1TagEditor host.
        /// </summary>
        public void FindTextInDropDown(string text)
        {
            C1TagEditor tagEditor = HostControl.Parent as C1TagEditor;
            if (tagEditor != null)
            {
                tagEditor.FindTextInDropDown(text);
            }
        }

        /// <summary>
        /// Tries to commit the editor text. If the host rejects it, an empty string is committed
        /// instead; because CanPlaceTag accepts empty text, the view model's PlaceTag is called
        /// once in either case.
        /// </summary>
        public void FinishEditing()
        {
            if (_editorElement != null)
            {
                if (!PlaceTagToViewModel(_editorElement.Text))
                    PlaceTagToViewModel(string.Empty);
            }
        }

        /// <summary>
        /// Routes key presses from the editor to the host so that they surface as the control's own
        /// KeyDown.
        /// </summary>
        public void HandleKeyDown(KeyEventArgs e)
        {
            C1TagEditor tagEditor = HostControl.Parent as C1TagEditor;
            if (tagEditor != null)
            {
                tagEditor.RaiseKeyDown(e);
            }
        }

        /// <summary>
        /// The Alt press and release handlers are passed to the host in the same way.
        /// </summary>
        public void HandleAltDown()
        {
            C1TagEditor tagEditor = HostControl.Parent as C1TagEditor;
            if (tagEditor != null)
            {
                tagEditor.HandleAltDown();
            }
        }

        internal void HandleAltUp()
        {
            C1TagEditor tagEditor = HostControl.Parent as C1TagEditor;
            if (tagEditor != null)
            {
                tagEditor.HandleAltUp();
            }
        }

        /// <summary>
        /// Passes clicks on the editor to the host; does nothing without a C1TagEditor host.
        /// </summary>
        public void OnEditorElementClicked(MouseEventArgs e)
        {
            C1TagEditor tagEditor = HostControl.Parent as C1TagEditor;
            if (tagEditor != null)
            {
                tagEditor.OnEditorElementClicked(e);
            }
        }

        /// <summary>
        /// EventArgs carries no point, so the cursor's screen position is converted to panel
        /// coordinates before hit testing.
        /// </summary>
        public override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            Point p = PointToClient(Control.MousePosition);
            HandleDoubleClickFromPoint(p);
        }

        /// <summary>
        /// The host checks the tag before GetTrueTag normalizes it; a rejected tag returns false
        /// and leaves the view model untouched.
        /// </summary>
        public bool PlaceTagToViewModel(string tagText)
        {
            if (CanPlaceTag(tagText))
            {
                tagText = GetTrueTag(tagText);

                _tagEditorViewModel.PlaceTag(tagText);
                return true;
            }

            return false;
        }

        /// <summary>
        /// A trailing piece without a closing separator is still being typed, so it is dropped from
        /// both the old and the new list and only finished tags are compared. The smallest edit
        /// that explains the difference is sent to the view model; anything else resets the whole
        /// list.
        /// </summary>
        public void ProcessEditorTextChanged(string text)
        {
            // Text that does not end with the separator always has a non-empty last piece, so
            // there is at least one entry to drop.
            string[] oldTagsInEditor = _previousText.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
            if (!String.IsNullOrEmpty(_previousText) && !_previousText.EndsWith(Separator))
                Array.Resize(ref oldTagsInEditor, oldTagsInEditor.Length - 1);

            string[] newTagsInEditor = text.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
            if (!String.IsNullOrEmpty(text) && !text.EndsWith(Separator))
                Array.Resize(ref newTagsInEditor, newTagsInEditor.Length - 1);

            // Same count: when exactly one value changed, and at the same index, it is a
            // replacement. For example "a,b," becoming "a,c," yields (1,c) and (1,b), so
            // ReplaceTag(1,"c") is called. The differences are found by value, so a swap such as
            // {a,b} to {b,a}, or no change at all, leaves both lists empty and falls through to
            // ResetTags.
            if (oldTagsInEditor.Length == newTagsInEditor.Length)
            {
                List<KeyValuePair<int, string>> newTagsInEditorNotExistsInOldTagsInEditor = FindNonExistingInSecondArray(newTagsInEditor, oldTagsInEditor);
                List<KeyValuePair<int, string>> oldTagsInEditorNotExistsInNewTagsInEditor = FindNonExistingInSecondArray(oldTagsInEditor, newTagsInEditor);

                if (newTagsInEditorNotExistsInOldTagsInEditor.Count == 1 && oldTagsInEditorNotExistsInNewTagsInEditor.Count == 1
                    && newTagsInEditorNotExistsInOldTagsInEditor[0].Key == oldTagsInEditorNotExistsInNewTagsInEditor[0].Key)
                {
                    _tagEditorViewModel.ReplaceTag(newTagsInEditorNotExistsInOldTagsInEditor[0].Key, newTagsInEditorNotExistsInOldTagsInEditor[0].Value);
                }
                else
                {
                    _tagEditorViewModel.ResetTags(newTagsInEditor);
                }
            }
            else if (oldTagsInEditor.Length + 1 == newTagsInEditor.Length)
            {
                // For example {a,b} becoming {a,x,b} yields only (1,x), and removing index 1 from
                // the new list gives {a,b}, so InsertTag(1,"x") is called.
                List<KeyValuePair<int, string>> newTagsInEditorNotExistsInOldTagsInEditor = FindNonExistingInSecondArray(newTagsInEditor, oldTagsInEditor);
                List<KeyValuePair<int, string>> oldTagsInEditorNotExistsInNewTagsInEditor = FindNonExistingInSecondArray(oldTagsInEditor, newTagsInEditor);

                // With one more tag, the single value missing from the old text is inserted at its
                // index in the new text, if the other tags keep their order.
                if (newTagsInEditorNotExistsInOldTagsInEditor.Count == 1 && oldTagsInEditorNotExistsInNewTagsInEditor.Count == 0
                    && oldTagsInEditor.SequenceEqual(newTagsInEditor.Where((tag, i) => i != newTagsInEditorNotExistsInOldTagsInEditor[0].Key)))
                {
                    _tagEditorViewModel.InsertTag(newTagsInEditorNotExistsInOldTagsInEditor[0].Key, newTagsInEditorNotExistsInOldTagsInEditor[0].Value);
                }
                else
                {
                    _tagEditorViewModel.ResetTags(newTagsInEditor);
                }
            }
            else if (oldTagsInEditor.Length - 1 == newTagsInEditor.Length)
            {
                List<KeyValuePair<int, string>> newTagsInEditorNotExistsInOldTagsInEditor = FindNonExistingInSecondArray(newTagsInEditor, oldTagsInEditor);
                List<KeyValuePair<int, string>> oldTagsInEditorNotExistsInNewTagsInEditor = FindNonExistingInSecondArray(oldTagsInEditor, newTagsInEditor);

                if (newTagsInEditorNotExistsInOldTagsInEditor.Count == 0 && oldTagsInEditorNotExistsInNewTagsInEditor.Count == 1
                    && newTagsInEditor.SequenceEqual(oldTagsInEditor.Where((tag, i) => i != oldTagsInEditorNotExistsInNewTagsInEditor[0].Key)))
                {
                    _tagEditorViewModel.RemoveTagAt(oldTagsInEditorNotExistsInNewTagsInEditor[0].Key);
                }
                else
                {
                    _tagEditorViewModel.ResetTags(newTagsInEditor);
                }
            }
            else
            {
                _tagEditorViewModel.ResetTags(newTagsInEditor);
            }

            // The snapshot must be updated after the diff so the next change is compared with this
            // text. CreateEditorElement resets it whenever the editor is rebuilt, and code that
            // writes the tags into the editor sets it to that text first.
            _previousText = text;
        }

        /// <summary>
        /// The editor's child index minus one is passed as a tag index, which matches only when
        /// every child before the editor is a TagElement. For example [T0,T1,Editor] removes tag 1,
        /// and an editor at child 0 removes nothing. If no editor is present, the loop ends at
        /// Count and the last child's index is used.
        /// </summary>
        public void RemoveTagBeforeEditorFromViewModel()
        {
            ElementList children = Children;

            int i = 0;
            for (; i < children.Count; i++)
                if (children[i] is EditorElement)
                    break;

            i--;

            if (i >= 0)
                _tagEditorViewModel.RemoveTagAt(i);
        }

        /// <summary>
        /// FinishEditing may swap the editor back to a tag and shift children, so the element's
        /// index is read afterwards and then converted to a tag index by counting the TagElements
        /// before it.
        /// </summary>
        public void RemoveTagFromViewModel(TagElement tagElement)
        {
            FinishEditing();

            int tagIndex = GetTagIndexByTagElementIndex(Children.IndexOf(tagElement));
            _tagEditorViewModel.RemoveTagAt(tagIndex);
        }

        /// <summary>
        /// After finishing any current edit, EditingTagIndex is set to this tag's position; the
        /// PropertyChanged handler then swaps the tag element for an editor that holds its text.
        /// </summary>
        public void TagElementMouseDoubleClick(TagElement tagElement)
        {
            FinishEditing();
            SetEditingTagIndex(Children.IndexOf(tagElement));
        }

        /// <summary>
        /// Finds the tag candidate around position, normalizes it through the host, and splices it
        /// between the left and right parts. With no right part, a separator is added after the tag
        /// to close it. An empty tag with nothing on the right, empty text, or a position past the
        /// end leaves the text as given.
        /// </summary>
        public string PlaceTagToText(string text, int position)
        {
            if (!String.IsNullOrEmpty(text) && position <= text.Length)
            {
                string tagCandidate = TextWorkerService.GetTagCandidate(text, Separator, position, 0);
                string tag = GetTrueTag(tagCandidate.Trim());

                string leftTags = TextWorkerService.GetLeftTags(text, Separator, position);
                string rightTags = TextWorkerService.GetRightTags(text, Separator, position, 0);

                if (rightTags.Length > 0)
                    text = leftTags + tag + rightTags;
                else
                    if (leftTags.Length > 0 && !string.IsNullOrEmpty(tag))
                        text = leftTags + tag + Separator;
                    else
                        if (!string.IsNullOrEmpty(tag))
                            text = tag + Separator;

            }

            return text;
        }

        /// <summary>
        /// Lays out the children, then sizes the editor; when the host has AutoSize set, it also
        /// resizes the host to fit the children.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            // Offsets of the content area, added back when the host is resized to fit the
            // children.
            int left = ContentBounds.X,
                top = ContentBounds.Y;

            // Resetting the size first stops a width stretched on the last pass from feeding into
            // this pass's measurement.
            if (_editorElement != null)
                _editorElement.Size = c_defaultEditorSize;

            base.LayoutChildren(g);

            C1TagEditor tagEditor = HostControl.Parent as C1TagEditor;
            if (tagEditor != null)
            {
                if (!tagEditor.AutoSize)
                {
                    AdjustEditorWidth();
                    // In Text mode with wrapping, the editor holds all the text, so it takes the
                    // full content height.
                    if (DisplayMode == DisplayMode.Text && _tagEditorViewModel.TagWrap)
                    {
                        if (_editorElement != null)
                        {
                            _editorElement.Height = ContentBounds.Height;
                        }
                    }
                }
                else
                {
                    ElementList children = Children;

                    // Without wrapping, the children sit in one row, so the host's width is the
                    // sum of their widths plus the left offset, and its height is the lowest child
                    // bottom plus the top offset.
                    if (!Wrap)
                    {
                        if (children.Count > 0)
                        {
                            // Choose location of all elems if AutoSize == true
                            int overallWidthOfElements = 0;
                            foreach (Element tagElement in children)
                                overallWidthOfElements += tagElement.Width;

                            tagEditor.Width = overallWidthOfElements + left;

                            // if control should be autosized then get max elem location
                            int preferredHeight = 0;
                            for (int i = 0; i < children.Count; i++)
                                preferredHeight = Math.Max(preferredHeight, children[i].Location.Y + children[i].Height + top);
                            tagEditor.Height = preferredHeight;
                        }
                    } 
                    else
                    {
                        AdjustEditorWidth();
                        if (children.Count > 0)
                        {
                            // Walks back from the last child over the last row only. It stops at
                            // the first child whose bottom lies above the highest top seen so far
                            // (an earlier row) and keeps the child with the lowest bottom. For
                            // example, last-row children at Y=40 with heights 20 and 24 give a
                            // host height of 64 plus top.
                            Element elemWithMinY = children[children.Count - 1];
                            Element elemWithMaxY = children[children.Count - 1];

                            for (int i = children.Count - 2; i >= 0; i--)
                            {
                                if (children[i].Location.Y + children[i].Height < elemWithMinY.Location.Y)
                                    break;

                                if (children[i].Location.Y + children[i].Height >= elemWithMaxY.Location.Y + elemWithMaxY.Height)
                                    elemWithMaxY = children[i];

                                if (children[i].Location.Y < elemWithMinY.Location.Y)
                                    elemWithMinY = children[i];
                            }

                            tagEditor.Height = elemWithMaxY.Location.Y + elemWithMaxY.Height + top;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Null when the current theme is not a TagEditorStyles.
        /// </summary>
        private TagEditorStyles Theme
        {
            get
            {
                return _themeProvider.CurrentTheme as TagEditorStyles;
            }
        }


        /// <summary>
        /// Declared with new, so it hides the base UpdateStyles and only runs when called through
        /// this type. Style is replaced by a clone of the common theme style, so a hidden border is
        /// applied again, and the header, the editor and each tag element then refresh their own
        /// styles.
        /// </summary>
        internal new void UpdateStyles()
        {
            Style = Theme.Clone(Theme.Common.Style);

            if (_hideBorder)
                HideBorder();

            if (_headerFormatElement != null)
                _headerFormatElement.UpdateStyle();

            if (_editorElement != null)
                _editorElement.UpdateStyles();

            foreach (object child in Children)
            {
                TagElement tagElement = child as TagElement;
                if (tagElement != null)
                    tagElement.UpdateStyle();
            }
        }

        /// <summary>
        /// The border is cleared for the normal, hot and disabled states alike, and the flag keeps
        /// it cleared after later UpdateStyles calls.
        /// </summary>
        internal void HideBorder()
        {
            _hideBorder = true;

            Style.Border = 0;
            Style.Hot.Border = 0;
            Style.Disabled.Border = 0;
        }

        /// <summary>
        /// The three border states are restored from the theme's common style.
        /// </summary>
        internal void ShowBorder()
        {
            _hideBorder = false;

            Style.Border = Theme.Common.Border;
            Style.Hot.Border = Theme.Common.Hot.Border;
            Style.Disabled.Border = Theme.Common.Disabled.Border;
        }

        /// <summary>
        /// The editor takes on the panel's hot state, so it is drawn hot whenever the pointer is
        /// anywhere over the panel.
        /// </summary>
        public override void OnMouseEnterHover(EventArgs e)
        {
            base.OnMouseEnterHover(e);

            if (_editorElement != null) _editorElement.IsHot = true;
        }

        public override void OnMouseLeaveHover(EventArgs e)
        {
            base.OnMouseLeaveHover(e);

            if (_editorElement != null) _editorElement.IsHot = false;
        }

        /// <summary>
        /// Acts only in Tag mode and only on a gap between children. It picks where the editor
        /// goes: before the first element, after the last one (or below it), or between a pair of
        /// adjacent tag and editor elements. Any current edit is committed first.
        /// </summary>
        internal void HandleDoubleClickFromPoint(Point p)
        {
            if (DisplayMode == DisplayMode.Tag)
            {
                Element hit = HitTest(p);
                if (this == hit)
                {
                    ElementList children = Children;

                    if (CanPlaceEditorFromMousePositionBeforeFirstTag(p))
                    {
                        FinishEditing();
                        _tagEditorViewModel.AddingTagIndex = 0;
                    }
                    else if (CanPlaceEditorFromMousePositionAfterLastTag(p))
                    {
                        FinishEditing();
                        // With a header at child 0, index 1 places the editor after it; otherwise
                        // the tag count places it after the last tag.
                        if (_headerFormatElement != null)
                            _tagEditorViewModel.AddingTagIndex = 1;
                        else
                            _tagEditorViewModel.AddingTagIndex = _tagEditorViewModel.Tags.Length;
                    }
                    else
                    {
                        for (int i = 0; i < children.Count - 1; i++)
                        {
                            Element firstElement = children[i];
                            Element secondElement = children[i + 1];

                            // Only pairs of tags, or a tag and the editor, are checked; pairs that
                            // include the header are skipped.
                            if (firstElement is TagElement && secondElement is TagElement || firstElement is EditorElement && secondElement is TagElement
                                || firstElement is TagElement && secondElement is EditorElement)
                            {
                                Rectangle firstElementBounds = firstElement.Bounds;
                                Thickness firstElementMargins = firstElement.Style.Margins;

                                Rectangle secondElementBounds = secondElement.Bounds;
                                Thickness secondElementMargins = secondElement.Style.Margins;

                                // The first element's bottom lies below the second's top, so both
                                // are on one row, and the gap is the strip from where the first
                                // element ends (allowing for margins) to where the second begins.
                                if (firstElementBounds.Bottom > secondElementBounds.Top)
                                {
                                    Rectangle middleRectangle = new Rectangle(
                                    firstElementBounds.X + firstElementMargins.Left + firstElementBounds.Width - firstElementMargins.Width,
                                    Math.Min(firstElementBounds.Y + firstElementMargins.Top, secondElementBounds.Y + secondElementMargins.Top),
                                    secondElementBounds.X + secondElementMargins.Left - (firstElementBounds.X + firstElementMargins.Left 
                                        + firstElementBounds.Width - firstElementMargins.Width),
                                    Math.Max(firstElementBounds.Height - firstElementMargins.Height, secondElementBounds.Height - secondElementMargins.Height));

                                    if (middleRectangle.Contains(p))
                                    {
                                        FinishEditing();
                                        _tagEditorViewModel.AddingTagIndex = GetTagIndexByTagElementIndex(children.IndexOf(secondElement));
                                        break;
                                    }
                                }
                                else
                                {
                                    // The pair spans two rows, so there are two areas: the rest of
                                    // the first row after the first element, and the start of the
                                    // next row before the second element. A hit on either puts the
                                    // editor before the second element.
                                    Rectangle topElementRectangle = new Rectangle(
                                    firstElementBounds.X + firstElementMargins.Left + firstElementBounds.Width - firstElementMargins.Width,
                                    firstElementBounds.Y + firstElementMargins.Top,
                                    Width - (firstElementBounds.X + firstElementMargins.Left + firstElementBounds.Width - firstElementMargins.Width),
                                    firstElementBounds.Height - firstElementMargins.Height);

                                    Rectangle bottomElementRectangle = new Rectangle(
                                    0,
                                    secondElementBounds.Y + secondElementMargins.Top,
                                    secondElementBounds.X + secondElementMargins.Left,
                                    secondElementBounds.Height - secondElementMargins.Height);

                                    if (topElementRectangle.Contains(p) || bottomElementRectangle.Contains(p))
                                    {
                                        FinishEditing();
                                        _tagEditorViewModel.AddingTagIndex = GetTagIndexByTagElementIndex(children.IndexOf(secondElement));
                                        break;
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null or empty text is returned unchanged; otherwise the host's normalized form is used
        /// when the host is a C1TagEditor.
        /// </summary>
        private string GetTrueTag(string tagText)
        {
            if (!String.IsNullOrEmpty(tagText))
            {
                C1TagEditor tagEditor = HostControl.Parent as C1TagEditor;
                if (tagEditor != null)
                {
                    return tagEditor.GetTrueTag(tagText);
                }
            }

            return tagText;
        }

        /// <summary>
        /// Lets the view model supply autocomplete results for the editor.
        /// </summary>
        private void _editorElement_AutoCompleting(object sender, AutoCompletingEventArgs e)
        {
            _tagEditorViewModel.HandleAutoCompleting(e);
        }

        /// <summary>
        /// In Tag mode without a header, each change is applied to the matching child element and
        /// the editor's adding index is kept in place. In Text mode, every change rewrites the
        /// editor text through EnsureTagsInText.
        /// </summary>
        private void _tagEditorViewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        if (DisplayMode == DisplayMode.Tag)
                        {
                            // The count is updated before the header check, so an add that takes
                            // the count past MaxHeaderItems creates the header, and the
                            // per-element insert below is skipped.
                            UpdateItemsCount(_tagEditorViewModel.Tags.Length);

                            if (_headerFormatElement == null)
                            {
                                int index = e.NewStartingIndex;
                                InsertTagElement(index, _tagEditorViewModel.Tags[index]);

                                // A tag inserted at or before the editor's position increments
                                // AddingTagIndex, so the editor keeps its place after the tags it
                                // followed.
                                if (index <= _tagEditorViewModel.AddingTagIndex)
                                    _tagEditorViewModel.IncrementAddingTagIndex();
                            }

                            if (_tagEditorViewModel.Tags.Length != 0)
                                UpdatePlaceholder(string.Empty);
                        }
                        else
                        {
                            EnsureTagsInText();
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        if (DisplayMode == DisplayMode.Tag)
                        {
                            if (_headerFormatElement == null)
                            {
                                int index = e.OldStartingIndex;

                                // The tag being edited has no TagElement because the editor stands
                                // in for it, so no element is removed at that index.
                                if (_tagEditorViewModel.EditingTagIndex != index)
                                    RemoveTagElement(index);

                                if (index < _tagEditorViewModel.AddingTagIndex)
                                    _tagEditorViewModel.DecrementAddingTagIndex();
                                else
                                    if (index <= _tagEditorViewModel.EditingTagIndex)
                                        _tagEditorViewModel.AddingTagIndex = _tagEditorViewModel.EditingTagIndex;
                            }

                            // Updated after the element is removed; dropping back to
                            // MaxHeaderItems or below removes the header and rebuilds the tag
                            // elements.
                            UpdateItemsCount(_tagEditorViewModel.Tags.Length);

                            if (_tagEditorViewModel.Tags.Length == 0)
                                UpdatePlaceholder(_tagEditorViewModel.Placeholder);
                        }
                        else
                        {
                            EnsureTagsInText();
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                    {
                        if (DisplayMode == DisplayMode.Tag)
                        {
                            if (_headerFormatElement == null)
                            {
                                int index = e.OldStartingIndex;
                                ReplaceTagElement(index, _tagEditorViewModel.Tags[index]);

                                // When the replaced slot held the editor, ReplaceTagElement has
                                // already swapped in a tag element; with an edit in progress, the
                                // adding index is then incremented.
                                if (_tagEditorViewModel.EditingTagIndex > -1)
                                    _tagEditorViewModel.IncrementAddingTagIndex();
                            }
                        }
                        else
                        {
                            EnsureTagsInText();
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    {
                        if (DisplayMode == DisplayMode.Tag)
                        {
                            // A reset rebuilds everything: the header is removed, tag elements are
                            // recreated, the editor moves to the end, and the count check may
                            // create the header again.
                            RemoveHeaderFormatElement();
                            ReplaceTagElements(_tagEditorViewModel.Tags);
                            _tagEditorViewModel.AddingTagIndex = _tagEditorViewModel.Tags.Length;
                            UpdateItemsCount(_tagEditorViewModel.Tags.Length);

                            if (_tagEditorViewModel.Tags.Length == 0)
                                UpdatePlaceholder(_tagEditorViewModel.Placeholder);
                        }
                        else
                        {
                            EnsureTagsInText();
                        }
                    }
                    break;
            }

            // Single-mode visibility depends on AddingTagIndex, which the cases above may have
            // changed.
            UpdateEditorVisibleState();
        }

        /// <summary>
        /// Property names are matched as string literals, so renaming a view-model property means
        /// updating these cases.
        /// </summary>
        private void _tagEditorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "DisplayMode":
                    UpdateDisplayMode(_tagEditorViewModel.DisplayMode);
                    UpdateEditorVisibleState();
                    break;

                case "HeaderFormat":
                    UpdateHeaderFormat(_tagEditorViewModel.HeaderFormat);
                    break;

                case "MaxHeaderItems":
                    UpdateMaxHeaderItems(_tagEditorViewModel.MaxHeaderItems);
                    break;

                case "Placeholder":
                    UpdatePlaceholder(_tagEditorViewModel.Placeholder);
                    break;

                case "AddingTagIndex":
                    // An index of -1 means there is no adding position, so the editor is removed.
                    if (_tagEditorViewModel.AddingTagIndex > -1)
                        InsertEditorElement(_tagEditorViewModel.AddingTagIndex);
                    else
                        RemoveEditorElement();
                    break;

                // An editing index replaces that tag's element with an editor holding its text; -1
                // removes the editor.
                case "EditingTagIndex":
                    if (_tagEditorViewModel.EditingTagIndex > -1)
                        ReplaceTagElementWithEditorElement(_tagEditorViewModel.EditingTagIndex);
                    else
                        RemoveEditorElement();
                    break;

                case "ShowRemoveButton":
                    UpdateShowRemoveButton(_tagEditorViewModel.ShowRemoveButton);
                    break;

                case "DataSource":
                case "DisplayMemberPath":
                    _tagEditorViewModel.RefreshBinding();
                    break;

                case "TagWrap":
                    UpdateTagWrap(_tagEditorViewModel.TagWrap);
                    break;

                case "Separator":
                    // Only Text mode shows separators, so only there must the text be rewritten
                    // with the new separator.
                    if (DisplayMode == DisplayMode.Text)
                        UpdateTagText();
                    break;
            }
        }

        /// <summary>
        /// Stretches the editor only when it is the last child, so it fills the rest of its row.
        /// Left to right, the width becomes max(content width - X, width): with content width 300
        /// and width 100, an editor at X=150 grows to 150, while at X=220 it stays 100. Right to
        /// left, it grows by its X offset and moves to the content's left edge.
        /// </summary>
        private void AdjustEditorWidth()
        {
            ElementList children = Children;

            if (_editorElement != null)
            {
                int editorIndex = children.IndexOf(_editorElement);
                if (editorIndex > -1 && editorIndex == children.Count - 1)
                {
                    if (RightToLeft)
                    {
                        if (_editorElement.Location.X > 0)
                        {
                            _editorElement.Width = Math.Max(_editorElement.Location.X + _editorElement.Width, _editorElement.Width);
                            _editorElement.Location = new Point(ContentBounds.X, _editorElement.Location.Y);
                        }
                    }
                    else
                        _editorElement.Width = Math.Max(ContentBounds.Width - _editorElement.Location.X, _editorElement.Width);
                }   
            }
        }

        /// <summary>
        /// Compares by length, then by each element with string value equality, in order.
        /// </summary>
        private static bool AreArraysEqual(string[] a, string[] b)
        {
            if (a.Length != b.Length)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < a.Length; i++)
                {
                    if (a[i] != b[i])
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Visible unless single mode is on in Tag display with the adding position past the first
        /// slot.
        /// </summary>
        private void UpdateEditorVisibleState()
        {
            if (_editorElement != null)
                _editorElement.Visible = IsSingle == false || DisplayMode == DisplayMode.Text || _tagEditorViewModel.AddingTagIndex <= 0;
        }

        /// <summary>
        /// The editor starts empty and the snapshot is reset, so the first keystroke is compared
        /// against empty text. The caller must insert it into Children.
        /// </summary>
        private void CreateEditorElement()
        {
            _editorElement = new EditorElement(_themeProvider);
            
            UpdateEditorVisibleState();
            _previousText = string.Empty;
            UpdatePlaceholder(_tagEditorViewModel.Placeholder);
            _editorElement.AutoCompleting += _editorElement_AutoCompleting;
        }

        /// <summary>
        /// The snapshot is set to the tag's text, so opening a tag for editing is not read as a new
        /// edit.
        /// </summary>
        private void CreateEditorElement(string tagText)
        {
            _editorElement = new EditorElement(tagText, _themeProvider);
            UpdateEditorVisibleState();
            _previousText = tagText;
            UpdatePlaceholder(_tagEditorViewModel.Placeholder);
            _editorElement.AutoCompleting += _editorElement_AutoCompleting;
        }

        private void CreateHeaderFormatElement(string tagText)
        {
            _headerFormatElement = new HeaderFormatElement(tagText, _themeProvider);
        }

        private TagElement CreateTagElement(string tagText, bool showRemoveButton)
        {
            return new TagElement(tagText, showRemoveButton, _themeProvider);
        }

        /// <summary>
        /// Returns each (index, value) of the first array whose value appears nowhere in the
        /// second. Matching is by value, not position, so duplicates hide each other: {a,a} against
        /// {a} returns nothing.
        /// </summary>
        private List<KeyValuePair<int, string>> FindNonExistingInSecondArray(string[] firstArray, string[] secondArray)
        {
            List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();

            for (int i = 0; i < firstArray.Length; i++)
                if (Array.IndexOf(secondArray, firstArray[i]) == -1)
                    list.Add(new KeyValuePair<int, string>(i, firstArray[i]));

            return list;
        }

        /// <summary>
        /// Returns the child index where tag number tagIndex sits, or would be inserted, by
        /// counting TagElements until tagIndex is reached. For [T,E,T], tag 0 gives 0, tag 1 gives
        /// 1 (the editor's slot), and tag 2 gives 3, which is Count.
        /// </summary>
        private int GetNewTagElementIndexByTagIndex(int tagIndex)
        {
            ElementList children = Children;

            int i = 0, j = 0;
            for (; i < children.Count; i++)
            {
                if (j == tagIndex)
                    break;

                if (children[i] is TagElement)
                    j++;
            }

            return i;
        }

        /// <summary>
        /// While an edit is in progress, every child is counted because the editor stands in for
        /// the edited tag; otherwise only TagElements are counted. Returns the child that is
        /// counted (tagIndex+1)-th, or Count if there is none. For [T,T,T] with no edit, tag 1
        /// gives 1.
        /// </summary>
        private int GetExistingTagElementIndexByTagIndex(int tagIndex)
        {
            ElementList children = Children;

            int i = 0, j = 0;
            for (; i < children.Count; i++)
            {
                if (children[i] is TagElement || _tagEditorViewModel.EditingTagIndex > -1)
                    j++;

                if (j == tagIndex + 1)
                    break;
            }

            return i;
        }

        /// <summary>
        /// Counts the TagElements before the given child index. A not-found index of -1 never
        /// matches, so it returns the total number of tag elements.
        /// </summary>
        private int GetTagIndexByTagElementIndex(int tagElementIndex)
        {
            ElementList children = Children;

            int i = 0, j = 0;
            for (; i < children.Count; i++)
            {
                if (i == tagElementIndex)
                    break;

                if (children[i] is TagElement)
                    j++;
            }

            return j;
        }

        /// <summary>
        /// If the editor already sits at this child index, only its text is cleared. Otherwise the
        /// old editor is disposed and a fresh one is inserted, placed at the end when the index is
        /// past the last child.
        /// </summary>
        private void InsertEditorElement(int elementIndex)
        {
            ElementList children = Children;
            int editorElementIndex = -1;

            if (_editorElement != null)
                editorElementIndex = children.IndexOf(_editorElement);

            if (elementIndex != editorElementIndex)
            {
                RemoveEditorElement();
                CreateEditorElement();
                if (elementIndex < children.Count)
                    children.Insert(elementIndex, _editorElement);
                else
                    children.Insert(children.Count, _editorElement);
            }
            else
            {
                if (_editorElement != null)
                    _editorElement.Text = string.Empty;
            }
        }

        private void InsertTagElement(int tagIndex, string tagText)
        {
            Children.Insert(GetNewTagElementIndexByTagIndex(tagIndex), CreateTagElement(tagText, _tagEditorViewModel.ShowRemoveButton));
        }

        /// <summary>
        /// The area runs from the panel's left edge to where the first element starts, at that
        /// element's height less its margins. A header as the first child always gives false.
        /// </summary>
        private bool CanPlaceEditorFromMousePositionBeforeFirstTag(Point position)
        {
            ElementList children = Children;
            Element firstElement = children[0];

            if (firstElement is TagElement || firstElement is EditorElement)
            {
                Rectangle firstElementBounds = firstElement.Bounds;
                Thickness firstElementMargins = firstElement.Style.Margins;

                Rectangle rectangle = new Rectangle(0,
                    firstElementBounds.Y + firstElementMargins.Top,
                    firstElementBounds.X + firstElementMargins.Left,
                    firstElementBounds.Height - firstElementMargins.Height);

                return rectangle.Contains(position);
            }

            return false;
        }

        /// <summary>
        /// The area runs from where the last element ends to the panel's width on its row; any
        /// point below that area also counts, so double-clicking under the last row adds at the
        /// end.
        /// </summary>
        private bool CanPlaceEditorFromMousePositionAfterLastTag(Point position)
        {
            ElementList children = Children;
            Element lastElement = children[children.Count - 1];

            if (lastElement is TagElement || lastElement is EditorElement)
            {
                Rectangle lastElementBounds = lastElement.Bounds;
                Thickness lastElementMargins = lastElement.Style.Margins;

                Rectangle rectangle = new Rectangle(
                    lastElementBounds.X + lastElementMargins.Left + lastElementBounds.Width - lastElementMargins.Width,
                    lastElementBounds.Y + lastElementMargins.Top,
                    Width - (lastElementBounds.X + lastElementMargins.Left + lastElementBounds.Width - lastElementMargins.Width),
                    lastElementBounds.Height - lastElementMargins.Height);

                return rectangle.Contains(position) || rectangle.Bottom < position.Y;
            }

            return false;
        }

        /// <summary>
        /// In Text mode, rewrites the editor text when its finished tags differ from the view
        /// model's. Text equal to the placeholder counts as empty. The new text is every tag
        /// followed by the separator, plus the unfinished fragment at the end, unless that fragment
        /// already is a tag and so is treated as committed. The snapshot is set together with the
        /// text.
        /// </summary>
        private void EnsureTagsInText()
        {
            if (_editorElement != null)
            {
                string text = _editorElement.Text;
                if (text == _tagEditorViewModel.Placeholder)
                    text = string.Empty;

                string[] tags = _tagEditorViewModel.Tags;
                string[] tagsFromTextInEditor = TextToTags(text);

                if (tags != null && tagsFromTextInEditor != null && !AreArraysEqual(tags, tagsFromTextInEditor))
                {
                    string tagFromTextInEditor = TextWorkerService.GetTagCandidate(text, Separator, text.Length, 0);

                    if (tags.Contains(tagFromTextInEditor))
                        tagFromTextInEditor = string.Empty;

                    string newText = TagsToText() + tagFromTextInEditor;
                    _editorElement.Text = _previousText = newText;
                }
            }
        }

        /// <summary>
        /// Removes TagElements in place and advances only past other children, so a removal never
        /// skips the next element.
        /// </summary>
        private void RemoveAllTagElements()
        {
            ElementList children = Children;

            int i = 0;
            while (children.Count > 1 && i < children.Count)
            {
                if (children[i] is TagElement)
                    children.RemoveAt(i);
                else
                    i++;
            }
        }

        /// <summary>
        /// The handler is detached before disposal, so a disposed editor raises nothing into the
        /// view model.
        /// </summary>
        private void RemoveEditorElement()
        {
            if (_editorElement != null)
            {
                _editorElement.AutoCompleting -= _editorElement_AutoCompleting;
                Children.Remove(_editorElement);
                _editorElement.Dispose();
                _editorElement = null;
            }
        }

        private void RemoveHeaderFormatElement()
        {
            Children.Remove(_headerFormatElement);
            _headerFormatElement = null;
        }

        /// <summary>
        /// The bounds check covers the case where no counted child is found and Count is returned.
        /// </summary>
        private void RemoveTagElement(int tagIndex)
        {
            ElementList children = Children;

            int tagElementIndex = GetExistingTagElementIndexByTagIndex(tagIndex);
            if (tagElementIndex < children.Count)
                Children.RemoveAt(tagElementIndex);
        }

        /// <summary>
        /// When the slot holds the editor instead of a tag element, as after committing an edit,
        /// the editor is removed and a new tag element is inserted in its place.
        /// </summary>
        private void ReplaceTagElement(int tagIndex, string tagText)
        {
            ElementList children = Children;

            int tagElementIndex = GetNewTagElementIndexByTagIndex(tagIndex);
            TagElement tagElement = children[tagElementIndex] as TagElement;

            if (tagElement != null)
            {
                tagElement.Text = tagText;
            }
            else
            {
                RemoveEditorElement();
                children.Insert(tagElementIndex, CreateTagElement(tagText, _tagEditorViewModel.ShowRemoveButton));
            }
        }

        /// <summary>
        /// The new tag elements go at indices 0..n-1, before any remaining editor or header child.
        /// </summary>
        private void ReplaceTagElements(string[] tagTexts)
        {
            RemoveAllTagElements();

            ElementList children = Children;
            for (int i = 0; i < tagTexts.Length; i++)
                children.Insert(i, CreateTagElement(tagTexts[i], _tagEditorViewModel.ShowRemoveButton));
        }

        /// <summary>
        /// The tag element's text moves into a new editor at the same child index; if the slot is
        /// not a tag element, nothing changes.
        /// </summary>
        private void ReplaceTagElementWithEditorElement(int tagIndex)
        {
            ElementList children = Children;

            int tagElementIndex = GetNewTagElementIndexByTagIndex(tagIndex);

            TagElement tagElement = children[tagElementIndex] as TagElement;
            if (tagElement != null)
            {
                string tagText = tagElement.Text;
                children.Remove(tagElement);

                CreateEditorElement(tagText);
                children.Insert(tagElementIndex, _editorElement);
            }
        }

        private void SetEditingTagIndex(int tagElementIndex)
        {
            int tagIndex = GetTagIndexByTagElementIndex(tagElementIndex);
            _tagEditorViewModel.EditingTagIndex = tagIndex;
        }

        /// <summary>
        /// Text ending with the separator makes every piece a tag and clears the editor. Otherwise
        /// the last piece stays in the editor: "a,b,c" gives tags {a,b} with editor "c", and "a,b,"
        /// gives {a,b} with an empty editor.
        /// </summary>
        private void TextAndEditorToTags(string text)
        {
            string[] tags = text.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries);

            if (text.EndsWith(Separator))
            {
                _tagEditorViewModel.ResetTags(tags);

                if (_editorElement != null)
                {
                    _editorElement.Text = string.Empty;
                }
            }
            else
            {
                string tagInEditor = string.Empty;

                if (tags.Length > 0)
                {
                    tagInEditor = tags[tags.Length - 1];
                    Array.Resize(ref tags, tags.Length - 1);
                }

                _tagEditorViewModel.ResetTags(tags);

                if (_editorElement != null)
                {
                    _editorElement.Text = tagInEditor;
                }
            }
        }

        /// <summary>
        /// At the editing index, the editor text replaces that tag; at the adding index, the editor
        /// text comes before the tag; and if the adding index equals the tag count, it is appended
        /// after the loop. A separator follows only non-empty pieces, so an empty editor adds none.
        /// For example tags {a,b}, AddingTagIndex 1 and editor "x" give "a,x,b,".
        /// </summary>
        private string TagsAndEditorToText()
        {
            string[] tags = _tagEditorViewModel.Tags;
            string text = string.Empty;

            for (int i = 0; i < tags.Length; i++)
            {
                string tmpText = string.Empty;

                if (i == _tagEditorViewModel.EditingTagIndex)
                {
                    if (_editorElement != null)
                    {
                        tmpText = _editorElement.Text;
                    }
                }
                else if (i == _tagEditorViewModel.AddingTagIndex)
                {
                    if (_editorElement != null)
                    {
                        tmpText += _editorElement.Text;
                    }

                    if (!String.IsNullOrEmpty(tmpText))
                    {
                        tmpText += Separator;
                    }

                    tmpText += tags[i];
                }
                else
                {
                    tmpText = tags[i];
                }

                text += tmpText;

                if (!String.IsNullOrEmpty(tmpText))
                {
                    text += Separator;
                }
            }

            if (tags.Length == _tagEditorViewModel.AddingTagIndex)
            {
                if (_editorElement != null)
                {
                    text += _editorElement.Text;
                }
            }

            return text;
        }

        /// <summary>
        /// Every tag, the last included, is followed by the separator: {a,b} gives "a,b,".
        /// </summary>
        private string TagsToText()
        {
            string[] tags = _tagEditorViewModel.Tags;
            string text = string.Empty;
            for (int i = 0; i < tags.Length; i++)
            {
                text += tags[i] + Separator;
            }

            return text;
        }

        /// <summary>
        /// Drops the unfinished trailing piece, using the same rule as ProcessEditorTextChanged.
        /// </summary>
        private string[] TextToTags(string text)
        {
            string[] tags = text.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries);

            if (!text.EndsWith(Separator) && tags.Length != 0)
                Array.Resize(ref tags, tags.Length - 1);

            return tags;
        }

        /// <summary>
        /// Switching to Tag mode passes the editor text through the Text setter, which now splits
        /// it into tags and leaves the unfinished piece in the editor. Switching to Text mode
        /// builds the text before the tag elements are removed, since it reads the editor, then
        /// moves the editor to the first slot and fills it.
        /// </summary>
        private void UpdateDisplayMode(DisplayMode displayMode)
        {
            if (displayMode == DisplayMode.Tag)
            {
                if (_editorElement != null)
                {
                    Text = _editorElement.Text;
                    UpdateItemsCount(_tagEditorViewModel.Tags.Length);
                }
            }
            else
            {
                string text = TagsAndEditorToText();
                RemoveAllTagElements();
                RemoveHeaderFormatElement();
                _tagEditorViewModel.AddingTagIndex = 0;
                if (_editorElement != null)
                {
                    _editorElement.Text = _previousText = text;
                }
            }

            UpdateTagWrap(_tagEditorViewModel.TagWrap);
            SetDirty(true);
            Layout();
        }

        /// <summary>
        /// The editor text is rewritten from the tags with the current separator; any unfinished
        /// fragment is dropped.
        /// </summary>
        private void UpdateTagText()
        {
            if (_editorElement != null)
            {
                _editorElement.Text = _previousText = TagsToText();
            }

            SetDirty(true);
            Layout();
        }

        /// <summary>
        /// "{count}" is replaced by the current tag count, so "{count} selected" with 5 tags shows
        /// "5 selected".
        /// </summary>
        private void UpdateHeaderFormat(string headerFormat)
        {
            if (_headerFormatElement != null)
            {
                _headerFormatElement.Text = headerFormat.Replace("{count}", _tagEditorViewModel.Tags.Length.ToString());
            }
        }

        private void UpdateItemsCount(int itemsCount)
        {
            UpdateMaxHeaderItemsAndItemsCount(MaxHeaderItems, itemsCount);
        }

        private void UpdateMaxHeaderItems(int maxHeaderItems)
        {
            UpdateMaxHeaderItemsAndItemsCount(maxHeaderItems, _tagEditorViewModel.Tags.Length);
        }

        /// <summary>
        /// A value of -1 or less turns the header off. With MaxHeaderItems 3 and 4 tags, the tag
        /// elements give way to a header at child 0 and the editor moves to index 1. Once the count
        /// drops back to 3 or fewer, the header is removed, the tags are rebuilt and the editor
        /// moves to the end. Text mode is not affected.
        /// </summary>
        private void UpdateMaxHeaderItemsAndItemsCount(int maxHeaderItems, int itemsCount)
        {
            if (DisplayMode == DisplayMode.Tag)
            {
                if (-1 < maxHeaderItems && maxHeaderItems < itemsCount)
                {
                    if (_headerFormatElement != null)
                    {
                        _headerFormatElement.Text = HeaderFormat.Replace("{count}", itemsCount.ToString());
                    }
                    else
                    {
                        RemoveAllTagElements();
                        CreateHeaderFormatElement(HeaderFormat.Replace("{count}", itemsCount.ToString()));
                        Children.Insert(0, _headerFormatElement);
                        _tagEditorViewModel.AddingTagIndex = 1;
                    }
                }
                else
                {
                    if (_headerFormatElement != null)
                    {
                        RemoveHeaderFormatElement();
                        ReplaceTagElements(_tagEditorViewModel.Tags);
                        _tagEditorViewModel.AddingTagIndex = _tagEditorViewModel.Tags.Length;
                    }
                }
            }
        }

        /// <summary>
        /// The editor shows the placeholder; callers pass an empty string to hide it while there
        /// are tags.
        /// </summary>
        private void UpdatePlaceholder(string placeholder)
        {
            if (_editorElement != null)
            {
                _editorElement.UpdatePlaceholder(placeholder);
            }
        }

        /// <summary>
        /// Only existing tag elements are updated; new ones read ShowRemoveButton from the view
        /// model when they are created.
        /// </summary>
        private void UpdateShowRemoveButton(bool showRemoveButton)
        {
            foreach (object child in Children)
            {
                TagElement tagElement = child as TagElement;
                if (tagElement != null)
                {
                    tagElement.ShowRemoveButton = showRemoveButton;
                }
            }
        }

        /// <summary>
        /// The panel's wrapping and the editor's own wrap setting are kept the same.
        /// </summary>
        private void UpdateTagWrap(bool tagWrap)
        {
            Wrap = tagWrap;

            if (_editorElement != null)
            {
                _editorElement.UpdateTagWrap(tagWrap);
            }
        }
    }
}

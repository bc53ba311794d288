/*
 * Shows a list of check items built from a ChecklistItemsCollection and lays out the visible ones
 * in one or more columns, mirrored for right-to-left. Items are hidden when their lowercased text
 * lacks the lowercased filter text, and only the first _maxCount matches are shown unless ShowAll
 * is set. SetItems rebuilds the children and routes each item's CheckedChanged into
 * SelectionChanged. Layout recounts visible children and raises VisibleCountChanged when that
 * number changes. LayoutChildren takes its bounds from an enclosing ListScrollBarPanel when there
 * is one.
 */
using C1.DataFilter;
using C1.Win.Calendar;
using C1.Win.DataFilter.Styles;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View.FilterElements.CheckListFilter
{
    internal class CheckListElement : C1.Framework.BasePanel
    {
        const int WIDTH_NOT_SET = 1000000;
        /// <summary>
        /// When true, Item_CheckedChanged stops raising SelectionChanged.
        /// </summary>
        bool _updating = false;
        string _filterText;
        int _visibleCount = 0;
        /// <summary>
        /// Cap on how many filter matches SetVisibleItems shows while ShowAll is false; set by
        /// SetItems.
        /// </summary>
        int _maxCount;

        public bool MultiColumns { get; set; }

        public bool IsMultiselected { get; set; }

        public bool ShowAll { get; private set; }

        /// <summary>
        /// Updated in Layout from the children's IsVisible, and raises VisibleCountChanged only on
        /// a real change.
        /// </summary>
        public int VisibleCount 
        {
            get => _visibleCount;
            private set
            {
                if (value != _visibleCount)
                {
                    _visibleCount = value;
                    OnVisibleCountChanged();
                }
            }
        }

        public void ApplyStyle(DataFilterTheme theme)
        {
            foreach (CheckListItemElement item in Children)
            {
                item.ApplyStyle(theme);
            }
        }

        internal void ApplyFilter(string filterText)
        {
            // Lowercasing with the current culture matches the lowercasing of each item's text in
            // SetVisibleItems and CanShowItems. A null filter shows every item up to the cap.
            _filterText = (filterText != null) ? filterText.ToLower(CultureInfo.CurrentCulture) : null;
            SetVisibleItems();
        }

        private void SetVisibleItems()
        {
            // count grows only for items already shown, so the cap applies to matches. Example:
            // _maxCount 3 with five matches shows the first three in child order, while
            // non-matching items between them use up none of the cap.
            int count = 0;
            for (int i = 0; i < Children.Count; i++)
            {
                var str = ((CheckListItemElement)Children[i]).Text?.ToLower(CultureInfo.CurrentCulture);
                // An item with null Text is hidden whenever the filter is non-empty, because
                // str?.Contains yields null, which is not true. With _maxCount 0 and ShowAll
                // false, nothing is shown.
                Children[i].Visible = (ShowAll || count < _maxCount) && (string.IsNullOrEmpty(_filterText) || str?.Contains(_filterText) == true);
                if (Children[i].Visible) count++;
            }
        }

        /// <summary>
        /// returns number visible in filter
        ///</summary>
        public int CanShowItems()
        {
            // Counts filter matches while ignoring _maxCount and ShowAll, so the result can be
            // larger than what SetVisibleItems shows.
            int count = 0;
            for (int i = 0; i < Children.Count; i++)
            {
                var str = ((CheckListItemElement)Children[i]).Text?.ToLower(CultureInfo.CurrentCulture);
                if (string.IsNullOrEmpty(_filterText) || str?.Contains(_filterText) == true) count++;
            }
            return count;
        }

        internal void ResetFilter()
        {
            // An empty string passes the IsNullOrEmpty test just as null does, so every item up to
            // the cap becomes visible again.
            _filterText = string.Empty;
            SetVisibleItems();
        }

        internal void SetItems(ChecklistItemsCollection items, int maxCount)
        {
            //Take out all event handlers we don't need any afterwards.
            _maxCount = maxCount;
            // Setting Item to null makes each old element unsubscribe from its ChecklistItem's
            // PropertyChanged, so discarded elements no longer follow the data.
            foreach (CheckListItemElement item in Children)
            {
                item.CheckedChanged -= Item_CheckedChanged;
                item.Item = null;
            }
            Children.Clear();

            foreach (ChecklistItem itm in items)
            {
                var elm = new CheckListItemElement(this, itm);
                elm.CheckedChanged += Item_CheckedChanged;
                Children.Add(elm);
            }
            // Visibility is set before styling and before the single SelectionChanged, so
            // listeners see the new item set.
            SetVisibleItems();

            // Without an enclosing DataFilterView the new items keep their unthemed styles until
            // ApplyStyle is called.
            var dfv = GetParentOfType(typeof(DataFilterView));
            if (dfv != null)
            {
                var theme = ((DataFilterView)dfv).Theme;
                ApplyStyle(theme);
            }
            OnSelectionChanged();
        }

        internal void ShowItems(bool more)
        {
            // true lifts the _maxCount cap; false brings it back.
            ShowAll = more;
            SetVisibleItems();
        }

        void Item_CheckedChanged(object sender, EventArgs e)
        {
            if (_updating) return;
            OnSelectionChanged();
        }

        public event EventHandler SelectionChanged;

        void OnSelectionChanged() => SelectionChanged?.Invoke(this, EventArgs.Empty);

        public event EventHandler VisibleCountChanged;

        void OnVisibleCountChanged() => VisibleCountChanged?.Invoke(this, EventArgs.Empty);

        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                base.Layout(g);
                // The count is taken after base.Layout so that IsVisible reflects the finished
                // layout.
                VisibleCount = Children.ToArray().Count(x => x.IsVisible);
            }
        }

        protected override void LayoutChildren(Graphics g)
        {
            if (IsDirty)
            {
                bool isRtl = RightToLeft;
                Rectangle contentBounds = ContentBounds;
                // Inside a ListScrollBarPanel the panel's content bounds are used instead of this
                // element's own. In right-to-left mode the width is reduced by a visible vertical
                // scroll bar so the right-hand column is not drawn under it.
                ListScrollBarPanel p = (ListScrollBarPanel)GetParentOfType(typeof(ListScrollBarPanel));
                if (p != null)
                {
                    contentBounds = p.ContentBounds;
                    C1.Framework.ScrollBarElement vScrollBar = p.ScrollBarVertical;
                    if (isRtl && vScrollBar.IsVisible)
                        contentBounds.Width -= vScrollBar.Width;
                }
                Point pt = contentBounds.Location;
                int ypadding = RenderStyle.Margins.Top + RenderStyle.Padding.Top;
                pt.Y += ypadding;
                C1.Framework.Style s = RenderStyle;
                int xspacing = s.ChildSpacing.Width;
                int yspacing = s.ChildSpacing.Height;
                int columns = 1;
                int count = 0;
                int maxWidth = 0;
                // The first pass lays out each visible child only to find the widest one, because
                // all columns share one width.
                foreach (C1.Framework.Element element in Children)
                {
                    if (!element.Visible) continue; //skip invisible elements
                    count++;
                    element.Layout(g);
                    maxWidth = Math.Max(maxWidth, element.Width);
                }
                // Example: maxWidth 70 and xspacing 10 give columnWidth 80. With MultiColumns and
                // a content width of 250 that makes 3 columns, and 7 items give ceil(7/3) = 3 per
                // column, laid out as 3, 3 and 1.
                int columnWidth = maxWidth + xspacing;
                if (MultiColumns && maxWidth > 0)
                {
                    columns = contentBounds.Width / columnWidth;
                }
                // Bounds narrower than one column, or MultiColumns off, still give one column.
                if (columns == 0) columns++;
                int itemsInColumn = (int)Math.Ceiling((double)count / columns);
                int pageCount = 0;
                if (!isRtl)
                {
                    // Columns fill top to bottom. After itemsInColumn items, x moves one column
                    // right and y goes back to the top plus the top margin and padding.
                    foreach (C1.Framework.Element element in Children)
                    {
                        if (!element.Visible) continue; //skip invisible elements
                        element.Layout(g);
                        if (pageCount >= itemsInColumn)
                        {
                            //Go to new column
                            pt.X += columnWidth;
                            pt.Y = contentBounds.Location.Y + ypadding;
                            pageCount = 0;
                        }
                        element.Location = pt;
                        pt.Y += yspacing + element.Height;
                        pageCount++;
                    }
                }
                else
                {//For setting an element's position in an RTL filter, we need to know the FIRST page's width.
                 //Since it's on the right side, it affects each other element's placement.
                 //Until we have that, we move everything to a consistant spot: The right end of the first page, minus its width.
                 //Later on we adjust each element by the difference.

                    //First, we offset the point by our width, less the first column's width
                    pt.X += contentBounds.Width - columnWidth;
                    // Example: content X 0, width 250, columnWidth 80. The first column starts at
                    // x 170, and a 60-wide element in it is placed at 170 + (80 - 60) = 190, flush
                    // with the column's right edge.
                    int minPositionWithholding = pt.X; //This is our least-X found, for adjusting in the future.
                    foreach (C1.Framework.Element element in Children)
                    {
                        if (!element.Visible) continue;//skip invisible elements
                        element.Layout(g);
                        if (pageCount >= itemsInColumn)//new column handling
                        {
                            pt.X -= columnWidth;
                            pt.Y = contentBounds.Location.Y + ypadding;
                            pageCount = 0;
                        }
                        //we add the width of the entire column, and subtract our own width: our element node will be placed
                        // at the right edge of the column
                        Point location = new Point(pt.X + (columnWidth - element.Width), pt.Y);

                        element.Location = location;
                        //Then we check our least-found.
                        if (element.Location.X < minPositionWithholding)
                        {
                            minPositionWithholding = element.Location.X;
                        }
                        pt.Y += yspacing + element.Height; //we increase our offset by our height and spacing.
                        pageCount++;
                    }
                    if (AutoWidth)//adjust for different places, if checklist width is based off content
                    {
                        // This shifts every visible child by the same amount so the leftmost one
                        // lands on the content's left edge. Example: content X 0 with the leftmost
                        // child at 10 gives xDiff -10, and each child moves 10 left.
                        int xDiff = contentBounds.X - minPositionWithholding;
                        if (xDiff != 0)
                        {
                            foreach (C1.Framework.Element child in Children)
                            {
                                if (child.Visible)
                                {
                                    child.Location = new Point(child.Left + xDiff, child.Top);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}

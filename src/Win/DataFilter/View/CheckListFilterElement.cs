/*
 * Builds the checklist filter UI as a centered column holding a search box, a select-all check
 * box, a scrollable check list and a More/Less button. Changes to the filter's properties arrive
 * through PropertyChanged and are copied onto the child elements. List events (selection and
 * visible count) and user input (search text, select-all and More/Less clicks) all go through a
 * few Update helpers. These helpers recompute the select-all state, text and visibility and
 * whether the More/Less button shows. Checking select-all calls the filter's SelectAll or
 * UnselectAll, while its own check state is always rebuilt from the items' Checked flags.
 */
using C1.DataFilter;
using C1.Framework;
using static C1.Win.DataFilter.Localization.Strings;
using C1.Win.DataFilter.Styles;
using C1.Win.DataFilter.View.FilterElements.CheckListFilter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelectionMode = C1.DataFilter.SelectionMode;

namespace C1.Win.DataFilter.View
{
    internal class CheckListFilterElement : ColumnPanel, IFilterWithStyle, IFocusContainer
    {
        private SearchEditor _searchEditor;
        private CheckListElement _checkList;
        private ButtonElement _moreLessButton;
        private CheckBoxElement _selectAll;
        private ListScrollBarPanel _scrollBarPanel;
        private ChecklistFilter _filter;
        public CheckListFilterElement(ChecklistFilter filter)
        {
            _filter = filter;
			_filter.PropertyChanged += Filter_PropertyChanged;
            Style = new Style()
            {
                HorizontalAlignment = Alignment.Center,
                ChildSpacing = new Size(0, 6)
            };
            _searchEditor = new SearchEditor()
            {
                Visible = _filter.ShowSearchBox,
			};
            _searchEditor.TextChanged += SearchEditor_TextChanged;
            Children.Add(_searchEditor);
            _checkList = new CheckListElement()
            {
                MultiColumns = _filter.LayoutType == LayoutType.Flow,
                IsMultiselected = _filter.SelectionMode == SelectionMode.Multiple
            };
            _checkList.SelectionChanged += CheckList_SelectionChanged;
            _checkList.VisibleCountChanged += CheckList_VisibleCountChanged;
            // The select-all box is built against the check list but is added to this panel, so it
            // sits above the scroll panel and does not scroll with the items.
            _selectAll = new CheckListItemElement(_checkList);
            UpdateSelectAllText();            
            _selectAll.CheckedChanged += SelectAll_CheckedChanged;
            Children.Add(_selectAll);
            _scrollBarPanel = new ListScrollBarPanel()
            {
                ContentElement = _checkList,
                MaxHeight = _filter.MaxHeight
            };
            Children.Add(_scrollBarPanel);
            RowPanel moreLessPanel = new RowPanel();
            _moreLessButton = new ButtonElement()
            {
                HitTestable = true,
                Text = RuntimeStrings.More,
                Style = new Style
                {
                    Hot = new Style(),
                    Pressed = new Style()
                }
            };
            // Only the button's text element gets FontPadding, so the padding affects the label
            // and not the button's hot and pressed styles.
            var element = _moreLessButton.GetTextElement(true);
            element.Style = new Style()
            {
                FontPadding = true
            };
            _moreLessButton.Click += MoreLessButton_Click;
            moreLessPanel.Children.Add(_moreLessButton);
            Children.Add(moreLessPanel);
            UpdateMoreLessButtonVisible();
            UpdateSelectAllVisible();
            // Items are loaded last, after every handler exists, so events raised while loading
            // find them ready; the select-all state is worked out from the loaded items.
            _checkList.SetItems(_filter.Items, _filter.DisplayedItems);
            UpdateSelectAllState();
        }
		/// <summary>
		/// Decides whether the More/Less toggle is worth showing by comparing the items now
		/// visible, the items the list could show and the filter's collapsed limit
		/// (DisplayedItems). When expanded, the button shows so the user can collapse again. When
		/// collapsed, say with 20 items, DisplayedItems 5, 5 visible and CanShowItems 12, all three
		/// tests pass and the button shows. If a search leaves 3 showable and 3 visible, then 3 !=
		/// 5 and the button hides.
		/// </summary>
		private void UpdateMoreLessButtonVisible()
		{
			int visibleCount = _checkList.VisibleCount;
			int items = _checkList.CanShowItems();
			if (_checkList.ShowAll)
			{
				_moreLessButton.Visible = items > visibleCount || items > _filter.DisplayedItems;
			}
			else
			{
				_moreLessButton.Visible =
				_filter.Items.Count > visibleCount &&
				visibleCount == _filter.DisplayedItems &&
				items > visibleCount;
			}
		}
		/// <summary>
		/// Rebuilds the select-all check state from the items. In multiple selection it mirrors
		/// them: checked flags [T,F,F] give Indeterminate, all checked gives Checked, none gives
		/// Unchecked. In single selection the box reads as "All" and is Checked only when no item
		/// is checked. An empty list leaves both flags false, which gives Unchecked in multiple
		/// mode and Checked in single mode.
		/// </summary>
		private void UpdateSelectAllState()
        {
            bool hasUnchecked = false;
            bool hasChecked = false;
            // The loop casts every child of the list to CheckListItemElement, so the list must
            // hold only that type, or an InvalidCastException is thrown.
            foreach (CheckListItemElement item in _checkList.Children)
            {
                if (item.Checked)
                {
                    hasChecked = true;
                }
                if (!item.Checked)
                {
                    hasUnchecked = true;
                }
            }
            if (_checkList.IsMultiselected)
            {
                if (hasUnchecked && hasChecked)
                {
                    _selectAll.CheckState = CheckState.Indeterminate;
                }
                else if (hasChecked)
                {
                    _selectAll.CheckState = CheckState.Checked;
                }
                else
                {
                    _selectAll.CheckState = CheckState.Unchecked;
                }
            }
            else
            {
                if (hasChecked)
                {
                    _selectAll.CheckState = CheckState.Unchecked;
                }
                else
                {
                    _selectAll.CheckState = CheckState.Checked;
                }
            }
		}
		/// <summary>
		/// In multiple mode the label depends on the current Checked value, so it has to be
		/// recomputed after every check change; the checked-changed handler does this first.
		/// </summary>
		private void UpdateSelectAllText()
		{
			if (_filter.SelectionMode == SelectionMode.Multiple)
			{
				_selectAll.Text = (_selectAll.Checked) ? RuntimeStrings.UnselectAll : RuntimeStrings.SelectAll;
			}
			else
			{
				_selectAll.Text = RuntimeStrings.All;
			}
		}
		/// <summary>
		/// Select-all is shown only when ShowSelectAll is set and no list item is hidden. With 10
		/// items and 4 left visible by a search or by the collapsed view, it hides, so that it
		/// never acts on items the user cannot see.
		/// </summary>
		private void UpdateSelectAllVisible()
        {
            int count = 0;
            foreach (Element item in _checkList.Children)
            {
                if (item.Visible) count++;
            }
            bool allItemsVisible = _checkList.Children.Count == count;
            _selectAll.Visible = _filter.ShowSelectAll && allItemsVisible;
        }
        /// <summary>
        /// The base button theme is applied to the normal, hot and pressed styles. The hot and
        /// pressed theme parts are then layered on top, so those states inherit anything they do
        /// not override.
        /// </summary>
        public void ApplyStyle(DataFilterTheme theme)
        {
            theme.Button.ApplyToStyle(_moreLessButton.Style);
            theme.Button.ApplyToStyle(_moreLessButton.Style.Hot);
            theme.Button.Hot.ApplyToStyle(_moreLessButton.Style.Hot);
            theme.Button.ApplyToStyle(_moreLessButton.Style.Pressed);
            theme.Button.Pressed.ApplyToStyle(_moreLessButton.Style.Pressed);
            _moreLessButton.SetDirty(true);
            _searchEditor.ApplyStyle(theme);
            _checkList.ApplyStyle(theme);                     
            _selectAll.ApplyStyle(theme);
            _scrollBarPanel.ApplyStyle(theme);
            SetDirty(true);
        }
        /// <summary>
        /// Each filter property that has a visual effect is sent to the child elements it changes;
        /// property names not listed are ignored.
        /// </summary>
        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "LayoutType":
                    _checkList.MultiColumns = _filter.LayoutType == LayoutType.Flow;
                    break;
                case "SelectionMode":
                    _checkList.IsMultiselected = _filter.SelectionMode == SelectionMode.Multiple;
                    UpdateSelectAllState();
                    UpdateSelectAllText();
                    UpdateSelectAllVisible();
                    break;
                case "ShowSelectAll":
                    UpdateSelectAllVisible();
                    break;
                case "ShowSearchBox":
                    _searchEditor.Visible = _filter.ShowSearchBox;
                    // While the search box is hidden the list's filter is reset, because the user
                    // could no longer clear it, and the More/Less test runs again on the restored
                    // item count.
                    if (!_searchEditor.Visible)
                    {
                        _checkList.ResetFilter();
                        UpdateMoreLessButtonVisible();
                    }
                    break;
                case "MaxHeight":
                    _scrollBarPanel.MaxHeight = _filter.MaxHeight;
                    break;
                case "Items":
                case "ItemsSource":
                case "DisplayMemberPath":
                case "ValueMemberPath":
                    // Any change to the item source reloads the list with the current collapsed
                    // limit, then rechecks the controls that depend on item counts.
                    _checkList.SetItems(_filter.Items, _filter.DisplayedItems);
                    UpdateMoreLessButtonVisible();
                    UpdateSelectAllVisible();
                    break;
            }
        }
		private void CheckList_VisibleCountChanged(object sender, EventArgs e)
		{
			UpdateMoreLessButtonVisible();
			UpdateSelectAllVisible();
		}
		/// <summary>
		/// Updates the label first, then acts on the new state. In multiple mode, Checked selects
		/// all items and Unchecked clears them. In single mode, checking "All" clears the filter's
		/// selection and unchecking does nothing. Indeterminate never changes the filter.
		/// </summary>
		private void SelectAll_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateSelectAllText();
            switch (_selectAll.CheckState)
            {
                case CheckState.Checked:
                    if (_checkList.IsMultiselected) _filter.SelectAll();
                    else _filter.UnselectAll();
                    break;
                case CheckState.Unchecked:
                    if (_checkList.IsMultiselected) _filter.UnselectAll();
                    break;
            }
        }
        private void CheckList_SelectionChanged(object sender, System.EventArgs e)
        {            
            UpdateSelectAllState();
        }
        private void SearchEditor_TextChanged(object sender, EventArgs e)
        {             
            _checkList.ApplyFilter(_searchEditor.Text);
            UpdateMoreLessButtonVisible();
            UpdateSelectAllVisible();
        }
        private void MoreLessButton_Click(object sender, System.EventArgs e)
        {        
            // Toggles between the collapsed and expanded views; the label then reads Less while
            // expanded and More while collapsed.
            _checkList.ShowItems(!_checkList.ShowAll);
            _moreLessButton.Text = _checkList.ShowAll ? RuntimeStrings.Less : RuntimeStrings.More;            
            UpdateSelectAllState();
            UpdateSelectAllVisible();
        }    
        /// <summary>
        /// Gives the tab order: the search box and select-all when visible, then the list's visible
        /// and enabled items in list order.
        /// </summary>
        public List<Element> GetFocusableElements()
        {
            List<Element> elements = new List<Element>() { };
            if (_searchEditor.Visible) elements.Add(_searchEditor);
            if (_selectAll.Visible) elements.Add(_selectAll);
            elements.AddRange(_checkList.Children.ToArray().Where(e => e.Visible && e.Enabled).ToList());            
            return elements;
        }
    }
}

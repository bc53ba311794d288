/*
 * Root filter view: a header text above an accordion panel holding one item per filter. The
 * presenter set through SetPresenter supplies the theme and glyph images. Theme, GetImage and
 * AddFilter all dereference it, so SetPresenter must run before any of them. AddFilter chooses a
 * filter element from the filter's runtime type. The add, remove and move indexes go straight to
 * the accordion panel.
 */
using C1.DataFilter;
using C1.Framework;
using C1.Win.DataFilter.Styles;
using System;
using System.Drawing;
using System.Collections.Generic;
using C1.Win.C1Themes;

namespace C1.Win.DataFilter.View
{
    internal class DataFilterView : ColumnPanel, IDataFilterView
    {
        private TextElement _header;
        private DataFilterPresenter _presenter;
        private AccordionPanel _panel;
        public DataFilterView()
        {
            _header = new TextElement()
            {
                Style = new Style()
            };         
            Children.Add(_header);
            _panel = new AccordionPanel();
            Children.Add(_panel);          
            Style = new Style()
            {
                HorizontalAlignment = Alignment.Center,
            };           
        }
        public bool ShowHeader
        {
            get => _header.Visible;
            set => _header.Visible = value;
        }
        public DataFilterTheme Theme => _presenter.Theme;
        public int FiltersCount => _panel.Children.Count;

        public Image GetImage(Glyphs glyph, Color backColor, Color borderColor, Color innerColor) => _presenter.GetImage(glyph, backColor, borderColor, innerColor);
        public void RaiseBeforeTooltipShow(BeforeTooltipShowEventArgs e) => BeforeTooltipShow?.Invoke(this, e);
        public event EventHandler<BeforeTooltipShowEventArgs> BeforeTooltipShow;
        public void SetPresenter(DataFilterPresenter presenter)
        {
            _presenter = presenter;
        }
        public void AddFilter(Filter filter, int position)
        {
            // The type tests are separate ifs rather than else-ifs, so a filter matching more than
            // one type keeps the last match. A type matching none leaves FilterElement as the
            // AccordionElement constructor set it.
            AccordionElement item = new AccordionElement(filter);
            if (filter is BoolFilter boolFilter) item.FilterElement = new BoolFilterElement(boolFilter);
            if (filter is RangeFilter rangeFilter) item.FilterElement = new RangeFilterElement(rangeFilter);
            if (filter is DateRangeFilter dateRangeFilter) item.FilterElement = new DateRangeFilterElement(dateRangeFilter);
            if (filter is ChecklistFilter checkListFilter) item.FilterElement = new CheckListFilterElement(checkListFilter);
            if (filter is CustomFilter customFilter) item.FilterElement = new CustomFilterElement(customFilter);
            if (filter is CalendarFilter calendarFilter) item.FilterElement = new CalendarFilterElement(calendarFilter);
            item.UpdateExpandedState();     
            // The item is themed before it is inserted; this goes through Theme and so needs the
            // presenter.
            item.ApplyStyle(Theme.ThemeProvider, true);
            _panel.Insert(item, position);
        }
        public void RemoveFilter(int index)
        {
             _panel.Remove(index);
        }
        public void MoveFilter(int oldIndex, int newIndex)
        {            
            // The old index must be a valid child index, and the child must be an
            // AccordionElement, or the cast throws.
            var filter = (AccordionElement)_panel.Children[oldIndex];
            _panel.MoveTo(filter, newIndex);
        }
        public void ResetFilters()
        {                        
            _panel.Clear();
        }
        public void SetHeaderText(string text)
        {
            _header.Text = text;
        }
        public void ApplyStyle(BaseThemeProvider provider, bool themeApplied)
        {
            // The provider's current theme must be a DataFilterTheme. Scroll bar styling goes to
            // the nearest enclosing ScrollBarPanel rather than to this view.
            var theme = (DataFilterTheme)(provider.CurrentTheme);
            theme.Common.ApplyToStyle(Style);
            theme.Header.ApplyToStyle(_header.Style);
            theme.ScrollBar.ApplyToScrollBarPanel((ScrollBarPanel)GetParentOfType(typeof(ScrollBarPanel)));
            _panel.ApplyStyle(provider, themeApplied);
            Invalidate();
        }
        /// <summary>
        /// Collects focus stops from each visible filter element that implements IFocusContainer,
        /// in accordion order; other items give none.
        /// </summary>
        public List<Element> GetFocusableElements()
        {
            var elements = new List<Element>();
            foreach (AccordionElement item in _panel.Children)
            {
                var filterElement = item.FilterElement;
                if (item.FilterElement.Visible && filterElement is IFocusContainer)
                {
                    elements.AddRange(((IFocusContainer)filterElement).GetFocusableElements());
                }
            }          
            return elements;
        }
    }
}

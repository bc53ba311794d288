using C1.DataFilter;
using C1.Win.C1Themes;
using System;

namespace C1.Win.DataFilter.View
{
    /// <summary>
    /// View contract for the filter panel; filters are addressed by position index, so AddFilter,
    /// RemoveFilter and MoveFilter must agree on the same ordering.
    /// </summary>
    internal interface IDataFilterView
    {
        #region properties
        // Allows to show / hide header of control
        bool ShowHeader { get; set; }
        #endregion properties

        #region methods
        // Allows to set interaction logic for an view
        void SetPresenter(DataFilterPresenter presenter);
        // Adds filter to panel
        void AddFilter(Filter filter, int position);
        // Removes filter from panel
        void RemoveFilter(int index);
        // Moves filter to new position
        void MoveFilter(int oldIndex, int newIndex);
        // Resets panel to initial state
        void ResetFilters();
        // Sets header text
        void SetHeaderText(string text);
        // Applies style provider
        void ApplyStyle(BaseThemeProvider provider, bool themeApplied);
        #endregion methods

        #region events
        // Occurs before filter tooltip appear
        event EventHandler<BeforeTooltipShowEventArgs> BeforeTooltipShow;
        #endregion events
    }
}

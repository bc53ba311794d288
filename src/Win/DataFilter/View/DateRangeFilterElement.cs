/*
 * Shows a date range filter as From and To editors above a range slider whose positions count
 * whole days from the filter's Minimum. Editor changes go into the slider and are then read back
 * from it. While a thumb is dragged, only the editors follow it. A completed slider change updates
 * both the editor and the filter. Any filter property change reruns UpdateProperties, which
 * reloads the slider range, visibility and both values from the filter.
 */
using C1.DataFilter;
using C1.Framework;
using static C1.Win.DataFilter.Localization.Strings;
using C1.Win.DataFilter.Styles;
using C1.Win.DataFilter.View.FilterElements.DateRangeFilter;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.DataFilter.View
{
    /// <summary>
    /// Date range filter; the slider works in whole days counted from filter.Minimum, and the
    /// editors hold DateTime values.
    /// </summary>
    internal class DateRangeFilterElement : ColumnPanel, IFilterWithStyle, IFilterWithTheme, IFocusContainer
    {
        private EditorElement _lowerEditor;
        private EditorElement _upperEditor;
        private TextElement _lowerLabel;
        private TextElement _upperLabel;
        private RangeSliderElement _slider;
        private RowPanel _editorsPanel;
        private DateRangeFilter _filter;
        /// <summary>
        /// Handlers are attached before UpdateProperties runs, so any events raised by the initial
        /// values already reach them.
        /// </summary>
        public DateRangeFilterElement(DateRangeFilter filter)
        {         
            _filter = filter;
            // Nothing in this class unsubscribes, so the filter keeps this element reachable.
            _filter.PropertyChanged += Filter_PropertyChanged;
            Style = new Style
            {
                HorizontalAlignment = Alignment.Center,
                ChildSpacing = new System.Drawing.Size(0, 6)
            };
            _lowerEditor = new EditorElement(filter)
            {
                Width = 100
            };
            _lowerEditor.ValueChanged += LowerEditor_ValueChanged;
            _upperEditor = new EditorElement(filter)
            {
                Width = 100,
                IsUpper = true
            };
            _upperEditor.ValueChanged += UpperEditor_ValueChanged;
            _lowerLabel = new TextElement()
            {
                Style = new Style(),
                Text = RuntimeStrings.From
            };
            _upperLabel = new TextElement()
            {
                Style = new Style(),
                Text = RuntimeStrings.To
            };
            _editorsPanel = new RowPanel();
            _editorsPanel.Children.Add(_lowerLabel);
            _editorsPanel.Children.Add(_lowerEditor);
            _editorsPanel.Children.Add(_upperLabel);
            _editorsPanel.Children.Add(_upperEditor);
            Children.Add(_editorsPanel);
            // The two thumbs differ only in the boolean passed: false for the one paired with the
            // lower events, true for the upper.
            _slider = new RangeSliderElement(new DateThumbElement(filter, false), new DateThumbElement(filter, true));
            _slider.Style = new Style();
            _slider.UpperValueChanged += Slider_UpperValueChanged;
            _slider.LowerValueChanged += Slider_LowerValueChanged;
            _slider.UpperValueChanging += Slider_UpperValueChanging;
            _slider.LowerValueChanging += Slider_LowerValueChanging;
            Children.Add(_slider);
            UpdateProperties();
        }
        private void UpdateProperties()
        {
            // The slider spans 0 to the whole number of days between Minimum and Maximum; the time
            // of day is dropped, e.g. 2.5 days gives 2.
            _slider.MaxValue = (_filter.Maximum - _filter.Minimum).Days;
            // Slider value 0 stands for filter.Minimum itself; e.g. a range of 10 whole days gives
            // a slider from 0 to 10.
            _slider.MinValue = 0;
            _slider.Visible = _filter.SliderVisible;
            // The editors get the filter's DateTime values as they are; they snap to whole days
            // only when an editor or the slider changes later.
            _upperEditor.Value = _filter.UpperValue;
            _lowerEditor.Value = _filter.LowerValue;                        
            _editorsPanel.Visible = _filter.EditorsVisible;
        }
        /// <summary>
        /// Editors and slider take their look from the theme, but the labels get fixed padding
        /// instead of theme values.
        /// </summary>
        public void ApplyStyle(DataFilterTheme theme)
        {           
            _slider.ApplyStyle(theme);                       
            _lowerLabel.Style.FontPadding = true;
            _lowerLabel.Style.Padding = new Thickness(4, 2);
            _upperLabel.Style.FontPadding = true;
            _upperLabel.Style.Padding = new Thickness(4, 2);
            _lowerEditor.ApplyStyle(theme);
            _upperEditor.ApplyStyle(theme);
            _lowerLabel.SetDirty(true);
            _upperLabel.SetDirty(true);
            SetDirty(true);
        }  
        /// <summary>
        /// Only the two editors take the theme provider; the slider and labels are styled only
        /// through ApplyStyle.
        /// </summary>
        public void ApplyTheme(C1.Win.C1Themes.BaseThemeProvider provider)
        {          
            _lowerEditor.ApplyTheme( provider);
            _upperEditor.ApplyTheme(provider);
        }
        /// <summary>
        /// Whole days from Minimum; a date before Minimum gives a negative value.
        /// </summary>
        private double GetSliderValue(DateTime value)
        {
            return (value - _filter.Minimum).Days;
        }     
        /// <summary>
        /// Inverse of GetSliderValue: adds the slider value as days to Minimum and keeps Minimum's
        /// time of day; e.g. 3 gives Minimum plus three days, and a fractional value adds part of a
        /// day.
        /// </summary>
        private DateTime GetEditorValue(double value)
        {
            return _filter.Minimum.AddDays(value);
        }       
        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
           UpdateProperties();
        }
        /// <summary>
        /// During a drag, only the editor follows the thumb, and the filter stays unchanged until
        /// the Changed event.
        /// </summary>
        private void Slider_LowerValueChanging(object sender, EventArgs e)
        {         
            _lowerEditor.Value = GetEditorValue( _slider.LowerValue);
        }  
        private void Slider_UpperValueChanging(object sender, EventArgs e)
        {          
            _upperEditor.Value = GetEditorValue(_slider.UpperValue);
        }
        /// <summary>
        /// The editor value is written back from the slider, so it snaps to a whole day and to
        /// whatever range the slider imposes.
        /// </summary>
        private void UpperEditor_ValueChanged(object sender, EventArgs e)
        {
            _slider.UpperValue = GetSliderValue(_upperEditor.Value);
            _upperEditor.Value = GetEditorValue(_slider.UpperValue);
        }
        /// <summary>
        /// The lower bound makes the same round trip; e.g. a date typed 2.5 days after Minimum
        /// becomes slider value 2, and the editor then shows Minimum plus two days.
        /// </summary>
        private void LowerEditor_ValueChanged(object sender, EventArgs e)
        {
            _slider.LowerValue = GetSliderValue(_lowerEditor.Value);
            _lowerEditor.Value = GetEditorValue(_slider.LowerValue);           
        }
        /// <summary>
        /// Only the Changed events, not the Changing ones, write through to the filter, so dragging
        /// updates the editors and the filter gets the final value.
        /// </summary>
        private void Slider_LowerValueChanged(object sender, EventArgs e)
        {
            var value = GetEditorValue(_slider.LowerValue);
            // The editor and the filter receive the same day-snapped DateTime, so they agree after
            // every completed change.
            _lowerEditor.Value = value;
            _filter.LowerValue = value;
        }
        private void Slider_UpperValueChanged(object sender, EventArgs e)
        {
            var value = GetEditorValue(_slider.UpperValue);
            _upperEditor.Value = value;
            _filter.UpperValue = value;
        }       
        /// <summary>
        /// The tab order holds only the two inner editors, lower first, and leaves out the slider.
        /// </summary>
        public List<Element> GetFocusableElements() => new List<Element>() { _lowerEditor.Editor, _upperEditor.Editor };
    }      
}

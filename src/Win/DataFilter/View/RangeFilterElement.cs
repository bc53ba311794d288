/*
 * Shows a numeric range filter as From and To editors, with optional spin buttons, above a range
 * slider spanning the filter's Minimum and Maximum. While a thumb is dragged, only the editors are
 * updated, with rounded values. A completed slider change is rounded, written back into the slider
 * and then stored in the filter. Typed values go to the slider first, and the editor then shows
 * whatever the slider holds. Any filter property change reruns UpdateProperties, which reloads the
 * range, the visibility, the increments, the button mode and both values.
 */
using C1.DataFilter;
using C1.Framework;
using static C1.Win.DataFilter.Localization.Strings;
using C1.Win.DataFilter.Styles;
using C1.Win.DataFilter.View.FilterElements.RangeFilter;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.DataFilter.View
{
    /// <summary>
    /// Numeric range filter; slider and editors are rounded to filter.Digits places on every
    /// exchange.
    /// </summary>
    internal class RangeFilterElement : ColumnPanel, IFilterWithStyle, IFocusContainer
    {
        private EditorElement _lowerEditor;
        private EditorElement _upperEditor;
        private TextElement _lowerLabel;
        private TextElement _upperLabel;
        private RangeSliderElement _slider;
        private RowPanel _editorsPanel;
        private RangeFilter _filter;
        /// <summary>
        /// Handlers are attached before UpdateProperties runs, so any events raised by the initial
        /// values already reach them.
        /// </summary>
        public RangeFilterElement(RangeFilter filter)
        {           
            _filter = filter;
            // Nothing in this class unsubscribes, so the filter keeps this element reachable.
            _filter.PropertyChanged += Filter_PropertyChanged;
            Style = new Style
            {
                HorizontalAlignment = Alignment.Center,
                ChildSpacing = new System.Drawing.Size(0, 6)
            };
            // ButtonsVisible true is only the starting state; UpdateProperties resets it from
            // EditorsType.
            _lowerEditor = new EditorElement()
            {
                Width = 100,
                ButtonsVisible = true
            };
            _lowerEditor.ValueChanged += LowerEditor_ValueChanged;
            _upperEditor = new EditorElement()
            {
                Width = 100,
                ButtonsVisible = true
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
            _slider = new RangeSliderElement(new DoubleThumbElement(filter, false), new DoubleThumbElement(filter, true));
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
            // Maximum is set before Minimum; a slider that checks the two against each other may
            // see them briefly in either order.
            _slider.MaxValue = _filter.Maximum;
            _slider.MinValue = _filter.Minimum;
            _slider.Visible = _filter.SliderVisible;
            // The values are copied from the filter unrounded; rounding to Digits happens only on
            // later exchanges between the editors and the slider.
            _upperEditor.Value = _filter.UpperValue;
            _lowerEditor.Value = _filter.LowerValue;                        
            _editorsPanel.Visible = _filter.EditorsVisible;
            // Both editors share the filter's Increment, and it is read again on every property
            // change.
            _lowerEditor.Increment = _filter.Increment;
            _upperEditor.Increment = _filter.Increment;
            // Any EditorsType not listed leaves the buttons as they were.
            switch (_filter.EditorsType)
            {
                case EditorsType.SpinEditor:
                    _lowerEditor.ButtonsVisible = true;
                    _upperEditor.ButtonsVisible = true;
                    break;
                case EditorsType.TextBox:
                    _lowerEditor.ButtonsVisible = false;
                    _upperEditor.ButtonsVisible = false;
                    break;
            }
        }
        /// <summary>
        /// Editors and slider take their look from the theme, while the labels get fixed padding;
        /// this element has no ApplyTheme step for its editors.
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
        /// Every property change, whatever its name, reloads all settings and overwrites both
        /// editor values from the filter.
        /// </summary>
        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
           UpdateProperties();
        }
        private void Slider_LowerValueChanging(object sender, EventArgs e)
        {
            // Rounded so the editor shows what the filter will store; e.g. 3.14159 with Digits 2
            // shows 3.14.
            double value = Math.Round(_slider.LowerValue, _filter.Digits);
            _lowerEditor.Value = value;
        }  
        /// <summary>
        /// The upper bound behaves the same way; the filter stays untouched while dragging.
        /// </summary>
        private void Slider_UpperValueChanging(object sender, EventArgs e)
        {
            double value = Math.Round(_slider.UpperValue, _filter.Digits);
            _upperEditor.Value = value;
        }
        /// <summary>
        /// Writing back from the slider lets its range checks correct a value typed out of range.
        /// </summary>
        private void UpperEditor_ValueChanged(object sender, EventArgs e)
        {
            // Math.Round throws if Digits is outside 0 to 15; e.g. typing 7.126 with Digits 2
            // sends 7.13 to the slider.
            double value = Math.Round(_upperEditor.Value, _filter.Digits);
            _slider.UpperValue = value;
            _upperEditor.Value = _slider.UpperValue;
        }
        private void LowerEditor_ValueChanged(object sender, EventArgs e)
        {
            // After the slider takes the rounded value, the editor shows the slider's own value,
            // which differs if the slider changed it.
            double value = Math.Round(_lowerEditor.Value, _filter.Digits);
            _slider.LowerValue = value;
            _lowerEditor.Value = _slider.LowerValue;
        }
        /// <summary>
        /// The rounded value goes back into the slider as well, so the thumb rests on the value the
        /// filter stores.
        /// </summary>
        private void Slider_LowerValueChanged(object sender, EventArgs e)
        {
            double value = Math.Round(_slider.LowerValue, _filter.Digits);
            _lowerEditor.Value = value;
            _slider.LowerValue = value;
            // The filter is written last, after the editor and the slider already hold the same
            // rounded value.
            _filter.LowerValue = value;
        }
        private void Slider_UpperValueChanged(object sender, EventArgs e)
        {
            double value = Math.Round(_slider.UpperValue, _filter.Digits);
            _upperEditor.Value = value;
            _slider.UpperValue = value;
            _filter.UpperValue = value;
        }       
        /// <summary>
        /// The tab order holds only the two inner editors, lower first, and leaves out the slider.
        /// </summary>
        public List<Element> GetFocusableElements() => new List<Element>() { _lowerEditor.Editor, _upperEditor.Editor };
    }      
}

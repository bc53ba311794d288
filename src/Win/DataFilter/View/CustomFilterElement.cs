/*
 * Hosts the control that a CustomFilter supplies and keeps this element's height equal to the
 * control's height plus this style's margin and padding heights. Any property change on the filter
 * re-reads its Control and moves the SizeChanged subscription from the old control to the new one.
 * Focus given to the element is passed on to the hosted control.
 */
using C1.DataFilter;
using C1.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.DataFilter.View
{
    internal class CustomFilterElement : ControlHostElement, IFocusContainer
    {
        private CustomFilter _filter;       
        public CustomFilterElement(CustomFilter filter)
        {                     
            HitTestable = true;
            Focusable = true;
            _filter = filter;
            _filter.PropertyChanged += Filter_PropertyChanged;
            Style = new Style();
            UpdateControl();
        }
        public void UpdateControl()
        {
            // The handler is detached from the old control so that its later resizes no longer
            // change this element's height.
            if (Control != null)
            {
                Control.SizeChanged -= Control_SizeChanged;
            }
            Control = _filter.Control;
            if (Control != null)
            {
                Control.SizeChanged += Control_SizeChanged;
            }                              
        }
        private void Control_SizeChanged(object sender, EventArgs e)
        {
            // For example, a 100-pixel control with margins 4 and padding 6 high gives a height of
            // 110.
            Height =  Control.Height + Style.Margins.Height + Style.Padding.Height;
        }
        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e) => UpdateControl();               
        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Control?.Focus();
        }
        public override void Layout (Graphics g)
        {
            // Layout runs only when the element is marked dirty, and the height is taken again
            // from the control after the base layout.
            if (IsDirty)
            {
                base.Layout(g);
                if (Control != null)
                {
                    Height = Control.Height + Style.Margins.Height + Style.Padding.Height;
                }
            }
        } 
        /// <summary>
        /// The element is its own only focus stop; OnGotFocus then sends focus on to the hosted
        /// control.
        /// </summary>
        public List<Element> GetFocusableElements() => new List<Element>() { this };    
    }
}

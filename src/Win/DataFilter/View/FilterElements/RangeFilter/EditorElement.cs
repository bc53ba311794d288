/*
 * Numeric spin editor made of a NumericEditor text box with up and down arrow buttons stacked in a
 * column ButtonsWidth wide beside it. The double Value is the single state. Typing, arrows, the
 * wheel and arrow keys all go through its setter, which rewrites the text in the current culture
 * and raises ValueChanged only on a real change. Arrow images are built on demand in UpdateStyle
 * from each arrow's named dynamic style and the theme's arrow colors. Layout measures the editor
 * first and takes the arrow heights from its height.
 */
#nullable enable

using System;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.DataFilter.Styles;
using System.Globalization;

namespace C1.Win.DataFilter.View.FilterElements.RangeFilter
{
    internal class EditorElement : BasePanel
    {
        private double _value;
        private NumericEditor _editor;
        private ArrowButtonElement _upArrow;
        private ArrowButtonElement _downArrow;

        /// <summary>
        /// Used only while ButtonsVisible is true; otherwise layout gives the arrows zero width.
        /// </summary>
        public int ButtonsWidth { get; set; } = 15;

        public EditorElement()
        {
            Style = new Style();
            _editor = new NumericEditor(this) { Style = new Style() { WordWrap = false } };
            // The names "SpinArrowUp" and "SpinArrowDown" must match the strings checked in
            // UpdateStyle, which supplies the arrow images.
            _upArrow = new UpArrowButtonElement(this) { Style = new Style(this) { Name = "SpinArrowUp", BackImageAlignment = ImageAlignment.Center, BackImageScaling = ImageScaling.None } };
            _upArrow.Style.Border = new Thickness(1, 0, 0, 0);
            _downArrow = new DownArrowButtonElement(this) { Style = new Style(this) { Name = "SpinArrowDown", BackImageAlignment = ImageAlignment.Center, BackImageScaling = ImageScaling.None } };
            // Both arrows get a left border that separates them from the text; the down arrow's
            // extra top border divides it from the up arrow.
            _downArrow.Style.Border = new Thickness(1, 1, 0, 0);
            Children.Add(_editor);
            Children.Add(_upArrow);
            Children.Add(_downArrow);
            // Value starts at 0, so the editor first shows "0" formatted in the current culture.
            UpdateEditor(Value);
        }

        /// <summary>
        /// Defaults to 0, and stepping by 0 leaves Value equal, so the setter neither updates the
        /// text nor raises ValueChanged.
        /// </summary>
        public double Increment { get; set; }

        protected DataFilterTheme Theme => ((DataFilterView)GetParentOfType(typeof(DataFilterView))).Theme;

        /// <summary>
        /// Defaults to false; while it is false, the arrows get no width and NumericEditor ignores
        /// the wheel and the Up and Down keys.
        /// </summary>
        public bool ButtonsVisible { get; set; }

        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    UpdateEditor(value);
                    OnValueChanged();
                }
            }
        }

        public NumericEditor Editor => _editor;

        /// <summary>
        /// The colors come from the pressed or hot state of the element being styled, so each arrow
        /// is drawn with its own state.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            Color backColor, innerColor, borderColor;
            GetArrowStyle(targetElement, out backColor, out borderColor, out innerColor);
            if (ds.Name == "SpinArrowUp")
            {
                var dfv = (DataFilterView)GetParentOfType(typeof(DataFilterView));
                ds.BackImage = dfv.GetImage(Glyphs.SpinArrowUp, backColor, borderColor, innerColor);
                return true;
            }
            else if (ds.Name == "SpinArrowDown")
            {
                var dfv = (DataFilterView)GetParentOfType(typeof(DataFilterView));
                ds.BackImage = dfv.GetImage(Glyphs.SpinArrowDown, backColor, borderColor, innerColor);
                return true;
            }  
            return base.UpdateStyle(ds, targetElement);
        }

        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                SizeToParent();
                LayoutChildren(g);
                SetDirty(false);
            }
        }
        /// <summary>
        /// Example: a width of 100, bw 15 and an editor height of 21 give an 85x21 editor at (0,0)
        /// and 15x10 arrows at (85,0) and (85,10). The odd pixel is left below the down arrow. In
        /// right-to-left layout the arrows sit at x 0 and the editor at x 15.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            var isRtl = RightToLeft;
            var bounds = Bounds;
            var bw = ButtonsVisible ? ButtonsWidth : 0;
            // The editor is measured only when dirty, and its size is inflated by this element's
            // render style, so the panel's height includes this element's own border and padding.
            if (_editor.IsDirty)
            {
                _editor.Layout(g);
                var style = RenderStyle;
                var sz = _editor.Size;
                sz = style.Inflate(sz);
                _editor.SetSize(sz);
                _editor.SetDirty(false);
            }
            bounds.Height = _editor.Height;           

            // The editor's measured width is replaced here; only its height is kept, and the
            // editor takes the width left after the buttons.
            _editor.SetSize(bounds.Width - bw, bounds.Height);
            if (isRtl)
                _editor.Location = new Point(bw, 0);
            else
                _editor.Location = new Point(0, 0);

            int arrowHeight = bounds.Height / 2;

            _upArrow.Layout(g);
            _upArrow.SetSize(bw, arrowHeight);
            if (isRtl)
                _upArrow.Location = new Point(0, 0);
            else
                _upArrow.Location = new Point(_editor.Bounds.Right, 0);
 
            _downArrow.Layout(g);
            _downArrow.SetSize(bw, arrowHeight);
            if (isRtl)
                _downArrow.Location = new Point(0, arrowHeight);
            else
                _downArrow.Location = new Point(_editor.Bounds.Right, arrowHeight);
   
            // This element's height becomes the editor height, and the width from SizeToParent is
            // kept.
            SetSize(bounds.Size);

            _editor.SetDirty(false);
            _upArrow.SetDirty(false);
            _downArrow.SetDirty(false);
        }

        /// <summary>
        /// Each repeat-button tick goes through the Value setter, so every step updates the text
        /// and raises ValueChanged.
        /// </summary>
        public void IncValue()
        {
            Value += Increment;
        }

        public void DecValue()
        {
            Value -= Increment;
        }

        private void UpdateEditor(double value)
        {
            _editor.Text = value.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Each state style is first given the base editor theme and then the state-specific theme
        /// on top. Pressed uses the Selected theme and HotPressed uses HotSelected; missing state
        /// styles are created first.
        /// </summary>
        public void ApplyStyle(DataFilterTheme theme)
        {
            theme.Editor.ApplyToStyle(Style);
            if (Style.Hot == null)
                Style.Hot = new Style();
            theme.Editor.ApplyToStyle(Style.Hot);
            theme.Editor.Hot.ApplyToStyle(Style.Hot);

            if (Style.Pressed == null)
                Style.Pressed = new Style();
            theme.Editor.ApplyToStyle(Style.Pressed);
            theme.Editor.Selected.ApplyToStyle(Style.Pressed);

            if (Style.HotPressed == null)
                Style.HotPressed = new Style();
            theme.Editor.ApplyToStyle(Style.HotPressed);
            theme.Editor.HotSelected.ApplyToStyle(Style.HotPressed);

            SetDirty(true);
        }

        /// <summary>
        /// Pressed wins over hot, and hot wins over normal; ForeColor becomes the inner (arrow)
        /// color.
        /// </summary>
        private void GetArrowStyle(Element arrow, out Color backColor, out Color borderColor, out Color innerColor)
        {
            Style style;
            if (arrow.IsPressed)
                style = Theme.Editor.Arrow.Pressed.GetStyle();
            else if (arrow.IsHot)
                style = Theme.Editor.Arrow.Hot.GetStyle();
            else
                style = Theme.Editor.Arrow.GetStyle();
            backColor = style.BackColor;
            borderColor = style.BorderColor;
            innerColor = style.ForeColor;
        }

        public event EventHandler? ValueChanged;
        protected void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.DataFilter;
using C1.Framework;
using C1.Win.DataFilter.Styles;
using C1.Win.DataFilter.View;

namespace C1.Win.DataFilter
{
    /// <summary>
    /// Keeps a data filter model and its view in step: the model's filters appear in the view at
    /// their index, the control header follows the model, the view's tooltips reach the model's
    /// BeforeTooltipShow, and the view is styled from the theme provider. It also draws the glyphs
    /// the view asks for.
    /// </summary>
    internal class DataFilterPresenter : IDisposable
    {
        #region fields
        private readonly DataFilterModelBase _model;
        private readonly IDataFilterView _view;
        private readonly DataFilterThemeProvider _provider;
        private readonly Dictionary<Tuple<Glyphs, int, int, int>, Image> _images = new Dictionary<Tuple<Glyphs, int, int, int>, Image>();
        private bool _applyingTheme;
        #endregion fields

        #region constructor
        /// <summary>
        /// Joins the model to the view: the view gets this presenter, its style, the header and
        /// one item for each filter the model already has.
        /// </summary>
        public DataFilterPresenter(DataFilterModelBase model, IDataFilterView view, DataFilterThemeProvider provider)
        {
            _model = model;
            _view = view;
            _provider = provider;
            _view.SetPresenter(this);
            _view.ApplyStyle(_provider, false);
            _view.SetHeaderText(_model.HeaderText);
            _view.ShowHeader = _model.ShowHeader;
            for (int i = 0; i < _model.Filters.Count; i++)
                _view.AddFilter(_model.Filters[i], i);
            _model.Filters.CollectionChanged += Filters_CollectionChanged;
            _model.PropertyChanged += Model_PropertyChanged;
            _view.BeforeTooltipShow += View_BeforeTooltipShow;
            _provider.PropertyChanged += Provider_PropertyChanged;
        }
        #endregion constructor

        #region properties
        /// <summary>
        /// Gets the theme the view is drawn with.
        /// </summary>
        public DataFilterTheme Theme => (DataFilterTheme)_provider.CurrentTheme;
        #endregion properties

        #region methods
        /// <summary>
        /// Applies a theme object, or with null the defaults, and restyles the view once.
        /// </summary>
        public void ApplyTheme(object theme)
        {
            _applyingTheme = true;
            try
            {
                _provider.ApplyTheme(theme);
            }
            finally
            {
                _applyingTheme = false;
            }
            _view.ApplyStyle(_provider, true);
        }

        /// <summary>
        /// Returns a glyph drawn in the given colours: the back colour fills it, the border colour
        /// outlines it and the inner colour draws its mark. Images are kept per glyph and colours.
        /// </summary>
        public Image GetImage(Glyphs glyph, Color backColor, Color borderColor, Color innerColor)
        {
            var key = Tuple.Create(glyph, backColor.ToArgb(), borderColor.ToArgb(), innerColor.ToArgb());
            Image image;
            if (!_images.TryGetValue(key, out image))
                _images[key] = image = DrawGlyph(glyph, backColor, borderColor, innerColor);
            return image;
        }

        /// <summary>
        /// Glyphs come in groups whose members differ only by the colours the caller passes, except
        /// that a disabled glyph draws its border and mark half transparent.
        /// </summary>
        private static Image DrawGlyph(Glyphs glyph, Color backColor, Color borderColor, Color innerColor)
        {
            string name = glyph.ToString();
            if (name.EndsWith("Disabled"))
            {
                borderColor = Color.FromArgb(borderColor.A / 2, borderColor);
                innerColor = Color.FromArgb(innerColor.A / 2, innerColor);
            }
            bool spin = glyph == Glyphs.SpinArrowDown || glyph == Glyphs.SpinArrowUp;
            bool expander = name.StartsWith("Collapsed") || name.StartsWith("Expanded");
            int size = HDPIService.Scale(13);
            var bmp = new Bitmap(spin ? HDPIService.Scale(9) : size, spin ? HDPIService.Scale(5) : size);
            using (Graphics g = Graphics.FromImage(bmp))
            using (var back = new SolidBrush(backColor))
            using (var border = new Pen(borderColor))
            using (var inner = new SolidBrush(innerColor))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                var r = new Rectangle(0, 0, size - 1, size - 1);
                float w = bmp.Width, h = bmp.Height, c = size / 2f;
                if (spin)
                {
                    PointF[] down = { new PointF(0, 0), new PointF(w, 0), new PointF(w / 2, h) };
                    PointF[] up = { new PointF(0, h), new PointF(w, h), new PointF(w / 2, 0) };
                    g.FillPolygon(inner, glyph == Glyphs.SpinArrowDown ? down : up);
                }
                else if (expander)
                {
                    float d = size / 4f;
                    PointF[] right = { new PointF(c - d / 2, c - d), new PointF(c + d, c), new PointF(c - d / 2, c + d) };
                    PointF[] down = { new PointF(c - d, c - d / 2), new PointF(c + d, c - d / 2), new PointF(c, c + d) };
                    g.FillPolygon(inner, name.StartsWith("Collapsed") ? right : down);
                }
                else if (name.StartsWith("Radio"))
                {
                    g.FillEllipse(back, r);
                    g.DrawEllipse(border, r);
                    if (name.StartsWith("RadioChecked"))
                        g.FillEllipse(inner, c - size / 4.5f, c - size / 4.5f, size / 2.25f, size / 2.25f);
                }
                else
                {
                    g.SmoothingMode = SmoothingMode.None;
                    g.FillRectangle(back, r);
                    g.DrawRectangle(border, r);
                    if (name.StartsWith("CheckBoxIndeterminate"))
                        g.FillRectangle(inner, size / 4, size / 4, size - size / 2, size - size / 2);
                    else if (name.StartsWith("CheckBoxChecked"))
                    {
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        using (var pen = new Pen(innerColor, Math.Max(1.5f, size / 8f)))
                            g.DrawLines(pen, new[] { new PointF(size * 0.22f, size * 0.5f), new PointF(size * 0.42f, size * 0.7f), new PointF(size * 0.78f, size * 0.3f) });
                    }
                }
            }
            return bmp;
        }

        public void Dispose()
        {
            _model.Filters.CollectionChanged -= Filters_CollectionChanged;
            _model.PropertyChanged -= Model_PropertyChanged;
            _view.BeforeTooltipShow -= View_BeforeTooltipShow;
            _provider.PropertyChanged -= Provider_PropertyChanged;
            foreach (Image image in _images.Values)
                image.Dispose();
            _images.Clear();
        }
        #endregion methods

        #region handlers
        /// <summary>
        /// The view is addressed by index, so each change is passed on at the indexes the
        /// collection reports; a reset empties the view and adds what the collection still holds.
        /// </summary>
        private void Filters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    for (int i = 0; i < e.NewItems.Count; i++)
                        _view.AddFilter((Filter)e.NewItems[i], e.NewStartingIndex + i);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    for (int i = 0; i < e.OldItems.Count; i++)
                        _view.RemoveFilter(e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Move:
                    _view.MoveFilter(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        _view.RemoveFilter(e.NewStartingIndex + i);
                        _view.AddFilter((Filter)e.NewItems[i], e.NewStartingIndex + i);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    _view.ResetFilters();
                    for (int i = 0; i < _model.Filters.Count; i++)
                        _view.AddFilter(_model.Filters[i], i);
                    break;
            }
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(DataFilterModelBase.HeaderText):
                    _view.SetHeaderText(_model.HeaderText);
                    break;
                case nameof(DataFilterModelBase.ShowHeader):
                    _view.ShowHeader = _model.ShowHeader;
                    break;
            }
        }

        private void View_BeforeTooltipShow(object sender, BeforeTooltipShowEventArgs e)
        {
            _model.RaiseBeforeTooltipShow(e);
        }

        private void Provider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!_applyingTheme)
                _view.ApplyStyle(_provider, false);
        }
        #endregion handlers
    }
}

// Stands in for C1.Win.TreeView's NodeCellStyle (another product): the colours of a node cell in
// one state (normal, hot, selected, ...).
using System.ComponentModel;
using System.Drawing;
using C1.Framework;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Background and text colour of a node cell in one state.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class NodeCellStyle : INotifyPropertyChanged
    {
        private BackgroundBrushProvider _background = new BackgroundBrushProvider();
        private Color _foreColor;

        /// <summary>
        /// Gets or sets the background colour.
        /// </summary>
        public Color BackColor
        {
            get { return _background.BackColor; }
            set
            {
                if (_background.BackColor != value)
                {
                    _background.BackColor = value;
                    OnPropertyChanged(nameof(BackColor));
                }
            }
        }

        /// <summary>
        /// Gets or sets the text colour.
        /// </summary>
        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if (_foreColor != value)
                {
                    _foreColor = value;
                    OnPropertyChanged(nameof(ForeColor));
                }
            }
        }

        /// <summary>
        /// Gets the whole background, gradients included; themes fill it directly.
        /// </summary>
        internal BackgroundBrushProvider BBProvider => _background;

        /// <summary>
        /// Occurs when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        internal void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Takes the values of another style and raises one PropertyChanged.
        /// </summary>
        internal virtual void CopyFrom(NodeCellStyle source)
        {
            _background = source._background.Clone();
            _foreColor = source._foreColor;
            OnPropertyChanged(null);
        }

        /// <summary>
        /// Gets whether another style has the same values.
        /// </summary>
        internal virtual bool SameAs(NodeCellStyle other)
        {
            BackgroundBrushProvider a = _background, b = other._background;
            return _foreColor == other._foreColor && a.BackColor == b.BackColor && a.GradientColor == b.GradientColor
                && a.GradientMode == b.GradientMode && a.InterpolationColors == b.InterpolationColors && a.Blend == b.Blend;
        }

        /// <summary>
        /// Writes the colours into an element style.
        /// </summary>
        internal void ApplyTo(Style style)
        {
            BackgroundBrushProvider b = _background;
            style.BackColor = b.BackColor;
            style.BackColor2 = b.GradientColor;
            style.GradientMode = b.GradientMode;
            style.GradientBlend = b.Blend;
            style.GradientCenter = b.Center;
            style.GammaCorrection = b.GammaCorrection;
            style.GradientInterpolationColors = b.InterpolationColors;
            if (!_foreColor.IsEmpty)
                style.ForeColor = _foreColor;
        }

        /// <summary>
        /// Returns an element style with the colours.
        /// </summary>
        internal Style ToStyle()
        {
            var style = new Style();
            ApplyTo(style);
            return style;
        }
    }
}

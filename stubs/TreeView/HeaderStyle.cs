// Stands in for C1.Win.TreeView's HeaderStyle (another product): the look of the column header row.
using System.Drawing;
using System.Windows.Forms;
using VerticalAlignment = System.Windows.Forms.VisualStyles.VerticalAlignment;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Colours, font and alignment of the column header row.
    /// </summary>
    public class HeaderStyle : NodeCellStyle
    {
        private HorizontalAlignment _horizontalAlign = HorizontalAlignment.Left;
        private VerticalAlignment _verticalAlign = VerticalAlignment.Center;
        private bool _wordWrap;
        private Font _font;

        /// <summary>
        /// Gets or sets the horizontal alignment of the header content.
        /// </summary>
        public HorizontalAlignment HorizontalAlign
        {
            get { return _horizontalAlign; }
            set { if (_horizontalAlign != value) { _horizontalAlign = value; OnPropertyChanged(nameof(HorizontalAlign)); } }
        }

        /// <summary>
        /// Gets or sets the vertical alignment of the header content.
        /// </summary>
        public VerticalAlignment VerticalAlign
        {
            get { return _verticalAlign; }
            set { if (_verticalAlign != value) { _verticalAlign = value; OnPropertyChanged(nameof(VerticalAlign)); } }
        }

        /// <summary>
        /// Gets or sets whether the header text wraps.
        /// </summary>
        public bool WordWrap
        {
            get { return _wordWrap; }
            set { if (_wordWrap != value) { _wordWrap = value; OnPropertyChanged(nameof(WordWrap)); } }
        }

        /// <summary>
        /// Gets or sets the header font; null uses the tree view's font.
        /// </summary>
        public Font Font
        {
            get { return _font; }
            set { if (_font != value) { _font = value; OnPropertyChanged(nameof(Font)); } }
        }

        internal override void CopyFrom(NodeCellStyle source)
        {
            var h = (HeaderStyle)source;
            _horizontalAlign = h._horizontalAlign;
            _verticalAlign = h._verticalAlign;
            _wordWrap = h._wordWrap;
            _font = h._font;
            base.CopyFrom(source);
        }

        internal override bool SameAs(NodeCellStyle other)
        {
            var h = (HeaderStyle)other;
            return base.SameAs(other) && _horizontalAlign == h._horizontalAlign && _verticalAlign == h._verticalAlign
                && _wordWrap == h._wordWrap && Equals(_font, h._font);
        }
    }
}

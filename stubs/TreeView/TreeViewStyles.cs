// Stands in for C1.Win.TreeView's TreeViewStyles (another product): the node cell styles plus the
// column header and border of a tree view.
using System.Drawing;
using C1.Framework;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Styles of a tree view: node cells, column header and border.
    /// </summary>
    public class TreeViewStyles : TreeNodeCellStyles
    {
        private Thickness _border;
        private Color _borderColor = SystemColors.ControlDark;
        private C1TreeViewBorderStyle _borderStyle;
        private bool _showLines = true;
        private CheckBoxStyle _checkBoxStyle;

        /// <summary>
        /// Creates styles without values.
        /// </summary>
        public TreeViewStyles()
        {
            ColumnHeader = new HeaderStyle();
            ColumnHeader.PropertyChanged += (sender, e) => OnChanged();
        }

        /// <summary>Gets the style of the column header row.</summary>
        public HeaderStyle ColumnHeader { get; }

        /// <summary>Gets or sets the width of a border drawn around the rows, inside the control's own border.</summary>
        public Thickness Border
        {
            get { return _border; }
            set { if (_border != value) { _border = value; OnChanged(); } }
        }

        /// <summary>Gets or sets the colour of the control border and of <see cref="Border"/>.</summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set { if (_borderColor != value) { _borderColor = value; OnChanged(); } }
        }

        /// <summary>Gets or sets the kind of <see cref="Border"/>.</summary>
        public C1TreeViewBorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set { if (_borderStyle != value) { _borderStyle = value; OnChanged(); } }
        }

        /// <summary>Gets or sets whether lines join child nodes to their parent; a flat list has none to draw.</summary>
        public bool ShowLines
        {
            get { return _showLines; }
            set { if (_showLines != value) { _showLines = value; OnChanged(); } }
        }

        /// <summary>Gets or sets the look of the check boxes.</summary>
        public CheckBoxStyle CheckBoxStyle
        {
            get { return _checkBoxStyle; }
            set { if (_checkBoxStyle != value) { _checkBoxStyle = value; OnChanged(); } }
        }

        internal override void CopyFrom(TreeNodeCellStyles source)
        {
            var s = (TreeViewStyles)source;
            ColumnHeader.CopyFrom(s.ColumnHeader);
            _border = s._border;
            _borderColor = s._borderColor;
            _borderStyle = s._borderStyle;
            _showLines = s._showLines;
            _checkBoxStyle = s._checkBoxStyle;
            base.CopyFrom(source);
        }

        internal override bool SameAs(TreeNodeCellStyles other)
        {
            var s = (TreeViewStyles)other;
            return base.SameAs(other) && ColumnHeader.SameAs(s.ColumnHeader) && _border == s._border && _borderColor == s._borderColor
                && _borderStyle == s._borderStyle && _showLines == s._showLines && _checkBoxStyle == s._checkBoxStyle;
        }
    }
}

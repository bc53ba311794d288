// Stands in for C1.Win.TreeView's TreeNodeCellStyles (another product): the node cell styles of
// every state, with the font and alignment they share.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VerticalAlignment = System.Windows.Forms.VisualStyles.VerticalAlignment;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Styles of the node cells: one per state, plus the font and alignment of all.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TreeNodeCellStyles
    {
        private readonly NodeCellStyle[] _states;
        private Font _font;
        private HorizontalAlignment _horizontalAlign = HorizontalAlignment.Left;
        private VerticalAlignment _verticalAlign = VerticalAlignment.Center;
        private bool _wordWrap;

        /// <summary>
        /// Creates styles without values.
        /// </summary>
        public TreeNodeCellStyles()
        {
            _states = new[] { new NodeCellStyle(), new NodeCellStyle(), new NodeCellStyle(), new NodeCellStyle(), new NodeCellStyle(), new NodeCellStyle() };
            foreach (NodeCellStyle s in _states)
                s.PropertyChanged += (sender, e) => OnChanged();
        }

        /// <summary>Gets the style of a node in no other state.</summary>
        public NodeCellStyle Default => _states[0];

        /// <summary>Gets the style of a node under the mouse.</summary>
        public NodeCellStyle Hot => _states[1];

        /// <summary>Gets the style of a selected node while the tree view has the focus.</summary>
        public NodeCellStyle Selected => _states[2];

        /// <summary>Gets the style of a selected node while the tree view does not have the focus.</summary>
        public NodeCellStyle UnfocusedSelected => _states[3];

        /// <summary>Gets the style of a selected node under the mouse.</summary>
        public NodeCellStyle HotSelected => _states[4];

        /// <summary>Gets the style of a disabled node.</summary>
        public NodeCellStyle Disabled => _states[5];

        /// <summary>Gets or sets the font of the node text; null uses the tree view's font.</summary>
        public Font Font
        {
            get { return _font; }
            set { if (_font != value) { _font = value; OnChanged(); } }
        }

        /// <summary>Gets or sets the horizontal alignment of the node content.</summary>
        public HorizontalAlignment HorizontalAlign
        {
            get { return _horizontalAlign; }
            set { if (_horizontalAlign != value) { _horizontalAlign = value; OnChanged(); } }
        }

        /// <summary>Gets or sets the vertical alignment of the node content.</summary>
        public VerticalAlignment VerticalAlign
        {
            get { return _verticalAlign; }
            set { if (_verticalAlign != value) { _verticalAlign = value; OnChanged(); } }
        }

        /// <summary>Gets or sets whether the node text wraps.</summary>
        public bool WordWrap
        {
            get { return _wordWrap; }
            set { if (_wordWrap != value) { _wordWrap = value; OnChanged(); } }
        }

        /// <summary>Occurs when a value here or in a state style changes.</summary>
        internal event EventHandler Changed;

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Takes the values of other styles.</summary>
        internal virtual void CopyFrom(TreeNodeCellStyles source)
        {
            for (int i = 0; i < _states.Length; i++)
                _states[i].CopyFrom(source._states[i]);
            _font = source._font;
            _horizontalAlign = source._horizontalAlign;
            _verticalAlign = source._verticalAlign;
            _wordWrap = source._wordWrap;
            OnChanged();
        }

        /// <summary>Gets whether other styles have the same values.</summary>
        internal virtual bool SameAs(TreeNodeCellStyles other)
        {
            for (int i = 0; i < _states.Length; i++)
                if (!_states[i].SameAs(other._states[i]))
                    return false;
            return Equals(_font, other._font) && _horizontalAlign == other._horizontalAlign
                && _verticalAlign == other._verticalAlign && _wordWrap == other._wordWrap;
        }

        /// <summary>Returns a copy of the cell styles.</summary>
        internal TreeNodeCellStyles CloneCells()
        {
            var copy = new TreeNodeCellStyles();
            for (int i = 0; i < _states.Length; i++)
                copy._states[i].CopyFrom(_states[i]);
            copy._font = _font;
            copy._horizontalAlign = _horizontalAlign;
            copy._verticalAlign = _verticalAlign;
            copy._wordWrap = _wordWrap;
            return copy;
        }
    }
}

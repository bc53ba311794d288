// Stands in for C1.Win.TreeView's C1TreeNode (another product): a node of a flat list, shown as
// one row with a check box and the node's value.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using C1.Framework;

namespace C1.Win.TreeView
{
    /// <summary>
    /// A node: its values by column, its enabled, selected and checked state. A bound node reads
    /// and writes these through the fields of its data item.
    /// </summary>
    public class C1TreeNode
    {
        private readonly List<object> _values = new List<object>();
        private bool _enabled = true, _selected, _checked;

        /// <summary>
        /// Creates a node without a value.
        /// </summary>
        public C1TreeNode()
        {
        }

        /// <summary>
        /// Creates a node with a value in its first column.
        /// </summary>
        public C1TreeNode(object value)
        {
            SetValue(value);
        }

        #region Properties

        /// <summary>
        /// Gets the collection the node is in, or null.
        /// </summary>
        public ObservableCollection<C1TreeNode> ParentCollection { get; internal set; }

        /// <summary>
        /// Gets or sets whether the node takes clicks.
        /// </summary>
        public bool Enabled
        {
            get
            {
                object disabled = Tree?.GetBoundValue(this, Tree.BindingInfo.DisabledFieldName);
                return disabled is bool ? !(bool)disabled : _enabled;
            }
            set
            {
                if (Tree == null || !Tree.SetBoundValue(this, Tree.BindingInfo.DisabledFieldName, !value))
                    _enabled = value;
                Tree?.UpdateRow(this);
            }
        }

        /// <summary>
        /// Gets or sets whether the node is selected; in a tree view this follows its selection mode
        /// and checks or unchecks the node.
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (Tree != null)
                    Tree.SetSelected(this, value);
                else
                    _selected = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the node's check box is checked.
        /// </summary>
        public bool Checked
        {
            get
            {
                object value = Tree?.GetBoundValue(this, Tree.BindingInfo.CheckedFieldName);
                return value is bool ? (bool)value : _checked;
            }
            set
            {
                StoreChecked(value);
                Tree?.UpdateRow(this);
            }
        }

        /// <summary>The tree view the node is shown in, or null.</summary>
        internal C1TreeView Tree { get; set; }

        /// <summary>The data item of a bound node, or null.</summary>
        internal object DataItem { get; set; }

        /// <summary>The row that shows the node while it is in a tree view.</summary>
        internal Element Row { get; set; }

        /// <summary>Sets the selected state alone.</summary>
        internal bool SelectedState { set { _selected = value; } }

        /// <summary>Sets the checked state, in the data item of a bound node, without redrawing.</summary>
        internal void StoreChecked(bool value)
        {
            if (Tree == null || !Tree.SetBoundValue(this, Tree.BindingInfo.CheckedFieldName, value))
                _checked = value;
        }

        #endregion

        #region Values

        /// <summary>
        /// Gets the value of the first column.
        /// </summary>
        public object GetValue()
        {
            return GetValue(0);
        }

        /// <summary>
        /// Gets the value of a column; a bound node reads it from the column's display field.
        /// </summary>
        public object GetValue(int column)
        {
            if (DataItem != null && Tree != null)
                return Tree.GetDisplayValue(this, column);
            return column < _values.Count ? _values[column] : null;
        }

        /// <summary>
        /// Sets the value of the first column.
        /// </summary>
        public void SetValue(object value)
        {
            SetValue(value, 0);
        }

        /// <summary>
        /// Sets the value of a column; a bound node writes it to the column's display field.
        /// </summary>
        public void SetValue(object value, int column)
        {
            if (DataItem == null || Tree == null || !Tree.SetBoundValue(this, Tree.Columns[column].DisplayFieldName, value))
            {
                while (_values.Count <= column)
                    _values.Add(null);
                _values[column] = value;
            }
            Tree?.UpdateRow(this);
        }

        #endregion
    }
}

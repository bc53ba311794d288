// Stands in for the binding settings of C1.Win.TreeView's C1TreeView (another product).
namespace C1.Win.TreeView
{
    /// <summary>
    /// The data a tree view shows one node per item of, and the fields that check and disable nodes.
    /// </summary>
    public class TreeViewBindingInfo
    {
        private readonly C1TreeView _tree;
        private object _dataSource;
        private string _dataMember = string.Empty, _checkedFieldName = string.Empty, _disabledFieldName = string.Empty;

        internal TreeViewBindingInfo(C1TreeView tree)
        {
            _tree = tree;
        }

        /// <summary>
        /// Gets or sets the data source.
        /// </summary>
        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; _tree.Bind(); }
        }

        /// <summary>
        /// Gets or sets the list within the data source.
        /// </summary>
        public string DataMember
        {
            get { return _dataMember; }
            set { _dataMember = value ?? string.Empty; _tree.Bind(); }
        }

        /// <summary>
        /// Gets or sets the bool field that checks a node.
        /// </summary>
        public string CheckedFieldName
        {
            get { return _checkedFieldName; }
            set { _checkedFieldName = value ?? string.Empty; _tree.UpdateRows(); }
        }

        /// <summary>
        /// Gets or sets the bool field that disables a node when true.
        /// </summary>
        public string DisabledFieldName
        {
            get { return _disabledFieldName; }
            set { _disabledFieldName = value ?? string.Empty; _tree.UpdateRows(); }
        }
    }
}

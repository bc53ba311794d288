// Stands in for C1.Win.TreeView's C1TreeColumn (another product): a column of the tree view, with
// its header text and the data field it shows.
namespace C1.Win.TreeView
{
    /// <summary>
    /// A column: the header text and, for bound nodes, the field whose value it shows.
    /// </summary>
    public class C1TreeColumn
    {
        private string _displayFieldName = string.Empty, _headerText = string.Empty;

        internal C1TreeColumn(C1TreeView tree)
        {
            Tree = tree;
        }

        internal C1TreeView Tree { get; }

        /// <summary>
        /// Gets or sets the field of a bound node's data item shown in this column; empty shows the item itself.
        /// </summary>
        public string DisplayFieldName
        {
            get { return _displayFieldName; }
            set
            {
                _displayFieldName = value ?? string.Empty;
                Tree.UpdateRows();
            }
        }

        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets whether cells are edited with an editor for the value's type; the stand-in edits no cells.
        /// </summary>
        public bool IsTypedEditor { get; set; }

        /// <summary>
        /// Gets or sets the text of the column header.
        /// </summary>
        public string HeaderText
        {
            get { return _headerText; }
            set
            {
                _headerText = value ?? string.Empty;
                Tree.UpdateHeader();
            }
        }
    }
}

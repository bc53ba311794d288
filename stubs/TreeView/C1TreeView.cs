// Stands in for C1.Win.TreeView's C1TreeView (another product), with only the members the check
// list uses: a flat list of nodes, one row each with a check box and the first column's value,
// under an optional column header row whose check box stands for all rows; nodes are added in code
// or bound to a list; clicks select and check nodes as the selection mode says; the arrow, Home, End
// and page keys move the focused row; the rows scroll when they do not fit. Built on C1.Framework:
// Element is the table whose first child is the header row and whose child i + 1 is the row of node i.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using VerticalAlignment = System.Windows.Forms.VisualStyles.VerticalAlignment;

namespace C1.Win.TreeView
{
    /// <summary>
    /// A list of nodes with check boxes, selection, a column header and data binding.
    /// </summary>
    public class C1TreeView : XView
    {
        #region Elements

        /// <summary>The root: shows the table through a viewport as wide as itself, scrolling it when it is taller.</summary>
        private class ViewPanel : ScrollBarPanel
        {
            protected override void LayoutChildren(Graphics g)
            {
                base.LayoutChildren(g);
                Element table = ContentElement;
                if (table != null && table.Width != ScrollablePanel.Width)
                {
                    table.Width = ScrollablePanel.Width;
                    base.LayoutChildren(g);
                }
            }
        }

        /// <summary>The row of a node: its check box and its first column's value; a click selects it.</summary>
        private class RowElement : CheckButtonElement
        {
            public RowElement(C1TreeNode node)
            {
                Node = node;
                Focusable = true;
                Text = string.Empty;
            }

            public C1TreeNode Node { get; }

            protected override void OnClick()
            {
                Node.Tree?.ClickNode(Node);
            }

            public override void OnKeyDown(KeyEventArgs e)
            {
                // Space clicks the focused row of a list without check boxes; with check boxes the
                // tree view's owner flips the focused node itself.
                if (e.KeyData != Keys.Space)
                    base.OnKeyDown(e);
                else if (Node.Tree != null && !Node.Tree.CheckBoxes)
                {
                    Node.Tree.ClickNode(Node);
                    e.Handled = true;
                }
            }
        }

        /// <summary>The header cell of the first column: the check box for all rows and the header text.</summary>
        private class HeaderCell : CheckButtonElement
        {
            private readonly C1TreeView _tree;

            public HeaderCell(C1TreeView tree)
            {
                _tree = tree;
                HitTestable = false;
                Text = string.Empty;
                Style = new Style { Padding = new Thickness(3, 2), ChildSpacing = new Size(4, 0), VerticalAlignment = Alignment.Center };
            }

            protected override void OnCheckedChanged()
            {
                _tree.HeaderCheckStateChanged?.Invoke(_tree, EventArgs.Empty);
            }
        }

        #endregion

        #region Fields

        private readonly ViewPanel _view = new ViewPanel { HitTestable = true };
        private readonly ColumnPanel _table = new ColumnPanel();
        private readonly RowPanel _header = new RowPanel { Visible = false };
        private readonly HeaderCell _headerCell;
        private readonly TreeViewStyles _styles = new TreeViewStyles(), _defaultStyles = new TreeViewStyles();
        private C1TreeViewSelectionMode _selectionMode;
        private bool _checkBoxes, _resettingStyles;
        private C1TreeNode _anchor;
        private CurrencyManager _currencyManager;
        private PropertyDescriptorCollection _properties;

        #endregion

        /// <summary>
        /// Creates an empty tree view; the key is taken as it is.
        /// </summary>
        public C1TreeView(string runtimeKey)
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            _headerCell = new HeaderCell(this);
            var columns = new RowPanel();
            columns.Children.Add(_headerCell);
            _header.Children.Add(columns);
            _table.Children.Add(_header);
            _view.ContentElement = _table;
            AutoSizeElement = AutoSizeElement.Both;
            // Tab leaves the list instead of walking its rows.
            HandleElementFocus = false;
            base.Element = _view;
            BorderStyle = BorderStyle.FixedSingle;

            Columns = new ReadOnlyCollection<C1TreeColumn>(new[] { new C1TreeColumn(this) });
            Nodes = new ObservableCollection<C1TreeNode>();
            Nodes.CollectionChanged += Nodes_CollectionChanged;
            BindingInfo = new TreeViewBindingInfo(this);
            ThemeScrollBars = new ThemeScrollBars(_view.ScrollBarVertical, _view.ScrollBarHorizontal);
            _styles.Changed += Styles_Changed;
            Styles_Changed(null, EventArgs.Empty);
        }

        #region Properties

        /// <summary>
        /// Gets the table of rows: the header row first, then one row per node.
        /// </summary>
        public new Element Element => _table;

        /// <summary>
        /// Gets the nodes, in the order of their rows.
        /// </summary>
        public ObservableCollection<C1TreeNode> Nodes { get; }

        /// <summary>
        /// Gets the columns; the rows show the first.
        /// </summary>
        public IReadOnlyList<C1TreeColumn> Columns { get; }

        /// <summary>
        /// Gets the data binding settings.
        /// </summary>
        public TreeViewBindingInfo BindingInfo { get; }

        /// <summary>
        /// Gets the check box in the column header, which stands for all rows.
        /// </summary>
        public CheckButtonElement HeaderCheckBox => _headerCell;

        /// <summary>
        /// Gets or sets whether the column header takes clicks.
        /// </summary>
        public bool CanSelectHeader
        {
            get { return _headerCell.HitTestable; }
            set { _headerCell.HitTestable = value; }
        }

        /// <summary>
        /// Gets or sets whether the rows show check boxes.
        /// </summary>
        public bool CheckBoxes
        {
            get { return _checkBoxes; }
            set { _checkBoxes = value; UpdateRows(); }
        }

        /// <summary>
        /// Gets or sets whether moving the focus selects; the stand-in's keys move the focus without selecting, as its caller asks.
        /// </summary>
        public bool IsFocusSynchronizedWithSelection { get; set; } = true;

        /// <summary>
        /// Gets or sets how many nodes can be selected; a change to single selection unselects all nodes.
        /// </summary>
        public C1TreeViewSelectionMode SelectionMode
        {
            get { return _selectionMode; }
            set
            {
                if (_selectionMode != value && value == C1TreeViewSelectionMode.Single)
                {
                    foreach (C1TreeNode node in Nodes.Where(n => n.Selected).ToArray())
                        node.Selected = false;
                }
                _selectionMode = value;
            }
        }

        /// <summary>
        /// Gets or sets how a click changes the selection of a multi-select tree view.
        /// </summary>
        public SelectionModifier SelectionModifier { get; set; }

        /// <summary>
        /// Gets or sets whether the column header row is shown.
        /// </summary>
        public bool ShowColumnHeaders
        {
            get { return _header.Visible; }
            set { _header.Visible = value; }
        }

        /// <summary>
        /// Gets the styles.
        /// </summary>
        public TreeViewStyles Styles => _styles;

        /// <summary>
        /// Gets or sets the colour of the control border (<see cref="TreeViewStyles.BorderColor"/>).
        /// </summary>
        public new Color BorderColor
        {
            get { return _styles.BorderColor; }
            set { _styles.BorderColor = value; }
        }

        /// <summary>
        /// Gets the theming of the scroll bars.
        /// </summary>
        public ThemeScrollBars ThemeScrollBars { get; }

        #endregion

        #region Events

        /// <summary>
        /// Occurs before a node's row takes its styles; a handler may change the node's copy of them.
        /// </summary>
        public event C1TreeViewNodeStylesEventHandler ApplyNodeStyles;

        /// <summary>
        /// Occurs when the check state of the header check box changes, by a click or in code.
        /// </summary>
        public event EventHandler HeaderCheckStateChanged;

        /// <summary>
        /// Occurs after the Selected state of a node in the tree view changed; the sender is the node.
        /// </summary>
        public event EventHandler SelectionChanged;

        #endregion

        #region Styles

        /// <summary>
        /// Gets whether the styles differ from the default styles.
        /// </summary>
        protected bool ShouldSerializeStyles()
        {
            return !_styles.SameAs(_defaultStyles);
        }

        /// <summary>
        /// Gives the styles the values of the default styles.
        /// </summary>
        public void ResetStyles()
        {
            _resettingStyles = true;
            _styles.CopyFrom(_defaultStyles);
            _resettingStyles = false;
            Styles_Changed(null, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the default styles, which <see cref="ResetStyles"/> brings back.
        /// </summary>
        protected void SetDefaultStyles(TreeViewStyles styles)
        {
            _defaultStyles.CopyFrom(styles);
        }

        private void Styles_Changed(object sender, EventArgs e)
        {
            if (_resettingStyles)
                return;
            base.BorderColor = _styles.BorderColor;
            _table.Style = new Style { HorizontalAlignment = Alignment.Stretch, Border = _styles.Border, BorderColor = _styles.BorderColor };
            UpdateHeader();
            UpdateRows();
        }

        private static Alignment ToAlignment(HorizontalAlignment a)
        {
            return a == HorizontalAlignment.Center ? Alignment.Center : a == HorizontalAlignment.Right ? Alignment.Right : Alignment.Left;
        }

        private static Alignment ToAlignment(VerticalAlignment a)
        {
            return a == VerticalAlignment.Center ? Alignment.Center : a == VerticalAlignment.Bottom ? Alignment.Bottom : Alignment.Top;
        }

        /// <summary>
        /// Shows the header text and header style.
        /// </summary>
        internal void UpdateHeader()
        {
            _headerCell.Text = Columns[0].HeaderText;
            HeaderStyle h = _styles.ColumnHeader;
            Style s = h.ToStyle();
            if (h.Font != null)
                s.Font = h.Font;
            s.WordWrap = h.WordWrap;
            s.HorizontalAlignment = ToAlignment(h.HorizontalAlign);
            s.VerticalAlignment = ToAlignment(h.VerticalAlign);
            _header.Style = s;
        }

        /// <summary>
        /// Shows every node again.
        /// </summary>
        internal void UpdateRows()
        {
            foreach (C1TreeNode node in Nodes)
                UpdateRow(node);
        }

        /// <summary>
        /// Shows a node's value, check and enabled state, and styles it by its state after
        /// ApplyNodeStyles had its say.
        /// </summary>
        internal void UpdateRow(C1TreeNode node)
        {
            var row = node.Row as RowElement;
            if (row == null)
                return;
            row.Text = Convert.ToString(node.GetValue(0));
            row.CheckState = node.Checked ? CheckState.Checked : CheckState.Unchecked;
            row.Children[0].Visible = _checkBoxes;
            row.Enabled = node.Enabled;

            TreeNodeCellStyles styles = _styles.CloneCells();
            ApplyNodeStyles?.Invoke(this, new C1TreeViewNodeStylesEventArgs(node, styles));
            NodeCellStyle normal = !node.Selected ? styles.Default : Focused ? styles.Selected : styles.UnfocusedSelected;
            var s = new Style
            {
                Padding = new Thickness(3, 2),
                ChildSpacing = new Size(4, 0),
                WordWrap = styles.WordWrap,
                HorizontalAlignment = ToAlignment(styles.HorizontalAlign),
                VerticalAlignment = ToAlignment(styles.VerticalAlign)
            };
            if (styles.Font != null)
                s.Font = styles.Font;
            normal.ApplyTo(s);
            s.Hot = (node.Selected ? styles.HotSelected : styles.Hot).ToStyle();
            s.HotPressed = s.Hot;
            s.Disabled = styles.Disabled.ToStyle();
            row.Style = s;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            UpdateRows();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            UpdateRows();
        }

        #endregion

        #region Nodes and selection

        private void Nodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                    Attach((C1TreeNode)e.NewItems[i], e.NewStartingIndex + i);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (C1TreeNode node in e.OldItems)
                    Detach(node);
            }
            else
            {
                foreach (RowElement row in _table.Children.OfType<RowElement>().ToArray())
                    Detach(row.Node);
                for (int i = 0; i < Nodes.Count; i++)
                    Attach(Nodes[i], i);
            }
        }

        private void Attach(C1TreeNode node, int index)
        {
            node.Tree = this;
            node.ParentCollection = Nodes;
            node.Row = new RowElement(node);
            _table.Children.Insert(index + 1, node.Row);
            UpdateRow(node);
        }

        private void Detach(C1TreeNode node)
        {
            _table.Children.Remove(node.Row);
            node.Row = null;
            node.Tree = null;
            node.ParentCollection = null;
            if (_anchor == node)
                _anchor = null;
        }

        /// <summary>
        /// Selects or unselects a node of this tree view, and checks it alike; in single mode
        /// selecting a node unselects the others.
        /// </summary>
        internal void SetSelected(C1TreeNode node, bool value)
        {
            if (node.Selected == value)
                return;
            if (value && _selectionMode == C1TreeViewSelectionMode.Single)
            {
                foreach (C1TreeNode other in Nodes.Where(n => n.Selected && n != node).ToArray())
                    SetSelected(other, false);
            }
            node.SelectedState = value;
            SelectionChanged?.Invoke(node, EventArgs.Empty);
            node.StoreChecked(value);
            UpdateRow(node);
        }

        /// <summary>
        /// A click on an enabled row: single mode selects the node; multi-select toggles it, or
        /// with the Expanded modifier selects only it (Ctrl toggles it, Shift selects the range
        /// from the last clicked node).
        /// </summary>
        internal void ClickNode(C1TreeNode node)
        {
            if (!node.Enabled)
                return;
            Keys keys = ModifierKeys;
            if (_selectionMode == C1TreeViewSelectionMode.Single)
                node.Selected = true;
            else if (SelectionModifier == SelectionModifier.Normal || (keys & Keys.Control) != 0)
                node.Selected = !node.Selected;
            else
            {
                int to = Nodes.IndexOf(node), from = (keys & Keys.Shift) != 0 && _anchor != null ? Nodes.IndexOf(_anchor) : to;
                int first = Math.Min(from, to), last = Math.Max(from, to);
                for (int i = 0; i < Nodes.Count; i++)
                {
                    if (i < first || i > last)
                        Nodes[i].Selected = false;
                }
                for (int i = first; i <= last; i++)
                {
                    if (Nodes[i].Enabled)
                        Nodes[i].Selected = true;
                }
            }
            if ((keys & Keys.Shift) == 0)
                _anchor = node;
        }

        /// <summary>
        /// Returns the node whose row holds a point of the client area, or null.
        /// </summary>
        public C1TreeNode GetNodeAtPoint(Point point)
        {
            return Nodes.FirstOrDefault(n => n.Row != null && n.Row.IsVisible && GetBounds(n.Row).Contains(point));
        }

        /// <summary>
        /// Scrolls a node's row into view, to the top with <paramref name="alignToTop"/>, and
        /// selects the node with <paramref name="select"/>.
        /// </summary>
        public void ScrollToNode(C1TreeNode node, bool alignToTop, bool select)
        {
            Element row = node.Row;
            if (row == null)
                return;
            base.Element.Layout();
            ScrollBarElement bar = _view.ScrollBarVertical;
            int view = _view.ScrollablePanel.Height, header = _header.Visible ? _header.Height : 0;
            // Scrolled up, the row lands below the header's height, so the first row shows the header again.
            if (alignToTop || row.Top - header < bar.Value)
                bar.Value = row.Top - header;
            else if (row.Top + row.Height > bar.Value + view)
                bar.Value = row.Top + row.Height - view;
            if (select)
                node.Selected = true;
        }

        #endregion

        #region Keyboard

        protected override bool IsInputKey(Keys keyData)
        {
            // Up and Down move the focused row, not the form's focus.
            return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
        }

        protected override bool ProcessKeyEventArgs(ref Message m)
        {
            // Until a click or a key moves it, the focused row is the first row the list shows.
            if (FocusedElement == null)
                SetFocused(ShownRows().FirstOrDefault(), false);
            return base.ProcessKeyEventArgs(ref m);
        }

        /// <summary>
        /// Up and Down move the focused row by one, Home and End to the first and last, PageUp and
        /// PageDown by the rows of one view, over the rows the list shows; the selection stays.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            List<RowElement> rows = ShownRows();
            if (e.Handled || rows.Count == 0)
                return;
            base.Element.Layout();
            int i = rows.IndexOf(FocusedElement as RowElement), page = Math.Max(1, _view.ScrollablePanel.Height / rows[0].Height);
            switch (e.KeyData)
            {
                case Keys.Up: i--; break;
                case Keys.Down: i++; break;
                case Keys.Home: i = 0; break;
                case Keys.End: i = rows.Count - 1; break;
                case Keys.PageUp: i -= page; break;
                case Keys.PageDown: i += page; break;
                default: return;
            }
            RowElement row = rows[Math.Max(0, Math.Min(rows.Count - 1, i))];
            SetFocused(row, false);
            ScrollToNode(row.Node, false, false);
            e.Handled = true;
        }

        private List<RowElement> ShownRows()
        {
            return _table.Children.OfType<RowElement>().Where(r => r.IsVisible).ToList();
        }

        #endregion

        #region Binding

        /// <summary>
        /// Shows one node per item of the bound list, replacing the nodes of an earlier binding.
        /// </summary>
        internal void Bind()
        {
            if (_currencyManager != null)
                _currencyManager.ListChanged -= CurrencyManager_ListChanged;
            _currencyManager = null;
            _properties = null;
            if (BindingInfo.DataSource != null)
            {
                BindingContext bc = BindingContext ?? new BindingContext();
                _currencyManager = bc[BindingInfo.DataSource, BindingInfo.DataMember] as CurrencyManager;
            }
            if (_currencyManager != null)
            {
                _properties = _currencyManager.GetItemProperties();
                _currencyManager.ListChanged += CurrencyManager_ListChanged;
            }
            if (_currencyManager != null || Nodes.Any(n => n.DataItem != null))
                ResetBoundNodes();
        }

        private void ResetBoundNodes()
        {
            Nodes.Clear();
            if (_currencyManager != null)
            {
                foreach (object item in _currencyManager.List)
                    Nodes.Add(new C1TreeNode { DataItem = item });
            }
        }

        private void CurrencyManager_ListChanged(object sender, ListChangedEventArgs e)
        {
            int i = e.NewIndex;
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded when i >= 0 && i <= Nodes.Count:
                    Nodes.Insert(i, new C1TreeNode { DataItem = _currencyManager.List[i] });
                    break;
                case ListChangedType.ItemDeleted when i >= 0 && i < Nodes.Count:
                    Nodes.RemoveAt(i);
                    break;
                case ListChangedType.ItemChanged when i >= 0 && i < Nodes.Count:
                    UpdateRow(Nodes[i]);
                    break;
                case ListChangedType.PropertyDescriptorAdded:
                case ListChangedType.PropertyDescriptorDeleted:
                case ListChangedType.PropertyDescriptorChanged:
                    _properties = _currencyManager.GetItemProperties();
                    UpdateRows();
                    break;
                default:
                    ResetBoundNodes();
                    break;
            }
        }

        /// <summary>
        /// Returns a field of a bound node's data item, or null for an unbound node or unknown field.
        /// </summary>
        internal object GetBoundValue(C1TreeNode node, string field)
        {
            PropertyDescriptor pd = node.DataItem == null || string.IsNullOrEmpty(field) ? null : _properties?.Find(field, true);
            return pd?.GetValue(node.DataItem);
        }

        /// <summary>
        /// Writes a field of a bound node's data item; returns false when the node is unbound or the field unknown or read-only.
        /// </summary>
        internal bool SetBoundValue(C1TreeNode node, string field, object value)
        {
            PropertyDescriptor pd = node.DataItem == null || string.IsNullOrEmpty(field) ? null : _properties?.Find(field, true);
            if (pd == null || pd.IsReadOnly)
                return false;
            pd.SetValue(node.DataItem, value);
            return true;
        }

        /// <summary>
        /// Returns what a bound node shows in a column: its display field, or the item itself when the column names none.
        /// </summary>
        internal object GetDisplayValue(C1TreeNode node, int column)
        {
            if (column >= Columns.Count)
                return null;
            string field = Columns[column].DisplayFieldName;
            return string.IsNullOrEmpty(field) ? node.DataItem : GetBoundValue(node, field);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && _currencyManager != null)
            {
                _currencyManager.ListChanged -= CurrencyManager_ListChanged;
                _currencyManager = null;
            }
            base.Dispose(disposing);
        }
    }
}

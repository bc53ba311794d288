/*
 * A Windows Forms list control that shows its items through a private tree-view subclass docked to
 * fill it, and forwards most appearance and behavior properties straight to that tree. The nested
 * tree class sets up one column, check boxes and a header check box, then builds its cell and
 * header styles from system colors, reading theme values only while ApplyTheme holds a theme
 * proxy. InitializeComponent wires the item, selected-item, binding-info and tree events. Every
 * item or selection change ends in UpdateHeaderCheckBox, which sets a guard flag so the header
 * state it writes isn't taken as a user click that would trigger SelectAll or UnselectAll.
 * Internal helpers find items by exact text or by substring, skipping items that are already
 * selected, so text tags can be mapped onto selection and rows can be filtered.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.Input.Design;
using C1.Win.Input.Localization;
using C1.Framework;
using C1.Win.TreeView;
using C1.Win.C1Input;
using C1.Win.C1Themes.Shared;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents a list-based control with optional check boxes for each item, different selection modes and ability to select/unselect all items.
    /// </summary>
    [C1Description("C1CheckList", "Represents a list-based control with optional check boxes for each item, different selection modes and ability to select/unselect all items.")]
    [ToolboxBitmap(typeof(C1CheckList), "C1CheckList.png"), LicenseProvider()]
    [Designer("C1.Win.C1Input.Design.GenericControlDesigner, C1.Win.C1Input.4.Design")]
    public class C1CheckList : Control, IC1ThemeControl
    {
        #region Private members

        /// <summary>
        /// Fallback captions, used by UpdateHeaderCheckBoxCaption whenever SelectAllCaption or
        /// UnselectAllCaption is null or empty.
        /// </summary>
        private const string c_selectAllCaption = "Select All";
        private const string c_unselectAllCaption = "Unselect All";

        // This object is used to synchronize the runtime license validation
        private static object s_lock = new object();
        /// <summary>
        /// Returned by DefaultSize, so a new control with no explicit size is 120 by 96 pixels.
        /// </summary>
        private static readonly Size _defaultSize = new Size(120, 96);

        // Determines whether the runtime license is valid.
        private static bool? s_licensed;

        /// <summary>
        /// Its PropertyChanged handler copies each changed setting onto the tree's own binding info
        /// and, for DataSource and DataMember, onto _checkListDataSource as well.
        /// </summary>
        private CheckListBindingInfo _bindingInfo;
        private CheckListStyles _styles;
        /// <summary>
        /// Created with a reference to this control in InitializeComponent, and disposed and
        /// cleared in Dispose.
        /// </summary>
        private CheckListDataSource _checkListDataSource;

        /// <summary>
        /// The items and selected-items collections are both created in InitializeComponent, and
        /// their CollectionChanged events refresh the header check box.
        /// </summary>
        private C1CheckListItemCollection _items = null;
        private C1CheckListSelectedItemCollection _selectedItems = null;
        /// <summary>
        /// An empty caption means the built-in "Select All" text is shown instead.
        /// </summary>
        private string _selectAllCaption = string.Empty;
        /// <summary>
        /// The stored mode. Its setter turns it into the tree's selection mode and modifier.
        /// </summary>
        private SelectionMode _selectionMode = SelectionMode.Multiple;
        private C1TreeViewInternal _treeView = null;
        /// <summary>
        /// True only while UpdateHeaderCheckBox runs, so _treeView_HeaderCheckStateChanged can
        /// ignore the header state changes the control makes itself.
        /// </summary>
        private bool _updatingHeaderCheckBox = false;
        /// <summary>
        /// While either flag is set, OnSelectionChanged raises nothing, so a bulk select or clear
        /// fires one SelectionChanged at the end instead of one per item.
        /// </summary>
        private bool _isSelectingAll = false;
        private bool _isUnselectingAll = false;
        private string _unselectAllCaption = string.Empty;

        /// <summary>
        /// Internal TreeView for rendering and interact with this C1CheckList.
        /// </summary>
        private class C1TreeViewInternal : C1.Win.TreeView.C1TreeView
        {
            #region Private members

            /// <summary>
            /// Set only for the duration of ApplyTheme. Each Init method reads theme keys only when
            /// this is non-null, and otherwise keeps the system colors.
            /// </summary>
            C1ThemeProxy _tp;
            /// <summary>
            /// Null means c_defaultThemePath is used. The path is a prefix joined to keys such as
            /// "Default\\ForeColor" or "Common\\Font".
            /// </summary>
            private string _themePath = null;
            private readonly string c_defaultThemePath = @"C1Input\C1MultiSelect\C1CheckList\";

            #endregion

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="C1TreeViewInternal"/> class.
            /// </summary>
            public C1TreeViewInternal() : base("c1v01w5bCq8W3wqMkwrbCrsOBJ8OOWMO6w7U=")
            {
                CanSelectHeader = true;
                CheckBoxes = true;
#pragma warning disable 0618
                // The first column is the only one used. Its display field starts empty and is
                // later set from DisplayMemberPath in BindingInfo_PropertyChanged.
                C1TreeColumn column = Columns[0];
                column.DisplayFieldName = string.Empty;
                column.Name = "c1TreeColumn";
                column.IsTypedEditor = false;
#pragma warning restore 0618
                this.Dock = DockStyle.Fill;
                // The header check box is the select-all control. Column headers stay hidden until
                // the outer ShowSelectAll turns them on.
                HeaderCheckBox.Visible = true;
                IsFocusSynchronizedWithSelection = false;
                this.Name = "_treeView";
                // Multi-select matches the outer control's default SelectionMode.Multiple.
                SelectionMode = C1TreeViewSelectionMode.MultiSelect;
                SelectionModifier = SelectionModifier.Normal;
                ShowColumnHeaders = false;

                // LoadStyles builds a style set and hands it to SetDefaultStyles. ResetStyles then
                // runs the base reset and reattaches the Selected-style handler.
                LoadStyles();

                ResetStyles();
            }

            #endregion

            #region Properties

            /// <summary>
            /// Gets theming path to style parts.
            /// </summary>
            public string ThemePath
            {
                // With no explicit path, theme keys are looked up under the default check-list
                // path.
                get { return _themePath != null ? _themePath : c_defaultThemePath; }
                set
                {
                    // Setting the same path does nothing. A new path rebuilds the styles, but
                    // outside ApplyTheme _tp is null, so the rebuild gives system colors only.
                    if (_themePath != value)
                    {
                        _themePath = value;
                        LoadStyles();
                        ResetStyles();
                    }
                }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Copies the Selected colors onto UnfocusedSelected whenever a Selected property
            /// changes, so a selected row looks the same whether or not the tree has focus.
            /// </summary>
            private void Styles_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                Styles.UnfocusedSelected.ForeColor = Styles.Selected.ForeColor;
                Styles.UnfocusedSelected.BackColor = Styles.Selected.BackColor;
            }

            /// <summary>
            /// Applies the particular theme.
            /// </summary>
            /// <param name="tp">Theme provider.</param>
            public void ApplyTheme(C1ThemeProxy tp)
            {
                // The proxy is kept only while the styles are rebuilt and is cleared afterwards,
                // so later LoadStyles calls don't reuse an old theme. Passing null rebuilds with
                // system colors.
                _tp = tp;
                LoadStyles();

                ResetStyles();
                _tp = null;
            }

            /// <summary>
            /// Determine that the current Styles object should be serialized.
            /// </summary>
            public bool ShouldSerializeStylesProperty()
            {
                // Makes the base serialization check reachable from the outer control's
                // ShouldSerializeStyles.
                return base.ShouldSerializeStyles();
            }

            /// <summary>
            /// Loads and applies styles.
            /// </summary>
            private void LoadStyles()
            {
                // A new style set on each call, so values from an earlier theme don't carry into
                // the next one.
                TreeViewStyles c1Styles = new TreeViewStyles();

                this.InitCellStyles(c1Styles);
                this.InitHeaderStyle(c1Styles.ColumnHeader);

                c1Styles.Border = 0;
                c1Styles.BorderStyle = C1TreeViewBorderStyle.FixedSingle;
                c1Styles.ShowLines = false;
                c1Styles.CheckBoxStyle = CheckBoxStyle.CheckBox;

                // The control background follows the default cell back color assigned in
                // InitDefaultStyle.
                this.BackColor = c1Styles.Default.BackColor;

                if (_tp != null)
                {
                    string path = this.ThemePath;
                    // Each themed lookup passes the current value as its default argument. Border
                    // color falls back to the control's present BorderColor.
                    c1Styles.CheckBoxStyle = _tp.GetEnum(path + "Common\\CheckBoxStyle", c1Styles.CheckBoxStyle);
                    c1Styles.BorderColor = _tp.GetColor(path + "Common\\BorderColor", this.BorderColor);
                }

                // Stores the assembled set as the tree's defaults. Callers run ResetStyles after
                // this.
                this.SetDefaultStyles(c1Styles);
            }

            private void ApplyBrush(NodeCellStyle style, string path)
            {
                // Reads the BBProvider property by reflection, public or not. If the style type
                // has no such property, the themed background is skipped.
                var pi = style.GetType().GetProperty("BBProvider",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (pi != null)
                {
                    BackgroundBrushProvider bp = (BackgroundBrushProvider)pi.GetValue(style, null);
                    // The shared BaseStyle helper applies the theme's background settings at the
                    // given key to the style's brush provider.
                    Input.Theme.MultiSelect.BaseStyle.ApplyBrush(bp, _tp, path);
                }
            }

            /// <summary>
            /// Initializes the cell styles.
            /// </summary>
            /// <param name="styles">Styles.</param>
            private void InitCellStyles(TreeNodeCellStyles styles)
            {
                // UnfocusedSelected first gets the Selected setup and then its own. Because
                // InitUnfocusedSelectedStyle runs later, its theme keys win over the Selected
                // keys.
                this.InitDefaultStyle(styles.Default);
                this.InitHotStyle(styles.Hot);
                this.InitSelectedStyle(styles.Selected);
                this.InitSelectedStyle(styles.UnfocusedSelected);
                this.InitHotSelectedStyle(styles.HotSelected);
                this.InitUnfocusedSelectedStyle(styles.UnfocusedSelected);
                this.InitDisabledStyle(styles.Disabled);

                // Common cell format settings.

                if (_tp != null)
                {
                    // Font, alignment and word-wrap apply to all cell states at once, read from
                    // the theme's "Common" keys.
                    string path = this.ThemePath;
                    styles.Font = Input.Theme.MultiSelect.BaseStyle.GetThemedFont(_tp, path + "Common\\Font", styles.Font);
                    styles.HorizontalAlign = _tp.GetEnum(path + "Common\\HorizontalAlign", styles.HorizontalAlign);
                    styles.VerticalAlign = _tp.GetEnum(path + "Common\\VerticalAlign", styles.VerticalAlign);
                    styles.WordWrap = _tp.GetBool(path + "Common\\WordWrap", styles.WordWrap);
                }
            }

            /// <summary>
            /// Initializes the default cell style.
            /// </summary>
            /// <param name="style">Cell style.</param>
            private void InitDefaultStyle(NodeCellStyle style)
            {
                // Every Init method follows the same pattern: system colors first, then theme
                // values override them only when a proxy is present. With no theme, default cells
                // use Window and ControlText.
                style.BackColor = SystemColors.Window;
                style.ForeColor = SystemColors.ControlText;

                if (_tp != null)
                {
                    string path = this.ThemePath;
                    this.ApplyBrush(style, path + "Default\\Background");
                    style.ForeColor = _tp.GetColor(path + "Default\\ForeColor", style.ForeColor);
                }
            }

            /// <summary>
            /// Initializes the disabled cell style.
            /// </summary>
            /// <param name="style">Cell style.</param>
            private void InitDisabledStyle(NodeCellStyle style)
            {
                // Without a theme, disabled cells use the Control background with GrayText.
                style.BackColor = SystemColors.Control;
                style.ForeColor = SystemColors.GrayText;
                
                if (_tp != null)
                {
                    string path = this.ThemePath;
                    this.ApplyBrush(style, path + "Disabled\\Background");
                    style.ForeColor = _tp.GetColor(path + "Disabled\\ForeColor", style.ForeColor);
                }
            }

            /// <summary>
            /// Initializes the hot cell style.
            /// </summary>
            /// <param name="style">Cell style.</param>
            private void InitHotStyle(NodeCellStyle style)
            {
                style.BackColor = SystemColors.Window;
                style.ForeColor = SystemColors.ControlText;

                if (_tp != null)
                {
                    string path = this.ThemePath;
                    this.ApplyBrush(style, path + "Hot\\Background");
                    style.ForeColor = _tp.GetColor(path + "Hot\\ForeColor", style.ForeColor);
                }
            }

            /// <summary>
            /// Initializes the selected cell style.
            /// </summary>
            /// <param name="style">Cell style.</param>
            private void InitSelectedStyle(NodeCellStyle style)
            {
                // Without a theme, selected cells use Highlight and HighlightText. Hot-selected
                // and unfocused-selected cells start from the same pair.
                style.BackColor = SystemColors.Highlight;
                style.ForeColor = SystemColors.HighlightText;

                if (_tp != null)
                {
                    string path = this.ThemePath;
                    this.ApplyBrush(style, path + "Selected\\Background");
                    style.ForeColor = _tp.GetColor(path + "Selected\\ForeColor", style.ForeColor);
                }
            }

            /// <summary>
            /// Initializes the hot selected cell style.
            /// </summary>
            /// <param name="style">Cell style.</param>
            private void InitHotSelectedStyle(NodeCellStyle style)
            {
                style.BackColor = SystemColors.Highlight;
                style.ForeColor = SystemColors.HighlightText;

                if (_tp != null)
                {
                    string path = this.ThemePath;
                    this.ApplyBrush(style, path + "HotSelected\\Background");
                    style.ForeColor = _tp.GetColor(path + "HotSelected\\ForeColor", style.ForeColor);
                }
            }

            /// <summary>
            /// Initializes the unfocused selected cell style.
            /// </summary>
            /// <param name="style">Cell style.</param>
            private void InitUnfocusedSelectedStyle(NodeCellStyle style)
            {
                style.BackColor = SystemColors.Highlight;
                style.ForeColor = SystemColors.HighlightText;

                if (_tp != null)
                {
                    string path = this.ThemePath;
                    this.ApplyBrush(style, path + "UnfocusedSelected\\Background");
                    style.ForeColor = _tp.GetColor(path + "UnfocusedSelected\\ForeColor", style.ForeColor);
                }

            }

            /// <summary>
            /// Initializes the cell header style.
            /// </summary>
            /// <param name="style">Header style.</param>
            private void InitHeaderStyle(HeaderStyle style)
            {
                // The header holds the select-all check box and caption. Besides colors it takes
                // alignment, wrap and font from the theme's "Header" keys.
                style.BackColor = SystemColors.Window;
                style.ForeColor = SystemColors.ControlText;

                if (_tp != null)
                {
                    string path = this.ThemePath;
                    this.ApplyBrush(style, path + "Header\\Background");
                    style.ForeColor = _tp.GetColor(path + "Header\\ForeColor", style.ForeColor);
                    style.HorizontalAlign = _tp.GetEnum(path + "Header\\HorizontalAlign", style.HorizontalAlign);
                    style.VerticalAlign = _tp.GetEnum(path + "Header\\VerticalAlign", style.VerticalAlign);
                    style.WordWrap = _tp.GetBool(path + "Header\\WordWrap", style.WordWrap);
                    style.Font = Input.Theme.MultiSelect.BaseStyle.GetThemedFont(_tp, path + "Header\\Font", style.Font);
                }
            }

            /// <summary>
            /// Occurs when a keyboard key is pressed while focused a element.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnKeyDown(KeyEventArgs e)
            {
                // With no focused element there is no node to toggle, so the key goes straight to
                // the base handler.
                Element fe = this.FocusedElement;
                if( fe == null)
                {
                    base.OnKeyDown(e);
                    return;
                }

                // Finds the node under the top-left corner of the focused element's bounds.
                var node = GetNodeAtPoint(this.GetBounds(fe).Location);

                // Space flips that node's selection only while check boxes are shown. The base
                // handler still runs afterwards.
                if (node != null && e.KeyCode == Keys.Space && this.CheckBoxes)
                {
                    node.Selected = !node.Selected;
                }

                base.OnKeyDown(e);
            }


            /// <summary>
            /// Resets the theme-related properties.
            /// </summary>
            internal new void ResetStyles()
            {
                // The handler is removed during the base reset so the reset's own style changes
                // don't call it. Removing it before adding also keeps repeated calls from
                // subscribing it twice.
                this.Styles.Selected.PropertyChanged -= Styles_PropertyChanged;
                base.ResetStyles();
                this.Styles.Selected.PropertyChanged += Styles_PropertyChanged;
            }

            /// <summary>
            /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
            /// </summary>
            /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Both Styles and Selected are checked for null before the handler is removed.
                    if (this.Styles != null && this.Styles.Selected != null) this.Styles.Selected.PropertyChanged -= Styles_PropertyChanged;
                }
                base.Dispose(disposing);
            }

            #endregion
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="C1CheckList"/> class.
        /// </summary>
        public C1CheckList()
        {
            // Validation runs until s_licensed is set. After the first construction that succeeds,
            // later instances skip it. If Validate throws, the flag stays unset.
            if (!s_licensed.HasValue)
            {
                lock (s_lock)
                {
                    C1.Util.Licensing.ProviderInfo.Validate(typeof(C1CheckList), this);
                    s_licensed = true;
                }
            }
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckList"/> class using the processor license key.
        /// </summary>
        /// <param name="runtimeKey">The processor license key.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1CheckList(string runtimeKey)
        {
            // This key-based path validates on every construction against the calling assembly and
            // does not touch s_licensed.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1CheckList), this, System.Reflection.Assembly.GetCallingAssembly(), runtimeKey);
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Contains information about a data binding.
        /// </summary>
        [C1Description("C1CheckList.BindingInfo", "Contains information about a data binding.")]
        [C1Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CheckListBindingInfo BindingInfo
        {
            get
            {
                return _bindingInfo;
            }
        }

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color BackColor
        {
            // Stored on the inner tree, not on this control, which is entirely covered by the
            // tree.
            set
            {
                _treeView.BackColor = value;
            }
            get
            {
                return _treeView.BackColor;
            }
        }
        /// <summary>
        /// Gets or sets the color of the control border.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1CheckList.BorderColor", "Gets or sets the color of the control border.")]
        public Color BorderColor
        {
            set
            {
                // Both border properties live on the inner tree, so themes and user code change
                // the same values.
                _treeView.BorderColor = value;
            }
            get
            {
                return _treeView.BorderColor;
            }
        }
        /// <summary>
        /// Gets or sets the BorderStyle value determining the type of border around the control.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1CheckList.BorderStyle", "Gets or sets the BorderStyle value determining the type of border around the control."), DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderStyle
        {
            set
            {
                _treeView.BorderStyle = value;
            }
            get
            {
                return _treeView.BorderStyle;
            }
        }

        /// <summary>
        /// Gets the collection of items in this C1CheckList.
        /// </summary>
        [C1Category("Data"), C1Description("C1CheckList.Items", "Gets the collection of items in this C1CheckList.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1CheckListItemCollection Items
        {
            get
            {
                return _items;
            }
        }
        /// <summary>
        /// Get or set the caption for Select All checkbox.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1CheckList.SelectAllCaption", "Get or set the caption for Select All checkbox."), DefaultValue("")]
        public string SelectAllCaption
        {
            set
            {
                if (_selectAllCaption != value)
                {
                    // Changing either caption updates the header text right away. An unchanged
                    // value is ignored.
                    _selectAllCaption = value;
                    UpdateHeaderCheckBoxCaption();
                }
            }
            get
            {
                return _selectAllCaption;
            }
        }
        /// <summary>
        /// Gets or sets the index of the currently selected item in the list.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Data"), C1Description("C1CheckList.SelectedIndex", "Gets or sets the index of the currently selected item in the list.")]
        public int SelectedIndex
        {
            set
            {
                // No range check here. The value goes straight to the collection indexer.
                if (_items != null) 
                {
                    _items[value].Selected = true;
                }
            }
            get
            {
                // Returns the position in Items of the last entry in SelectedItems. It is -1 when
                // the list is empty or nothing is selected.
                if (_items != null && _items.Count > 0 && SelectedItems != null && SelectedItems.Count > 0)
                {
                    return _items.IndexOf(SelectedItems[SelectedItems.Count - 1]);
                }
                else
                    return -1;
            }
        }



        /// <summary>
        /// Gets or sets the item that is currently selected in the list.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Data"), C1Description("C1CheckList.SelectedItem", "Gets or sets the item that is currently selected in the list.")]
        public C1CheckListItem SelectedItem
        {
            set
            {
                // Ignored for null or for an item that isn't in this control's Items. Otherwise
                // the item is marked selected.
                if (_items != null && value != null && _items.Contains(value))
                {
                    value.Selected = true;
                }
            }
            get
            {
                // Like SelectedIndex, this returns the last entry of SelectedItems, or null when
                // there is none.
                if (SelectedItems != null && SelectedItems.Count > 0)
                {
                    return SelectedItems[SelectedItems.Count - 1];
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Gets the collection of selected items in this C1CheckList.
        /// </summary>
        /// <value>
        /// The selected items.
        /// </value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Data"), C1Description("C1CheckList.SelectedItems", "Gets the collection of selected items in this C1CheckList.")]
        public C1CheckListSelectedItemCollection SelectedItems
        {
            get
            {
                return _selectedItems;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating selection method for items of this C1CheckList control.
        /// </summary>
        [C1Category("Behavior"), C1Description("C1CheckList.SelectionMode", "Gets or sets a value indicating selection method for items of this C1CheckList control."), DefaultValue(SelectionMode.Multiple)]
        public SelectionMode SelectionMode
        {
            set
            {
                // Runs only on a real change, and then rebuilds the tree mode and the header
                // state.
                if (_selectionMode != value)
                {
                    _selectionMode = value;

                    switch (value)
                    {
                        case SelectionMode.Single:

                            // Only the first selected item is kept. It is captured before the tree
                            // switches to single mode and selected again afterwards.
                            C1CheckListItem selectedItem = null;
                            if (SelectedItems.Count > 0)
                            {
                                selectedItem = SelectedItems[0];
                            }
                            _treeView.SelectionMode = C1TreeViewSelectionMode.Single;
                            _treeView.SelectionModifier = SelectionModifier.Normal;
#pragma warning disable 0618
                            if (selectedItem != null)
                            {
                                selectedItem.Selected = true;
                            }
#pragma warning restore 0618
                            break;

                        case SelectionMode.Multiple:

                            // The selection is copied before the tree changes mode and added back
                            // afterwards, so the same items stay selected.
                            C1CheckListItem[] lastSelectedItems = SelectedItems.ToArray();
                            _treeView.SelectionMode = C1TreeViewSelectionMode.MultiSelect;
                            _treeView.SelectionModifier = SelectionModifier.Normal;
#pragma warning disable 0618
                            SelectedItems.AddRange(lastSelectedItems);
#pragma warning restore 0618
                            break;
                        case SelectionMode.Extended:

                            // Extended differs from Multiple only in the tree's selection
                            // modifier. The selection is kept the same way.
                            C1CheckListItem[] lastItems = SelectedItems.ToArray();
                            _treeView.SelectionMode = C1TreeViewSelectionMode.MultiSelect;
                            _treeView.SelectionModifier = SelectionModifier.Expanded;
#pragma warning disable 0618
                            SelectedItems.AddRange(lastItems);
#pragma warning restore 0618
                            break;
                    }
                    // Header enabling and check state both depend on the mode, so they are
                    // recomputed after every mode change.
                    UpdateHeaderCheckBox();
                }
            }
            get
            {
                return _selectionMode;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether check boxes should be visible or not.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1CheckList.ShowCheckBoxes", "Gets or sets a value indicating whether check boxes should be visible or not."), DefaultValue(true)]
        public bool ShowCheckBoxes
        {
            set
            {
                // Hiding check boxes also turns off Space toggling in the inner tree's OnKeyDown.
                _treeView.CheckBoxes = value;
            }
            get
            {
                return _treeView.CheckBoxes;
            }
        }
        /// <summary>
        /// Gets or sets a value that indicates whether show select all checkbox or not.
        /// </summary>
        [C1Category("Behavior"), C1Description("C1CheckList.ShowSelectAll", "Gets or sets a value that indicates whether show select all checkbox or not."), DefaultValue(false)]
        public bool ShowSelectAll
        {
            set
            {
                // The select-all check box sits in the column header, so showing it means showing
                // the tree's column headers.
                _treeView.ShowColumnHeaders = value;
            }
            get
            {
                return _treeView.ShowColumnHeaders;
            }
        }

        /// <summary>
        /// Gets or sets styles.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Styles", "Gets or sets styles.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public CheckListStyles Styles
        {
            get
            {
                return _styles;
            }
        }

        /// <summary>
        /// Determines whether the Styles should be serialized.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeStyles()
        {
            // Serialization is decided by the inner tree, since CheckListStyles wraps the tree's
            // Styles object.
            return _treeView.ShouldSerializeStylesProperty();
        }

        /// <summary>
        /// Reset Styles to default values.
        /// </summary>
        public void ResetStyles()
        {
            // Goes through the tree's own ResetStyles, so the Selected-to-UnfocusedSelected
            // handler is reattached after the reset.
            _treeView.ResetStyles();
        }

        /// <summary>
        /// Gives code inside the assembly access to the protected ShouldSerializeStyles.
        /// </summary>
        internal bool ShouldSerializeStylesInternal()
        {
            return this.ShouldSerializeStyles();
        }

        /// <summary>
        /// Get or set the caption for Unselect All checkbox.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1CheckList.UnselectAllCaption", "Get or set the caption for Unselect All checkbox."), DefaultValue("")]
        public string UnselectAllCaption
        {
            set
            {
                if (_unselectAllCaption != value)
                {
                    _unselectAllCaption = value;
                    UpdateHeaderCheckBoxCaption();
                }
            }
            get
            {
                return _unselectAllCaption;
            }
        }

        /// <summary>
        /// Gets the default size. 
        /// This property is used for the DesignerWindowSettings attribute.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                return _defaultSize;
            }
        }

        /// <summary>
        /// Exposes the inner tree to code inside the assembly.
        /// </summary>
        internal C1TreeView TreeView
        {
            get
            {
                return _treeView;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the selected state of item was changed.
        /// </summary>
        [C1Description("C1CheckList.SelectionChanged", "Occurs when the selected state of item was changed.")]
        [C1Category("Behavior")]
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Occurs before applying styles to a list item.
        /// </summary>
        [C1Description("C1TreeView.ApplyItemStyles", "Occurs before applying styles to a list item.")]
        [C1Category("Behavior")]
        public event C1CheckListItemStylesEventHandler ApplyItemStyles;
        #endregion

        #region Methods

        /// <summary>
        /// Select all items in this C1CheckList.
        /// </summary>
        /// <remarks>
        /// Method performance depending on a large number of items, checked all items at once.
        /// </remarks>
        public void SelectAll()
        {
            // Works on the tree's nodes directly rather than on the Items collection.
            var nodes = _treeView.Nodes;
            // Does nothing in Single mode, or when every node is already selected, so no event is
            // raised in those cases.
            if ((SelectionMode == SelectionMode.Multiple || SelectionMode == SelectionMode.Extended) && nodes.Any(n => !n.Selected))
            {
                // Per-node selection events are muted by the flag during the loop, and one
                // SelectionChanged follows. For example, 500 nodes give one event instead of 500.
                _isSelectingAll = true;
                foreach (var node in nodes)
                {
                    node.Selected = true;
                }
                _isSelectingAll = false;
                OnSelectionChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Unselect all items in this C1CheckList.
        /// </summary>
        public void UnselectAll()
        {
            // Returns without an event when nothing is selected or the list is empty.
            if (_selectedItems.Count == 0 ||
                _items.Count == 0)
                return;

            // Clearing the collection removes every selection, and the flag holds back the
            // per-item events until the single event after.
            _isUnselectingAll = true;
            _selectedItems.Clear();
            _isUnselectingAll = false;
            OnSelectionChanged(new EventArgs());
        }


        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each owned object is unhooked or disposed and then cleared.
                if (_bindingInfo != null)
                {
                    _bindingInfo.PropertyChanged -= BindingInfo_PropertyChanged;
                    _bindingInfo = null;
                }
                if (_checkListDataSource != null)
                {
                    _checkListDataSource.Dispose();
                    _checkListDataSource = null;
                }
                if (_selectedItems != null)
                {
                    // The selected-items collection is disposed but keeps its reference.
                    _selectedItems.Dispose();
                }
                if (_treeView != null)
                {
                    // Tree handlers are removed before the tree is disposed, so no callback
                    // reaches this control after its tree is gone.
                    _treeView.HeaderCheckStateChanged -= _treeView_HeaderCheckStateChanged;
                    _treeView.ApplyNodeStyles -= _treeView_ApplyNodeStyles;
                    _treeView.KeyDown -= _treeView_KeyDown;
                    _treeView.Dispose();
                    _treeView = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises the SelectionChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected internal virtual void OnSelectionChanged(EventArgs e)
        {
            // Nothing is raised while SelectAll or UnselectAll is running. Those methods raise one
            // event themselves once they finish.
            if (_isSelectingAll || _isUnselectingAll)
                return;
            SelectionChanged?.Invoke(this, e); //raise event
        }

        /// <summary>
        /// Raises the ApplyItemStyles event.
        /// </summary>
        /// <param name="e">A C1CheckListItemStylesEventArgs that contains the event data.</param>
        protected virtual void OnApplyItemStyles(C1CheckListItemStylesEventArgs e)
        {
            ApplyItemStyles?.Invoke(this, e); //raise event
        }

        /// <summary>
        /// Maps each changed binding setting onto the tree: data source and member, checked and
        /// disabled field names, and the display field of column 0.
        /// </summary>
        private void BindingInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "DataSource":
#pragma warning disable 0618
                    _treeView.BindingInfo.DataSource = _bindingInfo.DataSource;
                    _checkListDataSource.DataSource = _bindingInfo.DataSource;
                    break;
#pragma warning restore 0618
                case "DataMember":
#pragma warning disable 0618
                    _treeView.BindingInfo.DataMember = _bindingInfo.DataMember;
                    _checkListDataSource.DataMember = _bindingInfo.DataMember;
                    break;
#pragma warning restore 0618
                case "CheckedMemberPath":
#pragma warning disable 0618
                    _treeView.BindingInfo.CheckedFieldName = _bindingInfo.CheckedMemberPath;
                    break;
#pragma warning restore 0618
                case "DisabledMemberPath":
#pragma warning disable 0618
                    _treeView.BindingInfo.DisabledFieldName = _bindingInfo.DisabledMemberPath;
                    break;
#pragma warning restore 0618
                case "DisplayMemberPath":
#pragma warning disable 0618
                    _treeView.Columns[0].DisplayFieldName = _bindingInfo.DisplayMemberPath;
                    break;
#pragma warning restore 0618
            }
            // Runs for every property name, including ones not listed above. Items are refreshed
            // from the new binding, then the selection is matched to the tree's nodes.
            Items.OnCollectionReset(); // refresh items
            // Needed after the refresh, because selected items may point at nodes that no longer
            // exist, and bound checked values may mark new ones.
            ResetBindingSelectedItems();
        }

        /// <summary>
        /// Any item change can alter whether the header is enabled and checked, so it is
        /// recomputed.
        /// </summary>
        private void _items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateHeaderCheckBox();
        }

        private void _selectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateHeaderCheckBox();
        }

        /// <summary>
        /// Reacts only to header changes the user makes. Checked selects all and Unchecked clears
        /// all. Indeterminate triggers neither, but the caption is refreshed in every case.
        /// </summary>
        private void _treeView_HeaderCheckStateChanged(object sender, EventArgs e)
        {
            if(!_updatingHeaderCheckBox)
            {
#pragma warning disable 0618
                if (_treeView.HeaderCheckBox.CheckState == CheckState.Checked)
                {
                    SelectAll();
                }
                else if (_treeView.HeaderCheckBox.CheckState == CheckState.Unchecked)
                {
                    UnselectAll();
                }
            }
            UpdateHeaderCheckBoxCaption();
        }

        /// <summary>
        /// Wraps the tree's node-style arguments so handlers see them as item-style arguments of
        /// this control.
        /// </summary>
        private void _treeView_ApplyNodeStyles(object sender, C1TreeViewNodeStylesEventArgs e)
        {
            var args = new C1CheckListItemStylesEventArgs(e);
            OnApplyItemStyles(args);
        }

        /// <summary>
        /// Re-raises key presses from the inner tree as this control's KeyDown. The tree has its
        /// own Space handling in its OnKeyDown.
        /// </summary>
        private void _treeView_KeyDown(object sender, KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }
#pragma warning restore 0618

        /// <summary>
        /// Selects the first unselected item whose text equals the tag exactly. With duplicates,
        /// each call takes the next one: for items "a","a", the first call selects index 0 and the
        /// second index 1.
        /// </summary>
        internal void AddTagToSelection(string tag)
        {
            C1CheckListItem item = GetNotSelectedItem(tag);
            if (item != null)
            {
                item.Selected = true;
            }
            UpdateHeaderCheckBox();
        }

        /// <summary>
        /// Both calls pass straight through to the selected-items collection.
        /// </summary>
        internal void EnableFindingItem()
        {
            _selectedItems.EnableFindingItem();
        }

        internal void DisableFindingItem()
        {
            _selectedItems.DisableFindingItem();
        }

        /// <summary>
        /// Hides or shows tree rows to match the text and reports whether any row stays visible.
        /// Empty text returns false and leaves row visibility unchanged.
        /// </summary>
        internal bool FilterItems(string containedTextValue, C1CheckListItemCollection referencedItems, bool startWith = false)
        {
            if (!string.IsNullOrEmpty(containedTextValue))
            {
                // to prevent returning True flag when all items are checked
                int count = 0;
                C1CheckListItemCollection items = this.Items;
                Element pTable = _treeView.Element;
                // Element child 0 is the header, so at least two children are needed, meaning at
                // least one row. referencedItems is read at the same index as Items.
                if (pTable?.Children?.Count > 1 && referencedItems != null)
                {
                    ElementList rows = pTable.Children;
                    for (int i = 0; i < items.Count; i++)
                    {
                        int index = items[i].IndexOfIgnoreCase(containedTextValue);
                        // Rows are shifted by one because of the header, so item i is drawn by row
                        // i + 1.
                        Element row = rows[i + 1];
                        // Visible when the text appears anywhere in the item, ignoring case, or
                        // only at the start when startWith is set, and the matching referenced
                        // item is unselected and enabled. For "an", "Banana" and "Andes" both
                        // pass, but with startWith only "Andes" passes.
                        row.Visible = (index > -1 && (!startWith || index == 0)) && (!referencedItems[i].Selected && referencedItems[i].Enabled);
                        if(row.Visible)
                        {
                            count++;
                        }
                    }
                }
                // Counts only visible rows, so the result is false when every match is already
                // selected or disabled.
                return 0 < count;
            }
            return false;
        }


        /// <summary>
        /// Calls FindItem over and over, each time starting just after the previous match, until it
        /// finds an item that isn't selected. Returns null when no such item is left.
        /// </summary>
        internal C1CheckListItem FindNotSelectedItem(string containedTextValue, bool startWith = false)
        {
            C1CheckListItem item = null;
            int startIndex = 0;

            do
            {
                // The first pass starts at 0. Later passes resume after the previous match's
                // index, so the loop always moves forward and ends.
                startIndex = item == null ? 0 : (Items.IndexOf(item)) + 1;
                item = FindItem(containedTextValue, startWith, startIndex);
            }        
            while (item != null && _selectedItems.Contains(item));

            return item;
        }

        /// <summary>
        /// Same forward search as FindNotSelectedItem, but on whole text, which can be
        /// case-insensitive.
        /// </summary>
        internal C1CheckListItem GetNotSelectedItem(string textValue, bool caseInsensitive = false)
        {
            C1CheckListItem item = null;
            int startIndex = 0;

            do
            {
                startIndex = item == null ? 0 : (this.Items.IndexOf(item)) + 1;
                item = this.GetItem(textValue, startIndex, caseInsensitive);
            }
            while (item != null && _selectedItems.Contains(item));

            return item;
        }

        /// <summary>
        /// Searches only the current selection and returns its first item whose text matches.
        /// </summary>
        internal C1CheckListItem GetSelectedItem(string textValue, bool caseInsensitive = false)
        {
            return this.SelectedItems.FirstOrDefault(x =>
            {
                if (caseInsensitive)
                    return x.EqualsIgnoreCase(textValue);
                else
                    return x.GetText() == textValue;
            });
        }

        /// <summary>
        /// Works like GetNotSelectedItem, but skips items in the caller's list instead of the
        /// selection. Matching is always case-sensitive.
        /// </summary>
        internal C1CheckListItem GetNotContainedItem(string textValue, List<C1CheckListItem> itemsForCheck)
        {
            C1CheckListItem item = null;
            int startIndex = 0;
            do
            {
                startIndex = item == null ? 0 : (this.Items.IndexOf(item)) + 1;
                item = this.GetItem(textValue, startIndex, false);
            }
            while (item != null && itemsForCheck.Contains(item));

            return item;
        }

        /// <summary>
        /// Deselects the first selected item whose text equals the tag. A tag with no match changes
        /// nothing except the header refresh.
        /// </summary>
        internal void RemoveTagFromSelection(string tag)
        {
            C1CheckListItem item = GetSelectedItem(tag);
            if (item != null)
            {
                item.Selected = false;
            }
            UpdateHeaderCheckBox();
        }

        /// <summary>
        /// Remove runs before add, so replacing a tag with the same text ends with that text still
        /// selected.
        /// </summary>
        internal void ReplaceTagInSelection(string oldTag, string newTag)
        {
            RemoveTagFromSelection(oldTag);
            AddTagToSelection(newTag);
            UpdateHeaderCheckBox();
        }

        /// <summary>
        /// Rebuilds the selection from a list of tag texts. Duplicate tags map to distinct items
        /// with the same text, and tags with no unused match are dropped. For example, tags "x","x"
        /// with one "x" item select one item.
        /// </summary>
        internal void ResetTagsInSelection(string[] tags)
        {
            // Clears through ClearInternal rather than Clear, then adds the whole new set in one
            // AddRange.
            _selectedItems.ClearInternal();
            List<C1CheckListItem> itemsForCheck = new List<C1CheckListItem>();

            foreach (string tag in tags)
            {
                C1CheckListItem item = GetNotContainedItem(tag, itemsForCheck);
                if (item != null)
                {
                    itemsForCheck.Add(item);
                }
            }

            // The picked items are added together after the scan, so GetNotContainedItem only has
            // to exclude items picked in this pass.
            _selectedItems.AddRange(itemsForCheck);
            UpdateHeaderCheckBox();
        }

        internal void ScrollToItem(C1CheckListItem item)
        {
            // Scrolls the inner tree to the item's node.
            _treeView.ScrollToNode(item.Node, false, false);
        }

        /// <summary>
        /// Linear scan from startIndex that returns the first item whose text matches, exactly or
        /// ignoring case. Returns null if none matches.
        /// </summary>
        internal C1CheckListItem GetItem(string textValue, int startIndex = 0, bool caseInsensitive = false)
        {
            C1CheckListItemCollection items = this.Items;
            for (int i = startIndex; i < items.Count; i++)
            {
                if (caseInsensitive)
                {
                    if (items[i].EqualsIgnoreCase(textValue)) return items[i];
                }
                else
                {
                    if (items[i].GetText() == textValue) return items[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Syncs the selection with the bound tree in two passes. First it drops selected items
        /// whose node is no longer among the tree's nodes. Then it adds the item for each checked
        /// node.
        /// </summary>
        internal void ResetBindingSelectedItems()
        {
            List<C1CheckListItem> delItems = new List<C1CheckListItem>();
            foreach (var selItem in SelectedItems)
            {
                if (!_treeView.Nodes.Contains(selItem.Node))
                {
                    delItems.Add(selItem);
                }
            }

            foreach (var delItem in delItems)
            {
                SelectedItems.Remove(delItem);
            }

            // The same list is reused for the second pass, which gathers items to add.
            delItems.Clear();

            foreach (var node in _treeView.Nodes)
            {
                // Nodes are matched to items by the text of their column 0 value. With duplicate
                // texts, every checked node maps to the first item with that text.
                C1CheckListItem item = GetItem(node.GetValue(0)?.ToString());
                if(item != null && node.Checked)
                {
                    delItems.Add(item);
                }
            }
            SelectedItems.AddRange(delItems);
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        internal void SetThemePath(string themePath)
        {
            // Setting the tree's ThemePath rebuilds its styles whenever the path changes.
            _treeView.ThemePath = themePath;
        }


        /// <summary>
        /// The tree is created first, because the styles wrapper and all forwarding properties need
        /// it. Both collections exist before the final UpdateHeaderCheckBox reads their counts.
        /// </summary>
        private void InitializeComponent()
        {
            _treeView = new C1TreeViewInternal();
            _treeView.ApplyNodeStyles += new C1TreeViewNodeStylesEventHandler(_treeView_ApplyNodeStyles);
            _treeView.HeaderCheckStateChanged += new EventHandler(_treeView_HeaderCheckStateChanged);
            _treeView.KeyDown += new KeyEventHandler(_treeView_KeyDown);
            this.Controls.Add(_treeView);

            _checkListDataSource = new CheckListDataSource(this);
            _bindingInfo = new CheckListBindingInfo();
            _bindingInfo.PropertyChanged += new PropertyChangedEventHandler(BindingInfo_PropertyChanged);

            _styles = new CheckListStyles(_treeView.Styles);

            _items = new C1CheckListItemCollection(this);
            _items.CollectionChanged += new NotifyCollectionChangedEventHandler(_items_CollectionChanged);

            _selectedItems = new C1CheckListSelectedItemCollection(this);
            _selectedItems.CollectionChanged += new NotifyCollectionChangedEventHandler(_selectedItems_CollectionChanged);

            UpdateHeaderCheckBox();
        }

        /// <summary>
        /// Case-insensitive substring search from startIndex. With startWith, the match must be at
        /// position 0. Empty or null text returns null.
        /// </summary>
        private C1CheckListItem FindItem(string containedTextValue, bool startWith = false, int startIndex = 0)
        {
            C1CheckListItemCollection items = this.Items;
            if (!string.IsNullOrEmpty(containedTextValue))
            {
                for (var i = startIndex; i < items.Count; i++)
                {
                    int index = items[i].IndexOfIgnoreCase(containedTextValue);
                    if (index > -1 && (!startWith || index == 0))
                    {
                        return items[i];
                    }
                }
            }
            return null;
        }

        private void UpdateHeaderCheckBoxCaption()
        {
#pragma warning disable 0618
            // The caption names what a click will do. Unchecked shows the select caption, while
            // Checked and Indeterminate show the unselect caption.
            if (_treeView.HeaderCheckBox.CheckState == CheckState.Unchecked)
            {
                _treeView.Columns[0].HeaderText = string.IsNullOrEmpty(_selectAllCaption) ? c_selectAllCaption : _selectAllCaption;
            }
            else
            {
                _treeView.Columns[0].HeaderText = string.IsNullOrEmpty(_unselectAllCaption) ? c_unselectAllCaption : _unselectAllCaption;
            }
        }

        private void UpdateHeaderCheckBoxState()
        {
            // With 5 items: 5 selected gives Checked, 2 gives Indeterminate and 0 gives Unchecked.
            // An empty list or Single mode always gives Unchecked.
            if (_items.Count > 0 && (_selectionMode == SelectionMode.Multiple || _selectionMode == SelectionMode.Extended))
            {
                if (_items.Count == _selectedItems.Count)
                {
                    _treeView.HeaderCheckBox.CheckState = CheckState.Checked;
                }
                else if (_selectedItems.Count > 0)
                {
                    _treeView.HeaderCheckBox.CheckState = CheckState.Indeterminate;
                }
                else
                {
                    _treeView.HeaderCheckBox.CheckState = CheckState.Unchecked;
                }
            }
            else
            {
                _treeView.HeaderCheckBox.CheckState = CheckState.Unchecked;
            }
        }

        private void UpdateHeaderCheckBox()
        {
            // The flag covers all three steps, so the state change below isn't handled as a click
            // that would call SelectAll or UnselectAll.
            _updatingHeaderCheckBox = true;

            UpdateHeaderCheckBoxEnabling();
            UpdateHeaderCheckBoxState();
            UpdateHeaderCheckBoxCaption();

            _updatingHeaderCheckBox = false;
        }

        private void UpdateHeaderCheckBoxEnabling()
        {
            // Walks the tree's element hierarchy: table, header, column-header container, then the
            // first column header. If any level is missing, it does nothing.
            Element pTable = _treeView.Element;
            if (pTable?.Children?.Count > 0)
            {
                Element pHeader = pTable.Children[0];
                if (pHeader?.Children?.Count > 0)
                {
                    Element pColsHContainer = pHeader.Children[0];
                    if (pColsHContainer?.Children?.Count > 0)
                    {
                        Element pColsH = pColsHContainer.Children[0];
                        if (pColsH != null)
                        {
                            // The header check box is enabled only outside Single mode and when
                            // there is at least one item.
                            pColsH.Enabled = this.SelectionMode != SelectionMode.Single && Items.Count > 0;
                        }                       
                    }
                }
            }
        }

        #endregion

        #region IC1ThemeControl

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            // A non-null theme is wrapped in a proxy. Null resets the scroll bars and passes null
            // to ApplyTheme, which rebuilds the styles from system colors.
            C1ThemeProxy tp = null;
            if (newTheme != null) //apply theme
            {
                tp = new C1.Win.C1Themes.Shared.C1ThemeProxy(newTheme);
            }
            else
            {
                if (_treeView.ThemeScrollBars != null)
                {
                    _treeView.ThemeScrollBars.ResetScrollBarsStyle();
                }
            }
            if (tp != null)
            {
                // A themed control always gets a single border, and its scroll bars are styled
                // from the theme's shared scroll-bar keys.
                this.BorderStyle = BorderStyle.FixedSingle;
                if (_treeView.ThemeScrollBars != null)
                {
                    _treeView.ThemeScrollBars.ApplyScrollBarsStyle(newTheme, @"BaseThemeProperties\ScrollBars");
                }
            }
            _treeView.ApplyTheme(tp);
        }
        #endregion
    }
}

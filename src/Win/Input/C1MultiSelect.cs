using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Licensing;
using C1.Win.Input.Localization;
using C1.Win.Input.Theme.MultiSelect;
using C1.Win.C1Themes.Shared;
using System.Drawing.Design;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents a tag editor-based control with check list as drop-down.
    /// </summary>
    /// <remarks>
    /// C1MultiSelect is a kind of tag editor-based control with check list as drop-down. <br/>
    /// User can type text multi-line or single line to C1MultiSelect. The control will parse the input text into tags with user-specified delimeter characters. <br/>
    /// C1MultiSelect is based on a tag editor control and a drop-down list. <br/>
    /// The drop-down list display a list of items (check box-based tree view), <br/>
    /// that allows users to select / un-select items instantly within the drop-down list and the tag editor portion.<br/>
    /// </remarks>
    [ToolboxBitmap(typeof(C1MultiSelect), "C1MultiSelect.png")]
    [LicenseProvider]
    [Designer("C1.Win.C1Input.Design.GenericControlDesigner, C1.Win.C1Input.4.Design")]
    [C1Description("C1TagEditor", "Represents a tag editor-based control with check list as drop-down.")]
    public class C1MultiSelect : Control, IC1ThemeControl
    {
        #region Fields

        private static object s_lock = new object();
        private static bool? s_licensed;
        private MultiSelectThemeProvider _themeProvider;
        private MultiSelectBindingInfo _bindingInfo;

        private C1CheckList _autoSuggestCheckList = null;
        private C1MultiSelectDropDown _autoSuggestDropDown = null;
        private C1CheckList _checkList = null;
        private int? _dropDownHeight = null;
        private int? _dropDownWidth = null;
        private C1CheckListItem _itemForFind = null;
        private MultiSelectElement _multiSelectElement = null;
        private MultiSelectViewModel _multiSelectViewModel = null;
        private C1MultiSelectDropDown _multiSelectDropDown = null;
        private XView _xView = null;
        private BorderStyle _borderStyle = BorderStyle.FixedSingle;

        #endregion

        #region Constructor

        /// <summary>
        /// Instantiates a new instance of the C1MultiSelect class.
        /// </summary>
        public C1MultiSelect() : base()
        {
            // Validation runs while no instance has recorded a result yet. After the first success
            // the flag lets later instances skip it. The lock is static, so it is shared across
            // all instances.
            if (!s_licensed.HasValue)
            {
                lock (s_lock)
                {
                    ProviderInfo.Validate(typeof(C1MultiSelect), this);
                    s_licensed = true;
                }
            }
            InitializeComponent();
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the selected state of item was changed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1CheckList.SelectionChanged", "Occurs when the selected state of item was changed.")]
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Occurs when theme or some style has changed.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.StylesChanged", "Occurs when theme or some style has changed.")]
        public event EventHandler StylesChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets styles.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Category("Appearance")]
        [C1Description("Styles", "Gets or sets styles.")]
        public MultiSelectStyles Styles
        {
            // The as cast yields null if the current theme is not MultiSelectStyles. BackColor and
            // BorderColor read through Styles.
            get { return _themeProvider.CurrentTheme as MultiSelectStyles; }
            set { _themeProvider.CurrentTheme = value; }
        }

        internal bool ShouldSerializeStyles()
        {
            // Styles are written by the designer only after they differ from the theme defaults.
            return !_themeProvider.CurrentTheme.IsDefault;
        }

        internal void ResetStyles()
        {
            _themeProvider.CurrentTheme.Reset();
        }

        /// <summary>
        /// Gets or sets an option that controls how automatic completion works for the C1MultiSelect.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.AutoCompleteMode", "Gets or sets an option that controls how automatic completion works for the C1MultiSelect.")]
        [DefaultValue(AutoCompleteMode.None)]
        public AutoCompleteMode AutoCompleteMode
        {
            get { return _multiSelectViewModel.AutoCompleteMode; }
            set { _multiSelectViewModel.AutoCompleteMode = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether all tags will fit in the control display area.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set
            {
                if (base.AutoSize != value)
                {
                    base.AutoSize = value;
                    _multiSelectElement.AutoSizeTagEditor = value;
                    // The element is marked dirty before Layout so that the layout is recomputed,
                    // not reused.
                    _multiSelectElement.SetDirty(true);
                    _multiSelectElement.Layout();
                }
            }
        }

        /// <summary>
        /// Gets or sets an option that controls how candidates searching works in auto-suggest mode.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.AutoSuggestMode", "Gets or sets an option that controls how candidates searching works in auto-suggest mode.")]
        [DefaultValue(C1Input.AutoSuggestMode.None)]
        public C1Input.AutoSuggestMode AutoSuggestMode
        {
            get { return _multiSelectViewModel.AutoSuggestMode; }
            set { _multiSelectViewModel.AutoSuggestMode = value; }
        }

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color BackColor
        {
            get { return Styles.TagEditor.Common.BackColor; }
            set
            {
                if (Styles.TagEditor.Common.BackColor != value)
                {
                    Styles.TagEditor.Common.BackColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        internal bool ShouldSerializeBackColor()
        {
            // The default is taken from the tag editor theme provider's default theme, not from
            // Control.BackColor.
            return !BackColor.Equals(((TagEditorStyles)_themeProvider.TagEditorThemeProvider.DefaultTheme).Common.BackColor);
        }

        /// <summary>
        /// Resets the BackColor property to its default value.
        /// </summary>
        protected void ResetBackColor()
        {
            ((MultiSelectStyles)_themeProvider.CurrentTheme).TagEditor.Common.ResetBackColor();
        }

        /// <summary>
        /// Gets or sets the color of the control border.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Appearance")]
        [C1Description("C1CheckList.BorderColor", "Gets or sets the color of the control border.")]
        public Color BorderColor
        {
            get { return Styles.TagEditor.Common.BorderColor; }
            set
            {
                // The colour goes both to the host view and to the style, with no change check.
                // Both are updated on every set.
                _xView.BorderColor = value;
                Styles.TagEditor.Common.BorderColor = value;
            }
        }

        internal bool ShouldSerializeBorderColor()
        {
            return !BorderColor.Equals(((TagEditorStyles)_themeProvider.TagEditorThemeProvider.DefaultTheme).Common.BorderColor);
        }

        internal void ResetBorderColor()
        {
            ((MultiSelectStyles)_themeProvider.CurrentTheme).TagEditor.Common.ResetBorderColor();
        }

        /// <summary>
        /// Gets or sets the BorderStyle value determining the type of border around the control.
        /// </summary>
        [DefaultValue(BorderStyle.FixedSingle)]
        [C1Category("Appearance")]
        [C1Description("C1CheckList.BorderStyle", "Gets or sets the BorderStyle value determining the type of border around the control.")]
        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                // Setting the current value again does nothing, so reapplying the border only
                // happens on a real change.
                if (value != _borderStyle)
                {
                    _borderStyle = value;
                    // FixedSingle draws the element's themed border on a borderless host. Fixed3D
                    // uses the host's native 3D border and hides the themed one. None hides both.
                    switch (_borderStyle)
                    {
                        case BorderStyle.None:
                            HideBorder();
                            break;
                        case BorderStyle.Fixed3D:
                            Set3DBorder();
                            break;
                        default:
                            SetThemedBorder();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Contains information about data binding.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Data")]
        [C1Description("C1CheckList.BindingInfo", "Contains information about data binding.")]
        public MultiSelectBindingInfo BindingInfo
        {
            get { return _bindingInfo; }
        }

        /// <summary>
        /// Gets or sets a value indicates whether to show tag mode or text mode.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TagEditor.DisplayMode", "Gets or sets a value indicates whether to show tag mode or text mode.")]
        [DefaultValue(DisplayMode.Tag)]
        public DisplayMode DisplayMode
        {
            get { return _multiSelectViewModel.DisplayMode; }
            set { _multiSelectViewModel.DisplayMode = value; }
        }

        /// <summary>
        /// Gets or sets the height in pixels of the drop-down portion of the C1MultiSelect.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.DropDownHeight", "Gets or sets the height in pixels of the drop-down portion of the C1MultiSelect.")]
        public int DropDownHeight
        {
            // Left unset, the height comes from the drop-down's DefaultHeight. Once set, the value
            // is kept until ResetDropDownHeight, even if it equals the default.
            get { return _dropDownHeight ?? _multiSelectDropDown.DefaultHeight; }
            set
            {
                if (!_dropDownHeight.HasValue || _dropDownHeight.Value != value)
                {
                    _dropDownHeight = value;
                }
            }
        }

        /// <summary>
        /// Only an explicitly set height is written by the designer.
        /// </summary>
        internal bool ShouldSerializeDropDownHeight() { return _dropDownHeight != null; }
        private void ResetDropDownHeight() { _dropDownHeight = null; }

        /// <summary>
        /// Gets or sets the width in pixels of the drop-down portion of the C1MultiSelect.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.DropDownWidth", "Gets or sets the width in pixels of the drop-down portion of the C1MultiSelect.")]
        public int DropDownWidth
        {
            // Left unset, the width follows the control's current Width. For example, a
            // 200-pixel-wide control gets a 200-pixel drop-down until a width is set.
            get { return _dropDownWidth ?? Width; }
            set
            {
                if (!_dropDownWidth.HasValue || _dropDownWidth.Value != value)
                {
                    _dropDownWidth = value;
                }
            }
        }

        private bool ShouldSerializeDropDownWidth() { return _dropDownWidth != null; }
        private void ResetDropDownWidth() { _dropDownWidth = null; }

        /// <summary>
        /// Gets or sets a value indicating whether the C1MultiSelect is displaying its drop-down portion.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.DroppedDown", "Gets or sets a value indicating whether the C1MultiSelect is displaying its drop-down portion.")]
        [DefaultValue("")]
        public bool DroppedDown
        {
            get
            {
                return _multiSelectDropDown.Visible;
            }
            set
            {
                // SetDroppedDown runs only on a real change, so an open drop-down is not shown
                // again.
                if (DroppedDown != value)
                {
                    SetDroppedDown(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the format string used to create the header content when the control has more than MaxHeaderItems items selected.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.HeaderFormat", "Gets or sets the format string used to create the header content when the control has more than MaxHeaderItems items selected.")]
        [DefaultValue("{count} items selected")]
        public string HeaderFormat
        {
            get { return _multiSelectViewModel.HeaderFormat; }
            set { _multiSelectViewModel.HeaderFormat = value; }
        }

        /// <summary>
        /// Gets a value that indicates whether header format is shown.
        /// </summary>
        [Browsable(false)]  
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.IsHeaderFormatVisible", "Gets a value that indicates whether header format is shown.")]
        public bool IsHeaderFormatVisible
		{
            get
            {
                // The header summary shows only when MaxHeaderItems is not -1 and fewer than the
                // selected count. With MaxHeaderItems = 3, four selected items show the header and
                // three do not. With 0, any selection shows it, and -1 never shows it.
                return MaxHeaderItems > -1 && MaxHeaderItems < _checkList.SelectedItems.Count;
            }
		}

        /// <summary>
        /// Gets the collection of items in the drop-down C1CheckList control.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1MultiSelect.Items", "Gets the collection of items in the drop-down C1CheckList control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1CheckListItemCollection Items
        {
            get { return _checkList.Items; }
        }

        /// <summary>
        /// Gets or sets the maximum number of items to display on the control header.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.MaxHeaderItems", "Gets or sets the maximum number of items to display on the control header.")]
        [DefaultValue(-1)]
        public int MaxHeaderItems
        {
            get { return _multiSelectViewModel.MaxHeaderItems; }
            set { _multiSelectViewModel.MaxHeaderItems = value; }
        }

        /// <summary>
        /// Gets or sets the string shown as a hint when the control is empty.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TagEditor.Placeholder", "Gets or sets the string shown as a hint when the control is empty.")]
        [DefaultValue("")]
        public string Placeholder
        {
            get { return _multiSelectViewModel.Placeholder; }
            set { _multiSelectViewModel.Placeholder = value; }
        }

        /// <summary>
        /// Gets or sets the index of the currently selected item in the drop-down list.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Data")]
        [C1Description("C1MultiSelect.SelectedIndex", "Gets or sets the index of the currently selected item in the drop-down list.")]
        public int SelectedIndex
        {
            get
            {
                // The "selected index" is the position in Items of the last entry in
                // SelectedItems. It is -1 when nothing is selected.
                if (Items != null && Items.Count > 0 && SelectedItems != null && SelectedItems.Count > 0)
                    return Items.IndexOf(SelectedItems[SelectedItems.Count - 1]);
                else return -1;
            }
            set
            {
                // This only sets Selected on the item at that index and clears nothing here. The
                // index goes straight to the Items indexer unchecked.
                if (Items != null)
                    Items[value].Selected = true;
            }
        }

        /// <summary>
        /// Get or set the caption for Select All checkbox.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1CheckList.SelectAllCaption", "Get or set the caption for Select All checkbox.")]
        [DefaultValue("")]
        public string SelectAllCaption
        {
            get { return _checkList.SelectAllCaption; }
            set { _checkList.SelectAllCaption = value; }
        }

        /// <summary>
        /// Gets or sets the item that is currently selected in the drop-down list.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Data")]
        [C1Description("C1MultiSelect.SelectedItem", "Gets or sets the item that is currently selected in the drop-down list.")]
        public C1CheckListItem SelectedItem
        {
            get
            {
                // Like SelectedIndex, this returns the last entry in SelectedItems, or null when
                // there is none.
                if (SelectedItems != null && SelectedItems.Count > 0)
                    return SelectedItems[SelectedItems.Count - 1];
                else return null;
            }
            set
            {
                // A null value, or an item that is not in Items, is ignored without error.
                if (Items != null && value != null && Items.Contains(value))
                    value.Selected = true;
            }
        }

        /// <summary>
        /// Gets the collection of selected items in the drop-down list.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Data")]
        [C1Description("C1MultiSelect.SelectedItems", "Gets the collection of selected items in the drop-down list.")]
        public C1CheckListSelectedItemCollection SelectedItems
        {
            get { return _checkList.SelectedItems; }
        }

        /// <summary>
        /// Gets or sets a value indicating selection mode.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.SelectionMode", "Gets or sets a value indicating selection mode.")]
        [DefaultValue(SelectionMode.Multiple)]
        public SelectionMode SelectionMode
        {
            get { return _checkList.SelectionMode; }
            set
            {
                _checkList.SelectionMode = value;
                // The element also needs to know about single selection, so both the check list
                // and the element are updated together.
                _multiSelectElement.IsSingle = value == SelectionMode.Single;
            }
        }

        /// <summary>
        /// Defines a separator string to separate items in text mode.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TagEditor.Separator", "Defines a separator string to separate items in text mode.")]
        [DefaultValue(",")]
        public string Separator
        {
            get { return _multiSelectViewModel.Separator; }
            set { _multiSelectViewModel.Separator = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether check boxes should be visible or not.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1CheckList.ShowCheckBoxes", "Gets or sets a value indicating whether check boxes should be visible or not.")]
        [DefaultValue(true)]
        public bool ShowCheckBoxes
        {
            get { return _checkList.ShowCheckBoxes; }
            set { _checkList.ShowCheckBoxes = value; }
        }

        /// <summary>
        /// Gets or sets a value indicates whether to show drop-down button.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1MultiSelect.ShowDropDownButton", "Gets or sets a value indicates whether to show drop-down button.")]
        [DefaultValue(true)]
        public bool ShowDropDownButton
        {
            get { return _multiSelectViewModel.ShowDropDownButton; }
            set { _multiSelectViewModel.ShowDropDownButton = value; }
        }

        /// <summary>
        /// Gets or sets a value indicates whether to show remove button in each tag.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TagEditor.ShowRemoveButton", "Gets or sets a value indicates whether to show remove button in each tag.")]
        [DefaultValue(true)]
        public bool ShowRemoveButton
        {
            get { return _multiSelectViewModel.ShowRemoveButton; }
            set { _multiSelectViewModel.ShowRemoveButton = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show select all checkbox or not.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1CheckList.ShowSelectAll", "Gets or sets a value that indicates whether to show select all checkbox or not.")]
        [DefaultValue(false)]
        public bool ShowSelectAll
        {
            get { return _checkList.ShowSelectAll; }
            set { _checkList.ShowSelectAll = value; }
        }

        /// <summary>
        /// Get or set the caption for Unselect All checkbox.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1CheckList.UnselectAllCaption", "Get or set the caption for Unselect All checkbox.")]
        [DefaultValue("")]
        public string UnselectAllCaption
        {
            get { return _checkList.UnselectAllCaption; }
            set { _checkList.UnselectAllCaption = value; }
        }

        /// <summary>
        /// Indicates whether a tag editor control automatically wraps tags to the beginning of the next line when necessary.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TagEditor.TagWrap", "Indicates whether a tag editor control automatically wraps tags to the beginning of the next line when necessary.")]
        [DefaultValue(false)]
        public bool TagWrap
        {
            get { return _multiSelectViewModel.TagWrap; }
            set { _multiSelectViewModel.TagWrap = value; }
        }

        /// <summary>
        /// Gets or sets the associated tags separated by a delimiter.
        /// </summary>
        [DefaultValue("")]
        public override string Text
        {
            get { return _multiSelectElement.Text; }
            set { _multiSelectElement.Text = value; }
        }

        internal MultiSelectElement MultiSelectElement
        {
            get { return _multiSelectElement; }
        }

        internal bool IsEditing
        {
            get { return _multiSelectElement.IsEditing; }
        }

        internal bool AutoSuggestDroppedDown
        {
            get { return _autoSuggestDropDown.Visible; }
            set
            {
                // The setter acts only on a real change, so SetAutoSuggestDroppedDown is not
                // called for the current state.
                if (AutoSuggestDroppedDown != value)
                {
                    SetAutoSuggestDroppedDown(value);
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Selects all items.
        /// </summary>
        public void SelectAll()
        {
            _checkList.SelectAll();
        }

        /// <summary>
        /// Unselects all items.
        /// </summary>
        public void UnselectAll()
        {
            _checkList.UnselectAll();
        }

        #endregion

        #region Protected Methods / Handlers

        /// <summary>
        /// Releases the unmanaged resources used by the System.Windows.Forms.Control and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The check lists are not disposed here. They were taken from the two drop-downs,
            // which are disposed below, so they only lose their handlers and references.
            if (disposing)
            {
                if (_checkList != null)
                {
                    _checkList.SelectionChanged -= _checkList_SelectionChanged;
                    _checkList.KeyDown -= _checkList_KeyDown;
                    _checkList = null;
                }
                if (_autoSuggestCheckList != null)
                {
                    _autoSuggestCheckList.KeyDown -= _autoSuggestCheckList_KeyDown;
                    _autoSuggestCheckList = null;
                }
                if (_multiSelectElement != null)
                {
                    _multiSelectElement.Dispose();
                    _multiSelectElement = null;
                }
                if (_multiSelectViewModel != null)
                {
                    _multiSelectViewModel.AutoCompleting -= _multiSelectViewModel_AutoCompleting;
                    _multiSelectViewModel = null;
                }
                if (_autoSuggestDropDown != null)
                {
                    _autoSuggestDropDown.Dispose();
                    _autoSuggestDropDown = null;
                }
                if (_multiSelectDropDown != null)
                {
                    _multiSelectDropDown.Dispose();
                    _multiSelectDropDown = null;
                }
                if (_themeProvider != null)
                {
                    _themeProvider.PropertyChanged -= _themeProvider_PropertyChanged;
                    _themeProvider.Dispose();
                    _themeProvider = null;
                }
                // _xView was added to Controls, so base.Dispose disposes it. Here it only loses
                // its handlers.
                if (_xView != null)
                {
                    _xView.EnabledChanged -= _xView_EnabledChanged;
                    _xView.MouseDown -= _xView_MouseDown;
                    _xView.KeyDown -= _xView_KeyDown;
                    _xView = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.EnabledChanged event.
        /// </summary>
        /// <param name="e">
        /// An System.EventArgs that contains the event data.
        /// </param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // The element's Enabled state follows both this control and the hosted view.
            _multiSelectElement.Enabled = Enabled;
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.RightToLeftChanged event.
        /// </summary>
        /// <param name="e">
        /// A System.EventArgs that contains the event data.
        /// </param>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            // The fields are null before InitializeComponent runs and after Dispose, so both are
            // checked.
            if (_multiSelectElement != null)
            {
                _multiSelectElement.SetRightToLeft(RightToLeft);
            }
            if (_checkList != null)
            {
                _checkList.RightToLeft = RightToLeft;
            }
            // Children are updated before the event is raised, so handlers see the new direction
            // already applied.
            base.OnRightToLeftChanged(e);
        }

        /// <summary>
        /// Raises the C1MultiSelect.SelectionChanged event.
        /// </summary>
        /// <param name="e">
        /// A System.EventArgs that contains the event data.
        /// </param>
        protected internal virtual void OnSelectionChanged(EventArgs e)
        {
            if(SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the Style.StylesChanged event.
        /// </summary>
        /// <param name="e">
        /// A System.EventArgs that contains the event data.
        /// </param>
        protected void OnStylesChanged(EventArgs e)
        {
            if(StylesChanged != null)
            {
                StylesChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.KeyDown event.
        /// </summary>
        /// <param name="e">
        /// A System.Windows.Forms.KeyEventArgs that contains the event data.
        /// </param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Handled is set before base.OnKeyDown, so KeyDown subscribers can already see whether
            // the key toggled the drop-down.
            e.Handled = UpdateDropDown(e.KeyCode);
            base.OnKeyDown(e);
        }

        /// <summary>
        /// These let the hosted element raise this control's public events as if the control itself
        /// had received the input.
        /// </summary>
        internal void RaiseKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        internal void RaiseClick(EventArgs e)
        {
            OnClick(e);
        }

        internal void RaiseMouseClick(MouseEventArgs e)
        {
            OnMouseClick(e);
        }

        internal void RaiseDoubleClick(EventArgs e)
        {
            OnDoubleClick(e);
        }

        internal void RaiseMouseDoubleClick(MouseEventArgs e)
        {
            OnMouseDoubleClick(e);
        }

        #endregion

        #region Private Members

        internal bool CanPlaceTag(string tagText)
        {
            // && binds tighter than ||, so this reads as two cases. When not editing, the text
            // must match an item that is not yet selected. While editing, any item whose text
            // matches will do.
            return !IsEditing && _checkList.GetNotSelectedItem(tagText, true) != null || IsEditing && _checkList.GetItem(tagText, 0, true) != null;
        }

        internal string GetItemTextByTag(string tagText)
        {
            var item = _checkList.GetItem(tagText, 0, true);
            return item == null ? null : item.GetText();
        }

        internal bool HasNotSelectedTag(string tagText)
        {
            return _checkList.GetNotSelectedItem(tagText, false) != null;
        }

        /// <summary>
        /// EnableFindingItem and DisableFindingItem bracket the search, and the disable step runs
        /// whether or not the drop-down is open. A match is only looked for while the drop-down is
        /// shown.
        /// </summary>
        internal void FindTextInDropDown(string text)
        {
            _checkList.EnableFindingItem();
            if (DroppedDown)
            {
                var foundItem = _checkList.FindNotSelectedItem(text, false);
                // _itemForFind records the item this method selected itself, so the previous match
                // is unselected before the next one is picked. If the user has already unselected
                // it, the old reference is left as is.
                if (_itemForFind != null && _itemForFind.Selected)
                {
                    _itemForFind.Selected = false;
                    _itemForFind = null;
                }
                // A match is shown by selecting it and scrolling to it. With no match, nothing
                // stays selected from earlier finds.
                if (foundItem != null)
                {
                    _itemForFind = foundItem;
                    _itemForFind.Selected = true;
                    _checkList.ScrollToItem(_itemForFind);
                }
            }
            _checkList.DisableFindingItem();
        }

        /// <summary>
        /// Alt+Down toggles the drop-down, while Alt+Up only ever closes it.
        /// </summary>
        internal void HandleAltDown()
        {
            DroppedDown = !DroppedDown;
        }

        internal void HandleAltUp()
        {
            DroppedDown = false;
        }

        #endregion

        #region Event Handlers

        private void _themeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Styles are updated before StylesChanged is raised, so subscribers see the new look.
            UpdateTheme();
            OnStylesChanged(EventArgs.Empty);
        }

        private void BindingInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Data source settings are forwarded to the drop-down check list, and tag settings to
            // the view model. Any other property name is ignored.
            switch(e.PropertyName)
            {
                case "DataSource":
                    _checkList.BindingInfo.DataSource = _bindingInfo.DataSource;
                    break;
                case "DataMember":
                    _checkList.BindingInfo.DataMember = _bindingInfo.DataMember;
                    break;
                case "CheckedMemberPath":
                    _checkList.BindingInfo.CheckedMemberPath = _bindingInfo.CheckedMemberPath;
                    break;
                case "DisabledMemberPath":
                    _checkList.BindingInfo.DisabledMemberPath = _bindingInfo.DisabledMemberPath;
                    break;
                case "DisplayMemberPath":
                    _checkList.BindingInfo.DisplayMemberPath = _bindingInfo.DisplayMemberPath;
                    break;
                case "TagsDataSource":
                    _multiSelectViewModel.TagsDataSource = _bindingInfo.TagsDataSource;
                    break;
                case "TagsMemberPath":
                    _multiSelectViewModel.TagsMemberPath = _bindingInfo.TagsMemberPath;
                    break;
            }
        }

        private void _checkList_SelectionChanged(object sender, EventArgs e)
        {
            OnSelectionChanged(e);
        }

        private void _multiSelectViewModel_AutoCompleting(object sender, AutoCompletingEventArgs e)
        {
            // Suggestions open only when completion was not cancelled and the mode is Suggest or
            // SuggestAppend. In every other case they are hidden.
            SetAutoSuggestDroppedDown(!e.Cancel &&
                (AutoCompleteMode == AutoCompleteMode.Suggest ||
                AutoCompleteMode == AutoCompleteMode.SuggestAppend));
        }

        private void _xView_EnabledChanged(object sender, EventArgs e)
        {
            _multiSelectElement.Enabled = _xView.Enabled;
        }

        private void _xView_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        /// <summary>
        /// Keys reaching the hosted view go through OnKeyDown, so F4 and Escape handling applies
        /// there too.
        /// </summary>
        private void _xView_KeyDown(object sender, KeyEventArgs e)
        {
            RaiseKeyDown(e);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The order matters. The view model needs both check lists, and the element needs the view
        /// model and the theme provider. The theme provider needs the check list and the current
        /// Font. _xView joins Controls before it receives the element and its handlers.
        /// </summary>
        private void InitializeComponent()
        {
            _multiSelectDropDown = new C1MultiSelectDropDown(this);

            _checkList = _multiSelectDropDown.CheckList;
            _checkList.SelectionChanged += _checkList_SelectionChanged;
            _checkList.KeyDown += _checkList_KeyDown;

            _autoSuggestDropDown = new C1MultiSelectDropDown(this);
            _autoSuggestCheckList = _autoSuggestDropDown.CheckList;
            _autoSuggestCheckList.ShowCheckBoxes = false;
            _autoSuggestCheckList.KeyDown += _autoSuggestCheckList_KeyDown;

            _themeProvider = new MultiSelectThemeProvider();
            _themeProvider.CheckList = _checkList;
            _themeProvider.ControlFont = Font;
            _themeProvider.PropertyChanged += _themeProvider_PropertyChanged;

            _bindingInfo = new MultiSelectBindingInfo();
            _bindingInfo.PropertyChanged += BindingInfo_PropertyChanged;

            _multiSelectViewModel = new MultiSelectViewModel(_checkList, _autoSuggestCheckList);
            _multiSelectViewModel.AutoCompleting += _multiSelectViewModel_AutoCompleting;

            _multiSelectElement = new MultiSelectElement(_multiSelectViewModel, _themeProvider);

            _xView = new XView();
            _xView.TabStop = false;
            _xView.Dock = DockStyle.Fill;
            _xView.BorderStyle = BorderStyle.None;
            _xView.AutoSizeElement = AutoSizeElement.NormalWithoutStretch;
            _xView.ScrollBars = ScrollBars.None;

            this.Controls.Add(_xView);

            _xView.Element = _multiSelectElement;
            _xView.KeyDown += _xView_KeyDown;
            _xView.EnabledChanged += _xView_EnabledChanged;
            _xView.MouseDown += _xView_MouseDown;
        }

        /// <summary>
        /// The suggestion list and the main list share the same F4 and Escape rules.
        /// </summary>
        void _autoSuggestCheckList_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = UpdateDropDown(e.KeyCode);
        }

        void _checkList_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = UpdateDropDown(e.KeyCode);
        }

        private bool UpdateDropDown(Keys key)
        {
            if (DroppedDown)
            {
                // While open, F4 always closes the drop-down, but Escape closes it only when no
                // tag is being edited. When closed, only F4 opens it. A true result marks the key
                // as handled.
                if ((!IsEditing && key == Keys.Escape) || key == Keys.F4)
                {
                    DroppedDown = false;
                    return true;
                }
            }
            else
            {
                if (key == Keys.F4)
                {
                    DroppedDown = true;
                    return true;
                }
            }
            return false;
        }

        private void UpdateTheme()
        {
            _multiSelectElement.UpdateStyles();
        }

        private void SetDroppedDown(bool droppedDown)
        {
            if (droppedDown)
            {
                // An item selected only to mark a find result is unselected before the list opens,
                // so it is not shown as a real choice.
                if (_itemForFind != null && _itemForFind.Selected)
                {
                    _itemForFind.Selected = false;
                    _itemForFind = null;
                }
                // avoid focusing problem in pop-up
                if (AutoSuggestDroppedDown)
                {
                    AutoSuggestDroppedDown = false;
                }
                _multiSelectDropDown.Show();
            }
            else
            {
                _multiSelectDropDown.Hide();
            }
        }

        private void SetAutoSuggestDroppedDown(bool droppedDown)
        {
            if (droppedDown)
            {
                // avoid focusing problem in pop-up
                if (DroppedDown)
                {
                    DroppedDown = false;
                }
                _autoSuggestDropDown.Show();
            }
            else
            {
                _autoSuggestDropDown.Hide();
            }
        }

        private void HideBorder()
        {
            _xView.BorderStyle = BorderStyle.None;
            _multiSelectElement.HideBorder();
        }

        private void Set3DBorder()
        {
            _xView.BorderStyle = BorderStyle.Fixed3D;
            _multiSelectElement.HideBorder();
        }

        private void SetThemedBorder()
        {
            _xView.BorderStyle = BorderStyle.None;
            _multiSelectElement.ShowBorder();
        }

        /// <summary>
        /// Raises the FontChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // _themeProvider is null before InitializeComponent runs and after Dispose. The font
            // reaches the theme provider only when it exists.
            if (_themeProvider != null) _themeProvider.ControlFont = this.Font;
        }
        #endregion

        /// <summary>
        /// This is hidden from IntelliSense but stays public for the theming mechanism that calls
        /// it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            C1ThemeProxy proxyTheme = null;

            if (newTheme != null)
            {
                proxyTheme = new C1ThemeProxy(newTheme);
            }

            if (proxyTheme != null)
            {
                // A non-null theme forces FixedSingle so the themed border is drawn. A null theme
                // is passed on as null and leaves BorderStyle unchanged.
                this.BorderStyle = BorderStyle.FixedSingle;
            }

            _themeProvider.ApplyTheme(proxyTheme);
        }
    }
}

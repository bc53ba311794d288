/*
 * Hosts a tag-editing control built from a model that stores the tags and display settings, a view
 * model over it, and an element that draws and edits them inside a child XView docked to fill the
 * control. Most public properties forward to the model or element. Theme changes go through a
 * theme provider that restyles the element and then raises StylesChanged. When the control sits in
 * an XView whose parent is a C1MultiSelect, tag checks, drop-down search and Alt keys are handed
 * to that multi-select. A separate binding-info class stores data-binding settings and raises
 * PropertyChanged only when a value actually changes.
 */
namespace C1.Win.Input
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using C1.Framework;
    using C1.Win.Input.Localization;
    using C1.Util.Licensing;
    using C1.Win.Input.Theme.MultiSelect;

    /// <summary>
    /// Represents a textbox based control that is used to display and edit tags.
    /// </summary>
    [ToolboxBitmap(typeof(C1TagEditor), "C1TagEditor.png")]
    [LicenseProvider()]
    [Designer("C1.Win.C1Input.Design.GenericControlDesigner, C1.Win.C1Input.4.Design")]
    [C1Description("C1TagEditor", "Represents a textbox based control that is used to display and edit tags.")]
    public class C1TagEditor : Control, C1.Win.C1Themes.Shared.IC1ThemeControl
    {

        #region ** fields
        /// <summary>
        /// Draws and edits the tags. It is created in InitializeComponent, set as the XView's
        /// Element, and set to null by Dispose, so members called after disposal would find it
        /// null.
        /// </summary>
        private TagEditorElement _tagEditorElement = null;
        /// <summary>
        /// Holds the tags and display settings. The view model and the data source are built on
        /// this same instance, so a change through any of them is seen by all.
        /// </summary>
        private TagEditorModel _tagEditorModel = null;
        private TagEditorViewModel _tagEditorViewModel = null;
        /// <summary>
        /// Moves BindingInfo.DataSource into the model when the binding settings change.
        /// </summary>
        private TagEditorDataSource _dataSource;

        /// <summary>
        /// Child view that hosts the element and fills the control. Its input events are re-raised
        /// as this control's own events by the _xView_* handlers.
        /// </summary>
        private XView _xView = null;

        /// <summary>
        /// Cached so the BorderStyle setter can skip unchanged values. Its default matches the
        /// DefaultValue attribute, so the designer does not persist FixedSingle.
        /// </summary>
        private BorderStyle _borderStyle = BorderStyle.FixedSingle;

        internal TagEditorElement tagEditorElement
        {
            get { return _tagEditorElement; }
        }

        #endregion

        #region ** constructor

        /// <summary>
        /// Creates a new instance of C1TagEditor.
        /// </summary>
        public C1TagEditor()
        {
            // Validation runs only while the static flag is unset. Once it has been set to true,
            // later instances skip the check.
            if (!s_licensed.HasValue)
            {
                lock (s_lock)
                {
                    ProviderInfo.Validate(typeof(C1TagEditor), this);
                    s_licensed = true;
                }
            }

            // Builds the whole object graph. Every member that touches the element, model, view
            // model or ThemeProvider depends on this having run.
            InitializeComponent();
        }

        #endregion

        #region ** events

        /// <summary>
        /// Occurs when theme or some style has changed.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.StylesChanged", "Occurs when theme or some style has changed.")]
        public event System.EventHandler StylesChanged;

        /// <summary>
        /// Raises the StylesChanged event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="System.EventArgs" /> that contains the event data.
        /// </param>
        protected void OnStylesChanged(System.EventArgs e)
        {
            StylesChanged?.Invoke(this, e);
        }

        #region ** AutoCompleting
        /// <summary>
        /// Raised with this control as the sender whenever the view model's AutoCompleting fires,
        /// relayed through OnAutoCompleting.
        /// </summary>
        internal event AutoCompletingEventHandler AutoCompleting;

        #endregion

        #endregion

        #region ** properties

        /// <summary>
        /// Gets or sets styles.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Styles", "Gets or sets styles.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public TagEditorStyles Styles
        {
            get
            {
                // The value is stored in the theme provider, not in this control. The as cast
                // yields null when the current theme is not a TagEditorStyles.
                return ThemeProvider.CurrentTheme as TagEditorStyles;
            }
            set
            {
                ThemeProvider.CurrentTheme = value;
            }
        }

        internal bool ShouldSerializeStyles()
        {
            // Lets the designer persist Styles only when the current theme reports that it differs
            // from its defaults.
            return !ThemeProvider.CurrentTheme.IsDefault;
        }

        internal void ResetStyles()
        {
            ThemeProvider.CurrentTheme.Reset();
        }

        /// <summary>
        /// Auto size
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            set
            {
                // Applied only on a real change. The element is marked dirty before Layout so that
                // layout recomputes sizes for the new auto-size mode.
                if (base.AutoSize != value)
                {
                    base.AutoSize = value;
                    _tagEditorElement.SetDirty(true);
                    _tagEditorElement.Layout();
                }
            }
        }

        /// <summary>
        /// Background color
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Color BackColor
        {
            get
            {
                // Reads and writes the theme's Common style, so the colour follows theme changes
                // instead of Control's own back colour.
                return Styles.Common.BackColor;
            }
            set
            {
                Styles.Common.BackColor = value;
            }
        }

        internal bool ShouldSerializeBackColor()
        {
            // Persisted only when the colour differs from the default theme's Common colour.
            return !BackColor.Equals(((TagEditorStyles)ThemeProvider.DefaultTheme).Common.BackColor);
        }

        /// <summary>
        /// Resets Background color
        /// </summary>
        protected void ResetBackColor()
        {
            ((TagEditorStyles)ThemeProvider.CurrentTheme).Common.ResetBackColor();
        }

        /// <summary>
        /// Gets or sets the color of the control border.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1CheckList.BorderColor", "Gets or sets the color of the control border.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Color BorderColor
        { 
            get 
            { 
                return Styles.Common.BorderColor; 
            }
            set 
            { 
                // The colour goes both to the XView and to the theme style, so the host and the
                // themed drawing stay in step.
                _xView.BorderColor = value;
                Styles.Common.BorderColor = value; 
            }
        }

        internal bool ShouldSerializeBorderColor()
        {
            return !BorderColor.Equals(((TagEditorStyles)ThemeProvider.DefaultTheme).Common.BorderColor);
        }

        internal void ResetBorderColor()
        {
            ((TagEditorStyles)ThemeProvider.CurrentTheme).Common.ResetBorderColor();
        }

        /// <summary>
        /// Gets or sets the BorderStyle value determining the type of border around the control.
        /// <seealso cref="BorderStyle"/>
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1CheckList.BorderStyle", "Gets or sets the BorderStyle value determining the type of border around the control.")]
        [DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderStyle
        {
            get
            {
                return _borderStyle;
            }
            set
            {
                // Only a changed value is applied. None removes every border. Fixed3D lets the
                // XView draw its native 3D border and hides the element's own. FixedSingle and any
                // other value hide the XView border and let the element draw the themed one, so at
                // most one of the two ever draws.
                if (value != _borderStyle)
                {
                    _borderStyle = value;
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

        #region ** Bound Profile Properties

        /// <summary>
        /// Gets or sets a value indicates whether to show tag mode or text mode.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TagEditor.DisplayMode", "Gets or sets a value indicates whether to show tag mode or text mode.")]
        [DefaultValue(DisplayMode.Tag)]
        public DisplayMode DisplayMode
        {
            get
            {
                // No state is kept here; display settings live in the model so the element reads
                // them from one place.
                return _tagEditorModel.DisplayMode;
            }
            set
            {
                _tagEditorModel.DisplayMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the string shown as a hint when the control is empty.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TagEditor.Placeholder", "Gets or sets the string shown as a hint when the control is empty.")]
        [DefaultValue("")]
        public string Placeholder
        {
            get
            {
                return _tagEditorModel.Placeholder;
            }
            set
            {
                _tagEditorModel.Placeholder = value;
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
            get { return _tagEditorModel.Separator; }
            set { _tagEditorModel.Separator = value; }
        }

        /// <summary>
        /// Gets or sets a value indicates whether to show remove button in each tag.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TagEditor.ShowRemoveButton", "Gets or sets a value indicates whether to show remove button in each tag.")]
        [DefaultValue(true)]
        public bool ShowRemoveButton
        {
            get
            {
                return _tagEditorModel.ShowRemoveButton;
            }
            set
            {
                _tagEditorModel.ShowRemoveButton = value;
            }
        }

        /// <summary>
        /// Gets the collection of tags in this C1TagEditor.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1TagEditor.Tags", "Gets the collection of tags in this C1TagEditor.")]
        [Editor("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design, Version=4.0.0.0" + 
            ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public TagCollection Tags
        {
            get
            {
                // Returns the model's collection itself, so edits made through it change exactly
                // what the element displays and what binding resets refresh.
                return _tagEditorModel.Tags;
            }
        }

        /// <summary>
        /// Indicates whether a tag editor control automatically wraps tags to the beginning of the next line when necessary.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TagEditor.TagWrap", "Indicates whether a tag editor control automatically wraps tags to the beginning of the next line when necessary.")]
        [DefaultValue(false)]
        public bool TagWrap
        {
            get
            {
                return _tagEditorModel.TagWrap;
            }
            set
            {
                _tagEditorModel.TagWrap = value;
            }
        }

        /// <summary>
        /// Provides that gets or sets Binding Information
        /// </summary>
        [C1Description("C1CheckList.BindingInfo", "Contains information about a data binding.")]
        [C1Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TagEditorBindingInfo BindingInfo { get; private set; }
        #endregion

        #region ** Unbound Profile Properties

        /// <summary>
        /// Gets or sets the current text in the tag editor.
        /// </summary>
        [DefaultValue("")]
        public override string Text
        {
            get
            {
                // Text is held by the element rather than by Control, so typing in the editor and
                // setting this property act on the same value.
                return _tagEditorElement.Text;
            }
            set
            {
                _tagEditorElement.Text = value;
            }
        }

        #endregion

        internal bool IsSingle
        {
            get
            {
                return _tagEditorElement.IsSingle;
            }
            set
            {
                _tagEditorElement.IsSingle = value;
            }
        }

        /// <summary>
        /// Internal settings forwarded to the model; only code in this assembly can set them.
        /// </summary>
        internal string HeaderFormat
        {
            get
            {
                return _tagEditorModel.HeaderFormat;
            }
            set
            {
                _tagEditorModel.HeaderFormat = value;
            }
        }

        internal int MaxHeaderItems
        {
            get
            {
                return _tagEditorModel.MaxHeaderItems;
            }
            set
            {
                _tagEditorModel.MaxHeaderItems = value;
            }
        }

        /// <summary>
        /// Created in InitializeComponent and set to null by Dispose. OnFontChanged checks it for
        /// null for that reason.
        /// </summary>
        internal TagEditorThemeProvider ThemeProvider { get; private set; }

        internal bool IsEditing
        {
            get
            {
                // An EditingTagIndex of -1 means no tag is being edited; any other value is the
                // index of the tag under edit.
                return _tagEditorViewModel.EditingTagIndex != -1;
            }
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">
        /// True to release managed resources as well as unmanaged ones.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Each part has its handlers removed before it is disposed, so no late event reaches a
            // field that has been set to null. Nulling each field makes a second Dispose skip the
            // part. _xView is only unhooked here; as a child in Controls it is disposed by
            // base.Dispose.
            if (disposing)
            {
                if (BindingInfo != null)
                {
                    BindingInfo.PropertyChanged -= BindingInfo_PropertyChanged;
                    BindingInfo = null;
                }

                if (_dataSource != null)
                {
                    _dataSource.Dispose();
                    _dataSource = null;
                }

                if (_tagEditorElement != null)
                {
                    _tagEditorElement.Dispose();
                    _tagEditorElement = null;
                }

                if (_tagEditorViewModel != null)
                {
                    _tagEditorViewModel.AutoCompleting -= _tagEditorViewModel_AutoCompleting;
                    _tagEditorViewModel.Dispose();
                    _tagEditorViewModel = null;
                }

                if (ThemeProvider != null)
                {
                    ThemeProvider.PropertyChanged -= _themeProvider_PropertyChanged;
                    ThemeProvider.Dispose();
                    ThemeProvider = null;
                }

                if (_xView != null)
                {
                    _xView.EnabledChanged -= _xView_EnabledChanged;
                    _xView.MouseDown -= _xView_MouseDown;
                    _xView.KeyDown -= _xView_KeyDown;
                    _xView.Click -= _xView_Click;
                    _xView.MouseClick -= _xView_MouseClick;
                    _xView.DoubleClick -= _xView_DoubleClick;
                    _xView.MouseDoubleClick -= _xView_MouseDoubleClick;
                    _xView = null;
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Keeps the element's own enabled state in step with the control.
            _tagEditorElement.Enabled = Enabled;
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            // Runs before base so the element is already mirrored when RightToLeftChanged handlers
            // run.
            SetRightToLeft(RightToLeft);

            base.OnRightToLeftChanged(e);
        }

        #endregion

        #region ** public and internal methods

        internal void SetRightToLeft(RightToLeft rightToLeft)
        {
            if (_tagEditorElement != null)
            {
                // The element takes a bool that is true only for RightToLeft.Yes; any other value
                // maps to false. The null check covers calls made after Dispose.
                _tagEditorElement.RightToLeft = RightToLeft == RightToLeft.Yes;
            }
        }

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            // Lets assembly code raise this control's KeyDown through the protected OnKeyDown.
            OnKeyDown(e);
        }

        internal bool CanPlaceTag(string tagText)
        {
            // Two rules apply. Inside a multi-select, the multi-select decides. When it is
            // standalone, the control rejects case-insensitive duplicates.
            var parentMultiSelect = GetParentMultiSelect();

            if (parentMultiSelect != null)
            {
                // Maps the typed tag to its item text, then collects every position in the view
                // model's tags with exactly that text (case-sensitive).
                var sourceTagText = parentMultiSelect.GetItemTextByTag(tagText);
                var sameTagIndices = new List<int>();

                for (int i = 0; i < _tagEditorViewModel.Tags.Length; i++)
                {
                    if (_tagEditorViewModel.Tags[i] == sourceTagText)
                    {
                        sameTagIndices.Add(i);
                    }
                }

                var hasNotSelectedTag = parentMultiSelect.HasNotSelectedTag(sourceTagText);

                // While a tag is being edited and the text already appears, the tag is allowed
                // only if the multi-select allows it and either the edited tag is one of the
                // matches or the multi-select still has an unselected item with that text.
                if (sameTagIndices.Count > 0 && IsEditing)
                {
                    return parentMultiSelect.CanPlaceTag(tagText)
                        && (sameTagIndices.Contains(_tagEditorViewModel.EditingTagIndex) || hasNotSelectedTag);
                }

                return parentMultiSelect.CanPlaceTag(tagText);
            }
            else
            {
                // ToLower uses the current culture, so the comparison follows that culture's
                // casing rules.
                var loweredTagText = tagText.ToLower();
                bool isAlreadyContains = false;

                foreach (var item in Tags)
                {
                    // Null items give null here and never match.
                    if (item?.ToString().ToLower() == loweredTagText)
                    {
                        isAlreadyContains = true;
                        break;
                    }
                }

                // && binds tighter than ||. With Tags ["Red","Blue"] and tag 0 under edit, "red"
                // matches tag 0 and is allowed, while "blue" is a duplicate of another tag and is
                // rejected. With no tag under edit, "red" is rejected.
                return !isAlreadyContains ||
                    _tagEditorViewModel.EditingTagIndex != -1 &&
                    Tags[_tagEditorViewModel.EditingTagIndex]?.ToString().ToLower() == loweredTagText;
            }
        }

        /// <summary>
        /// Inside a multi-select, returns the item text the tag maps to; when standalone, returns
        /// the input unchanged.
        /// </summary>
        internal string GetTrueTag(string tagText)
        {
            var parentMultiSelect = GetParentMultiSelect();

            if (parentMultiSelect != null)
            {
                return parentMultiSelect.GetItemTextByTag(tagText);
            }

            return tagText;
        }

        /// <summary>
        /// Does nothing when there is no parent multi-select; HandleAltDown and HandleAltUp follow
        /// the same rule.
        /// </summary>
        internal void FindTextInDropDown(string text)
        {
            var parentMultiSelect = GetParentMultiSelect();

            if (parentMultiSelect != null)
            {
                parentMultiSelect.FindTextInDropDown(text);
            }
        }

        internal void FinishEditing()
        {
            _tagEditorElement.FinishEditing();
        }

        internal void HandleAltDown()
        {
            var parentMultiSelect = GetParentMultiSelect();

            if (parentMultiSelect != null)
            {
                parentMultiSelect.HandleAltDown();
            }
        }

        internal void HandleAltUp()
        {
            var parentMultiSelect = GetParentMultiSelect();

            if (parentMultiSelect != null)
            {
                parentMultiSelect.HandleAltUp();
            }
        }

        #endregion

        #region ** private methods

        private void _themeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The element is restyled first, so StylesChanged handlers already see the new styles.
            UpdateTheme();
            OnStylesChanged(EventArgs.Empty);
        }

        void BindingInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // DataSource goes to the data source object and DisplayMemberPath goes to the model.
            // Any other property name only triggers the reset below.
            switch (e.PropertyName)
            {
                case nameof(BindingInfo.DataSource):
                    _dataSource.DataSource = BindingInfo.DataSource;
                    break;
                case nameof(BindingInfo.DisplayMemberPath):
                    _tagEditorModel.DisplayMemberPath = BindingInfo.DisplayMemberPath;
                    break;
            }

            // Runs after every binding change so the tag collection reloads from the updated
            // source or display path.
            Tags.OnCollectionReset();
        }

        private void _tagEditorViewModel_AutoCompleting(object sender, AutoCompletingEventArgs e)
        {
            OnAutoCompleting(e);
        }

        private void _xView_EnabledChanged(object sender, EventArgs e)
        {
            _tagEditorElement.Enabled = _xView.Enabled;
        }

        private void _xView_MouseDown(object sender, MouseEventArgs e)
        {
            // Calls base rather than a virtual here, so subscribers of this control receive XView
            // input with this control as the sender.
            base.OnMouseDown(e);
        }

        private void _xView_KeyDown(object sender, KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        private void _xView_Click(object sender, EventArgs e)
        {
            base.OnClick(e);
        }

        private void _xView_MouseClick(object sender, MouseEventArgs e)
        {
            base.OnMouseClick(e);
        }

        private void _xView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
        }

        private void _xView_DoubleClick(object sender, EventArgs e)
        {
            base.OnDoubleClick(e);
        }

        private C1MultiSelect GetParentMultiSelect()
        {
            // Found only when this control sits directly in an XView whose own parent is a
            // C1MultiSelect; otherwise null, and standalone behaviour applies.
            if (Parent is XView xView)
            {
                return xView.Parent as C1MultiSelect;
            }

            return null;
        }

        /// <summary>
        /// The order matters: the theme provider exists before the element that needs it, the model
        /// before the view model, and the view model before the element. The element is assigned to
        /// the XView after the XView joins Controls. Handlers are subscribed last, once every
        /// object they touch exists.
        /// </summary>
        private void InitializeComponent()
        {
            ThemeProvider = new TagEditorThemeProvider();
            ThemeProvider.ControlFont = Font;
            _tagEditorModel = new TagEditorModel();
            _tagEditorViewModel = new TagEditorViewModel(_tagEditorModel);
            _tagEditorViewModel.AutoCompleting += _tagEditorViewModel_AutoCompleting;
            _tagEditorElement = new TagEditorElement(_tagEditorViewModel, ThemeProvider);
            BindingInfo = new TagEditorBindingInfo();
            _dataSource = new TagEditorDataSource(this, _tagEditorModel);
            _xView = new XView
            {
                TabStop = false,
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.None,
                AutoSizeElement = AutoSizeElement.Both,
                ScrollBars = ScrollBars.None
            };
            Controls.Add(_xView);
            _xView.Element = _tagEditorElement;

            _xView.EnabledChanged += _xView_EnabledChanged;
            _xView.MouseDown += _xView_MouseDown;
            _xView.KeyDown += _xView_KeyDown;
            _xView.Click += _xView_Click;
            _xView.MouseClick += _xView_MouseClick;
            _xView.DoubleClick += _xView_DoubleClick;
            _xView.MouseDoubleClick += _xView_MouseDoubleClick;
            BindingInfo.PropertyChanged += BindingInfo_PropertyChanged;
            ThemeProvider.PropertyChanged += _themeProvider_PropertyChanged;
        }

        private void OnAutoCompleting(AutoCompletingEventArgs e)
        {
            // Raised with this control as the sender, not the view model.
            AutoCompleting?.Invoke(this, e);
        }

        internal void OnEditorElementClicked(MouseEventArgs e)
        {
            // Lets the element raise this control's MouseDown when it is clicked.
            base.OnMouseDown(e);
        }

        private void UpdateTheme()
        {
            _tagEditorElement.UpdateStyles();
        }

        private void HideBorder()
        {
            _xView.BorderStyle = BorderStyle.None;
            _tagEditorElement.HideBorder();
        }

        /// <summary>
        /// The XView draws the 3D border, so the element's border is hidden to avoid drawing two.
        /// </summary>
        private void Set3DBorder()
        {
            _xView.BorderStyle = BorderStyle.Fixed3D;
            _tagEditorElement.HideBorder();
        }

        private void SetThemedBorder()
        {
            _xView.BorderStyle = BorderStyle.None;
            _tagEditorElement.ShowBorder();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Later font changes reach the theme provider; the initial font is set in
            // InitializeComponent.
            if (ThemeProvider != null)
                ThemeProvider.ControlFont = Font;
        }

        #endregion

        #region IC1ThemeControl Members
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            C1.Win.C1Themes.Shared.C1ThemeProxy proxy = null;
            // A null theme passes a null proxy to ApplyTheme. A real theme is wrapped in a proxy
            // and forces FixedSingle so that the element draws the themed border.
            if (newTheme != null)
            {
                proxy = new C1.Win.C1Themes.Shared.C1ThemeProxy(newTheme);
            }

            if (proxy != null)
            {
                BorderStyle = BorderStyle.FixedSingle;
            }           

            ThemeProvider.ApplyTheme(proxy);
        }

        #endregion

        #region licensing

        /// <summary>
        /// Null means not yet validated. The lock object is shared by all instances.
        /// </summary>
        private static bool? s_licensed;
        private static object s_lock = new object();

        #endregion
    }

    /// <summary>
    /// Binding information for a check list.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CheckListBindingInfo : INotifyPropertyChanged
    {
        #region Private Fields
        /// <summary>
        /// Defaults of null and empty strings match the DefaultValue attributes, so unchanged
        /// values are not persisted.
        /// </summary>
        object _dataSource = null;
        string _dataMember = string.Empty;
        string _checkedMemberPath = string.Empty;
        string _displayMemberPath = string.Empty;
        string _disabledMemberPath = string.Empty;
        #endregion

        /// <summary>
        /// Internal, so only code in this assembly can create binding info.
        /// </summary>
        internal CheckListBindingInfo() { }

        #region Public Properties
        /// <summary>
        /// Gets or sets the object used as the data source for the current C1CheckList control.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1CheckList.DataSource", "Gets or sets the object used as the data source for the current C1CheckList control.")]
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return _dataSource; }
            // Raises PropertyChanged("DataSource") only when the new value differs.
            set { this.SetField(ref _dataSource, value, nameof(DataSource)); }
        }

        /// <summary>
        /// Gets or sets a name of a specific record set within the DataSource.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1CheckList.DataMember", "Gets or sets a name of a specific record set within the DataSource.")]
        [DefaultValue("")]
        public string DataMember
        {
            get { return _dataMember; }
            set { this.SetField(ref _dataMember, value, nameof(DataMember)); }
        }

        /// <summary>
        /// Gets or sets the name of the property used to control the check boxes 
        /// placed next to each item.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1CheckList.CheckedMemberPath", "Gets or sets the name of the property used to control the check boxes placed next to each item.")]
        [DefaultValue("")]
        public string CheckedMemberPath
        {
            get { return _checkedMemberPath; }
            set { this.SetField(ref _checkedMemberPath, value, nameof(CheckedMemberPath)); }
        }

        /// <summary>
        /// Gets or sets the name of the property used to control the enable or 
        /// disable status to each item.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1CheckList.DisabledMemberPath", "Gets or sets the name of the property used to control the enable or disable status to each item.")]
        [DefaultValue("")]
        public string DisabledMemberPath
        {
            get { return _disabledMemberPath; }
            set { this.SetField(ref _disabledMemberPath, value, nameof(DisabledMemberPath)); }
        }

        /// <summary>
        /// Gets or sets a string that specifies the path to a value on the source 
        /// object to serve as the visual representation of the object.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1CheckList.DisplayMemberPath", "Gets or sets a path to a value on the source object to serve as the visual representation of the object.")]
        [DefaultValue("")]
        public string DisplayMemberPath
        {
            get { return _displayMemberPath; }
            set { this.SetField(ref _displayMemberPath, value, nameof(DisplayMemberPath)); }
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised by SetField with the name of the property that changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(
          string propertyName = null)
        {
            PropertyChanged?.Invoke(this,
                new PropertyChangedEventArgs(propertyName));
        }

        internal bool SetField<T>(ref T field, T value,
           string propertyName = null)
        {
            // Uses the type's default equality. For example, setting DataMember from "" to ""
            // returns false and raises no event, while setting it to "Orders" stores the value,
            // raises PropertyChanged("DataMember") and returns true.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion
    }
}

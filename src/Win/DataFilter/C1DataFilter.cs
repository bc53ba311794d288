using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.DataFilter;
using C1.Framework;
using C1.Util.Licensing;
using C1.Win.DataFilter.Design;
using C1.Win.DataFilter.Localization;
using C1.Win.DataFilter.Styles;
using C1.Win.DataFilter.View;

namespace C1.Win.DataFilter
{
    /// <summary>
    /// Represents a control that filters a data source: it shows one filter editor per filter, in an
    /// accordion, and the rows that pass every filter are its <see cref="View"/>.
    /// </summary>
    [LicenseProvider()]
    [Designer(typeof(C1DataFilterDesigner))]
    [C1Description("C1DataFilter", "Represents a control that filters a data source.")]
    public class C1DataFilter : Control, ISupportInitialize, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        #region fields
        private DataFilterModel _model;
        private DataFilterThemeProvider _themeProvider;
        private DataFilterView _view;
        private DataFilterPresenter _presenter;
        private XView _xView;
        #endregion fields

        #region constructor
        /// <summary>
        /// Creates a new instance of C1DataFilter.
        /// </summary>
        public C1DataFilter()
        {
            // The license is validated once per process, as the other controls do.
            if (!s_licensed.HasValue)
            {
                lock (s_lock)
                {
                    ProviderInfo.Validate(typeof(C1DataFilter), this);
                    s_licensed = true;
                }
            }

            _model = new DataFilterModel();
            _themeProvider = new DataFilterThemeProvider();
            _themeProvider.ControlFont = Font;
            _view = new DataFilterView();
            _xView = new XView
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.None,
                AutoSizeElement = AutoSizeElement.Both,
                HandleElementFocus = false
            };
            Controls.Add(_xView);
            _xView.Element = new DataFilterScrollBarPanel { ContentElement = _view };
            _presenter = new DataFilterPresenter(_model, _view, _themeProvider);

            _model.FilterAutoGenerating += (s, e) => FilterAutoGenerating?.Invoke(this, e);
            _model.FilterValueChanged += (s, e) => FilterValueChanged?.Invoke(this, e);
            _model.FilterChanging += (s, e) => FilterChanging?.Invoke(this, e);
            _model.FilterChanged += (s, e) => FilterChanged?.Invoke(this, e);
            _model.BeforeTooltipShow += (s, e) => BeforeTooltipShow?.Invoke(this, e);
        }
        #endregion constructor

        #region events
        /// <summary>
        /// Occurs before a generated filter is added; a handler can cancel it or replace the filter.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DataFilter.FilterAutoGenerating", "Occurs before a generated filter is added.")]
        public event EventHandler<FilterAutoGeneratingEventArgs> FilterAutoGenerating;

        /// <summary>
        /// Occurs when the value of a filter changes.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DataFilter.FilterValueChanged", "Occurs when the value of a filter changes.")]
        public event EventHandler<FilterChangedEventArgs> FilterValueChanged;

        /// <summary>
        /// Occurs before the filters are applied to the data; a handler can cancel it.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DataFilter.FilterChanging", "Occurs before the filters are applied to the data.")]
        public event EventHandler<CancelEventArgs> FilterChanging;

        /// <summary>
        /// Occurs after the filters were applied to the data.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DataFilter.FilterChanged", "Occurs after the filters were applied to the data.")]
        public event EventHandler FilterChanged;

        /// <summary>
        /// Occurs before a tooltip is shown; a handler can change its text or cancel it.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DataFilter.BeforeTooltipShow", "Occurs before a tooltip is shown.")]
        public event EventHandler<BeforeTooltipShowEventArgs> BeforeTooltipShow;
        #endregion events

        #region properties
        /// <summary>
        /// Gets or sets the data source whose rows the filters are generated from and applied to.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1DataFilter.DataSource", "Gets or sets the data source whose rows the filters are applied to.")]
        [AttributeProvider(typeof(IListSource))]
        [DefaultValue(null)]
        public object DataSource
        {
            get { return _model.ItemsSource; }
            set { _model.ItemsSource = value; }
        }

        /// <summary>
        /// Gets or sets the name of the data source's property that holds the list to filter.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1DataFilter.DataMember", "Gets or sets the name of the data source's property that holds the list to filter.")]
        [DefaultValue("")]
        public string DataMember
        {
            get { return _model.MemberPath; }
            set { _model.MemberPath = value; }
        }

        /// <summary>
        /// Gets the rows of the data source that pass the filters, a list a grid can bind to. A new
        /// list is made when DataSource or DataMember changes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IReadOnlyList<object> View => _model.View;

        /// <summary>
        /// Gets or sets whether a filter is generated for each property of the data source's rows.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DataFilter.AutoGenerateFilters", "Gets or sets whether a filter is generated for each property of the data source's rows.")]
        [DefaultValue(false)]
        public bool AutoGenerateFilters
        {
            get { return _model.AutoGenerateFilters; }
            set { _model.AutoGenerateFilters = value; }
        }

        /// <summary>
        /// Gets or sets whether the filters are applied to the data at every change; otherwise only
        /// <see cref="ApplyFilter"/> applies them.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DataFilter.AutoApply", "Gets or sets whether the filters are applied to the data at every change.")]
        [DefaultValue(true)]
        public bool AutoApply
        {
            get { return _model.AutoApply; }
            set { _model.AutoApply = value; }
        }

        /// <summary>
        /// Gets or sets the text of the control header.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1DataFilter.HeaderText", "Gets or sets the text of the control header.")]
        [DefaultValue("")]
        public string HeaderText
        {
            get { return _model.HeaderText; }
            set { _model.HeaderText = value; }
        }

        /// <summary>
        /// Gets or sets whether the control header is shown.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1DataFilter.ShowHeader", "Gets or sets whether the control header is shown.")]
        [DefaultValue(true)]
        public bool ShowHeader
        {
            get { return _model.ShowHeader; }
            set { _model.ShowHeader = value; }
        }

        /// <summary>
        /// Gets the filters, in the order they are shown.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1DataFilter.Filters", "Gets the filters, in the order they are shown.")]
        [Editor(typeof(FilterCollectionEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterCollection Filters => _model.Filters;

        /// <summary>
        /// Gets the styles the control is drawn with.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1DataFilter.Styles", "Gets the styles the control is drawn with.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public DataFilterTheme Styles => (DataFilterTheme)_themeProvider.CurrentTheme;

        internal bool ShouldSerializeStyles()
        {
            return !_themeProvider.CurrentTheme.IsDefault;
        }

        internal void ResetStyles()
        {
            _themeProvider.CurrentTheme.Reset();
        }

        /// <summary>
        /// Gets or sets the site; in a designer the filters are neither generated nor applied.
        /// </summary>
        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                base.Site = value;
                _model.DesignMode = DesignMode;
            }
        }

        protected override Size DefaultSize => new Size(200, 300);
        #endregion properties

        #region methods
        /// <summary>
        /// Generates a filter for each property of the data source's rows, in place of the filters
        /// generated before.
        /// </summary>
        /// <param name="forced">True generates the filters even when AutoGenerateFilters is off.</param>
        public void GenerateFilters(bool forced = false)
        {
            _model.GenerateFilters(forced);
        }

        /// <summary>
        /// Applies the filters to the data.
        /// </summary>
        public void ApplyFilter()
        {
            _model.ApplyFilter();
        }

        /// <summary>
        /// Shows the About box.
        /// </summary>
        public void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(typeof(C1DataFilter), null, DesignMode);
        }

        /// <summary>
        /// Signals the start of initialization: filters are not generated until EndInit.
        /// </summary>
        public void BeginInit()
        {
            ((ISupportInitialize)_model).BeginInit();
        }

        /// <summary>
        /// Signals the end of initialization and generates the filters.
        /// </summary>
        public void EndInit()
        {
            ((ISupportInitialize)_model).EndInit();
        }

        /// <summary>
        /// Tab and Shift+Tab move the focus along the filters' editors, as the view orders them,
        /// and out of the control past the last (or first) one.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Tab || keyData == (Keys.Tab | Keys.Shift))
            {
                List<Element> elements = _view.GetFocusableElements();
                int i = elements.FindIndex(e => (e as ControlHostElement)?.Control?.ContainsFocus == true);
                if (i < 0)
                    i = elements.IndexOf(_xView.FocusedElement);
                i = i < 0 ? (keyData == Keys.Tab ? 0 : elements.Count - 1) : i + (keyData == Keys.Tab ? 1 : -1);
                if (i >= 0 && i < elements.Count)
                {
                    _xView.FocusedElement = elements[i];
                    return true;
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            if (_themeProvider != null)
                _themeProvider.ControlFont = Font;
        }

        /// <summary>
        /// Releases the model, the presenter and the theme provider.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                    _presenter = null;
                }
                if (_model != null)
                {
                    _model.Dispose();
                    _model = null;
                }
                if (_themeProvider != null)
                {
                    _themeProvider.Dispose();
                    _themeProvider = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion methods

        #region IC1ThemeControl Members
        /// <summary>
        /// Takes the values of a theme object; null brings the default styles back.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            _presenter.ApplyTheme(newTheme);
        }
        #endregion

        #region licensing
        private static bool? s_licensed;
        private static object s_lock = new object();
        #endregion
    }
}

/*
 * Design-time support for C1DataFilter that offers verbs and a smart-tag panel to edit, generate
 * or remove filters and to show the about box. Generate and Remove replace the Filters collection
 * inside a designer transaction and report it through IComponentChangeService, so the change can
 * be undone and is serialized. Edit finds the property's UITypeEditor and calls it with this
 * designer as both context and service provider. The designer therefore also implements
 * ITypeDescriptorContext and IWindowsFormsEditorService, and forwards all other service requests
 * to the component's site.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using C1.DataFilter;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Linq;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;
using System.Globalization;

namespace C1.Win.DataFilter.Design
{
    /// <summary>
    /// Designer for C1DataFilter.
    /// </summary>
    public class C1DataFilterDesigner : ControlDesigner, ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
    {
        private C1DataFilter _dataFilter;
        private DesignerActionListCollection _actions;
        /// <summary>
        /// Descriptor of the property currently being edited; Edit sets it, and the
        /// ITypeDescriptorContext members report and change-notify against it.
        /// </summary>
        private PropertyDescriptor _pd;
        /// <summary>
        /// Initializes the designer with the specified component.
        /// </summary>
        /// <param name="component">The IComponent to associate the designer with.</param>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // Only Control components are accepted; anything else throws ArgumentException.
            if (!(component is Control))
                throw new ArgumentException();

            _dataFilter = component as C1DataFilter;

            // The same four actions also appear on the smart-tag panel built by
            // DataFilterDesignerActionList.
            this.Verbs.Add(new DesignerVerb(Strings.DesignStrings.EditFilters, (s, e) => { EditFilters(); }));
            this.Verbs.Add(new DesignerVerb(Strings.DesignStrings.GenerateFilters, (s, e) => { GenerateFilters(); }));
            this.Verbs.Add(new DesignerVerb(Strings.DesignStrings.RemoveFilters, (s, e) => { RemoveFilters(); }));
            this.Verbs.Add(new DesignerVerb(GetAboutVerbCaption(_dataFilter.GetType().Name), (s, e) => { AboutBox(); }));
        }

        /// <summary>
        /// Gets the design-time action list for the component this designer is associated with.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // The action list collection is built once and reused.
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection()
                    {
                        new DataFilterDesignerActionList(this)
                    };
                }
                return _actions;
            }
        }

        internal static string GetAboutVerbCaption(string name)
        {
            // Fills the localized caption format with the component type name, using
            // current-culture formatting.
            return string.Format(CultureInfo.CurrentCulture, Strings.DesignStrings.StrAboutVerbCaption, name);
        }

        internal void GenerateFilters()
        {
            var host = (IDesignerHost)GetService(typeof(IDesignerHost));
            if (host != null)
            {
                var changeSvc = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                // The transaction groups the change into one undoable step. OnComponentChanging
                // must be raised before the collection is modified and OnComponentChanged after
                // it.
                using (DesignerTransaction transaction = host.CreateTransaction("GenerateFilters"))
                {
                    // A separate list snapshots the old filters before Clear, so the change event
                    // can report the previous contents.
                    var oldFilters = _dataFilter.Filters.Select(x => x).ToList();
                    PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(_dataFilter)["Filters"];
                    changeSvc.OnComponentChanging(_dataFilter, propertyDescriptor);

                    _dataFilter.Filters.Clear();
                    _dataFilter.GenerateFilters(true);

                    changeSvc.OnComponentChanged(_dataFilter, propertyDescriptor, oldFilters, _dataFilter.Filters);
                    transaction.Commit();
                }
            }
        }

        internal void EditFilters()
        {
            Edit("Filters", _dataFilter.Filters);
        }

        internal void RemoveFilters()
        {
            var host = (IDesignerHost)GetService(typeof(IDesignerHost));
            if (host != null)
            {
                var changeSvc = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                using (DesignerTransaction transaction = host.CreateTransaction("RemoveFilters"))
                {
                    var oldFilters = _dataFilter.Filters.Select(x => x).ToList();
                    PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(_dataFilter)["Filters"];
                    changeSvc.OnComponentChanging(_dataFilter, propertyDescriptor);

                    _dataFilter.Filters.Clear();

                    changeSvc.OnComponentChanged(_dataFilter, propertyDescriptor, oldFilters, _dataFilter.Filters);
                    transaction.Commit();
                }
            }
        }

        private void AboutBox()
        {
            _dataFilter.ShowAboutBox();
        }

        private void Edit(string propertyName, object property)
        {
            // If the property is not found, nothing happens. Otherwise the smart-tag panel is
            // hidden before the editor opens, and the designer is passed as both the context and
            // the service provider.
            _pd = TypeDescriptor.GetProperties(_dataFilter).Find(propertyName, false);
            if (_pd != null)
            {
                HideUI();
                UITypeEditor editor = _pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
                editor.EditValue(this, this, property);
            }
        }

        private void HideUI()
        {
            var site = _dataFilter.Site;
            if (site != null)
            {
                var uiService = (DesignerActionUIService)site.GetService(typeof(DesignerActionUIService));
                if (uiService != null)
                {
                    uiService.HideUI(_dataFilter);
                }
            }
        }

        #region IServiceProvider members

        object System.IServiceProvider.GetService(Type serviceType)
        {
            // Returning itself for IWindowsFormsEditorService routes the editor's dialogs through
            // ShowDialog below. Other services come from the site, and the result is null when the
            // component is not sited.
            if (serviceType == typeof(IWindowsFormsEditorService))
            {
                return this;
            }
            var site = _dataFilter.Site;
            if (site != null)
            {
                return site.GetService(serviceType);
            }
            return null;
        }

        #endregion

        #region Implementation of ITypeDescriptorContext

        IContainer ITypeDescriptorContext.Container
        {
            get
            {
                var site = _dataFilter.Site;
                return site != null ? site.Container : null;
            }
        }

        object ITypeDescriptorContext.Instance
        {
            get { return _dataFilter; }
        }

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return _pd; }
        }

        /// <summary>
        /// Returns true only when the change service exists and accepted the notification; an
        /// InvalidOperationException is shown to the user and reported as false.
        /// </summary>
        bool ITypeDescriptorContext.OnComponentChanging()
        {
            var cs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            bool isChanging = false;
            if (cs != null)
            {
                try
                {
                    cs.OnComponentChanging(_dataFilter, _pd);
                    isChanging = true;
                }
                catch (InvalidOperationException ex) // e.g. site is marked as non-editable
                {
                    DisplayError(ex);
                }
            }
            return isChanging;
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
            var cs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (cs != null)
            {
                // Null old and new values are passed, so listeners learn only that the property
                // changed.
                cs.OnComponentChanged(_dataFilter, _pd, null, null);
            }
        }

        #endregion

        #region Implementation of IWindowsFormsEditorService
        
        /// <summary>
        /// Drop-down editing is not supported; only modal dialog editors do anything through this
        /// service.
        /// </summary>
        void IWindowsFormsEditorService.CloseDropDown()
        {
        }

        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
        }

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            // The dialog is shown modally without an owner window.
            return dialog.ShowDialog();
        }

        #endregion
    }
}

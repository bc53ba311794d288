/*
 * Binds a check list owner to a data source and member through a WinForms CurrencyManager, so that
 * changes to the list make the owner reset its bound selected items. Setting DataSource or
 * DataMember goes through SetDataSource, which calls Bind to swap the ListChanged handler on the
 * currency manager. SetDataSource then moves the Disposed handler, but only when the source object
 * itself changes. A _settingDataSource flag blocks a second bind while one is already running.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.Common;

namespace C1.Win.Input
{
    internal class CheckListDataSource : IDisposable
    {
        #region Ctor

        public CheckListDataSource(C1CheckList owner)
        {
            _owner = owner;
            _bindingMember = new BindingMemberInfo(string.Empty);
        }

        #endregion

        #region Properties 

        public object DataSource
        {
            get { return _originalSource; }
            set
            {
                // Assigning the same reference again does nothing, so the source is not rebound.
                if (value == _originalSource)
                    return;

                _originalSource = value;
                // Clearing the source also clears the member, so a later source does not inherit
                // an old member path.
                if (value == null)
                    _bindingMember = new BindingMemberInfo(String.Empty);

                SetDataSource(value, _bindingMember);
            }
        }

        public string DataMember
        {
            get { return _bindingMember.BindingMember; }
            set
            {
                // Rebinds the attached source with the new member. With no source attached, Bind
                // skips the lookup and only the member is recorded.
                if (value != _bindingMember.BindingMember)
                    SetDataSource(_dataSource, new BindingMemberInfo(value));
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// CurrencyManager events
        /// </summary>
        void CurrencyManager_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (_dataSource == null)
                return;

            // Only item-level changes and Reset reach the owner. Other change types, such as
            // property descriptor changes, are ignored.
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemChanged:
                case ListChangedType.ItemDeleted:
                case ListChangedType.ItemMoved:
                case ListChangedType.Reset:
                    _owner.ResetBindingSelectedItems();
                    break;
            }
        }

        /// <summary>
        /// Data source component disposed
        /// </summary>
        void DataSourceDisposed(object sender, EventArgs e)
        {
            // Cleared first so that DataSource reads null once the component has gone away.
            _originalSource = null;
            SetDataSource(null, new BindingMemberInfo(String.Empty));
        }

        #endregion

        #region Methods

        private void SetDataSource(object ds, BindingMemberInfo bm)
        {
            // Bind returns false only while another bind is in progress, and in that case nothing
            // here changes.
            if (Bind(ds, bm))
            {
                // update binding
                _bindingMember = bm;
                // A change of member alone keeps the existing Disposed subscription.
                if (ds != _dataSource)
                {
                    // detach from current
                    DetachDataSource();

                    // attach to new
                    _dataSource = ds;
                    AttachDataSource();
                }

                // reset flag
                _settingDataSource = false;
            }
        }

        private bool Bind(object ds, BindingMemberInfo bm)
        {
            // already binding?
            if (_settingDataSource) return false;
            // Set before any work, so a reentrant call during binding returns early from Bind.
            _settingDataSource = true;

            // detach from current currency manager
            DetachCurrencyManager();
            _currencyManager = null;

            // have data source?
            if (ds != null && ds != System.Convert.DBNull)
            {
                // get a new currency manager
                BindingContext bc = _owner.BindingContext;
                // Without a binding context on the owner, a fresh one is used, so the manager is
                // not shared with other controls.
                if (bc == null)
                {
                    bc = new BindingContext();
                }
                if (ds != null && bc != null && ds != System.Convert.DBNull)
                {
                    try
                    {
                        // The indexer resolves the member path against the source; for example, a
                        // DataSet with member "Orders" yields the manager for that table. If the
                        // lookup or the cast throws, _currencyManager stays null from the earlier
                        // reset, yet Bind still returns true.
                        _currencyManager = (CurrencyManager)bc[ds, bm.BindingMember];
                        AttachCurrencyManager();
                    }
                    catch (Exception)
                    {
                        // could not find data source: reset flag
                        _settingDataSource = false;
                    }
                }
            }

            // ready!
            return true;
        }
        #endregion

        #region Helper methods

        private void DetachCurrencyManager()
        {
            if (_currencyManager != null)
            {
                _currencyManager.ListChanged -= new ListChangedEventHandler(CurrencyManager_ListChanged);
            }
        }

        private void AttachCurrencyManager()
        {
            if (_currencyManager != null)
            {
                _currencyManager.ListChanged += new ListChangedEventHandler(CurrencyManager_ListChanged);
            }
        }

        private void DetachDataSource()
        {
            if (_dataSource is IComponent)
            {
                ((IComponent)_dataSource).Disposed -= new EventHandler(DataSourceDisposed);
            }
        }

        private void AttachDataSource()
        {
            if (_dataSource is IComponent)
            {
                ((IComponent)_dataSource).Disposed += new EventHandler(DataSourceDisposed);
            }
        }

        #endregion

        #region IDisposable interface
        public void Dispose()
        {
            // disconnect
            Dispose(true);

            // prevent finalization
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // release event handlers
                if (_currencyManager != null)
                {
                    // Detached before the reference is dropped, so the manager stops calling back
                    // into this object.
                    DetachCurrencyManager();
                    _currencyManager = null;
                }

                if (_dataSource != null)
                {
                    DetachDataSource();
                    _dataSource = null;
                }

                _originalSource = null;
            }
        }
        #endregion
         
        #region Fields

        /// <summary>
        /// Value returned by DataSource. It can differ from _dataSource when a bind was refused.
        /// </summary>
        object _originalSource;
        /// <summary>
        /// Source object actually attached; its Disposed event is subscribed when it is a
        /// component.
        /// </summary>
        object _dataSource;
        C1CheckList _owner;
        BindingMemberInfo _bindingMember;
        /// <summary>
        /// True while binding runs; it guards SetDataSource against reentrancy.
        /// </summary>
        bool _settingDataSource;
        // Data binding currency manager
        CurrencyManager _currencyManager;

        #endregion
    }
}

/*
 * Connects a tag editor to a bound list through a WinForms CurrencyManager. Setting DataSource
 * detaches from the old source and then attaches to the new one, handing its list to the model.
 * Each later ListChanged makes the model refill its tags. If a component source is disposed, the
 * property is set back to null, which leaves the model unbound.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.Input
{
    /// <summary>
    /// Binds the tags of a tag editor to a list: hands the list to the model and refills the tags
    /// whenever the list changes.
    /// </summary>
    internal class TagEditorDataSource : IDisposable
    {
        public TagEditorDataSource(C1TagEditor owner, TagEditorModel model)
        {
            _owner = owner;
            _model = model;
        }

        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                // The comparison is by reference, so assigning the same object again keeps the
                // existing subscriptions and does not rebuild anything.
                if (value == _dataSource)
                    return;
                Detach();
                _dataSource = value;
                Attach();
            }
        }

        private void Attach()
        {
            if (_dataSource is IComponent)
                ((IComponent)_dataSource).Disposed += DataSourceDisposed;
            if (_dataSource != null && _dataSource != Convert.DBNull)
            {
                try
                {
                    // Without an owner BindingContext a fresh one is used. The cast fails for a
                    // source whose manager is not a CurrencyManager, and that failure is handled
                    // by the catch.
                    _currencyManager = (CurrencyManager)(_owner.BindingContext ?? new BindingContext())[_dataSource];
                    _currencyManager.ListChanged += CurrencyManager_ListChanged;
                }
                catch (Exception)
                {
                    // not a list: nothing is bound
                    _currencyManager = null;
                }
            }
            // This is null when no list could be bound, which tells the model that the tags are
            // not bound.
            _model.DataSource = _currencyManager?.List;
        }

        private void Detach()
        {
            if (_currencyManager != null)
            {
                _currencyManager.ListChanged -= CurrencyManager_ListChanged;
                _currencyManager = null;
            }
            if (_dataSource is IComponent)
                ((IComponent)_dataSource).Disposed -= DataSourceDisposed;
        }

        void CurrencyManager_ListChanged(object sender, ListChangedEventArgs e)
        {
            _model.RefreshBinding();
        }

        void DataSourceDisposed(object sender, EventArgs e)
        {
            DataSource = null;
        }

        public void Dispose()
        {
            Detach();
            _dataSource = null;
        }

        C1TagEditor _owner;
        TagEditorModel _model;
        object _dataSource;
        CurrencyManager _currencyManager;
    }
}

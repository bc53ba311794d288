using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Base of styles and themes: stores the styled properties declared at construction, passes
    /// the changes of nested values on as its own, and disposes the nested values with itself.
    /// </summary>
    public abstract class StyledPropertyCollection : INotifyPropertyChanged, IDisposable
    {
        #region Fields

        private readonly StyledPropertyInfo[] _props;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        #endregion

        #region Ctors

        internal StyledPropertyCollection(params StyledPropertyInfo[] props)
        {
            _props = props ?? new StyledPropertyInfo[0];
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property of this object or of a nested style or theme changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged.
        /// </summary>
        protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(sender, e);
        }

        private void Nested_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(sender, e);
        }

        #endregion

        #region Styled properties

        internal bool IsDisposed { get; private set; }

        internal object GetProperty(string name)
        {
            object v;
            return _values.TryGetValue(name, out v) ? v : null;
        }

        internal void SetProperty(string name, object value)
        {
            object old = GetProperty(name);
            if (ReferenceEquals(old, value))
                return;
            if (old is INotifyPropertyChanged)
                ((INotifyPropertyChanged)old).PropertyChanged -= Nested_PropertyChanged;
            _values[name] = value;
            if (value is INotifyPropertyChanged)
                ((INotifyPropertyChanged)value).PropertyChanged += Nested_PropertyChanged;
            OnPropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Returns the values of the declared properties that are a T, in declaration order.
        /// </summary>
        internal T[] GetPropertiesByType<T>()
        {
            var list = new List<T>();
            foreach (StyledPropertyInfo p in _props)
                if (GetProperty(p.Name) is T)
                    list.Add((T)GetProperty(p.Name));
            return list.ToArray();
        }

        internal void SetStyledImage(string name, Image image)
        {
            SetProperty(name, image);
        }

        /// <summary>
        /// Returns the stored image painted in a colour.
        /// </summary>
        internal Image GetStyledImage(string name, Color color)
        {
            return new ImageWorkerService().GetColoredImage(GetProperty(name) as Image, color);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases the object and its nested styles and themes.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs the object cleanup.
        /// </summary>
        /// <param name="disposing">Indicates if managed resources should be released.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                foreach (StyledPropertyCollection nested in GetPropertiesByType<StyledPropertyCollection>())
                {
                    nested.PropertyChanged -= Nested_PropertyChanged;
                    nested.Dispose();
                }
            IsDisposed = true;
        }

        #endregion
    }
}

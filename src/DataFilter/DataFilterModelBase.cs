/*
 * Keeps a FilterCollection in step with an items source and applies their combined filter to a
 * collection view built over that source. Setting ItemsSource or MemberPath rebuilds the view and,
 * when allowed, regenerates filters from the element type's properties through an initializer
 * supplied by a subclass. Filters added to Filters get a value-change handler. A value change or a
 * collection edit re-applies all applied filters as one And expression when AutoApply is on.
 * Between BeginInit and EndInit, generation is held back and runs once at EndInit.
 */
using C1.CollectionView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace C1.DataFilter
{
	internal abstract class DataFilterModelBase : IDisposable, INotifyPropertyChanged, ISupportInitialize
	{
		#region fields
		private object _itemsSource;
		private ICollectionView<object> _collectionView;
		private bool _autoGenerateFilters = false;
		private bool _autoApply = true;
		private string _headerText = string.Empty;
		private bool _showHeader = true;
		private string _memberPath = string.Empty;
		/// <summary>
		/// Set between ISupportInitialize.BeginInit and EndInit; while it is true, GenerateFilters
		/// does nothing.
		/// </summary>
		private bool _initializing = false;
		/// <summary>
		/// True while GenerateFilters adds filters, so no single Add triggers its own apply; one
		/// apply follows at the end.
		/// </summary>
		private bool _generating = false;
		#endregion fields

		#region constructor
		protected DataFilterModelBase()
		{
			Filters = new FilterCollection();
			// Lets each Filter added later receive its ValueChanged handler; resetting is handled
			// separately because a Clear reports no removed items.
			Filters.CollectionChanged += Filters_CollectionChanged;
			Filters.CollectionResetting += Filters_CollectionResetting;
		}
		#endregion constructor

		/// <summary>
		/// GenerateFilters skips the property when the returned initializer has WrongFilter set;
		/// otherwise its Filter is filled with data and offered to FilterAutoGenerating.
		/// </summary>
		protected abstract FilterInitializerBase GetFilterInitializer(PropertyDescriptor property);

		#region IDisposable
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Filters.CollectionChanged -= Filters_CollectionChanged;
				Filters.CollectionResetting -= Filters_CollectionResetting;
				// Unsubscribes from every filter still in the collection, so none keeps calling
				// back into this model.
				ClearFiltersHandlers();
			}
		}
		#endregion IDisposable

		#region public properties
		public bool DesignMode { get; set; } = false;

		public FilterCollection Filters { get;}

		public bool AutoGenerateFilters
		{
			get => _autoGenerateFilters;
			set
			{
				// SetField returns true only on a real change, so generation runs when the flag
				// turns from false to true, not when true is set again.
				if (SetField(ref _autoGenerateFilters, value))
					if (value) GenerateFilters();
			}
		}
        
		public virtual object ItemsSource
		{
			get => _itemsSource;
			set
			{
				// Comparison on object is by reference, so assigning the same instance again does
				// nothing.
				if (value != _itemsSource)
				{
					_itemsSource = value;
					// The view is rebuilt first because GenerateFilters needs HasSource and reads
					// properties from the new source.
					UpdateCollectionView();
					GenerateFilters();
					OnPropertyChanged(nameof(ItemsSource));
				}
			}
		}

		public string MemberPath
		{
			get => _memberPath;
			set
			{
				// Strings compare by value here, so setting an equal path is ignored.
				if(value != _memberPath)
				{
					_memberPath = value;
					UpdateCollectionView();
					GenerateFilters();
					OnPropertyChanged(nameof(MemberPath));
				}
			}
		}

		public bool AutoApply
		{
			get => _autoApply;
			set => SetField(ref _autoApply, value);
		}

		public string HeaderText
		{
			get => _headerText;
			set => SetField(ref _headerText, value);
		}

		public bool ShowHeader
		{
			get => _showHeader;
			set => SetField(ref _showHeader, value);
		}
		#endregion public properties

		/// <summary>
		/// Null when the resolved source is not IEnumerable.
		/// </summary>
		public IReadOnlyList<object> View => _collectionView; 
		/// <summary>
		/// ItemsSource can be set while _collectionView stays null, as with a non-enumerable
		/// object, so both are checked.
		/// </summary>
		private bool HasSource => _itemsSource != null && _collectionView != null;

		#region CollectionChanged handlers
		private void Filters_CollectionResetting(object sender, EventArgs e)
		{
			// Clear raises Reset with no OldItems, so handlers must come off here;
			// ObservableCollectionBase raises this event before the items are cleared.
			ClearFiltersHandlers();
		}

		private async void Filters_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Move and Reset change no subscriptions here.
			switch (e.Action)
			{
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
					foreach (var filter in e.NewItems.Cast<Filter>())
						AddFilterHandlers(filter);
					break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
					foreach (var filter in e.OldItems.Cast<Filter>())
						RemoveFilterHandlers(filter);
					break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
					foreach (var filter in e.OldItems.Cast<Filter>())
						RemoveFilterHandlers(filter);
					foreach (var filter in e.NewItems.Cast<Filter>())
						AddFilterHandlers(filter);
					break;
			}

			// Skipped while generating, so a batch of adds leads to one apply.
			if (AutoApply && !_generating)
				await ApplyFilterAsync();
		}
		#endregion CollectionChanged handlers

		#region events
		#region filter handlers
		private async void Filter_ValueChanged(object sender, EventArgs e)
		{
			// FilterValueChanged is raised even when AutoApply is off or filters are being
			// generated.
			OnFilterValueChanged(new FilterChangedEventArgs((Filter)sender));
			if (AutoApply && !_generating)
				await ApplyFilterAsync();
		}
		#endregion filter handlers

		#region itemsSource handlers
		/// <summary>
		/// Re-raises the view's filter-changed notice as this model's FilterChanged, with the model
		/// as sender.
		/// </summary>
		private void ItemsSource_FilterChanged(object sender, System.EventArgs e) => OnFilterChanged(e);
		#endregion itemsSource handlers

		public event EventHandler<FilterAutoGeneratingEventArgs> FilterAutoGenerating;
		protected void OnFilterAutoGenerating(FilterAutoGeneratingEventArgs e)
		{
			FilterAutoGenerating?.Invoke(this, e);
		}

		public event EventHandler<FilterChangedEventArgs> FilterValueChanged;
		protected void OnFilterValueChanged(FilterChangedEventArgs e)
		{
			FilterValueChanged?.Invoke(this, e);
		}

		public event EventHandler<CancelEventArgs> FilterChanging;
		protected void OnFilterChanging(CancelEventArgs e)
		{
			FilterChanging?.Invoke(this, e);
		}

		public event EventHandler FilterChanged; 
		protected void OnFilterChanged(EventArgs e)
		{
			FilterChanged?.Invoke(this, e);
		}

		public event EventHandler<BeforeTooltipShowEventArgs> BeforeTooltipShow;
		protected void OnBeforeTooltipShow(BeforeTooltipShowEventArgs e)
		{
			BeforeTooltipShow?.Invoke(this, e);
		}
		/// <summary>
		/// Gives internal code a way to raise the event, since OnBeforeTooltipShow is protected.
		/// </summary>
		internal void RaiseBeforeTooltipShow(BeforeTooltipShowEventArgs e) => OnBeforeTooltipShow(e);

		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged; 
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		private bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			// Uses default equality: value types and strings compare by value, other types by
			// their Equals.
			if (EqualityComparer<T>.Default.Equals(field, value)) return false;
			field = value;
			OnPropertyChanged(propertyName);
			return true;
		} 
		#endregion

		#endregion events

		#region methods
		public async Task ApplyFilterAsync()
		{
			if (HasSource && !DesignMode)
			{
				// Only filters with IsApplied count, and null expressions are dropped. The rest
				// are chained right-nested, so A, B, C become And(A, And(B, C)); one expression is
				// used as is, and none gives null.
				var expressions = Filters.Where(x => x.IsApplied).Select(x => x.Expression.GetExpression()).Where(x => x != null).ToList();
				var filterExpression = Expression.GetFilterExpression(FilterCombination.And, expressions);
				var args = new CancelEventArgs();
				// When no filters are applied but the view still holds a filter, the filter is
				// removed unless a FilterChanging handler cancels.
				if(filterExpression == null && _collectionView.GetFilterExpression() != null)
				{
					OnFilterChanging(args);
					if (!args.Cancel)
						await _collectionView.RemoveFilterAsync();
					return;
				}
				
				// If CanFilter returns false, FilterChanging is not raised and the view keeps its
				// current filter.
				if (_collectionView.CanFilter(filterExpression))
				{
					OnFilterChanging(args);
					if (!args.Cancel)
						await _collectionView.FilterAsync(filterExpression);
				}
			}
		}

		public void ApplyFilter()
		{
			// Blocks the calling thread until the async apply finishes; a fault surfaces wrapped
			// in an AggregateException.
			ApplyFilterAsync().Wait();
		}

		/// <summary>
		/// Each expression goes to the first filter with the same PropertyName. Expressions with no
		/// matching filter are ignored, and a later expression for the same property replaces an
		/// earlier one.
		/// </summary>
		protected void SetExpressions(List<Expression> expressions)
		{
			foreach (var expression in expressions)
			{
				var opExp = expression as OperationExpression;
				if (opExp != null)
				{
					var filter = Filters.FirstOrDefault(x => x.PropertyName == opExp.PropertyName);
					if (filter != null)
						filter.Expression = opExp;
				}
				var conExp = expression as CombinationExpression;
				if (conExp != null && conExp.Expressions.Count > 0)
				{
					// A combination is matched by the property name of its first item, which must
					// be an OperationExpression; an empty combination is skipped.
					var filter = Filters.FirstOrDefault(x => x.PropertyName == ((OperationExpression)conExp.Expressions[0]).PropertyName);
					if (filter != null)
						filter.Expression = conExp;
				}
			}
		}

		protected void UpdateCollectionView()
		{
			// Detaching from the old view stops it from raising FilterChanged through this model
			// after it is replaced.
			if (_collectionView != null)
				_collectionView.DettachFilterChanged(ItemsSource_FilterChanged);
			_collectionView = InitializeCollectionView();
			if (_collectionView != null)
				_collectionView.AttachFilterChanged(ItemsSource_FilterChanged);
		}

		protected virtual ICollectionView<object> InitializeCollectionView()
		{
			var source = GetItemsSource();
			// Any IEnumerable gets wrapped; any other source gives no view.
			if (source is IEnumerable enumerable)
				return new C1FilterCollectionView<object>(enumerable);
			return null;
		}

		protected virtual object GetItemsSource()
		{
			var source = ItemsSource;
			// MemberPath names one public property on the runtime type of ItemsSource, so "Orders"
			// makes the source ItemsSource.Orders. If no such property exists, ItemsSource itself
			// is used.
			if (!string.IsNullOrEmpty(MemberPath) && ItemsSource != null)
			{
				var pi = ItemsSource.GetType().GetProperty(MemberPath);
				if (pi != null)
					source = pi.GetValue(ItemsSource, null);
			}
			return source;
		}

		protected virtual PropertyDescriptorCollection GetSourceProperties()
		{
			var source = GetItemsSource();
			if (source is IEnumerable enumerable)
			{
				var type = enumerable.GetType();
				// Properties come from the first generic argument of the source's runtime type, so
				// List<Person> gives Person's properties; a non-generic source such as an array
				// gives null.
				if (type.IsGenericType)
				{
					var param = type.GetGenericArguments()[0];
					return TypeDescriptor.GetProperties(param);
				}
			}
			return null;
		}

		public async void GenerateFilters(bool forced = false)
		{
			if (_initializing)
				return;
			// Runs when auto-generation is on outside design mode, or when forced; a source and a
			// view are needed in both cases.
			if ((AutoGenerateFilters && !DesignMode || forced) && HasSource)
			{
				var autoGenerated = Filters.Where(filter => filter.IsAutoGenerated).ToList();
				foreach (var filter in autoGenerated)
					Filters.Remove(filter);

				var properties = GetSourceProperties();
				if (properties == null)
					return;

				_generating = true;
				foreach (PropertyDescriptor property in properties)
				{
					var fi = GetFilterInitializer(property);
					if (!fi.WrongFilter)
					{
						InitializeFilterItems(fi.Filter, property);
						// Handlers may cancel, or may swap args.Filter; whatever args.Filter holds
						// afterwards is what gets added.
						var args = new FilterAutoGeneratingEventArgs(property, fi.Filter);
						OnFilterAutoGenerating(args);
						
						if (!args.Cancel)
						{
							Filters.Add(args.Filter);
						}
					}

				}
				_generating = false;
				// A single apply after all adds, because _generating held back the applies from
				// CollectionChanged.
				if (AutoApply)
					await ApplyFilterAsync();
			}
		}

		/// <summary>
		/// Checklist items are the property's values in the rows of GetItemsSource(), read through
		/// the property descriptor, so the filter keeps only the loaded items.
		/// They start selected, and range filters span the data's smallest to largest value that is not null.
		/// </summary>
		private void InitializeFilterItems(Filter filter, PropertyDescriptor property)
		{
			// Every row is read, nulls included, and the full list becomes the checklist items;
			// bounds leaves out null and DBNull.
			var values = ((IEnumerable)GetItemsSource()).Cast<object>().Select(property.GetValue).ToList();
			var bounds = values.Where(v => v != null && !Convert.IsDBNull(v)).ToList();
			if (filter is RangeFilterBase range && bounds.Count > 0)
			{
				range.Maximum = double.MaxValue;
				// Values are converted to double, so ints 3, 7 and 5 give Minimum 3 and Maximum 7.
				range.Minimum = bounds.Min(Convert.ToDouble);
				range.Maximum = bounds.Max(Convert.ToDouble);
			}
			if (filter is DateRangeFilterBase dateRange && bounds.Count > 0)
			{
				// Date bounds cast the values to DateTime directly.
				dateRange.Minimum = bounds.Cast<DateTime>().Min();
				dateRange.Maximum = bounds.Cast<DateTime>().Max();
			}
			if (!(filter is ChecklistFilterBase checkFilter))
				return;
			checkFilter.SetItems(values);
			checkFilter.SelectAll();
		}

		private void ClearFiltersHandlers()
		{
			foreach (var filter in Filters)
				RemoveFilterHandlers(filter);
		}

		private void AddFilterHandlers(Filter filter)
		{
			filter.ValueChanged += Filter_ValueChanged;
		}

		private void RemoveFilterHandlers(Filter filter)
		{
			filter.ValueChanged -= Filter_ValueChanged;
		}
		
		#region ISupportInitialize
		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
		}
		void ISupportInitialize.EndInit()
		{
			// The flag is cleared first, because GenerateFilters returns at once while it is set;
			// then filters are generated once with the final settings.
			_initializing = false;
			GenerateFilters();
		}
		#endregion ISupportInitialize
		#endregion methods
	}
}

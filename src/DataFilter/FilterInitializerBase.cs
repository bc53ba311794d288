/*
 * Picks a filter kind for one property from its type: bool gets a bool filter, any of eleven
 * numeric types a range filter, string a checklist filter and DateTime a date range filter.
 * Subclasses build the concrete filters. WrongFilter stays true when the property is not
 * browsable, its type is none of these, or the factory returns null.
 */
using System;
using System.ComponentModel;

namespace C1.DataFilter
{
	internal abstract class FilterInitializerBase
	{
		protected FilterInitializerBase(PropertyDescriptor property)
		{
			WrongFilter = true;
			if (!property.IsBrowsable)
				return;
			if (property.PropertyType == typeof(bool))
			{
				Filter = GetBoolFilter(property);
				WrongFilter = Filter == null;
			}
			else if (IsNumericType(property.PropertyType))
			{
				Filter = GetRangeFilter(property);
				WrongFilter = Filter == null;
			}
			else if (property.PropertyType == typeof(string))
			{
				Filter = GetChecklistFilter(property);
				WrongFilter = Filter == null;
			}
			else if (property.PropertyType == typeof(DateTime))
			{
				Filter = GetDateRangeFilter(property);
				WrongFilter = Filter == null;
			}
		}

		public Filter Filter { get; }

		public bool WrongFilter { get; }

		protected static bool IsNumericType(Type type)
		{
			// Type.GetTypeCode gives Object for nullable types, so int? is not numeric, while an
			// enum reports its underlying integer code and counts as numeric.
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Byte:
				case TypeCode.SByte:
				case TypeCode.UInt16:
				case TypeCode.UInt32:
				case TypeCode.UInt64:
				case TypeCode.Int16:
				case TypeCode.Int32:
				case TypeCode.Int64:
				case TypeCode.Decimal:
				case TypeCode.Double:
				case TypeCode.Single:
					return true;
			}

			return false;
		}

		protected abstract ChecklistFilterBase GetChecklistFilter(PropertyDescriptor property);

		protected abstract BoolFilterBase GetBoolFilter(PropertyDescriptor property);

		protected abstract RangeFilterBase GetRangeFilter(PropertyDescriptor property);

		protected abstract DateRangeFilterBase GetDateRangeFilter(PropertyDescriptor property);
	}
}

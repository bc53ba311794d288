// Stand-in for C1.CollectionView's FilterOperationExpression (another product): compares a property of the item
// with a value. Numbers compare by value whatever their types, strings by their characters, other values (dates)
// through IComparable or Equals.
using System;
using System.ComponentModel;

namespace C1.CollectionView
{
    /// <summary>
    /// Compares a property of the item with a value.
    /// </summary>
    public class FilterOperationExpression : FilterExpression
    {
        private readonly string _propertyName;
        private readonly FilterOperation _filterOperation;
        private readonly object _value;

        /// <summary>
        /// Creates the condition "property operation value".
        /// </summary>
        public FilterOperationExpression(string propertyName, FilterOperation filterOperation, object value)
        {
            _propertyName = propertyName;
            _filterOperation = filterOperation;
            _value = value;
        }

        internal override bool Matches(object item)
        {
            var property = item == null ? null : TypeDescriptor.GetProperties(item)[_propertyName];
            if (property == null)
                return false;
            int? order = Compare(property.GetValue(item), _value);
            switch (_filterOperation)
            {
                case FilterOperation.GreaterThanOrEqualTo:
                case FilterOperation.IsGreaterThanOrEqualTo:
                    return order >= 0;
                case FilterOperation.LessThanOrEqualTo:
                case FilterOperation.IsLessThanOrEqualTo:
                    return order <= 0;
                default:
                    return order == 0;
            }
        }

        /// <summary>
        /// Gets the order of x against y, or null when they have none (a null and a value, or unlike values).
        /// </summary>
        private static int? Compare(object x, object y)
        {
            if (x == null || y == null)
                return x == y ? 0 : (int?)null;
            if (IsNumber(x) && IsNumber(y))
                return Convert.ToDouble(x).CompareTo(Convert.ToDouble(y));
            if (x is string || y is string)
                return string.CompareOrdinal(x.ToString(), y.ToString());
            if (x is IComparable comparable && x.GetType() == y.GetType())
                return comparable.CompareTo(y);
            return x.Equals(y) ? 0 : (int?)null;
        }

        private static bool IsNumber(object value)
        {
            var code = Type.GetTypeCode(value.GetType());
            return code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }
    }
}

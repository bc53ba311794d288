using System;
using System.Collections.Generic;
using System.Linq;
using C1.CollectionView;
using System.Xml.Serialization;

namespace C1.DataFilter
{
	/// <summary>
	/// Represents expression of single filter.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(DBNull))]
	public class OperationExpression : Expression
	{
		/// <summary>
		/// Gets or sets a property name for which filter is applied.
		/// </summary>
		public string PropertyName { get; set; }

		/// <summary>
		/// Gets or sets a value of filter in applied filter.
		/// </summary>
		public object Value { get; set; }

		/// <summary>
		/// Gets or sets a FilterOperation value for applied filter.
		/// </summary>
		public FilterOperation FilterOperation { get; set; }

		/// <summary>
		/// Gets a filter expression for the current instance.
		/// </summary>
		internal override FilterExpression GetExpression()
		{
			// One view-level condition, e.g. PropertyName "Age", Equals, value 30.
			return new FilterOperationExpression(PropertyName, FilterOperation, Value);
		}
	}

	/// <summary>
	/// Represents combination expression.
	/// </summary>
	[Serializable]
	public class CombinationExpression : Expression
	{
		public CombinationExpression()
		{
			Expressions = new List<Expression>();
		}

		/// <summary>
		/// Gets a list of expressions.
		/// </summary>
		[XmlArrayItem(Type = typeof(OperationExpression))]
		[XmlArrayItem(Type = typeof(CombinationExpression))]
		public List<Expression> Expressions { get; }

		/// <summary>
		/// Gets or sets a combination type for this expression and other if specified.
		/// </summary>
		public FilterCombination FilterCombination { get; set; }

		/// <summary>
		/// Gets a filter expression for the current instance.
		/// </summary>
		internal override FilterExpression GetExpression()
		{
			// Children are combined with this instance's FilterCombination; an empty list yields
			// null, which ApplyFilterAsync drops.
			return GetFilterExpression(FilterCombination, Expressions.Select(x => x.GetExpression()).ToList());
		}
	}

	/// <summary>
	/// Serializable description of a filter condition; subclasses turn it into the view's
	/// FilterExpression.
	/// </summary>
	public abstract class Expression
	{
		/// <summary>
		/// Gets a filter expression for the current instance.
		/// </summary>
		internal abstract FilterExpression GetExpression();

		/// <summary>
		/// Gets an FilterExpression that implements combination filters or simple filter.
		/// </summary>
		/// <param name="combinationType">Combination type of items in expressions param.</param>
		/// <param name="expressions">List of expressions needed to combine.</param>
		internal static FilterExpression GetFilterExpression(FilterCombination combinationType, IList<FilterExpression> expressions)
		{
			// Builds a right-nested chain: [a, b, c] becomes a op (b op c). Zero items give null,
			// and one item is returned unwrapped.
			if (expressions.Count == 0)
				return null;
			if (expressions.Count == 1)
				return expressions[0];
			return new FilterBinaryExpression(combinationType, expressions[0], GetNextExpression(1, combinationType, expressions));
		}

		private static FilterExpression GetNextExpression(int index, FilterCombination combinationType, IList<FilterExpression> expressions)
		{
			if (expressions.Count - 1 == index)
				return expressions[index];
			// Recursion depth grows with the number of expressions, one level per item after the
			// first.
			return new FilterBinaryExpression(combinationType, expressions[index], GetNextExpression(index += 1, combinationType, expressions));
		}
	}
}

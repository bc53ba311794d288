// Stand-in for C1.CollectionView's FilterOperation (another product), with the members the data filter uses.
namespace C1.CollectionView
{
    /// <summary>
    /// How a property value is compared with the condition's value.
    /// </summary>
    public enum FilterOperation
    {
        /// <summary>No operation given: the values are compared for equality.</summary>
        None,
        /// <summary>The values are equal.</summary>
        Equals,
        /// <summary>The values are equal (used for text).</summary>
        EqualTo,
        /// <summary>The property value is greater than or equal to the value.</summary>
        GreaterThanOrEqualTo,
        /// <summary>The property value is less than or equal to the value.</summary>
        LessThanOrEqualTo,
        /// <summary>The property value is greater than or equal to the value.</summary>
        IsGreaterThanOrEqualTo,
        /// <summary>The property value is less than or equal to the value.</summary>
        IsLessThanOrEqualTo
    }
}

using System;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Declares a styled property of a <see cref="StyledPropertyCollection"/>: a nested style or
    /// theme, or an image, stored under a name.
    /// </summary>
    internal class StyledPropertyInfo
    {
        /// <summary>
        /// Creates the declaration of a styled property.
        /// </summary>
        /// <param name="name">Name the value is stored under.</param>
        /// <param name="type">Declared type of the value.</param>
        public StyledPropertyInfo(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        /// <summary>
        /// Gets the name the value is stored under.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the declared type of the value.
        /// </summary>
        public Type Type { get; }
    }
}

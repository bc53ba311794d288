using System;

namespace C1.Win.Input.Localization
{
	/// <summary>
	/// Specifies the category in which the Visual Studio .NET Properties window displays a category name, 
	/// if you don't want to use the predefined categorization. 
	/// Uses the resources in the .resx file instead of the fixed values provided in the constructor. 
	/// Use this attribute in case category is not taken from the standard localization and needs to be localized.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// Constructor. This constructor must call base(typeof(RM), categoryName).
		/// </summary>
		/// <param name="categoryName">Category name. Used as a resource key.</param>
		public C1CategoryAttribute(string categoryName) : base(typeof(Strings), categoryName)
		{}

		/// <summary>
		/// Constructor. This constructor must call base(key, typeof(RM), categoryName).
		/// </summary>
		/// <param name="key">Resource key.</param>
		/// <param name="categoryName">Category name to be used if the resource can't be read.</param>
		public C1CategoryAttribute(string key,string categoryName) : base(typeof(Strings), key, categoryName)
		{}
	}
}

using System;
using System.Reflection;

namespace C1.Win.Input.Localization
{
	/// <summary>
	/// Specifies the description for a property or event. 
	/// Uses the resources in the .resx file instead of the fixed values provided in the constructor. 
	/// Use this attribute in case description of the .NET properties and events should be localized.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		/// <summary>
		/// Constructor. This constructor must call base(typeof(RM), key, description).
		/// </summary>
		/// <param name="key">Resource Key.</param>
		/// <param name="description">Description text. Used if resource file is unaccessible.</param>
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(Strings), key, description)
		{}
	}
}

namespace C1.Win.C1Themes
{
	/// <summary>
	/// Represents version of the theme.
	/// </summary>
	[global::System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ControlThemeVersion
	{
		/// <summary>
		/// Minimum supported version.
		/// </summary>
		public static readonly string Min = "1.0 4.0.20133.12";

		/// <summary>
		/// Current version.
		/// </summary>
		public static readonly string Current = "1.1 4.0.20141.20";
	}
}

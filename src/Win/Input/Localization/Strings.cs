using System.Globalization;
using System.Resources;
using System.Reflection;

namespace C1.Win.Input.Localization
{
	/// <summary>
	/// Class provides access to the string resources.
	/// These resources are used in the C1Description and C1Category attributes as keys.
	/// </summary>
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public static class Strings
	{
		private static ResourceManager _rm;
		private static CultureInfo _ci;

		/// <summary>
		/// Resource manager. Should be initialized by user code or by the control.
		/// This class member is used by C1Description and C1Category attributes.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			get
			{
				return _rm;
			}
			set
			{
				_rm = value;
			}
		}

		/// <summary>
		/// Resources UI Culture.
		/// </summary>
		public static CultureInfo UICulture
		{
			get
			{
				// The culture is captured on first read and never refreshed afterwards.
				if (_ci == null)
					_ci = CultureInfo.CurrentUICulture;
				return _ci;
			}
		}
	}
}

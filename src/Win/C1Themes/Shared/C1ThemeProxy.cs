/*
 * Wraps a theme object whose type is not known at compile time behind typed accessors. The
 * constructor looks up each accessor once by name and parameter types, and each wrapper then
 * invokes the cached MethodInfo on the stored theme and casts the boxed result. Overloads that
 * take a default first ask HasValue and return the default when the path is absent. Brushes arrive
 * from the theme as strings and are rebuilt by ThemeBrushBase. ThemeBrushBase keeps a static
 * registry from brush type to alias and from alias to factory. An encoded brush starts with its
 * alias, followed by the values the concrete brush writes and reads.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;

using Padding = System.Windows.Forms.Padding;
using Control = System.Windows.Forms.Control;
using C1.Win.C1Themes.Shared.Utils;

namespace C1.Win.C1Themes.Shared
{
	internal class C1ThemeProxy
	{
		#region Private fields

		/// <summary>
		/// Receiver for every cached MethodInfo; it is only ever reached through reflection.
		/// </summary>
		private Object _theme;
		/// <summary>
		/// Fixed in the constructor and only read afterwards through FormatVersion.
		/// </summary>
		private Version _formatVersion;

		// cached methods
		private MethodInfo _hasValue;
		private MethodInfo _getBool;
		private MethodInfo _getInt;
		private MethodInfo _getDouble;
		private MethodInfo _getColor;
		private MethodInfo _getFont;
		private MethodInfo _getMergedFont;
		private MethodInfo _getFontDef;
		private MethodInfo _getImage;
		private MethodInfo _getEnumStr;
		private MethodInfo _getBlend;
		private MethodInfo _getColorBlend;
		private MethodInfo _getString;
		private MethodInfo _getPoint;
		private MethodInfo _getThickness;
		private MethodInfo _getBackgroundBrushStr;

		private MethodInfo _applyThemeToObject;
		private MethodInfo _applyThemeToControlTree;

		private MethodInfo _isEmpty;
		private MethodInfo _isTreeEmpty;
		private MethodInfo _isHidden;
		
		#endregion
		
		#region Public interface

		/// <summary>
		/// Parameter list shared by the single-string lookups, so GetMethod selects the overload
		/// taking exactly one string.
		/// </summary>
		static Type[] s_Types = new Type[] { typeof(string) };
		
		/// <summary>
		/// The lookups bind both public and non-public instance methods, so internal accessors on
		/// the theme are found too. A method the theme type lacks leaves its field null. Only
		/// GetBrush, ApplyThemeToObject and ApplyThemeToControlTree check for that; the other
		/// wrappers expect the method to exist. A null theme fails at GetType.
		/// </summary>
		public C1ThemeProxy(Object theme)
		{
			Type type = theme.GetType();
			_theme = theme;

			// cache theme related methods
			_hasValue = type.GetMethod("HasValue", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);
			_getBool = type.GetMethod("GetBool", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);
			_getInt = type.GetMethod("GetInt", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);
			_getDouble = type.GetMethod("GetDouble", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);
			_getColor = type.GetMethod("GetColor", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);
			_getFont = type.GetMethod("GetFont", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);
			_getMergedFont = type.GetMethod("GetMergedFont", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, new Type[]{typeof(string), typeof(Font)}, null);
			// Same name as the _getFont lookup, but the (string, Font) signature picks the
			// overload that takes a fallback font, so the fallback is handled by the theme itself.
			_getFontDef = type.GetMethod("GetFont", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, new Type[]{typeof(string), typeof(Font)}, null);
			_getImage = type.GetMethod("GetImage", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);
			_getEnumStr = type.GetMethod("GetEnumStr", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);
			_getBlend = type.GetMethod("GetBlend", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);
			_getString = type.GetMethod("GetString", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);
			_getPoint = type.GetMethod("GetPoint", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);
			_getColorBlend = type.GetMethod("GetColorBlend", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);

			// May be null for theme types without brush strings; GetBrush then returns its
			// default.
			_getBackgroundBrushStr = type.GetMethod("GetBackgroundBrushStr", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);


			// Both apply methods may be absent; their wrappers then do nothing instead of
			// invoking.
			_applyThemeToObject = type.GetMethod("ApplyThemeToObject", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, new Type[] { typeof(object) }, null);
			_applyThemeToControlTree = type.GetMethod("ApplyThemeToControlTree", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, new Type[] { typeof(Control), typeof(Predicate<Control>) }, null);

			_isEmpty = type.GetMethod("IsEmpty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);
			_isTreeEmpty = type.GetMethod("IsTreeEmpty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);
			_getThickness = type.GetMethod("GetThickness", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, s_Types, null);
            _isHidden = type.GetMethod("IsHidden", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null, s_Types, null);

            // FormatVersion is read as a public static property of the theme type. A type without
            // it is treated as having ThemeVersions.InitialFormatVersion.
            PropertyInfo p = type.GetProperty("FormatVersion", BindingFlags.Public | BindingFlags.Static);
			if (p != null)
				_formatVersion = (Version)p.GetValue(null, null);
			else
				_formatVersion = ThemeVersions.InitialFormatVersion;
		}

		public bool IsEmpty(string path)
		{
			// Invoke returns the result boxed and the cast unboxes it. An exception thrown inside
			// the theme arrives wrapped in TargetInvocationException.
			return (bool)_isEmpty.Invoke(_theme, new Object[] { path });
		}

		public bool IsTreeEmpty(string path)
		{
			return (bool)_isTreeEmpty.Invoke(_theme, new Object[] { path });
		}

		public bool HasValue(string path)
		{
			return (bool)_hasValue.Invoke(_theme, new Object[] { path });
		}

		public Padding GetThickness(string path)
		{
			return (Padding)_getThickness.Invoke(_theme, new Object[] { path });
		}

		/// <summary>
		/// When the path has no value, defaultValue is returned without calling the theme's
		/// GetThickness.
		/// </summary>
		public Padding GetThickness(string path, Padding defaultValue)
		{
			if (HasValue(path))
				return (Padding)_getThickness.Invoke(_theme, new Object[] { path });
			return defaultValue;
		}

		public bool GetBool(string path)
		{
			return (bool)_getBool.Invoke(_theme, new Object[] { path });
		}

		public bool GetBool(string path, bool defaultValue)
		{
			if (HasValue(path))
				return GetBool(path);
			return defaultValue;
		}

		public int GetInt(string path)
		{
			return (int)_getInt.Invoke(_theme, new Object[] { path });
		}

		public int GetInt(string path, int defaultValue)
		{
			if (HasValue(path))
				return GetInt(path);
			return defaultValue;
		}

		public double GetDouble(string path)
		{
			return (double)_getDouble.Invoke(_theme, new Object[] { path });
		}

		public double GetDouble(string path, double defaultValue)
		{
			if (HasValue(path))
				return GetDouble(path);
			return defaultValue;
		}

		public Color GetColor(string path)
		{
			return (Color)_getColor.Invoke(_theme, new Object[] { path });
		}

		public Color GetColor(string path, Color defaultValue)
		{
			if (HasValue(path))
				return GetColor(path);
			return defaultValue;
		}

		/// <summary>
		/// Color's == compares the stored name state as well as ARGB, so only the known
		/// Color.Transparent and Color.Empty are replaced. A color built with Color.FromArgb(0,
		/// 255, 255, 255) is returned unchanged.
		/// </summary>
		public Color GetColorNoTransparentOrEmpty(string path, Color defaultValue)
		{
			if (HasValue(path) == false)
				return defaultValue;

			Color color = GetColor(path);
			if ((color == Color.Transparent) || (color == Color.Empty))
				return defaultValue;

			return color;
		}

		public string GetEnum(string path)
		{
			return (string)_getEnumStr.Invoke(_theme, new Object[] { path });
		}

		public string GetEnum(string path, string defaultValue)
		{
			if (HasValue(path))
				return GetEnum(path);
			return defaultValue;
		}

		/// <summary>
		/// Enum.Parse accepts member names or numeric strings and is case-sensitive. A name the
		/// enum lacks, a null string or a failure in the theme call is caught, and defaultValue is
		/// returned instead.
		/// </summary>
		public T GetEnum<T>(string path, T defaultValue)
		{
			if (HasValue(path) == false)
				return defaultValue;
			try
			{
				string str = (string)_getEnumStr.Invoke(_theme, new Object[] { path });
				return (T)Enum.Parse(typeof(T), str);
			}
			catch
			{
				return defaultValue;
			}
		}

		public Font GetFont(string path)
		{
			return (Font)_getFont.Invoke(_theme, new Object[] { path });
		}
		/// <summary>
		/// No HasValue check here; the theme's two-argument GetFont decides when defaultValue is
		/// used.
		/// </summary>
		public Font GetFont(string path, Font defaultValue)
		{
			return (Font)_getFontDef.Invoke(_theme, new Object[] { path, defaultValue });
		}
		/// <summary>
		/// Unlike GetFont, this goes to the theme's GetMergedFont, which receives defaultValue as
		/// its font argument.
		/// </summary>
		public Font GetMergedFont(string path, Font defaultValue)
		{
			return (Font)_getMergedFont.Invoke(_theme, new Object[] { path, defaultValue });
		}

		public Image GetImage(string path)
		{
			return (Image)_getImage.Invoke(_theme, new Object[] { path });
		}

		public Image GetImage(string path, Image defaultValue)
		{
			if (HasValue(path))
				return GetImage(path);
			return defaultValue;
		}

		public Blend GetBlend(string path)
		{
			return (Blend)_getBlend.Invoke(_theme, new Object[] { path });
		}

		public Blend GetBlend(string path, Blend defaultValue)
		{
			if (HasValue(path))
				return (Blend)_getBlend.Invoke(_theme, new Object[] { path });
			return defaultValue;
		}

		public ColorBlend GetColorBlend(string path)
		{
			return (ColorBlend)_getColorBlend.Invoke(_theme, new Object[] { path });
		}

		public ColorBlend GetColorBlend(string path, ColorBlend defaultValue)
		{
			if (HasValue(path))
				return (ColorBlend)_getColorBlend.Invoke(_theme, new Object[] { path });
			return defaultValue;
		}

		public string GetString(string path)
		{
			return (string)_getString.Invoke(_theme, new Object[] { path });
		}

		public string GetString(string path, string defaultValue)
		{
			if (HasValue(path))
				return GetString(path);
			return defaultValue;
		}

		public Point GetPoint(string path)
		{
			return (Point)_getPoint.Invoke(_theme, new Object[] { path });
		}

		public Point GetPoint(string path, Point defaultValue)
		{
			if (HasValue(path))
				return GetPoint(path);
			return defaultValue;
		}

		/// <summary>
		/// Skips HasValue: a null or empty brush string from the theme means no brush. A string
		/// that fails to decode, for example one with an unregistered alias, also yields
		/// defaultValue.
		/// </summary>
		public ThemeBrushBase GetBrush(string path, ThemeBrushBase defaultValue)
		{
			if (_getBackgroundBrushStr == null)
				return defaultValue;
			string brushStr = (string)_getBackgroundBrushStr.Invoke(_theme, new Object[] { path });
			if (string.IsNullOrEmpty(brushStr))
				return defaultValue;

			ThemeBrushBase value;
			if (!ThemeBrushBase.TryDecodeFromString(brushStr, out value))
				return defaultValue;
			else
				return value;
		}

        public bool IsHidden(string path)
        {
            return (bool)_isHidden.Invoke(_theme, new Object[] { path });
        }

		/// <summary>
		/// Returns false when the theme type has no ApplyThemeToObject; otherwise it returns the
		/// theme's own result.
		/// </summary>
		public bool ApplyThemeToObject(Object obj)
		{
			if (_applyThemeToObject == null)
				return false;
			
			return (bool)_applyThemeToObject.Invoke(_theme, new Object[] { obj });
		}

		public void ApplyThemeToControlTree(Control root)
		{
			ApplyThemeToControlTree(root, null);
		}

		/// <summary>
		/// A null predicate is passed straight through to the theme's method.
		/// </summary>
		public void ApplyThemeToControlTree(Control root, Predicate<Control> applyThemeToSubTree)
		{
			if (_applyThemeToControlTree == null)
				return;

			_applyThemeToControlTree.Invoke(_theme, new Object[] { root, applyThemeToSubTree });
		}

		/// <summary>
		/// Returns version of C1Themes assembly were theme was created.
		/// </summary>
		public Version FormatVersion
		{
			get
			{
				return _formatVersion;
			}
		}
		#endregion
	}

	/// <summary>
	/// Base class for all theme brushes.
	/// All serialized/deserialized it must override EncodeValues(...)/DecodeValues(...) methods.
	/// </summary>
	internal abstract class ThemeBrushBase : ICloneable
	{
		/// <summary>
		/// Filled only by the static constructor; EncodeToString uses this map and
		/// TryDecodeFromString uses the reverse one.
		/// </summary>
		private static System.Collections.Generic.Dictionary<Type, string> s_TypeToAlias = new System.Collections.Generic.Dictionary<Type, string>();
		private static System.Collections.Generic.Dictionary<string, CreateBrushDelegate> s_AliasToObject = new System.Collections.Generic.Dictionary<string, CreateBrushDelegate>();

		private delegate ThemeBrushBase CreateBrushDelegate();

		/// <summary>
		/// Dictionary.Add rejects duplicates, so registering a type or alias twice makes the type
		/// initializer throw.
		/// </summary>
		static ThemeBrushBase()
		{
			Register(typeof(ThemeSolidBrush), "ThemeSolidBrush", () => new ThemeSolidBrush());
			Register(typeof(ThemeTwoColorLinearBrush), "ThemeTwoColorLinearBrush", () => new ThemeTwoColorLinearBrush());
			Register(typeof(ThemeMultiColorLinearBrush), "ThemeMultiColorLinearBrush", () => new ThemeMultiColorLinearBrush());
			Register(typeof(ThemeTwoColorRadialBrush), "ThemeTwoColorRadialBrush", () => new ThemeTwoColorRadialBrush());
			Register(typeof(ThemeMultiColorRadialBrush), "ThemeMultiColorRadialBrush", () => new ThemeMultiColorRadialBrush());
		}

		private static void Register(Type brushType, string alias, CreateBrushDelegate createDelegate)
		{
			s_TypeToAlias.Add(brushType, alias);
			s_AliasToObject.Add(alias, createDelegate);
		}

		// Protected methods can't be declared in interface, so each derived class must override EncodeValues(ValuesStore store)
		// and DecodeValues(ValuesStore store) methods. Default brush elements values should not be serialized.
		protected abstract void EncodeValues(ValuesStore store);
		/// <summary>
		/// Returning false makes TryDecodeFromString report failure, leaving its out value null.
		/// </summary>
		protected abstract bool DecodeValues(ValuesStore store);
		public abstract void AssignFrom(ThemeBrushBase source);
		public abstract Brush GetBrush(Rectangle brushRect);
		public abstract bool DependOnRect();

		/// <summary>
		/// Activator.CreateInstance(Type) needs a public parameterless constructor on the concrete
		/// brush; AssignFrom then copies the values.
		/// </summary>
		public ThemeBrushBase Clone()
		{
			ThemeBrushBase cloned = (ThemeBrushBase)Activator.CreateInstance(GetType());
			cloned.AssignFrom(this);
			return cloned;
		}

		/// <summary>
		/// The alias is written first because TryDecodeFromString reads it first to choose the
		/// factory. A subclass missing from the registry throws KeyNotFoundException here.
		/// </summary>
		public string EncodeToString()
		{
			ValuesStore store = new ValuesStore();
		
			// First we encode brush type as string.
			store.Add(s_TypeToAlias[GetType()]);
			EncodeValues(store);
			return store.GetData();
		}

		/// <summary>
		/// Two nulls are equal and one null is not. Otherwise it defers to Equals, which is
		/// reference equality unless the brush type overrides it.
		/// </summary>
		public static bool IsBrushesEqual(ThemeBrushBase tb1, ThemeBrushBase tb2)
		{
			if ((tb1 == null) && (tb2 == null))
				return true;
			if ((tb1 == null && tb2 != null) || (tb1 != null && tb2 == null))
				return false;
			return tb1.Equals(tb2);
		}

		/// <summary>
		/// value is cleared first, so every false return leaves it null. An empty store fails at
		/// the first Next, and an alias with no factory fails the lookup; either way no brush is
		/// created.
		/// </summary>
		public static bool TryDecodeFromString(string s, out ThemeBrushBase value)
		{
			value = null;
			ValuesStore store = new ValuesStore(s);

			// First we decode brush type.
			if (!store.Next())
				return false;  // we expect at least one value

			CreateBrushDelegate create;
			if (!s_AliasToObject.TryGetValue(store.Value, out create))
				return false;  // can't find brush type

			ThemeBrushBase brush = create();
			if(! brush.DecodeValues(store))
				return false;

			value = brush;
			return true;
		}

		/// <summary>
		/// Explicit ICloneable implementation that forwards to the typed Clone.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}
	}
}

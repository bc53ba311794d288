/*
 * Finds localized strings for a strings type and culture, and applies prefixed strings to a
 * WinForms control's members through reflection. Lookups walk from the requested culture up its
 * parent chain through up to four sources in a fixed order: the user ResourceManager exposed by
 * the type, resources embedded in the entry assembly, a satellite assembly of the type's own
 * assembly, and resources built into that assembly. The first hit wins, and the caller's default
 * is the last resort. Resource sets from the last three sources are cached per type and culture
 * name, including misses. The static constructor prepares reflection handles into runtime
 * internals for satellite loading, and it also finds a fallback Strings class whose properties are
 * used when a passed type lacks them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;
using System.Collections;

namespace C1.Win.Localization
{
    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    static internal class StringsManager
	{
		#region Constants

		/// <summary>
		/// Reflection targets: a Strings class qualifies only if both properties are public,
		/// static, readable, and typed exactly ResourceManager and CultureInfo.
		/// </summary>
		internal const string c_ResourceManagerPropertyName = "ResourceManager";
		internal const string c_UICulturePropertyName = "UICulture";
		public const string c_LocalizeFolderName = "C1LocalizedResources";
		internal const string c_StringsClassName = "Strings";

		#endregion

		#region Internal static ctor

		/// <summary>
		/// Runs once, before any member is used. It prepares the satellite-loading handles, creates
		/// the three caches, then scans this assembly for the first class named Strings that passes
		/// both property checks; if none does, s_StringsType stays null.
		/// </summary>
		static StringsManager()
		{
			BuildInternalSatelliteAssemblyMethodInfoExt();
			
			s_UseOldInternalGetSatelliteAssembly = false;
			s_ResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();
			s_C1LocalizableResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();
			s_C1BuiltinResourceSets = new Dictionary<Type, Dictionary<string, ResourceSet>>();

			var asm = Assembly.GetExecutingAssembly();
		    s_StringsType = null;

            // version of asm.GetTypes() that survives types failing to load
            Type[] typesInAsm = null;
            // GetTypes throws when any type fails to load, which would fail the whole type
            // initializer and make the class unusable.
            try
            {
                typesInAsm = asm.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Uses whatever types did load rather than failing the whole type initializer.
                // The types that failed are null entries, which the search skips.
                typesInAsm = e.Types;
            }
            catch (Exception)
            {
                throw;
            }

			// A candidate that fails either check is skipped; the first one that passes ends the
			// scan.
			foreach (var type in typesInAsm)
                if (type != null && type.IsClass && type.Name == c_StringsClassName)
				{
                    s_ResourceManagerPI = type.GetProperty(c_ResourceManagerPropertyName, BindingFlags.Static|BindingFlags.Public);
                    if ((s_ResourceManagerPI == null) || (s_ResourceManagerPI.PropertyType != typeof(ResourceManager)) || !s_ResourceManagerPI.CanRead)
						continue;
                    s_CultureInfoPI = type.GetProperty(c_UICulturePropertyName, BindingFlags.Static|BindingFlags.Public);
                    if ((s_CultureInfoPI == null) || (s_CultureInfoPI.PropertyType != typeof(CultureInfo)) || !s_CultureInfoPI.CanRead)
						continue;
					s_StringsType = type;
					break;
				}
		}

		private static bool s_UseOldInternalGetSatelliteAssembly;
		private static MethodInfo s_InternalGetSatelliteAssemblyMI;
		private static Type s_StackCrawlMarkType;
		private static Type s_StackCrawlMarkTypeRef;
		private static MethodInfo s_GetSimpleNameMI;
		/// <summary>
		/// Entry-assembly resource sets, keyed by strings type and then culture name; a stored null
		/// records a miss, so that lookup is not repeated.
		/// </summary>
		private static Dictionary<Type, Dictionary<string, ResourceSet>> s_ResourceSets;
		/// <summary>
		/// Resource sets found only in satellite assemblies of the strings type's own assembly,
		/// cached the same way, with misses stored as null.
		/// </summary>
		private static Dictionary<Type, Dictionary<string, ResourceSet>> s_C1LocalizableResourceSets;
		/// <summary>
		/// Resource sets embedded in the strings type's own assembly under culture-first names,
		/// cached the same way.
		/// </summary>
		private static Dictionary<Type, Dictionary<string, ResourceSet>> s_C1BuiltinResourceSets;

		/// <summary>
		/// Looks up the non-public RuntimeAssembly.GetSimpleName and the five-argument
		/// InternalGetSatelliteAssembly overload, whose last parameter is a by-ref StackCrawlMark.
		/// If either runtime type is absent, the method info stays null and GetSatelliteAssembly
		/// falls back to the public API.
		/// </summary>
		private static void BuildInternalSatelliteAssemblyMethodInfoExt()
		{
			s_StackCrawlMarkType = typeof(Assembly).Assembly.GetType("System.Threading.StackCrawlMark", false, true);
			if (s_StackCrawlMarkType != null)
				s_StackCrawlMarkTypeRef = s_StackCrawlMarkType.MakeByRefType();
			else
				s_StackCrawlMarkTypeRef = null;
			Type runtimeAssembly = typeof(Assembly).Assembly.GetType("System.Reflection.RuntimeAssembly", false);
			if ((runtimeAssembly != null) && (s_StackCrawlMarkType != null) && (s_StackCrawlMarkTypeRef != null))
			{
				s_GetSimpleNameMI = runtimeAssembly.GetMethod("GetSimpleName", BindingFlags.Instance|BindingFlags.NonPublic, null, new Type[] { }, null);
                // Marks the fifth parameter as by-ref, so the overload with the StackCrawlMark
                // reference is the one matched.
                var pm = new ParameterModifier(5);
				pm[4] = true;
				s_InternalGetSatelliteAssemblyMI = runtimeAssembly.GetMethod("InternalGetSatelliteAssembly",
                    BindingFlags.Instance | BindingFlags.NonPublic,
					null,
					new Type[] { typeof(string), typeof(CultureInfo), typeof(Version), typeof(bool), s_StackCrawlMarkTypeRef },
					new ParameterModifier[] { pm });
			}
			else
				s_InternalGetSatelliteAssemblyMI = null;
        }

        /// <summary>
        /// Turns an invalid or null name into null instead of an exception; the callers treat null
        /// as having no culture, or as the end of a parent chain.
        /// </summary>
        private static CultureInfo GetCulture(string cultureName)
        {
            try
            {
                return new CultureInfo(cultureName); //can throw an exception if name isn't valid
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Prefers the UICulture of the passed type, then the fallback Strings class found at
        /// startup, and returns null if neither exists.
        /// </summary>
        static CultureInfo GetCurrentCulture(Type stringsType)
        {
            var ci = stringsType.GetProperty(c_UICulturePropertyName, BindingFlags.Static|BindingFlags.Public);
            if ((ci != null) && (ci.PropertyType == typeof(CultureInfo)) && ci.CanRead)
                return (CultureInfo)ci.GetValue(null, null);
            else if (s_CultureInfoPI != null)
                return (CultureInfo)s_CultureInfoPI.GetValue(null, null);
            else
                return null;
        }

        /// <summary>
        /// Returns the first manifest resource name that ends with resName plus ".resources", with
        /// that suffix cut off. For example, ".MyLib.de" matches "App.MyLib.de.resources" and
        /// yields "App.MyLib.de".
        /// </summary>
        private static string FindResourceName(Assembly assembly, string resName)
        {
            var names = assembly.GetManifestResourceNames();
            resName += ".resources";
            foreach (var name in names)
                if (name.EndsWith(resName))
                    return name.Substring(0, name.Length - 10); //10: length of ".resources"
            return null;
        }

        /// <summary>
        /// Same preference order as GetCurrentCulture: the passed type's ResourceManager, then the
        /// fallback class's, then null.
        /// </summary>
        static void GetInfo(Type stringsType, out ResourceManager userResourceManager)
		{
            var rmpi = stringsType.GetProperty(c_ResourceManagerPropertyName, BindingFlags.Static|BindingFlags.Public);
            if ((rmpi != null) && (rmpi.PropertyType == typeof(ResourceManager)) && rmpi.CanRead)
                userResourceManager = (ResourceManager)rmpi.GetValue(null, null);
            else if (s_ResourceManagerPI != null)
                userResourceManager = (ResourceManager)s_ResourceManagerPI.GetValue(null, null);
            else
                userResourceManager = null;
        }

		/// <summary>
		/// Returns null, never throws, when the culture name is invalid or loading fails. It uses
		/// the public GetSatelliteAssembly when the internal method was not found; otherwise it
		/// passes the assembly's simple name plus ".resources" and the first StackCrawlMark value.
		/// </summary>
		static Assembly GetSatelliteAssembly(Assembly assembly, string cultureName)
		{
			CultureInfo culture = GetCulture(cultureName);
            if (culture == null)
                return null;

            if (s_InternalGetSatelliteAssemblyMI == null)
			{
				try
				{
					return assembly.GetSatelliteAssembly(culture);
				}
				catch
				{
					return null;
				}
			}
			else if (s_UseOldInternalGetSatelliteAssembly)
			{
				try
				{
					object[] args = new object[] { culture, null, false };
					return (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(assembly, args);
				}
				catch
				{
					return null;
				}
			}
			else
			{
				string name = s_GetSimpleNameMI.Invoke(assembly, null) as string;
				if (string.IsNullOrEmpty(name))
					return null;
				try
				{
					object stackCrawlMark = Enum.GetValues(s_StackCrawlMarkType).GetValue(0);
					object[] args = new object[] { name + ".resources", culture, null, false, stackCrawlMark };
					return (Assembly)s_InternalGetSatelliteAssemblyMI.Invoke(assembly, args);
				}
				catch
				{
					return null;
				}
			}
		}

        /// <summary>
        /// The culture comes first in built-in names; for example, culture "de" and type
        /// "C1.X.Strings" search for names ending "de.C1.X.Strings". An empty culture searches for
        /// the bare type name.
        /// </summary>
        private static Stream GetC1BuiltinResourceStream(string resourceName, Assembly assembly, string cultureName)
        {
            string name = resourceName;
            if (!string.IsNullOrEmpty(cultureName))
                name = cultureName + "." + name;
            string actualResName = FindResourceName(assembly, name);
            if (actualResName == null)
                return null;
            return assembly.GetManifestResourceStream(actualResName + ".resources");
        }

        /// <summary>
        /// The culture comes last here; for example, "MyLib" and "de" give ".MyLib.de". With
        /// searchInSatelliteOnly false, the given assembly is searched first, and the satellite is
        /// tried only when that yields nothing.
        /// </summary>
        private static Stream GetResourceStream(string resourceName, Assembly assembly, string cultureName, bool searchInSatelliteOnly)
        {
            string name = "." + resourceName;
            if (!string.IsNullOrEmpty(cultureName))
                name = name + "." + cultureName;
            Stream rtn = null;
            if (!searchInSatelliteOnly)
            {
                string actualResName = FindResourceName(assembly, name);
                if (actualResName != null)
                {
                    // Walks back to the segment just before the matched name. For
                    // "App.ja.MyLib.de" and ".MyLib.de", pos starts at 5 and stops at 3, so
                    // precedingSegment is "ja".
                    int pos = actualResName.Length - name.Length - 1;
                    // If no dot precedes the match, pos ends at -1 and the whole prefix is the
                    // segment; for example, "X.MyLib.de" gives "X".
                    while ((pos >= 0) && !(actualResName[pos] == '.'))
                        pos--;
                    string precedingSegment = actualResName.Substring(pos + 1, actualResName.Length - name.Length - 1 - pos);
                    // A match preceded by a zh, ko or ja segment, compared ignoring case, is not
                    // used; rtn stays null, so the satellite assembly is searched next.
                    if ((string.Compare(precedingSegment, "zh", true) != 0) && (string.Compare(precedingSegment, "ko", true) != 0) && (string.Compare(precedingSegment, "ja", true) != 0))
                        rtn = assembly.GetManifestResourceStream(actualResName + ".resources");
                }
            }
            if (rtn == null)
            {
                // A null cultureName makes GetCulture fail, so no satellite is searched; an empty
                // name means the invariant culture.
                Assembly satAssembly = GetSatelliteAssembly(assembly, cultureName);
                if (satAssembly != null)
                {
                    string actualResName = FindResourceName(satAssembly, name);
                    if (actualResName != null)
                        rtn = satAssembly.GetManifestResourceStream(actualResName + ".resources");
                }
            }
            return rtn;
        }

        /// <summary>
        /// The cache check and the load happen under one lock, so concurrent callers create at most
        /// one set per type and culture. Callers pass only non-empty names, which matters because a
        /// null dictionary key would throw.
        /// </summary>
        private static ResourceSet GetC1BuiltinResourceSet(Type stringsType, string cultureName)
        {
            lock (s_C1BuiltinResourceSets)
            {
                ResourceSet rtn;
                Dictionary<string, ResourceSet> dict;
                if (s_C1BuiltinResourceSets.TryGetValue(stringsType, out dict))
                {
                    if (dict.TryGetValue(cultureName, out rtn))
                        return rtn;
                }
                else
                {
                    dict = new Dictionary<string, ResourceSet>();
                    s_C1BuiltinResourceSets.Add(stringsType, dict);
                }
                Stream stream = GetC1BuiltinResourceStream(stringsType.FullName, stringsType.Assembly, cultureName);
                if (stream == null)
                {
                    dict.Add(cultureName, null);
                    return null;
                }
                rtn = new ResourceSet(stream);
                dict.Add(cultureName, rtn);
                return rtn;
            }
        }

		/// <summary>
		/// Same caching as the built-in lookup, but it searches only the satellite assembly, using
		/// type-first, culture-last names.
		/// </summary>
		private static ResourceSet GetC1LocalizableResourceSet(Type stringsType, string cultureName)
		{
			lock (s_C1LocalizableResourceSets)
			{
				ResourceSet rtn;
				Dictionary<string, ResourceSet> dict;
				if (s_C1LocalizableResourceSets.TryGetValue(stringsType, out dict))
				{
					if (dict.TryGetValue(cultureName, out rtn))
						return rtn;
				}
				else
				{
					dict = new Dictionary<string, ResourceSet>();
					s_C1LocalizableResourceSets.Add(stringsType, dict);
				}
				Stream stream = GetResourceStream(stringsType.FullName, stringsType.Assembly, cultureName, true);
				if (stream == null)
				{
					dict.Add(cultureName, null);
					return null;
				}
				rtn = new ResourceSet(stream);
				dict.Add(cultureName, rtn);
				return rtn;
			}
		}

		/// <summary>
		/// Tries resources named after the strings type's assembly, then after the type's full
		/// name. When there is no entry assembly, it returns null without caching, so the check
		/// repeats on every call.
		/// </summary>
		private static ResourceSet GetDefaultResourceSet(Type stringsType, string cultureName)
		{
			lock (s_ResourceSets)
			{
				ResourceSet rtn;
				Dictionary<string, ResourceSet> dict;
				if (s_ResourceSets.TryGetValue(stringsType, out dict))
				{
					if (dict.TryGetValue(cultureName, out rtn))
						return rtn;
				}
				else
				{
					dict = new Dictionary<string, ResourceSet>();
					s_ResourceSets.Add(stringsType, dict);
				}
				Assembly assembly = Assembly.GetEntryAssembly(); // for ASP.NET
				if (assembly == null)
					return null;
				string rn = stringsType.Assembly.GetName().Name;
				Stream stream = GetResourceStream(rn, assembly, cultureName, false);
				if (stream == null)
				{
					stream = GetResourceStream(stringsType.FullName, assembly, cultureName, false);
					if (stream == null)
					{
						dict.Add(cultureName, null);
						return null;
					}
				}
				rtn = new ResourceSet(stream);
				dict.Add(cultureName, rtn);
				return rtn;
			}
		}

		/// <summary>
		/// Returns null to end a chain. For example, "de-DE" gives "de", then "" for invariant,
		/// then null because invariant is its own parent. Both "zh" and a "zh-" culture whose
		/// parent is invariant are routed so that the chain passes through "zh" before reaching
		/// invariant.
		/// </summary>
		static string GetParentCulture(string cultureName)
		{
			if (cultureName == "zh")
				return CultureInfo.InvariantCulture.Name;
			CultureInfo ci = GetCulture(cultureName);
            if (ci == null)
                return null;
			CultureInfo parent = ci.Parent;
			// a culture that is its own parent ends the chain
			if (ci.Equals(parent))
				return null;
			// .NET 4.0 has changed the parent of zh-CHS and zh-CHT to "" 
			// (while earlier versions return "zh-CHS" and "zh-CHT" respectively)
			// the only way to know whether parent of zh-CHS or zh-CHT is "" or != ""
			// is to compare names:
			if ((parent == CultureInfo.InvariantCulture) && ci.Name.StartsWith("zh-"))
				return "zh";
			return parent.Name;
		}

		/// <summary>
		/// Searches instance fields before properties, public or not, treating an "m_" prefix as
		/// absent, so the key part "Foo" matches a field m_Foo. It returns null when nothing
		/// matches.
		/// </summary>
		static object GetNestedObject(object c, string memberName)
		{
			var type = c.GetType();
			var fields = type.GetFields(BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
			foreach (var field in fields)
			{
				var name = field.Name;
				if (name.StartsWith("m_"))
					name = name.Substring(2);
				if (name == memberName)
					return field.GetValue(c);
			}
			var properties = type.GetProperties(BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
			foreach (var property in properties)
			{
				var name = property.Name;
				if (name.StartsWith("m_"))
					name = name.Substring(2);
				if (name == memberName)
					return property.GetValue(c, null);
			}
			return null;
		}

		/// <summary>
		/// Only a public, writable instance property with this exact name is set; no match is
		/// silently ignored. A property whose type cannot take a string makes SetValue throw, and
		/// that exception is not caught here.
		/// </summary>
		static void SetPropertyValue(object c, string memberName, object value)
		{
			var properties = c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
			foreach (var property in properties)
			{
				if (!property.CanWrite || (property.Name != memberName))
					continue;
				property.SetValue(c, value, null);
				break;
			}
		}

		#endregion

		#region Public static members

		/// <summary>
		/// When true, both the user ResourceManager and the entry-assembly resources are skipped,
		/// leaving only the satellite and built-in sets.
		/// </summary>
		private static bool s_SkipUserResources;
        public static bool SkipUserResources
		{
			get
			{
				return s_SkipUserResources;
			}
			set
			{
				s_SkipUserResources = value;
			}
		}

		private static Type s_StringsType;

		/// <summary>
		/// Fallbacks taken from the Strings class found at startup, used by GetCurrentCulture and
		/// GetInfo.
		/// </summary>
		private static PropertyInfo s_CultureInfoPI;
		private static PropertyInfo s_ResourceManagerPI;

        public static string GetCustomString(Type stringsType, string resourceName, string defaultValue)
        {
            return GetCustomString(stringsType, resourceName, defaultValue, GetCurrentCulture(stringsType));
        }

        /// <summary>
        /// Order for culture "de-DE": the user ResourceManager, then entry-assembly sets for
        /// "de-DE", "de" and "", then satellite or built-in sets for "de-DE" and "de", then
        /// defaultValue. With a null culture, only the user ResourceManager and defaultValue
        /// remain.
        /// </summary>
        public static string GetCustomString(Type stringsType, string resourceName, string defaultValue, CultureInfo culture)
		{
			string rtn = null;
            string cultureName = culture == null ? null : culture.Name;

			ResourceManager userResourceManager;
            GetInfo(stringsType, out userResourceManager);

			if (!SkipUserResources)
			{
				if (userResourceManager != null)
				{
					try
					{
                        // A failure such as a missing manifest resource counts as a miss, so the
                        // lookup continues with the next source.
                        rtn = userResourceManager.GetString(resourceName, culture);
					}
					catch
					{
						rtn = null;
					}
					if (rtn != null)
						return rtn;
				}

                var itemName = cultureName;
                if (itemName != null)
                    for (; itemName != null; itemName = GetParentCulture(itemName))
                    {
                        var rs = GetDefaultResourceSet(stringsType, itemName);
                        if (rs != null)
                        {
                            rtn = rs.GetString(resourceName);
                            if (rtn != null)
                                return rtn;
                        }
                    }
            }

            {
                var itemName = cultureName;
                // The empty-name guard stops before invariant, unlike the entry-assembly loop;
                // this loop runs even when SkipUserResources is set.
                for (; (rtn == null) && !string.IsNullOrEmpty(itemName); itemName = GetParentCulture(itemName))
                {
                    var rs = GetC1LocalizableResourceSet(stringsType, itemName);
                    if (rs == null)
                        rs = GetC1BuiltinResourceSet(stringsType, itemName);
                    if (rs != null)
                        rtn = rs.GetString(resourceName);
                }
            }
            if (rtn != null)
                return rtn;
            return defaultValue;
		}

		public static string GetString(Type type, string resourceName, string defaultValue, CultureInfo culture)
		{
			if (culture == null)
			{
                return GetCustomString(type, resourceName, defaultValue);
			}
			return GetCustomString(type, resourceName, defaultValue, culture);
		}

		/// <summary>
		/// Cuts the first four characters of the name, so getter get_Caption gives "Caption". Then
		/// it prefixes each enclosing type name except the outermost, which serves as the strings
		/// type. For example, Strings.Forms.get_Caption looks up "Forms.Caption" in Strings.
		/// </summary>
		public static string GetString(MethodBase mi, string defaultValue)
		{
			var name = new StringBuilder(mi.Name.Substring(4));
			Type type = mi.DeclaringType;
			while (type.DeclaringType != null)
			{
				name.Insert(0, ".");
				name.Insert(0, type.Name);
				type = type.DeclaringType;
			}
			return GetCustomString(type, name.ToString(), defaultValue);
		}

		public static void LocalizeControl(Type stringsType, Control control, Type type, CultureInfo culture)
		{
			LocalizeControl(stringsType, control, "Forms." + type.Name, culture);
		}

        public static void LocalizeControl(Type stringsType, Control control, Type type)
		{
			LocalizeControl(stringsType, control, "Forms." + type.Name);
		}

		/// <summary>
		/// Collects every string whose key starts with the prefix plus a dot, then assigns them.
		/// Because a key already present is never replaced, the user ResourceManager beats
		/// entry-assembly sets, which beat satellite and built-in sets, and a more specific culture
		/// wins within each source. A null culture does nothing.
		/// </summary>
		public static void LocalizeControl(Type stringsType, Control control, string resourceStringsPrefix, CultureInfo culture)
		{
            if (culture == null)
                return;

			ResourceManager userResourceManager;
			GetInfo(stringsType, out userResourceManager);

			Dictionary<string, string> dict = new Dictionary<string, string>();

			resourceStringsPrefix += ".";

			string cultureName;
			int resourceStringsPrefixLen;

			if (!SkipUserResources)
			{
				ResourceManager rm = userResourceManager;
				if (rm != null)
				{
					cultureName = culture.Name;
					// The do-while runs at least once, so an invariant starting culture is still
					// read from the user ResourceManager.
					do
					{
						CultureInfo ci = GetCulture(cultureName);
						if (ci != null)
						{
							// Parents are not tried here, because the loop walks the parent chain
							// itself.
							ResourceSet rs = rm.GetResourceSet(ci, true, false);
							if (rs != null)
							{
								foreach (DictionaryEntry de in rs)
								{
									string key = de.Key as string;
									if (key == null)
										continue;
									string value = de.Value as string;
									if (value == null)
										continue;
									if (key.StartsWith(resourceStringsPrefix) && !dict.ContainsKey(key))
										dict.Add(key, value);
								}
							}
						}
						cultureName = GetParentCulture(cultureName);
                    } while (!string.IsNullOrEmpty(cultureName));
				}

				cultureName = culture.Name;
                for (; cultureName != null; cultureName = GetParentCulture(cultureName))
				{
					ResourceSet rs = GetDefaultResourceSet(stringsType, cultureName);
					if (rs != null)
					{
						foreach (DictionaryEntry de in rs)
						{
							string key = de.Key as string;
							if (key == null)
								continue;
							string value = de.Value as string;
							if (value == null)
								continue;
							if (key.StartsWith(resourceStringsPrefix) && !dict.ContainsKey(key))
								dict.Add(key, value);
						}
					}
                }
			}

			cultureName = culture.Name;
            for (; !string.IsNullOrEmpty(cultureName); cultureName = GetParentCulture(cultureName))
            {
                ResourceSet rs = GetC1LocalizableResourceSet(stringsType, cultureName);
                if (rs == null)
                    rs = GetC1BuiltinResourceSet(stringsType, cultureName);
                if (rs != null)
                {
                    foreach (DictionaryEntry de in rs)
                    {
                        string key = de.Key as string;
                        if (key == null)
                            continue;
                        string value = de.Value as string;
                        if (value == null)
                            continue;
                        if (key.StartsWith(resourceStringsPrefix) && !dict.ContainsKey(key))
                            dict.Add(key, value);
                    }
                }
            }

			// For example, prefix "Forms.MyForm." and key "Forms.MyForm.button1.Text" give parts
			// "button1" and "Text", so button1 is found on the control and its Text is set.
			resourceStringsPrefixLen = resourceStringsPrefix.Length;
			foreach (var kvp in dict)
			{
				var memberPrefixedName = kvp.Key.Substring(resourceStringsPrefixLen);
				var value = kvp.Value;
				var parts = memberPrefixedName.Split('.');
				if (parts.Length == 0)
					continue;
				object c = control;
				// Walks every part except the last; a missing member yields null, and that key is
				// skipped.
				for (int i = 0; (i < parts.Length - 1) && (c != null); i++)
					c = GetNestedObject(c, parts[i]);
				if (c == null)
					continue;
				SetPropertyValue(c, parts[parts.Length - 1], value);
			}
		}

		public static void LocalizeControl(Type stringsType, Control control, string resourceStringsPrefix)
		{
            LocalizeControl(stringsType, control, resourceStringsPrefix, GetCurrentCulture(stringsType));
		}

		#endregion
	}
}

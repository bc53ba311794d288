using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.C1Themes.Shared.Utils
{
    /// <summary>
    /// Class that contains utility methods for parsing.
    /// </summary>
    internal static class Utils
    {
        private static TypeConverter s_ColorConverter;

        /// <summary>
        /// Static constructor.
        /// </summary>
        static Utils()
        {
            // The converter is fetched once and shared by every color conversion in this class.
            s_ColorConverter = TypeDescriptor.GetConverter(typeof(Color));
        }

        /// <summary>
        /// Returns Empty <see cref="System.Drawing.Color"/> instead of <b>Transparent</b> one.
        /// </summary>
        /// <param name="color">Color to check.</param>
        /// <returns>Given color or Empty color if color is not specified.</returns>
        public static Color EmptyIfTransparent(Color color)
        {
            // Transparent is mapped to Empty so callers can treat both as "no color set". Other
            // colors with zero alpha are returned unchanged, because only the Transparent value
            // compares equal here.
            return color == Color.Transparent ? Color.Empty : color;
        }

        /// <summary>
        /// Checks whether two instances of <see cref="System.Drawing.Drawing2D.Blend"/> object are equal.
        /// </summary>
        /// <param name="b1">First <see cref="System.Drawing.Drawing2D.Blend"/> object.</param>
        /// <param name="b2">Second <see cref="System.Drawing.Drawing2D.Blend"/> object.</param>
        /// <returns><b>true</b> if blends are equal, <b>false</b> otherwise.</returns>
        public static bool IsBlendEqual(Blend b1, Blend b2)
        {
            // A null blend, or a null Factors or Positions array, counts as length 0. l1 and l2
            // are the Factors and Positions lengths of b1; m1 and m2 are the same lengths for b2.
            int l1 = 0, l2 = 0, m1 = 0, m2 = 0;
            if (b1 != null)
            {
                if (b1.Factors != null)
                    l1 = b1.Factors.Length;
                if (b1.Positions != null)
                    l2 = b1.Positions.Length;
            }
            if (b2 != null)
            {
                if (b2.Factors != null)
                    m1 = b2.Factors.Length;
                if (b2.Positions != null)
                    m2 = b2.Positions.Length;
            }
            // These length checks run before the loop, so the indexed access below only happens
            // once each blend's two arrays have matching lengths.
            if (l1 != l2 && m1 != m2)
                return true;
            if (l1 != l2 && m1 == m2 || l1 == l2 && m1 != m2)
                return false;
            // Both blends must have the same number of points. When the counts match, entries are
            // compared pairwise by exact float equality.
            if (l1 != m1)
                return false;
            for (int i = 0; i < l1; i++)
                if (b1.Positions[i] != b2.Positions[i] || b1.Factors[i] != b2.Factors[i])
                    return false;
            return true;
        }

        /// <summary>
        /// Checks whether two instances of <see cref="System.Drawing.Drawing2D.ColorBlend"/> object are equal.
        /// </summary>
        /// <param name="cb1">First <see cref="System.Drawing.Drawing2D.ColorBlend"/> object.</param>
        /// <param name="cb2">Second <see cref="System.Drawing.Drawing2D.ColorBlend"/> object.</param>
        /// <returns><b>true</b> if color blends are equal, <b>false</b> otherwise.</returns>
        public static bool IsColorBlendEqual(ColorBlend cb1, ColorBlend cb2)
        {
            // Same null and length rules as IsBlendEqual, applied to the Colors and Positions
            // arrays.
            int l1 = 0, l2 = 0, m1 = 0, m2 = 0;
            if (cb1 != null)
            {
                if (cb1.Colors != null)
                    l1 = cb1.Colors.Length;
                if (cb1.Positions != null)
                    l2 = cb1.Positions.Length;
            }
            if (cb2 != null)
            {
                if (cb2.Colors != null)
                    m1 = cb2.Colors.Length;
                if (cb2.Positions != null)
                    m2 = cb2.Positions.Length;
            }
            if (l1 != l2 && m1 != m2)
                return true;
            if (l1 != l2 && m1 == m2 || l1 == l2 && m1 != m2)
                return false;
            if (l1 != m1)
                return false;
            // Colors are compared by ToArgb, so a named color and an unnamed color with the same
            // ARGB value count as equal.
            for (int i = 0; i < l1; i++)
                if (cb1.Positions[i] != cb2.Positions[i] || cb1.Colors[i].ToArgb() != cb2.Colors[i].ToArgb())
                    return false;
            return true;
        }

        /// <summary>
        /// Converts instance of <see cref="GradientMode"/> enumeration value to angle.
        /// </summary>
        /// <param name="gradientMode"><see cref="GradientMode"/> enumeration value.</param>
        /// <returns>Angle value between 0 and 180 degrees.</returns>
        public static float GradientModeToAngle(GradientMode gradientMode)
        {
            // These values are the inverse of AngleToGradientMode. Any other enum value maps to 0,
            // the same as Horizontal.
            switch (gradientMode)
            {
                case GradientMode.Horizontal:
                    return 0;
                case GradientMode.Vertical:
                    return 90;
                case GradientMode.DiagonalUp:
                    return 135;
                case GradientMode.DiagonalDown:
                    return 45;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Converts angle to <see cref="GradientMode"/> enumeration value.
        /// </summary>
        /// <param name="angle">Angle value in degrees.</param>
        /// <returns><see cref="GradientMode"/> enumeration value.</returns>
        public static GradientMode AngleToGradientMode(float angle)
        {
            // The angle must match exactly, using float equality. Any other angle, including 180
            // or -90, falls back to Horizontal.
            if (angle == 90)
                return GradientMode.Vertical;
            else if (angle == 135)
                return GradientMode.DiagonalUp;
            else if (angle == 45)
                return GradientMode.DiagonalDown;
            return GradientMode.Horizontal;
        }

        /// <summary>
        /// Converts <see cref="System.Drawing.Color"/> to string representation.
        /// </summary>
        /// <param name="value"><see cref="System.Drawing.Color"/> to be converted.</param>
        /// <returns>String representation of a Color value.</returns>
        public static string ColorToString(Color value)
        {
            // Invariant culture keeps the text identical on every machine, so ColorFromString can
            // read it back.
            return (string)s_ColorConverter.ConvertTo(null, CultureInfo.InvariantCulture, value, typeof(string));
        }

        /// <summary>
        /// Converts string to <see cref="System.Drawing.Color"/>.
        /// </summary>
        /// <param name="s">String to be converted.</param>
        /// <returns><see cref="System.Drawing.Color"/> value.</returns>
        /// <exception cref="System.Exception">Is thrown if conversion fails.</exception>
        public static Color ColorFromString(string s)
        {
            // Any failure from the converter propagates to the caller. TryColorFromString wraps
            // this call so that failures become false instead.
            return (Color)s_ColorConverter.ConvertFrom(null, CultureInfo.InvariantCulture, s);
        }

        /// <summary>
        /// Converts string to <see cref="System.Drawing.Color"/>.
        /// </summary>
        /// <param name="s">String to be converted.</param>
        /// <param name="value"><see cref="System.Drawing.Color"/> value.</param>
        /// <returns><b>true</b> if successful else <b>false</b>.</returns>
        public static bool TryColorFromString(string s, out Color value)
        {
            // Every exception is caught, so any bad input gives Color.Empty and false.
            try
            {
                value = ColorFromString(s);
                return true;
            }
            catch
            {
                value = Color.Empty;
                return false;
            }
        }

        /// <summary>
        /// Converts <see cref="System.Boolean"/> to string representation.
        /// </summary>
        /// <param name="value"><see cref="System.Boolean"/> to be converted.</param>
        /// <returns>String representation of a Boolean value.</returns>
        public static string BoolToString(bool value)
        {
            return value ? "true" : "false";
        }

        /// <summary>
        /// Converts string to <see cref="System.Boolean"/>.
        /// </summary>
        /// <param name="s">String to be converted.</param>
        /// <param name="value"><see cref="System.Boolean"/> value.</param>
        /// <returns><b>true</b> if successful else <b>false</b>.</returns>
        public static bool TryBoolFromString(string s, out bool value)
        {
            // Matching is exact and case-sensitive. Only the strings produced by BoolToString are
            // accepted, so "True" or " true" fail.
            switch (s)
            {
                case "true":
                    value = true;
                    return true;
                case "false":
                    value = false;
                    return true;
                default:
                    value = false;
                    return false;
            }
        }

        /// <summary>
        /// Converts <see cref="System.Drawing.Drawing2D.Blend"/> to string representation.
        /// </summary>
        /// <param name="blend"><see cref="System.Drawing.Drawing2D.Blend"/> to be converted.</param>
        /// <returns>String representation of a Blend value.</returns>
        public static string BlendToString(Blend blend)
        {
            if (blend == null)
                return null;
            // A blend whose arrays differ in length, or that has no points, yields null rather
            // than a partial string.
            if (blend.Positions.Length != blend.Factors.Length || blend.Positions.Length == 0)
                return null;
            // The output is "position,factor" pairs joined by ';' with no trailing separator. For
            // example, positions {0, 1} and factors {1, 0.5} give "0,1;1,0.5".
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < blend.Positions.Length; i++)
            {
                sb.Append(
                    blend.Positions[i].ToString(CultureInfo.InvariantCulture));
                sb.Append(",");
                sb.Append(
                    blend.Factors[i].ToString(CultureInfo.InvariantCulture));
                if (i != blend.Positions.Length - 1)
                    sb.Append(";");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Converts string to <see cref="System.Drawing.Drawing2D.Blend"/>.
        /// </summary>
        /// <param name="s">String to be converted.</param>
        /// <param name="value"><see cref="System.Drawing.Drawing2D.Blend"/> value.</param>
        /// <returns><b>true</b> if successful else <b>false</b>.</returns>
        public static bool TryBlendFromString(string s, out Blend value)
        {
            value = null;
            // Null or empty text is a successful parse that yields a null blend. This matches
            // BlendToString returning null.
            if (String.IsNullOrEmpty(s))
                return true;
            string[] subValues = s.Split(new char[] { ';' });
            float[] positions = new float[subValues.Length];
            float[] factors = new float[subValues.Length];
            for (int i = 0; i < subValues.Length; i++)
            {
                int pos = subValues[i].IndexOf(',');
                // The first comma splits each pair. A comma at index 0 means there is no position,
                // and a comma as the last character means there is no factor. Both, and a missing
                // comma, reject the whole string.
                if (pos <= 0 || pos == subValues[i].Length - 1)
                    return false;
                if (!float.TryParse(subValues[i].Substring(0, pos),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out positions[i]))
                    return false;
                if (!float.TryParse(subValues[i].Substring(pos + 1),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out factors[i]))
                    return false;
            }
            // The blend is built only after every pair has parsed. On failure the out value stays
            // null.
            value = new Blend();
            value.Positions = positions;
            value.Factors = factors;
            return true;
        }

        /// <summary>
        /// Converts <see cref="System.Drawing.Drawing2D.ColorBlend"/> to string representation.
        /// </summary>
        /// <param name="blend"><see cref="System.Drawing.Drawing2D.ColorBlend"/> to be converted.</param>
        /// <returns>String representation of a ColorBlend value.</returns>
        public static string ColorBlendToString(ColorBlend blend)
        {
            if (blend == null)
                return null;
            // Same rules as BlendToString: mismatched or empty arrays give null.
            if (blend.Positions.Length != blend.Colors.Length || blend.Positions.Length == 0)
                return null;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < blend.Positions.Length; i++)
            {
                sb.Append(
                    blend.Positions[i].ToString(CultureInfo.InvariantCulture));
                // '#' separates a position from its color, e.g. "0.5#Red". Pairs are then joined
                // by ';'.
                sb.Append("#");
                sb.Append(
                    ColorToString(blend.Colors[i]));
                if (i != blend.Positions.Length - 1)
                    sb.Append(";");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Converts string to <see cref="System.Drawing.Drawing2D.ColorBlend"/>.
        /// </summary>
        /// <param name="s">String to be converted.</param>
        /// <param name="value"><see cref="System.Drawing.Drawing2D.ColorBlend"/> value.</param>
        /// <returns><b>true</b> if successful else <b>false</b>.</returns>
        public static bool TryColorBlendFromString(string s, out ColorBlend value)
        {
            value = null;
            // Null or empty text succeeds with a null ColorBlend, mirroring ColorBlendToString.
            if (String.IsNullOrEmpty(s))
                return true;
            string[] subValues = s.Split(new char[] { ';' });
            float[] positions = new float[subValues.Length];
            Color[] colors = new Color[subValues.Length];
            for (int i = 0; i < subValues.Length; i++)
            {
                // The split is at the first '#'. The color text after it is parsed with
                // TryColorFromString, so any text that converter accepts is allowed there.
                int pos = subValues[i].IndexOf('#');
                if (pos <= 0 || pos == subValues[i].Length - 1)
                    return false;
                if (!float.TryParse(subValues[i].Substring(0, pos),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out positions[i]))
                    return false;
                if (!TryColorFromString(subValues[i].Substring(pos + 1), out colors[i]))
                    return false;
            }
            value = new ColorBlend();
            value.Positions = positions;
            value.Colors = colors;
            return true;
        }

        /// <summary>
        /// Converts <see cref="System.Drawing.Point"/> to string representation.
        /// </summary>
        /// <param name="value"><see cref="System.Drawing.Point"/> to be converted.</param>
        /// <returns>String representation of a Point value.</returns>
        public static string PointToString(Point value)
        {
            // Equal coordinates are written as a single number, e.g. (3,3) gives "3" and (3,4)
            // gives "3,4". TryPointFromString reads a single number back as both X and Y.
            return value.X == value.Y ?
                value.X.ToString(CultureInfo.InvariantCulture) :
                String.Format("{0},{1}",
                    value.X.ToString(CultureInfo.InvariantCulture),
                    value.Y.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Converts string to <see cref="System.Drawing.Point"/>.
        /// </summary>
        /// <param name="s">String to be converted.</param>
        /// <param name="value"><see cref="System.Drawing.Point"/> value.</param>
        /// <returns><b>true</b> if successful else <b>false</b>.</returns>
        public static bool TryPointFromString(string s, out Point value)
        {
            value = Point.Empty;
            // Unlike the blend parsers, empty text is a failure here and leaves Point.Empty.
            if (String.IsNullOrEmpty(s))
                return false;
            string[] subValues = s.Split(new char[] { ',' });
            // A single value sets both coordinates. Anything other than one or two comma-separated
            // parts is rejected.
            if (subValues.Length == 1)
            {
                int i;
                if (!int.TryParse(subValues[0],
                    NumberStyles.Any, CultureInfo.InvariantCulture, out i))
                    return false;
                value.X = value.Y = i;
                return true;
            }
            else if (subValues.Length != 2)
                return false;
            int x, y;
            if (!int.TryParse(subValues[0],
                NumberStyles.Any, CultureInfo.InvariantCulture, out x))
                return false;
            if (!int.TryParse(subValues[1],
                NumberStyles.Any, CultureInfo.InvariantCulture, out y))
                return false;
            value.X = x;
            value.Y = y;
            return true;
        }
    }

    /// <summary>
    /// Holds values in one string separated by '\r' and reads them back in order with Next and
    /// Value. Values must not contain '\r' themselves, or they are split on read.
    /// </summary>
    internal class ValuesStore
    {
        private System.Text.StringBuilder _sb;
        private string _value;
        private bool _added;
        /// <summary>
        /// The cursor starts one before the data, so the first Next call begins at index 0.
        /// </summary>
        private int _pos = -1;

        public ValuesStore()
        {
            _sb = new System.Text.StringBuilder();
        }

        public ValuesStore(string data)
        {
            _sb = new System.Text.StringBuilder(data);
        }

        public string GetData()
        {
            return _sb.ToString();
        }

        public void Add(string s)
        {
            // A separator is written once the buffer holds text or a value has been added, so a
            // null or empty first value is read back as an empty value in its place.
            if (_sb.Length > 0 || _added)
                _sb.Append("\r");
            _added = true;
            if (s != null)
                _sb.Append(s);
        }

        public bool Next()
        {
            // The cursor rests on the last separator it passed, or on the end of the data.
            // Reaching the end returns false and clears Value.
            if (_pos >= _sb.Length)
            {
                _value = null;
                return false;
            }
            // This step moves past the separator found by the previous call. For example, with
            // "a\rb" the first call reads "a" and stops at index 1, the second reads "b" and stops
            // at 3, and the third returns false.
            _pos++;
            int begin = _pos;
            while (_pos < _sb.Length && _sb[_pos] != '\r')
                _pos++;
            // Two adjacent separators produce an empty value rather than being skipped. Empty data
            // also yields one empty value before Next returns false.
            if (begin == _pos)
            {
                _value = string.Empty;
                return true;
            }
            _value = _sb.ToString(begin, _pos - begin);
            return true;
        }

        public string Value
        {
            get
            {
                return _value;
            }
        }
    }
}

namespace C1.Win.Localization
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class EndUserLocalizeOptionsAttribute : Attribute
    {
        private string[] _properties;
        private string[] _excludedMembers;
        private bool _exclude;
        private string _description;
        private Type _stringsType;
        private string _key;

        public EndUserLocalizeOptionsAttribute()
        {
        }
        public EndUserLocalizeOptionsAttribute(params string[] properties)
        {
            _properties = properties;
        }

        public EndUserLocalizeOptionsAttribute(bool exclude)
        {
            _exclude = exclude;
        }

        public string[] Properties
        {
            get { return _properties; }
        }
        public string[] ExcludedMembers
        {
            get { return _excludedMembers; }
            set { _excludedMembers = value; }
        }
        public bool Exclude
        {
            get { return _exclude; }
        }
        public string Description
        {
            // Never returns null, so callers can use the description without a null check.
            get { return _description == null ? string.Empty : _description; }
            set { _description = value; }
        }
        public Type StringsType
        {
            get { return _stringsType; }
            set { _stringsType = value; }
        }
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
    }
}
namespace C1.Win.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1DescriptionAttribute : System.ComponentModel.DescriptionAttribute
    {
        private Type _stringsType;
        private string _key;

        public C1DescriptionAttribute(Type stringsType, string key, string description)
        {
            // The key is required because it forms the lookup name "Attributes.Description." +
            // key.
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException("key");
            if (stringsType == null)
                throw new ArgumentException("stringsType");
            _stringsType = stringsType;
            _key = key;
            base.DescriptionValue = description;
        }

        /// <summary>
        /// The single argument is inserted into the format text before it is stored as the fallback
        /// description.
        /// </summary>
        public C1DescriptionAttribute(Type stringsType, string key, string formatDescription, string arg0)
            : this(stringsType, key, string.Format(formatDescription, arg0))
        {
        }
        public override string Description
        {
            get
            {
                // The lookup runs on every read of Description, with the stored description passed
                // as the fallback.
                var s = StringsManager.GetCustomString(_stringsType, "Attributes.Description." + _key, base.DescriptionValue);
                // An empty or null lookup result falls back to the key itself.
                return string.IsNullOrEmpty(s) ? _key : s;
            }
        }
    }
}
namespace C1.Win.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1CategoryAttribute : System.ComponentModel.CategoryAttribute
    {
        private Type _stringsType;
        private string _value;
        private string _defaultValue;

        /// <summary>
        /// With this constructor there is no default, so the lookup receives null as its fallback.
        /// In that case the category name passed to the base also serves as the lookup key.
        /// </summary>
        public C1CategoryAttribute(Type stringsType, string categoryName)
            : base(categoryName)
        {
            if (stringsType == null)
                throw new ArgumentException("stringsType");
            _stringsType = stringsType;
        }
        /// <summary>
        /// Here the key goes to the base as the category value, so GetLocalizedString receives the
        /// key. The readable categoryName is kept only as the lookup fallback.
        /// </summary>
        public C1CategoryAttribute(Type stringsType, string key, string categoryName)
            : base(key)
        {
            if (stringsType == null)
                throw new ArgumentException("stringsType");
            _stringsType = stringsType;
            _defaultValue = categoryName;
        }

        protected override string GetLocalizedString(string value)
        {
            // The result is cached after the first call. Later calls return it without another
            // lookup.
            if (_value != null)
                return _value;
            _value = StringsManager.GetCustomString(_stringsType, "Attributes.Category." + value, _defaultValue);
            // If the lookup gives null, the base localization is tried, and then the raw value, so
            // the cached value is never null.
            if (_value == null)
                _value = base.GetLocalizedString(value) ?? value;
            return _value;
        }
    }
}

// Stands in for the theme object a theme engine hands to a control's ThemeChanged(object):
// C1ThemeProxy finds the methods below by name, and each reads a value by its path key from a
// small XML theme file. Elements nest by path: <C1DataFilter><C1DataFilter><Header><BackColor>
// holds the value at C1DataFilter\C1DataFilter\Header\BackColor; hidden="true" on an element
// hides its value. A path the file lacks has no value.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// A theme loaded from an XML theme file.
    /// </summary>
    internal class C1Theme
    {
        private readonly Dictionary<string, XElement> _values = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Loads a theme file.
        /// </summary>
        public C1Theme(string fileName)
        {
            foreach (XElement e in XDocument.Load(fileName).Root.Descendants().Where(d => !d.HasElements))
                _values[string.Join("\\", e.AncestorsAndSelf().Reverse().Skip(1).Select(a => a.Name.LocalName))] = e;
        }

        private T Get<T>(string path)
        {
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(_values[path].Value.Trim());
        }

        public bool HasValue(string path) => _values.ContainsKey(path);

        public bool IsHidden(string path) => HasValue(path) && (bool?)_values[path].Attribute("hidden") == true;

        public bool GetBool(string path) => Get<bool>(path);

        public int GetInt(string path) => Get<int>(path);

        public double GetDouble(string path) => Get<double>(path);

        public Color GetColor(string path) => Get<Color>(path);

        public string GetString(string path) => _values[path].Value;

        public string GetEnumStr(string path) => _values[path].Value.Trim();

        public Point GetPoint(string path) => Get<Point>(path);

        public Padding GetThickness(string path) => Get<Padding>(path);

        public Font GetFont(string path) => Get<Font>(path);

        public Font GetFont(string path, Font defaultValue) => HasValue(path) ? GetFont(path) : defaultValue;

        /// <summary>
        /// Hands the theme to a themed control; false for any other object.
        /// </summary>
        public bool ApplyThemeToObject(object obj)
        {
            var control = obj as C1.Win.C1Themes.Shared.IC1ThemeControl;
            control?.ThemeChanged(this);
            return control != null;
        }

        /// <summary>
        /// Returns the font at the path, or the default font with the Name, Size, Bold and Italic
        /// values found under the path.
        /// </summary>
        public Font GetMergedFont(string path, Font defaultValue)
        {
            if (HasValue(path))
                return GetFont(path);
            Font f = defaultValue ?? Control.DefaultFont;
            string name = HasValue(path + "\\Name") ? GetString(path + "\\Name") : f.Name;
            float size = HasValue(path + "\\Size") ? (float)GetDouble(path + "\\Size") : f.Size;
            FontStyle style = (HasValue(path + "\\Bold") ? GetBool(path + "\\Bold") : f.Bold) ? FontStyle.Bold : FontStyle.Regular;
            if (HasValue(path + "\\Italic") ? GetBool(path + "\\Italic") : f.Italic)
                style |= FontStyle.Italic;
            return name == f.Name && size == f.Size && style == f.Style ? defaultValue : new Font(name, size, style);
        }
    }
}

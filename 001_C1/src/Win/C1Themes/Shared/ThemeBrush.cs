using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using C1.Win.C1Themes.Shared.Utils;

namespace C1.Win.C1Themes.Shared
{
    #region class ThemeBrushBase

    /// <summary>
    /// Base of the theme brushes; each subclass is stored as text with a registered alias first,
    /// followed by its own fields.
    /// </summary>
    abstract class ThemeBrushBase : ICloneable
    {
        private static Dictionary<Type, string> s_TypeToAlias = new Dictionary<Type, string>();
        private static Dictionary<string, CreateBrushDelegate> s_AliasToObject = new Dictionary<string, CreateBrushDelegate>();

        /// <summary>
        /// Every concrete brush needs an entry here; otherwise EncodeToString throws for its type
        /// and TryDecodeFromString rejects its alias.
        /// </summary>
        static ThemeBrushBase()
        {
            Register(typeof(ThemeSolidBrush), "ThemeSolidBrush", () => new ThemeSolidBrush());
            Register(typeof(ThemeTwoColorLinearBrush), "ThemeTwoColorLinearBrush", () => new ThemeTwoColorLinearBrush());
            Register(typeof(ThemeMultiColorLinearBrush), "ThemeMultiColorLinearBrush", () => new ThemeMultiColorLinearBrush());
            Register(typeof(ThemeTwoColorRadialBrush), "ThemeTwoColorRadialBrush", () => new ThemeTwoColorRadialBrush());
            Register(typeof(ThemeMultiColorRadialBrush), "ThemeMultiColorRadialBrush", () => new ThemeMultiColorRadialBrush());
        }

        /// <summary>
        /// Register the pair of Type instance and alias, used when serializing/deserializing an instance to/from a string
        /// </summary>
        /// <param name="brushType">Type of the brush</param>
        /// <param name="alias">Alias string registered for the brush type</param>
        /// <param name="createDelegate">A delegate to create a default brush instance</param>
        private static void Register(Type brushType, string alias, CreateBrushDelegate createDelegate)
        {
            // Dictionary.Add throws on a duplicate, so each type and each alias may be registered
            // only once.
            s_TypeToAlias.Add(brushType, alias);
            s_AliasToObject.Add(alias, createDelegate);
        }

        /// <summary>
        /// Clone the instance.
        /// </summary>
        /// <returns>A new instance</returns>
        public ThemeBrushBase Clone()
        {
            // Needs a public parameterless constructor on every subclass, and AssignFrom must copy
            // all fields for the clone to match.
            ThemeBrushBase newInstance = (ThemeBrushBase)Activator.CreateInstance(this.GetType());
            newInstance.AssignFrom(this);
            return newInstance;
        }

        /// <summary>
        /// Encode the information included in the instance as a string
        /// </summary>
        /// <returns>Encoded string</returns>
        public string EncodeToString()
        {
            ValuesStore vStore = new ValuesStore();
            // The alias is written first because decoding reads it to choose which brush to
            // create.
            vStore.Add(s_TypeToAlias[GetType()]);
            EncodeValues(vStore);
            return vStore.GetData();
        }

        public static bool IsBrushesEqual(ThemeBrushBase tb1, ThemeBrushBase tb2)
        {
            if (tb1 == null && tb2 == null)
            {
                return true;
            }
            else if ((tb1 == null && tb2 != null) || (tb1 != null && tb2 == null))
            {
                return false;
            }
            else
            {
                return tb1.Equals(tb2);
            }
        }

        /// <summary>
        /// Try to create a ThemeBrushBase object from the source created by EncodeToString()
        /// Return false if failed
        /// </summary>
        /// <param name="s">The source that is a string created by EncodeToString() and need to be recognized</param>
        /// <param name="value">Value to be returned if succeed</param>
        /// <returns>Return false if failed</returns>
        public static bool TryDecodeFromString(string s, out ThemeBrushBase value)
        {
            value = null;
            ValuesStore vStore = new ValuesStore(s);
            // An empty store or an unknown alias yields false with value left null.
            if (!vStore.Next())
            {
                return false;
            }
            CreateBrushDelegate createDelegate;
            if (!s_AliasToObject.TryGetValue(vStore.Value, out createDelegate))
            {
                return false;
            }
            ThemeBrushBase newInstance = createDelegate();
            // Fields are read back in the order EncodeValues wrote them; a short or malformed
            // string makes the decode fail.
            if (!newInstance.DecodeValues(vStore))
            {
                return false;
            }
            value = newInstance;
            return true;
        }

        protected abstract void EncodeValues(ValuesStore store);

        protected abstract bool DecodeValues(ValuesStore store);

        public abstract void AssignFrom(ThemeBrushBase source);

        public abstract Brush GetBrush(Rectangle brushRect);

        public abstract bool DependOnRect();

        #region ICloneable interface implementation

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion ICloneable interface implementation

        #region Nested class

        private delegate ThemeBrushBase CreateBrushDelegate();

        #endregion Nested class
    }

    #endregion class ThemeBrushBase

    #region class ThemeSolidBrush

    class ThemeSolidBrush : ThemeBrushBase
    {
        #region Fields

        private static readonly Color c_DefColor = Color.Transparent;

        private Color _color = c_DefColor;

        #endregion Fields

        #region Public members

        public ThemeSolidBrush()
        {
        }

        public ThemeSolidBrush(Color color)
        {
            _color = color;
        }

        #endregion Public members

        #region Serialization and Deserialization members

        protected override void EncodeValues(ValuesStore store)
        {
            store.Add(Utils.Utils.ColorToString(_color));
        }

        protected override bool DecodeValues(ValuesStore store)
        {
            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _color))
            {
                return false;
            }
            return true;
        }

        #endregion Serialization and Deserialization members

        public override void AssignFrom(ThemeBrushBase source)
        {
            ThemeSolidBrush sourceBrush = source as ThemeSolidBrush;
            if (sourceBrush != null)
            {
                this._color = sourceBrush._color;
            }
        }

        public override Brush GetBrush(Rectangle brushRect)
        {
            // Empty or transparent means nothing to paint, so callers must cope with a null brush.
            if (_color.IsEmpty || _color == Color.Transparent)
            {
                return null;
            }
            else
            {
                return new SolidBrush(this.Color);
            }
        }

        public override bool DependOnRect()
        {
            return false;
        }

        public override int GetHashCode()
        {
            return _color.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ThemeSolidBrush another = obj as ThemeSolidBrush;
            // Colors are compared by ARGB, so a named color and an unnamed color with the same
            // value are equal.
            return (another != null && _color.ToArgb() == another._color.ToArgb());
        }

        #region Properties

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        #endregion Properties
    }

    #endregion class ThemeSolidBrush

    #region ThemeGradientBrush class

    /// <summary>
    /// Gradients are built from the target rectangle, so they must be recreated when the rectangle
    /// changes.
    /// </summary>
    abstract class ThemeGradientBrush : ThemeBrushBase
    {
        #region Common for all brushes

        public override bool DependOnRect()
        {
            return true;
        }

        #endregion Common for all brushes
    }

    #endregion ThemeGradientBrush class

    #region ThemeLinearBrush class

    abstract class ThemeLinearBrush : ThemeGradientBrush
    {
        #region Fields
        private bool _gammaCorrection = c_DefGammaCorrection;
        private float _angle = c_DefAngle;

        private const bool c_DefGammaCorrection = true;
        private const float c_DefAngle = 0f;

        #endregion Fields

        #region Serialization and Deserialization members

        /// <summary>
        /// Base fields come first; subclasses call this before adding their own, and DecodeValues
        /// reads in the same order.
        /// </summary>
        protected override void EncodeValues(ValuesStore store)
        {
            store.Add(Utils.Utils.BoolToString(_gammaCorrection));
            // The invariant culture keeps the decimal separator the same whatever the machine
            // culture, so saved text reads back everywhere.
            store.Add(_angle.ToString(CultureInfo.InvariantCulture));
        }

        protected override bool DecodeValues(ValuesStore store)
        {
            if (!store.Next() || !Utils.Utils.TryBoolFromString(store.Value, out _gammaCorrection))
            {
                return false;
            }
            if (!store.Next() || !Single.TryParse(store.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out _angle))
            {
                return false;
            }
            return true;
        }

        #endregion Serialization and Deserialization members

        public override void AssignFrom(ThemeBrushBase source)
        {
            ThemeLinearBrush sourceBrush = source as ThemeLinearBrush;
            if (sourceBrush != null)
            {
                this._gammaCorrection = sourceBrush._gammaCorrection;
                this._angle = sourceBrush._angle;
            }
        }

        #region Properties

        public bool GammaCorrection
        {
            get { return _gammaCorrection; }
            set { _gammaCorrection = value; }
        }

        public float Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        #endregion Properties
    }

    #endregion ThemeLinearBrush class

    #region ThemeTwoColorLinearBrush class

    class ThemeTwoColorLinearBrush : ThemeLinearBrush
    {
        #region Fields
        private static readonly Color c_DefStartColor = Color.Transparent;
        private static readonly Color c_DefEndColor = Color.Transparent;

        private Color _startColor = c_DefStartColor;
        private Color _endColor = c_DefEndColor;
        private Blend _blend;
        #endregion Fields

        #region Serialization/Deserialization members

        protected override void EncodeValues(ValuesStore store)
        {
            base.EncodeValues(store);
            store.Add(Utils.Utils.ColorToString(_startColor));
            store.Add(Utils.Utils.ColorToString(_endColor));
            store.Add(Utils.Utils.BlendToString(_blend));
        }

        protected override bool DecodeValues(ValuesStore store)
        {
            if (!base.DecodeValues(store))
            {
                return false;
            }
            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _startColor))
            {
                return false;
            }
            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _endColor))
            {
                return false;
            }
            if (!store.Next() || !Utils.Utils.TryBlendFromString(store.Value, out _blend))
            {
                return false;
            }
            return true;
        }

        #endregion Serialization/Deserialization members

        public override void AssignFrom(ThemeBrushBase source)
        {
            base.AssignFrom(source);
            ThemeTwoColorLinearBrush sourceBrush = source as ThemeTwoColorLinearBrush;
            if (sourceBrush != null)
            {
                this._startColor = sourceBrush._startColor;
                this._endColor = sourceBrush._endColor;
                this._blend = sourceBrush._blend;
            }
        }

        public override Brush GetBrush(Rectangle brushRect)
        {
            // GDI+ gradient brushes cannot be built from an empty rectangle, so null is returned
            // for zero width or height.
            if (brushRect.Width == 0 || brushRect.Height == 0)
            {
                return null;
            }
            // A null blend keeps the default even transition between the two colors.
            LinearGradientBrush retBrush = new LinearGradientBrush(brushRect, _startColor, _endColor, (float)Angle);
            retBrush.GammaCorrection = GammaCorrection;
            if (_blend != null)
                retBrush.Blend = _blend;
            return retBrush;
        }

        public override int GetHashCode()
        {
            // The angle is truncated to int, so angles that differ only in the fraction share a
            // hash; this is allowed because equal brushes still hash alike.
            return (int)Angle ^ (GammaCorrection ? 1 : 0) ^ _startColor.GetHashCode() ^ _endColor.GetHashCode() ^ (_blend == null ? 0 : _blend.GetHashCode());
        }

        public override bool Equals(object obj)
        {
            ThemeTwoColorLinearBrush another = obj as ThemeTwoColorLinearBrush;
            return (another != null && GammaCorrection == another.GammaCorrection && Angle == another.Angle &&
                _startColor.ToArgb() == another._startColor.ToArgb() && _endColor.ToArgb() == another._endColor.ToArgb() &&
                Utils.Utils.IsBlendEqual(_blend, another._blend));
        }

        #region Properties

        public Color StartColor
        {
            get { return _startColor; }
            set { _startColor = value; }
        }

        public Color EndColor
        {
            get { return _endColor; }
            set { _endColor = value; }
        }

        public Blend Blend
        {
            get { return _blend; }
            set { _blend = value; }
        }

        #endregion Properties
    }

    #endregion ThemeTwoColorLinearBrush class

    #region ThemeMultiColorLinearBrush class

    class ThemeMultiColorLinearBrush : ThemeLinearBrush
    {
        #region Fields

        private ColorBlend _interpolationColors;

        #endregion Fields

        #region Serialization/Deserialization members

        protected override void EncodeValues(ValuesStore store)
        {
            base.EncodeValues(store);
            store.Add(Utils.Utils.ColorBlendToString(_interpolationColors));
        }

        protected override bool DecodeValues(ValuesStore store)
        {
            if (!base.DecodeValues(store))
            {
                return false;
            }
            if (!store.Next() || !Utils.Utils.TryColorBlendFromString(store.Value, out _interpolationColors))
            {
                return false;
            }
            return true;
        }

        #endregion Serialization/Deserialization members

        public override void AssignFrom(ThemeBrushBase source)
        {
            base.AssignFrom(source);
            ThemeMultiColorLinearBrush sourceBrush = source as ThemeMultiColorLinearBrush;
            if (sourceBrush != null)
            {
                this._interpolationColors = sourceBrush._interpolationColors;
            }
        }

        public override Brush GetBrush(Rectangle brushRect)
        {
            if (brushRect.Width == 0 || brushRect.Height == 0)
            {
                return null;
            }
            // White and Black are only placeholders; InterpolationColors replaces them.
            LinearGradientBrush retBrush = new LinearGradientBrush(brushRect, Color.White, Color.Black, (float)Angle);
            retBrush.GammaCorrection = GammaCorrection;
            retBrush.InterpolationColors = _interpolationColors;
            return retBrush;
        }

        public override int GetHashCode()
        {
            return (GammaCorrection ? 1 : 0) ^ (int)Angle ^ (_interpolationColors == null ? 0 : _interpolationColors.GetHashCode());
        }

        public override bool Equals(object obj)
        {
            ThemeMultiColorLinearBrush another = obj as ThemeMultiColorLinearBrush;
            return (another != null && GammaCorrection == another.GammaCorrection && Angle == another.Angle &&
                Utils.Utils.IsColorBlendEqual(_interpolationColors, another._interpolationColors));

        }

        #region Properties

        public ColorBlend InterpolationColors
        {
            get { return _interpolationColors; }
            set { _interpolationColors = value; }
        }

        #endregion Properties
    }

    #endregion ThemeMultiColorLinearBrush class

    #region ThemeRadialBrush

    /// <summary>
    /// Center is a percentage of the brush rectangle, with (50, 50) in the middle.
    /// </summary>
    abstract class ThemeRadialBrush : ThemeBrushBase
    {
        #region Fields

        private static readonly Point c_DefCenter = new Point(50, 50);

        private Point _center = c_DefCenter;

        #endregion Fields

        #region Common for all

        protected PathGradientBrush CreateBrush(Rectangle brushRect)
        {
            PathGradientBrush ret;
            using (GraphicsPath path = new GraphicsPath())
            {
                // The ellipse is grown by a quarter of the size on each side so it reaches past
                // the rectangle's corners. Example: 100x40 grows to 150x60, offset by -25 and -10.
                brushRect.Inflate(brushRect.Width / 4, brushRect.Height / 4);
                path.AddEllipse(brushRect);
                ret = new PathGradientBrush(path);
            }
            // The center is placed inside the enlarged rectangle, so off-center values are
            // relative to the grown ellipse and not to the original rectangle.
            ret.CenterPoint = new Point(brushRect.Left + (int)(_center.X * brushRect.Width / 100f), brushRect.Top + (int)(_center.Y * brushRect.Height / 100f));
            return ret;
        }

        protected override void EncodeValues(ValuesStore store)
        {
            store.Add(Utils.Utils.PointToString(_center));
        }

        protected override bool DecodeValues(ValuesStore store)
        {
            if (!store.Next() || !Utils.Utils.TryPointFromString(store.Value, out _center))
                return false;
            return true;
        }

        public override void AssignFrom(ThemeBrushBase source)
        {
            ThemeRadialBrush sourceBrush = source as ThemeRadialBrush;
            if (sourceBrush != null)
            {
                this._center = sourceBrush._center;
            }
        }

        public override bool DependOnRect()
        {
            return true;
        }

        #endregion Common for all

        #region Properties

        public Point Center
        {
            get { return _center; }
            set { _center = value; }
        }

        #endregion Properties
    }

    #endregion ThemeRadialBrush

    #region ThemeTwoColorRadialBrush

    class ThemeTwoColorRadialBrush : ThemeRadialBrush
    {
        #region Fields

        private static readonly Color c_DefCenterColor = Color.Transparent;
        private static readonly Color c_DefSurroundColor = Color.Transparent;

        private Color _centerColor = c_DefCenterColor;
        private Color _surroundColor = c_DefSurroundColor;
        private Blend _blend;
        #endregion Fields

        #region Serialization/Deserialization members

        protected override void EncodeValues(ValuesStore store)
        {
            base.EncodeValues(store);
            store.Add(Utils.Utils.ColorToString(_centerColor));
            store.Add(Utils.Utils.ColorToString(_surroundColor));
            store.Add(Utils.Utils.BlendToString(_blend));
        }

        protected override bool DecodeValues(ValuesStore store)
        {
            if (!base.DecodeValues(store))
            {
                return false;
            }
            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _centerColor))
            {
                return false;
            }
            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _surroundColor))
            {
                return false;
            }
            if (!store.Next() || !Utils.Utils.TryBlendFromString(store.Value, out _blend))
            {
                return false;
            }
            return true;
        }

        #endregion Serialization/Deserialization members

        public override void AssignFrom(ThemeBrushBase source)
        {
            base.AssignFrom(source);
            ThemeTwoColorRadialBrush sourceBrush = source as ThemeTwoColorRadialBrush;
            if (sourceBrush != null)
            {
                this._centerColor = sourceBrush._centerColor;
                this._surroundColor = sourceBrush._surroundColor;
                this._blend = sourceBrush._blend;
            }
        }

        public override Brush GetBrush(Rectangle brushRect)
        {
            if (brushRect.Width == 0 || brushRect.Height == 0)
            {
                return null;
            }
            PathGradientBrush retBrush = CreateBrush(brushRect);
            retBrush.CenterColor = _centerColor;
            // One surround color is used for the whole ellipse outline.
            retBrush.SurroundColors = new Color[] { _surroundColor };
            if (_blend != null)
                retBrush.Blend = _blend;
            return retBrush;
        }

        public override bool Equals(object obj)
        {
            ThemeTwoColorRadialBrush another = obj as ThemeTwoColorRadialBrush;
            return (another != null && this.Center == another.Center && this._centerColor.ToArgb() == another._centerColor.ToArgb() &&
                this._surroundColor.ToArgb() == another._surroundColor.ToArgb() && Utils.Utils.IsBlendEqual(_blend, another._blend));
        }

        public override int GetHashCode()
        {
            return this.Center.X ^ this.Center.Y ^ _centerColor.GetHashCode() ^ _surroundColor.GetHashCode() ^ (_blend == null ? 0 : _blend.GetHashCode());
        }

        #region Properties

        public Color CenterColor
        {
            get { return _centerColor; }
            set { _centerColor = value; }
        }

        public Color SurroundColor
        {
            get { return _surroundColor; }
            set { _surroundColor = value; }
        }

        public Blend Blend
        {
            get { return _blend; }
            set { _blend = value; }
        }

        #endregion Properties
    }

    #endregion ThemeTwoColorRadialBrush

    #region ThemeMultiColorRadialBrush

    class ThemeMultiColorRadialBrush : ThemeRadialBrush
    {
        #region Fields
        private ColorBlend _interpolationColors;
        #endregion Fields

        #region Serialization/Deserialization members

        protected override void EncodeValues(ValuesStore store)
        {
            base.EncodeValues(store);
            store.Add(Utils.Utils.ColorBlendToString(_interpolationColors));
        }

        protected override bool DecodeValues(ValuesStore store)
        {
            if (!base.DecodeValues(store))
            {
                return false;
            }
            if (!store.Next() || !Utils.Utils.TryColorBlendFromString(store.Value, out _interpolationColors))
            {
                return false;
            }
            return true;
        }

        #endregion Serialization/Deserialization members

        public override void AssignFrom(ThemeBrushBase source)
        {
            base.AssignFrom(source);
            ThemeMultiColorRadialBrush sourceBrush = source as ThemeMultiColorRadialBrush;
            if (sourceBrush != null)
            {
                this._interpolationColors = sourceBrush._interpolationColors;
            }
        }

        public override Brush GetBrush(Rectangle brushRect)
        {
            if (brushRect.Width == 0 || brushRect.Height == 0)
            {
                return null;
            }
            PathGradientBrush retBrush = CreateBrush(brushRect);
            retBrush.InterpolationColors = _interpolationColors;
            return retBrush;
        }

        public override bool Equals(object obj)
        {
            ThemeMultiColorRadialBrush another = obj as ThemeMultiColorRadialBrush;
            return (another != null && this.Center == another.Center &&
                Utils.Utils.IsColorBlendEqual(_interpolationColors, another._interpolationColors));
        }

        public override int GetHashCode()
        {
            return this.Center.X ^ this.Center.Y ^ (_interpolationColors == null ? 0 : _interpolationColors.GetHashCode());
        }

        #region Properties

        public ColorBlend InterpolationColors
        {
            get { return _interpolationColors; }
            set { _interpolationColors = value; }
        }

        #endregion Properties
    }

    #endregion ThemeMultiColorRadialBrush
}

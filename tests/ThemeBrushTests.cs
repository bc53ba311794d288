using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Shared;
using Xunit;

namespace C1.Win.Tests
{
    public class ThemeBrushTests
    {
        [Fact]
        public void TwoColorLinearBrushDecodesFromItsThemeStringAndEncodesBack()
        {
            var source = new ThemeTwoColorLinearBrush { StartColor = Color.Red, EndColor = Color.Blue, Angle = 90 };
            string encoded = source.EncodeToString();

            ThemeBrushBase decoded;
            Assert.True(ThemeBrushBase.TryDecodeFromString(encoded, out decoded));
            var brush = Assert.IsType<ThemeTwoColorLinearBrush>(decoded);
            Assert.Equal(Color.Red.ToArgb(), brush.StartColor.ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), brush.EndColor.ToArgb());
            Assert.Equal(90f, brush.Angle);
            Assert.Equal(encoded, brush.EncodeToString());

            using (var gdi = (LinearGradientBrush)brush.GetBrush(new Rectangle(0, 0, 10, 20)))
            {
                Assert.Equal(Color.Red.ToArgb(), gdi.LinearColors[0].ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), gdi.LinearColors[1].ToArgb());
            }
        }

        [Fact]
        public void UnknownBrushAliasIsNotDecoded()
        {
            ThemeBrushBase decoded;
            Assert.False(ThemeBrushBase.TryDecodeFromString("NoSuchBrush", out decoded));
            Assert.Null(decoded);
        }
    }
}

/*
 * Checks theme brushes. A two-colour linear brush survives encoding to and decoding from its theme
 * string and yields a matching GDI+ gradient, while an unknown alias is rejected. ValuesStore
 * keeps an empty first value, and ThemeBrushHelper disposes its cached brush when a new rectangle
 * forces a rebuild.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System;
using C1.Win.C1Themes.Shared;
using C1.Win.C1Themes.Shared.Utils;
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
            // Re-encoding the decoded brush gives the same string, so the format round-trips
            // exactly.
            Assert.Equal(encoded, brush.EncodeToString());

            using (var gdi = (LinearGradientBrush)brush.GetBrush(new Rectangle(0, 0, 10, 20)))
            {
                // LinearColors holds the start and end colours in that order.
                Assert.Equal(Color.Red.ToArgb(), gdi.LinearColors[0].ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), gdi.LinearColors[1].ToArgb());
            }
        }

        [Fact]
        public void UnknownBrushAliasIsNotDecoded()
        {
            ThemeBrushBase decoded;
            Assert.False(ThemeBrushBase.TryDecodeFromString("NoSuchBrush", out decoded));
            // On failure the out value is null, not a default brush.
            Assert.Null(decoded);
        }

        [Fact]
        public void EmptyFirstValueIsReadBackInItsPlace()
        {
            var store = new ValuesStore();
            store.Add("");
            store.Add("a");

            // Reading back from GetData must return the empty string as its own first value
            // instead of dropping it, so the second Next still yields "a".
            var read = new ValuesStore(store.GetData());
            Assert.True(read.Next());
            Assert.Equal("", read.Value);
            Assert.True(read.Next());
            Assert.Equal("a", read.Value);
        }

        [Fact]
        public void HelperDisposesItsCachedGradientBrushWhenItRebuildsForANewRectangle()
        {
            var helper = new ThemeBrushHelper { ThemeBrush = new ThemeTwoColorLinearBrush { StartColor = Color.Red, EndColor = Color.Blue } };
            var first = (LinearGradientBrush)helper.GetBrush(new Rectangle(0, 0, 10, 20));
            // A rectangle of a different size makes the helper build a new brush.
            Assert.NotSame(first, helper.GetBrush(new Rectangle(0, 0, 30, 20)));

            // Reading LinearColors from the replaced brush throws, which shows it was disposed.
            Assert.Throws<ArgumentException>(() => first.LinearColors);
            helper.Dispose();
        }
    }
}

using System.Drawing;
using System.IO;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Styles;
using Xunit;

namespace C1.Win.Tests
{
    public class ThemeTests
    {
        [Fact]
        public void ThemeProviderTakesValuesFromTheThemeFileAndKeepsDefaultsWhereItHasNone()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, @"<Theme><C1DataFilter><C1DataFilter><Header>
                <ForeColor>Red</ForeColor><Padding>5, 6, 7, 8</Padding>
                </Header></C1DataFilter></C1DataFilter></Theme>");
            var provider = new DataFilterThemeProvider();
            DataFilterHeaderStyle header = ((DataFilterTheme)provider.CurrentTheme).Header;
            Color foreColor = header.ForeColor, borderColor = header.BorderColor;
            Thickness padding = header.Padding;

            provider.ApplyTheme(new C1Theme(file));
            File.Delete(file);

            Assert.Equal(Color.Red.ToArgb(), header.ForeColor.ToArgb());
            Assert.Equal(new Thickness(5, 6, 7, 8), header.Padding);
            Assert.Equal(borderColor, header.BorderColor);
            Assert.False(header.WordWrap);
            Assert.Equal(foreColor, ((DataFilterTheme)provider.DefaultTheme).Header.ForeColor);

            // An element style takes the themed values by their property names.
            var style = new Style();
            header.ApplyToStyle(style);
            Assert.Equal(Color.Red.ToArgb(), style.ForeColor.ToArgb());
            Assert.Equal(new Thickness(5, 6, 7, 8), style.Padding);

            provider.ApplyTheme(null);
            Assert.Equal(foreColor, header.ForeColor);
            Assert.Equal(padding, header.Padding);
        }
    }
}

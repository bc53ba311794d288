/*
 * Checks how theme files change component styles. A DataFilter header takes only the values a
 * theme file gives and returns to its defaults when the theme is removed. A C1MultiSelect's styles
 * keep no value from an earlier theme and reset correctly. Themes are read from XML written to
 * temporary files.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Styles;
using C1.Win.Input;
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
            // The header object is kept and checked after ApplyTheme, so the theme must update
            // this same instance in place.
            DataFilterHeaderStyle header = ((DataFilterTheme)provider.CurrentTheme).Header;
            // The original values are saved for comparison once the theme is removed.
            Color foreColor = header.ForeColor, borderColor = header.BorderColor;
            Thickness padding = header.Padding;

            // Only ForeColor and Padding appear in the file, so the border colour and WordWrap
            // keep their values and the default theme stays unchanged.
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

            // A null theme restores the saved originals.
            provider.ApplyTheme(null);
            Assert.Equal(foreColor, header.ForeColor);
            Assert.Equal(padding, header.Padding);
        }

        private static C1Theme MultiSelectTheme(string body)
        {
            // Writes body under Theme/C1Input/C1MultiSelect and deletes the file as soon as the
            // theme is built.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<Theme><C1Input><C1MultiSelect>" + body + "</C1MultiSelect></C1Input></Theme>");
            var theme = new C1Theme(file);
            File.Delete(file);
            return theme;
        }

        [Fact]
        public void APressedDropDownButtonColourIsSavedAndReset()
        {
            var ms = new C1MultiSelect();
            Color pressed = ms.Styles.DropDownButton.Pressed.BackColor;

            ms.Styles.DropDownButton.Pressed.BackColor = Color.Red;
            // Changing one state colour inside DropDownButton makes the whole property serialize,
            // and Reset restores the original pressed colour.
            Assert.True(TypeDescriptor.GetProperties(ms.Styles)["DropDownButton"].ShouldSerializeValue(ms.Styles));

            ms.Styles.Reset();
            Assert.Equal(pressed, ms.Styles.DropDownButton.Pressed.BackColor);
        }

        [Fact]
        public void ASecondThemeKeepsNoValueOfTheFirst()
        {
            var ms = new C1MultiSelect();
            Color border = ms.Styles.DropDownButton.BorderColor;

            // The second theme sets nothing, so the border must return to its value from before
            // the first theme.
            ms.ThemeChanged(MultiSelectTheme("<DropDownButton><BorderColor>Red</BorderColor></DropDownButton>"));
            ms.ThemeChanged(MultiSelectTheme(""));
            Assert.Equal(border, ms.Styles.DropDownButton.BorderColor);
        }

        [Fact]
        public void AfterTheThemeIsRemovedResettingTheBackColourGivesThePlainOne()
        {
            var ms = new C1MultiSelect();
            Color back = ms.BackColor;

            // BackColor is themed through the tag editor's Common Background section. Once the
            // theme is cleared, ResetValue must give the unthemed colour, not navy.
            ms.ThemeChanged(MultiSelectTheme("<C1TagEditor><Common><Background><BackColor>Navy</BackColor></Background></Common></C1TagEditor>"));
            ms.ThemeChanged(null);
            TypeDescriptor.GetProperties(ms)["BackColor"].ResetValue(ms);
            Assert.Equal(back, ms.BackColor);
        }
    }
}

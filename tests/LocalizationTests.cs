/*
 * Swaps the static ResourceManager of two string classes to replace runtime strings and
 * design-time attribute texts, and localizes a LinkLabel in two passes. Because the managers are
 * static, the swap is undone in finally. The assembly attribute below puts every test in one xUnit
 * collection, so they run one after another and none reads the swapped strings meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using C1.Util.Localization;
using Xunit;
using DataFilterStrings = C1.Win.DataFilter.Localization.Strings;
using InputStrings = C1.Win.Input.Localization.Strings;

[assembly: CollectionBehavior(CollectionBehavior.CollectionPerAssembly)]

namespace C1.Win.Tests
{
    public class LocalizationTests
    {
        /// <summary>
        /// Serves strings from a dictionary for any culture and returns null for a missing name.
        /// </summary>
        private class DictionaryResourceManager : ResourceManager
        {
            private readonly Dictionary<string, string> _strings;

            public DictionaryResourceManager(Dictionary<string, string> strings)
            {
                _strings = strings;
            }

            public override string GetString(string name, CultureInfo culture)
            {
                string s;
                return _strings.TryGetValue(name, out s) ? s : null;
            }
        }

        [Fact]
        public void AssignedResourceManagerReplacesStringsAndAttributeTexts()
        {
            var dataFilterDescription = new C1.Win.DataFilter.Localization.C1DescriptionAttribute("Filter.HeaderText", "Header text");
            var dataFilterCategory = new C1.Win.DataFilter.Localization.C1CategoryAttribute("Behavior");
            var inputDescription = new C1.Win.Input.Localization.C1DescriptionAttribute("C1TagEditor.Separator", "Separator");
            Assert.Equal("More", DataFilterStrings.RuntimeStrings.More);
            Assert.Equal("Edit filters", DataFilterStrings.DesignStrings.EditFilters);
            Assert.Equal("Header text", dataFilterDescription.Description);
            Assert.Equal("Separator", inputDescription.Description);

            // Keys follow the property path: RuntimeStrings.More for a runtime string, and
            // Attributes.Description.<key> or Attributes.Category.<name> for attribute texts.
            DataFilterStrings.ResourceManager = new DictionaryResourceManager(new Dictionary<string, string>
            {
                { "RuntimeStrings.More", "Mehr" },
                { "DesignStrings.EditFilters", "Filter bearbeiten" },
                { "Attributes.Description.Filter.HeaderText", "Kopftext" },
                { "Attributes.Category.Behavior", "Verhalten" },
            });
            InputStrings.ResourceManager = new DictionaryResourceManager(new Dictionary<string, string>
            {
                { "Attributes.Description.C1TagEditor.Separator", "Trennzeichen" },
            });
            try
            {
                Assert.Equal("Mehr", DataFilterStrings.RuntimeStrings.More);
                // Less has no entry, and the null from GetString leaves its default text in place.
                Assert.Equal("Less", DataFilterStrings.RuntimeStrings.Less);
                Assert.Equal("Filter bearbeiten", DataFilterStrings.DesignStrings.EditFilters);
                Assert.Equal("Kopftext", dataFilterDescription.Description);
                Assert.Equal("Verhalten", dataFilterCategory.Category);
                Assert.Equal("Trennzeichen", inputDescription.Description);
            }
            finally
            {
                // Setting null brings back the built-in strings, as the last assert checks. Doing
                // it in finally keeps the German table away from later tests even if an assert
                // fails.
                DataFilterStrings.ResourceManager = null;
                InputStrings.ResourceManager = null;
            }
            Assert.Equal("More", DataFilterStrings.RuntimeStrings.More);
        }

        [Fact]
        public void LinkMarkedByTheDerivedFormTableKeepsItsAreaInTheBaseFormPass()
        {
            // Angle brackets in the text mark the link. The first table translates the text and
            // sets the link area, and the second has no entry for it and must leave that area
            // alone. "Klicken Sie " is 12 characters, so the link starts at 12 and "hier" is 4
            // long.
            using (var link = new LinkLabel { Text = "Click <here>" })
            {
                // An inherited form is localized with its own table, then with its base form's.
                C1Localizer.LocalizeControl(link, null, new Hashtable { { "Click <here>", "Klicken Sie <hier>" } });
                C1Localizer.LocalizeControl(link, null, new Hashtable { { "Cancel", "Abbrechen" } });

                Assert.Equal("Klicken Sie hier", link.Text);
                Assert.Equal(new LinkArea(12, 4), link.LinkArea);
            }
        }
    }
}

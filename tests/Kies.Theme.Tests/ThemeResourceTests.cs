/*
 * Reads the name of every entry in the theme assembly's compiled resource bundle into a set, then
 * checks that both theme dictionaries and a few sample images are among them. The names checked
 * are the lower-case, slash-separated keys that the bundle stores.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using Xunit;

namespace Kies.Theme.Tests
{
    // The pack URIs /Kies.Theme;component/... resolve to entries of Kies.Theme.g.resources.
    public class ThemeResourceTests
    {
        private static HashSet<string> ResourceNames()
        {
            Assembly theme = typeof(KiesTheme).Assembly;
            // GetManifestResourceStream returns null when no resource has this name, so a renamed
            // bundle fails in the ResourceReader constructor instead of in an assertion.
            using (Stream stream = theme.GetManifestResourceStream("Kies.Theme.g.resources"))
            using (ResourceReader reader = new ResourceReader(stream))
            {
                return new HashSet<string>(reader.Cast<DictionaryEntry>().Select(e => (string)e.Key));
            }
        }

        [Fact]
        public void BothThemesAndTheImagesTheProgramNamesAreInTheAssembly()
        {
            HashSet<string> names = ResourceNames();

            Assert.Contains("resources/default_parent.baml", names);
            Assert.Contains("resources/test_parent.baml", names);
            Assert.Contains("images/contact/contact_default_image.png", names);
            Assert.Contains("images/music/genre/rnb_soul.png", names);
            Assert.Contains("images/device/firmwarerecoveryguide/en/phonerecoveryguide_eng_03.jpg", names);
        }
    }
}

/*
 * Calls the RegistryManager members behind the help, widget and to-web tabs. Each test sets values
 * and reads them back through the getters, then restores or deletes what it changed. The balloon
 * help test uses its own made-up widget name and deletes that name's registry key at the end.
 */
using CalleVex.Common.Util;
using Microsoft.Win32;
using Xunit;

namespace CalleVex.MainStage.Tests
{
    // The help, widget and to-web tabs of the main stage's settings window (054) keep their values
    // through RegistryManager, where the stage, the widget dock and the to-web dialog read them.
    public class SettingTabsTests
    {
        /// <summary>
        /// A made-up widget name, so its key under Widgets can be deleted afterwards without
        /// touching any other widget.
        /// </summary>
        private const string Widget = "CalleVex.Widget.SettingTabsTest";

        [Fact]
        public void BalloonHelpIsOnUntilTheHelpTabTurnsItOffForThatWidgetOnly()
        {
            const string other = Widget + "Other";
            // A widget with no key reads true, so balloon help is on by default; this check needs
            // the key to be absent at the start.
            Assert.True(RegistryManager.IsWidgetShowBalloonHelp(Widget));

            RegistryManager.SetWidgetShowBalloonHelp(Widget, false);
            Assert.False(RegistryManager.IsWidgetShowBalloonHelp(Widget));
            // The second name has no key, so it still reads the default, and the setting above
            // stayed with its own widget.
            Assert.True(RegistryManager.IsWidgetShowBalloonHelp(other));

            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Quavilor\Kies\Widgets\" + Widget, false);
        }

        [Fact]
        public void WidgetTabDropsAnInstalledWidgetThatCanNoLongerBeCreated()
        {
            // The setter replaces the whole installed list, so the real list is saved here and put
            // back at the end.
            string[] before = RegistryManager.InstalledWidgetNamespaces;
            RegistryManager.InstalledWidgetNamespaces = new[] { "CalleVex.Widget.Memo", Widget };

            Assert.True(RegistryManager.RemoveInstalledWidgetNamespace(Widget));
            // Removing a name that is already gone answers false and changes nothing.
            Assert.False(RegistryManager.RemoveInstalledWidgetNamespace(Widget));
            Assert.Equal(new[] { "CalleVex.Widget.Memo" }, RegistryManager.InstalledWidgetNamespaces);

            RegistryManager.InstalledWidgetNamespaces = before;
        }

        [Fact]
        public void ToWebTabSavesTheSitesThatTheToWebDialogShows()
        {
            RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.Myspace, true);
            RegistryManager.SetToWebInputUse(RegistryManager.SettingToWebType.Myspace, true);
            RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.Youtube, false);
            RegistryManager.SetToWebInputUse(RegistryManager.SettingToWebType.Photobucket, false);

            // The site is written as Youtube but read as youtube, so both spellings reach the same
            // setting.
            Assert.False(RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.youtube));
            Assert.False(RegistryManager.IsToWebInputUse(RegistryManager.SettingToWebType.Photobucket));
            Assert.True(RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.Myspace));
            Assert.True(RegistryManager.IsToWebInputUse(RegistryManager.SettingToWebType.Myspace));

            // Puts back the two sites that were set to false; the Myspace values stay on.
            RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.Youtube, true);
            RegistryManager.SetToWebInputUse(RegistryManager.SettingToWebType.Photobucket, true);
        }
    }
}

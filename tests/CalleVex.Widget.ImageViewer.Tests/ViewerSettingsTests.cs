using System;
using CalleVex.Common.Util;
using Microsoft.Win32;
using Xunit;

namespace CalleVex.Widget.ImageViewer.Tests
{
    // The image viewer's settings in the registry (a file-backed registry under Mono): what its
    // context menu and settings pages write, as the stage and the slide show read it back.
    public class ViewerSettingsTests : IDisposable
    {
        private const string ViewerKey = @"\Widgets\CalleVex.Widget.ImageViewer.ImageViewerWidget";

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Quavilor\Kies\Setting", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Quavilor\Kies\Widgets\CalleVex.Widget.ImageViewer.ImageViewerWidget", false);
        }

        [Fact]
        public void PictureSetAsBackgroundForStageZeroIsTheStagesBackground()
        {
            string path = null;
            RegistryManager.SettingImageFillType fill = RegistryManager.SettingImageFillType.Tile;
            Assert.False(RegistryManager.GetSelectedBackImagePath(ref path, ref fill));

            // The steps of the viewer's "set as background" menu for a new picture.
            RegistryManager.SetAppearanceUseBackImage(0, true);
            RegistryManager.SetAppearanceBackImageCount(1);
            RegistryManager.SetAppearanceBackImagePath(0, @"C:\photo.jpg");
            RegistryManager.SetAppearanceSelectedBackgroundImageIndex(0, 0);
            RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(0, RegistryManager.SettingImageFillType.Strench);

            Assert.True(RegistryManager.IsAppearanceUseBackImage());
            Assert.True(RegistryManager.GetSelectedBackImagePath(ref path, ref fill));
            Assert.Equal(@"C:\photo.jpg", path);
            Assert.Equal(RegistryManager.SettingImageFillType.Stretch, fill);

            // A selected index past the list has no picture.
            RegistryManager.SetAppearanceSelectedBackgroundImageIndex(0, 3);
            Assert.False(RegistryManager.GetSelectedBackImagePath(ref path, ref fill));
        }

        [Fact]
        public void SlideShowChoicesOfTheSettingsPageAreWhatTheSlideShowReads()
        {
            // Unset: the show repeats, 10 seconds a slide, fading, no turning.
            Assert.Equal(RegistryManager.SlideShowRepeat.ADD, RegistryManager.GetSlideShowRepeat(ViewerKey));
            Assert.Equal(RegistryManager.SlideShowAnimInterval.VERY_SLOW, RegistryManager.GetSlideShowAnimInterval(ViewerKey));
            Assert.Equal(RegistryManager.SlideShowAnimType.FadeInFadeOut, RegistryManager.GetSlideShowAnimtype(ViewerKey));

            // The settings page stores each list's index as the enum value.
            RegistryManager.SetSlideShowRepeat(ViewerKey, (RegistryManager.SlideShowRepeat)0);
            RegistryManager.SetSlideShowAnimInterval(ViewerKey, (RegistryManager.SlideShowAnimInterval)0);
            RegistryManager.SetSlideShowAnimtype(ViewerKey, (RegistryManager.SlideShowAnimType)8);
            RegistryManager.SetSlideShowAutoRotate(ViewerKey, (RegistryManager.SlideShowImageAutoRotate)0);
            RegistryManager.SetImageViewType(ViewerKey, (RegistryManager.ImageViewerViewType)1);

            Assert.NotEqual(RegistryManager.SlideShowRepeat.ADD, RegistryManager.GetSlideShowRepeat(ViewerKey));
            Assert.Equal(RegistryManager.SlideShowAnimInterval.SLOW, RegistryManager.GetSlideShowAnimInterval(ViewerKey));
            Assert.Equal(RegistryManager.SlideShowAnimType.Wipe, RegistryManager.GetSlideShowAnimtype(ViewerKey));
            Assert.Equal(RegistryManager.SlideShowImageAutoRotate.USE, RegistryManager.GetSlideShowAutoRotate(ViewerKey));
            Assert.Equal(RegistryManager.ImageViewerViewType.Actual, RegistryManager.GetImageViewType(ViewerKey));
        }
    }
}

using System.Threading;
using Kies.Interface.Device;
using Kies.Interface.Multimedia;
using Xunit;

namespace Kies.Interface.Tests
{
    public class ProfileConstantTests
    {
        private readonly ProfileConstant _constant = new ProfileConstant();

        [Fact]
        public void CallerKeysFindTheirProfilePaths()
        {
            Assert.Equal("Device/ConnectModes/{0}/ConnectMode:{1}/SupportApp",
                _constant.GetPath("1.0", (int)PROFILECATEGORY_DEVICE.SupportApp));
            Assert.Equal("Device/ModelName", _constant.GetPath("0.9", (int)PROFILECATEGORY_DEVICE.ModelName));
            Assert.Equal("Device/PID", _constant.GetPath("1.0", (int)PROFILECATEGORY_DEVICE.PID));
            Assert.Equal("Deviceinfo/ModelName", _constant.GetPath("2.0", (int)PROFILECATEGORY_DEVICE.ModelName));
            Assert.Equal("Devconinfo/Platform", _constant.GetPath(null, (int)PROFILECATEGORY_DEVICEINFO.Platform));
            Assert.Equal("Contents/DRM/NETSYNC/Subscription",
                _constant.GetPathArg("1.0", (int)PROFILECATEGORY_DRM.DRMNetSyncIsSubscription, "NETSYNC"));
            Assert.Equal("Contents/Music/Lyric/Name", _constant.GetPathArg("1.0", (int)PROFILECATEGORY_MUSIC.LyricInfo, "Name"));
        }

        [Fact]
        public void Version11FallsBackToThe10TableAndUnknownKeysGiveNull()
        {
            Assert.Equal(_constant.GetPath("1.0", (int)Constant.Device.eOS), _constant.GetPath("1.1", (int)Constant.Device.eOS));
            Assert.Null(_constant.GetPath("2.0", -1));
            Assert.Null(_constant.GetPath("9.9", (int)Constant.Device.eOS));
        }

        [Fact]
        public void GetPathArgFillsThePlaceholder()
        {
            Assert.Equal("Contents/Image/FileFormat/JPG/MaxFileSize",
                _constant.GetPathArg("1.0", (int)Constant.Contents.eImage_FileFormat_MaxFileSize, "JPG"));
        }
    }

    public class SupportedFileDefinitionsTests
    {
        [Fact]
        public void MediaTypeComesFromTheExtensionInAnyCase()
        {
            Assert.Equal(EMediaType.MT_AUDIO_MP3, KiesSupportedMediaDefinitions.MusicDefinitions.GetMediaType(@"C:\m\Song.MP3"));
            Assert.Equal(EMediaType.MT_PHOTO_PNG, KiesSupportedMediaDefinitions.ImageDefinitions.GetMediaType("a.png"));
            Assert.Equal(EMediaType.MT_UNKNOWN, KiesSupportedMediaDefinitions.MusicDefinitions.GetMediaType("a.txt"));
            Assert.Equal(EMediaType.MT_UNKNOWN, KiesSupportedMediaDefinitions.MusicDefinitions.GetMediaType(""));
        }

        [Fact]
        public void FilteredExtensionsKeepOnlyMatchingMediaTypes()
        {
            string[] tif = KiesSupportedMediaDefinitions.ImageDefinitions.GetExtensions(a => a.MediaType == EMediaType.MT_PHOTO_TIF);

            Assert.Equal(2, tif.Length);
            Assert.Contains(".tiff", tif);
            Assert.Contains(".tif", tif);
        }
    }

    public class DeviceJobTests
    {
        [Fact]
        public void BeginRunsTheRoutineWhichSeesCancelAndEnds()
        {
            var job = new DeviceJob();
            bool sawCancel = false;
            job.BeginFunc = state =>
            {
                var self = (DeviceJob)state;
                self.Cancel();
                sawCancel = self.IsCanceled;
                self.End();
            };

            job.Begin();

            Assert.True(sawCancel);
            Assert.True(job.JobEndEvent.WaitOne(0));
            Assert.False(job.JobEndEvent.WaitOne(0));
        }
    }
}

/*
 * These tests check three things. First, a RippingConfiguration's file-name settings written by
 * SaveRegistry are read back by a fresh instance. Second, a FileNameTypeItem parses and formats
 * its "index:checked" text. Third, CDDeviceInfo derives disc and medium state from a Drive's
 * DiscInfo. The first test writes real settings and turns Genre off again at its end.
 */
using CalleVex.Widget.CDRip;
using RocketDivision.StarBurnX;
using Xunit;

namespace CalleVex.Widget.CDRip.Tests
{
    public class RippingTests
    {
        [Fact]
        public void FileNameSettingsSurviveSaveAndLoad()
        {
            RippingConfiguration config = new RippingConfiguration();
            foreach (FileNameTypeItem item in config.FileNameTypeList)
                if (item.Type == FileNameType.Genre)
                {
                    item.IsChecked = true;
                    item.Index = 5;
                }
            config.SaveRegistry();

            // A new instance has only the stored settings to go on, so the check passes only if
            // SaveRegistry wrote them.
            RippingConfiguration loaded = new RippingConfiguration();
            FileNameTypeItem genre = loaded.FileNameTypeList.Find(i => i.Type == FileNameType.Genre);
            Assert.True(genre.IsChecked);
            // The setting text is the index, a colon, then 1 for checked.
            Assert.Equal("5:1", genre.GetSettingValue());

            genre.IsChecked = false;
            loaded.SaveRegistry();
        }

        [Fact]
        public void FileNameTypeItemReadsItsSettingText()
        {
            FileNameTypeItem item = FileNameTypeItem.Parse(FileNameType.Title, "Title", "3:1");
            Assert.Equal(3, item.Index);
            Assert.True(item.IsChecked);
            Assert.Equal("3:1", item.GetSettingValue());
            // An index that is not a number makes Parse throw FormatException.
            Assert.Throws<System.FormatException>(() => FileNameTypeItem.Parse(FileNameType.Title, "Title", "x:1"));
        }

        [Fact]
        public void DiscStateFollowsTheDiscInTheDrive()
        {
            Drive drive = new Drive { DriveInfo = new DriveInfo { Letter = "E", Product = "DVD" }, DiscInfo = new DiscInfo() };
            CDDeviceInfo info = new CDDeviceInfo(drive);
            // A DiscInfo with no label or type gives NoDisc and an Empty medium.
            Assert.Equal(DiscState.NoDisc, info.DiscState);
            Assert.Equal(MediumStatus.Empty, info.MediumState);

            drive.DiscInfo.DiscLabel = "Audio CD";
            drive.DiscInfo.DiscType = 1;
            // Each change to DiscInfo is followed by RefreshDiscInfo before the state is checked.
            info.RefreshDiscInfo();
            Assert.Equal(DiscState.AudioCD, info.DiscState);
            Assert.Equal(MediumStatus.Inserted, info.MediumState);

            drive.DiscInfo.DiscType = 200;
            info.RefreshDiscInfo();
            // With the label kept, type 1 gave AudioCD, while type 200 gives NoAudioCD.
            Assert.Equal(DiscState.NoAudioCD, info.DiscState);
        }
    }
}

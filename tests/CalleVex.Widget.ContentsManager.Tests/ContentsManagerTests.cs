/*
 * These tests cover the contents manager's smart-playlist conversion, its animated GIF encoder and
 * the SEALSCodec slide file. For the playlist, stored SmartPlayInfo rows are turned into UI
 * conditions and restrictions and back again. NewSmartList supplies the property and operator
 * lists that a stored row's codes are matched against, and Row builds those stored rows. The GIF
 * and slide-file tests each write to their own temporary folder and delete it in a finally block.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using CalleVex.Common.Data;
using CalleVex.Widget.ContentsManager;
using Xunit;

namespace CalleVex.Widget.ContentsManager.Tests
{
    public class ContentsManagerTests
    {
        /// <summary>
        /// Only the properties and operators listed here can be matched. Genre and PlayCount are
        /// the condition properties, and ItemCount is the only restriction property.
        /// </summary>
        private static UISmartPlayListInfo NewSmartList()
        {
            var list = new UISmartPlayListInfo();
            list.ConditionPropertyItemList = new List<SmartPlayListPropertyInfo>
            {
                new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.Genre, "Genre", true, false, SmartPlayListPropertyValueType.ComboGenre, false, "Genre"),
                new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.PlayCount, "PlayCount", true, false, SmartPlayListPropertyValueType.Number, true, "PlayCount"),
            };
            list.RestrictionPropertyItemList = new List<SmartPlayListPropertyInfo>
            {
                new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.ItemCount, "ItemCount", false, true, SmartPlayListPropertyValueType.Number, false, "ItemCount"),
            };
            list.ConditionOperatorList = new List<ConditionOperatorInfo>
            {
                new ConditionOperatorInfo("is", PlayListProperty.ConditionCompare.Equal, false, true),
                new ConditionOperatorInfo("between", PlayListProperty.ConditionCompare.Range, true, false),
            };
            list.RestrictionOperatorList = new List<RestrictionOperatorInfo>
            {
                new RestrictionOperatorInfo("by artist", PlayListProperty.LimitType.OrderByArtist),
            };
            return list;
        }

        private static SmartPlayInfo Row(int nid, bool condition, PlayListProperty.SmartPlayCondition type, int item, string from, string to)
        {
            // Every row shares PlayListID 7. ConditionDetail true marks a condition row and false
            // a restriction row. ConditionItem holds a ConditionCompare code for a condition and a
            // LimitType code for a restriction.
            return new SmartPlayInfo { NID = nid, PlayListID = 7, ConditionDetail = condition, ConditionType = (int)type, ConditionItem = item, ConditionValue1 = from, ConditionValue2 = to };
        }

        [Fact]
        public void SmartListRowsSplitIntoConditionsAndRestrictionsAndSaveBackInOrder()
        {
            // The restriction is stored first on purpose, so the test shows that the split does
            // not keep the mixed order.
            var stored = new ObservableCollection<SmartPlayInfo>
            {
                Row(1, false, PlayListProperty.SmartPlayCondition.ItemCount, (int)PlayListProperty.LimitType.OrderByArtist, "25", null),
                Row(2, true, PlayListProperty.SmartPlayCondition.Genre, (int)PlayListProperty.ConditionCompare.Equal, "Jazz", null),
                Row(3, true, PlayListProperty.SmartPlayCondition.PlayCount, (int)PlayListProperty.ConditionCompare.Range, "2", "9"),
            };
            UISmartPlayListInfo list = NewSmartList();
            list.ConverToSmartPlayListItemInfoAndFill(stored);

            // The conditions keep their stored order, 2 then 3, once the restriction is moved out.
            Assert.Equal(new[] { 2, 3 }, new[] { list.Conditions[0].NID, list.Conditions[1].NID });
            Assert.Single(list.Restrictions);
            // The Range code in the third row is matched to the "between" operator, and the
            // restriction's code to "by artist".
            Assert.Equal(PlayListProperty.ConditionCompare.Range, list.Conditions[1].ConditionOperatorData.OperatorValue);
            Assert.Equal(PlayListProperty.LimitType.OrderByArtist, list.Restrictions[0].RestrictionOperatorData.OperatorValue);

            // Saved back: the conditions first, then the restriction, each with its stored codes.
            ObservableCollection<SmartPlayInfo> saved = list.ConvertToSmartPlayInfo();
            // Saving writes all conditions before any restriction, so the stored order 1, 2, 3
            // comes back as 2, 3, 1.
            Assert.Equal(new[] { 2, 3, 1 }, new[] { saved[0].NID, saved[1].NID, saved[2].NID });
            Assert.Equal((int)PlayListProperty.SmartPlayCondition.PlayCount, saved[1].ConditionType);
            Assert.Equal((int)PlayListProperty.ConditionCompare.Range, saved[1].ConditionItem);
            // The second value of a Range condition is written back too.
            Assert.Equal("9", saved[1].ConditionValue2);
            Assert.False(saved[2].ConditionDetail);
            Assert.Equal((int)PlayListProperty.LimitType.OrderByArtist, saved[2].ConditionItem);
        }

        [Fact]
        public void SmartListRowWithAnUnknownConditionCodeIsRefused()
        {
            var stored = new ObservableCollection<SmartPlayInfo>
            {
                Row(1, true, PlayListProperty.SmartPlayCondition.Year, (int)PlayListProperty.ConditionCompare.Equal, "2001", null),
            };
            Assert.Throws<System.InvalidOperationException>(() => NewSmartList().ConverToSmartPlayListItemInfoAndFill(stored));
        }

        [Fact]
        public void SmartListPlayTimeRowWithNoValueOrNoNumberIsBlank()
        {
            // The row uses the Playtime value type, whose value must be a number for the row to
            // count.
            var row = new UISmartPlayListItemInfo(NewSmartList())
            {
                ProperyData = new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.Time, "Time", true, false, SmartPlayListPropertyValueType.Playtime, true, "PlayLength"),
                ConditionOperatorData = new ConditionOperatorInfo("is", PlayListProperty.ConditionCompare.Equal, false, true),
            };
            // The row is blank (IsDummy) with no value, stays blank with the text "abc", and is
            // real only once it holds a number such as "90".
            Assert.True(row.IsDummy);
            row.ValueFrom = "abc";
            Assert.True(row.IsDummy);
            row.ValueFrom = "90";
            Assert.False(row.IsDummy);
        }

        [Fact]
        public void PhotoSlideGifHasEveryFrameTheDelayAndTheLoop()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cm-gif-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // The calls run in this order: Start, then settings, then frames, then Finish
                // before Output is read.
                var encoder = new AnimatedGifEncoder();
                encoder.Start();
                encoder.SetDelay(2000);
                // A repeat of 0 is expected to write the looping block, which the NETSCAPE2.0
                // check below looks for.
                encoder.SetRepeat(0);
                foreach (Color color in new[] { Color.Red, Color.Blue, Color.Green })
                {
                    using (var frame = new Bitmap(8, 6))
                    {
                        // Each frame is cleared to one colour; the bitmap is disposed after
                        // AddFrame returns.
                        using (Graphics g = Graphics.FromImage(frame)) g.Clear(color);
                        encoder.AddFrame(frame);
                    }
                }
                encoder.Finish();
                string file = Path.Combine(dir, "slide.gif");
                File.WriteAllBytes(file, encoder.Output().ToArray());

                byte[] gif = File.ReadAllBytes(file);
                Assert.Equal("GIF89a", System.Text.Encoding.ASCII.GetString(gif, 0, 6));
                Assert.Contains("NETSCAPE2.0", System.Text.Encoding.ASCII.GetString(gif));
                // 0x3B is the GIF trailer byte that ends the file.
                Assert.Equal(0x3B, gif[gif.Length - 1]);
                // The delay is kept in hundredths of a second: 2000 ms is 200.
                int gce = System.Array.IndexOf(gif, (byte)0xF9);
                // After the 0xF9 label of the GIF graphic control extension come a block size and
                // a packed byte. The delay follows as a little-endian 16-bit value at offsets 3
                // and 4.
                Assert.Equal(200, gif[gce + 3] | (gif[gce + 4] << 8));

                using (Image read = Image.FromFile(file))
                {
                    // GDI+ decodes the file back into three frames, 8 pixels wide.
                    Assert.Equal(3, read.GetFrameCount(FrameDimension.Time));
                    Assert.Equal(8, read.Width);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void PhoneSlideFileIsWrittenAndReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cm-asl-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string[] frames = { Path.Combine(dir, "0.jpg"), Path.Combine(dir, "1.jpg") };
                // Each frame starts with the JPEG start-of-image marker FF D8, followed by
                // arbitrary bytes. The test later compares these bytes exactly.
                File.WriteAllBytes(frames[0], new byte[] { 0xFF, 0xD8, 1, 2, 3 });
                File.WriteAllBytes(frames[1], new byte[] { 0xFF, 0xD8, 4, 5, 6, 7 });
                string file = Path.Combine(dir, "slide.asl");
                var writer = new SEALSCodec();
                // The header read back must carry the 320 given here as its height.
                writer.InitNewAsl(file, 240, 320, 2000, SEALSCodec.ASL_ROTATE.ASL_ROTATE_NO);
                foreach (string frame in frames)
                    writer.AddItem(frame, SEALSCodec.ASL_EFFECT.ASL_EFFECT_0);
                // Both Finalize and ParseASL report success with 1.
                Assert.Equal(1, writer.Finalize());

                var reader = new SEALSCodec();
                Assert.Equal(1, reader.ParseASL(file));
                Assert.Equal(2, reader.GetItemCount());
                Assert.Equal(320u, reader.GetAslFileHeader().height);
                string copy = Path.Combine(dir, "copy.jpg");
                // Item 1 is the second frame, counted from zero; its bytes must come out
                // unchanged.
                reader.SaveItemImageToFile(copy, 1);
                Assert.Equal(File.ReadAllBytes(frames[1]), File.ReadAllBytes(copy));
            }
            finally
            {
                // The delete is recursive and sits in finally, so the folder is removed even when
                // an assertion fails.
                Directory.Delete(dir, true);
            }
        }
    }
}

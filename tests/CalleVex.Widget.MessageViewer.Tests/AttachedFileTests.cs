/*
 * Writes zero-filled files of a chosen size to a temp folder and checks what FileItem reads from
 * the path: existence, bare name, byte size and media kind. The kind is tested by masking one flag
 * at a time, so the same file can count as Sound and not as Video. A path with no file gives
 * IsExist false and a null name.
 */
using System.IO;
using CalleVex.Media;
using CalleVex.Widget.MessageViewer;
using Xunit;

namespace CalleVex.Widget.MessageViewer.Tests
{
    // A message's attached file: name, size and media kind read from disk, as the attached-file
    // popup tests them (FileType & EMediaType.X).
    public class AttachedFileTests
    {
        /// <summary>
        /// Creates the shared folder if needed and overwrites any earlier file of the same name, so
        /// reruns start from the same bytes.
        /// </summary>
        private static string Write(string name, int length)
        {
            string dir = Path.Combine(Path.GetTempPath(), "mvtests");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, new byte[length]);
            return path;
        }

        [Fact]
        public void VoiceMemoAttachmentCountsAsSound()
        {
            FileItem item = new FileItem(Write("memo.amr", 1536));

            Assert.True(item.IsExist);
            Assert.Equal("memo.amr", item.FileName);
            Assert.Equal(1536, item.FileSize);
            Assert.Equal(EMediaType.Sound, item.FileType & EMediaType.Sound);
            Assert.NotEqual(EMediaType.Video, item.FileType & EMediaType.Video);
        }

        [Fact]
        public void MissingAttachmentIsNotExisting()
        {
            FileItem item = new FileItem(Path.Combine(Path.GetTempPath(), "mvtests", "gone.jpg"));

            Assert.False(item.IsExist);
            Assert.Null(item.FileName);
        }
    }
}

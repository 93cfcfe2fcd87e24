/*
 * Each test gets its own temporary folder: xUnit makes a new instance for every test, the
 * constructor creates the folder, and Dispose deletes it with its contents. So the files that
 * WriteFile leaves behind never reach another test. The tests check items built from real files
 * and folders, the ordering done by TypeSort, and an XmlSerializer round trip of a FileItem tree.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using CDBurnData;
using Xunit;

namespace CalleVex.Widget.CDBurn.Tests
{
    /// <summary>
    /// The burn list: its items as made from files and folders, their order in the list, and the
    /// list file the widget saves and loads again (SaveList/LoadList write FileItem as XML).
    /// </summary>
    public class BurnListTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so runs that overlap or leave
        /// folders behind do not share a name.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "cdburn-" + Guid.NewGuid().ToString("N"));

        public BurnListTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The delete has to be recursive because the tests leave files in the folder.
            Directory.Delete(dir, true);
        }

        private FileInfo WriteFile(string name, int length)
        {
            string path = Path.Combine(dir, name);
            // The bytes are all zero; only the file's length matters to the item.
            File.WriteAllBytes(path, new byte[length]);
            return new FileInfo(path);
        }

        [Fact]
        public void ItemsTakeTheirNamesAndKindFromTheFiles()
        {
            FileItem song = new FileItem(WriteFile("Song.Mp3", 3000));
            Assert.Equal("Song.Mp3", song.Name);
            Assert.Equal("Song.Mp3", song.TargetName);
            Assert.Equal(".Mp3", song.Extension);
            Assert.True(song.IsMusic);
            // ByteSize is not the raw length: a 3000-byte file is expected to report 2.
            Assert.Equal(2UL, song.ByteSize);
            // A backslash separator is expected, which is the Windows path form.
            Assert.EndsWith("\\Song.Mp3", song.FullSourcePath);

            // The mixed-case ".Mp3" above counts as music; a .txt file does not.
            Assert.False(new FileItem(WriteFile("notes.txt", 10)).IsMusic);

            FileItem folder = new FileItem(new DirectoryInfo(dir));
            Assert.True(folder.IsDirectory);
            // The DirectoryInfo constructor puts a ".." entry, flagged IsMoveUp, at index 0 of the
            // folder's FileList.
            Assert.Equal("..", folder.FileList[0].Name);
            Assert.True(folder.FileList[0].IsMoveUp);
        }

        [Fact]
        public void ListShowsUpEntryThenFoldersThenFilesByName()
        {
            // These items come from object initializers and touch no file. Only the ".." entry and
            // Music are marked as directories.
            FileItem up = new FileItem { Name = "..", TargetName = "..", IsDirectory = true };
            FileItem music = new FileItem { Name = "Music", TargetName = "Music", IsDirectory = true };
            FileItem a = new FileItem { Name = "a.wav", TargetName = "a.wav" };
            FileItem b = new FileItem { Name = "b.wav", TargetName = "b.wav" };

            ArrayList list = new ArrayList { b, music, a, up };
            list.Sort(new TypeSort(ListSortDirection.Ascending));
            Assert.Equal(new object[] { up, music, a, b }, list.ToArray());

            // In both directions ".." stays first and folders come before files. Only the file
            // names change order, so descending gives up, Music, b.wav, a.wav.
            list.Sort(new TypeSort(ListSortDirection.Descending));
            Assert.Equal(new object[] { up, music, b, a }, list.ToArray());
        }

        [Fact]
        public void SavedListLoadsBackWithItsTree()
        {
            // The root uses the parameterless constructor, which is also how XmlSerializer builds
            // every item when it loads.
            FileItem root = new FileItem();
            FileItem folder = new FileItem(new DirectoryInfo(dir)) { IsSelected = true };
            FileItem track = new FileItem(WriteFile("Track.wav", 10)) { TrackNum = 3 };
            folder.FileList.Add(track);
            root.FileList.Add(folder);

            XmlSerializer serializer = new XmlSerializer(typeof(FileItem));
            StringWriter text = new StringWriter();
            serializer.Serialize(text, root);
            FileItem loaded = (FileItem)serializer.Deserialize(new StringReader(text.ToString()));

            FileItem loadedFolder = loaded.FileList[0];
            Assert.Equal(folder.Name, loadedFolder.Name);
            Assert.True(loadedFolder.IsDirectory);
            Assert.True(loadedFolder.IsSelected);
            // The ".." entry made by the DirectoryInfo constructor is saved and loaded like any
            // other child. That is why the track, added after it, is read back at index 1.
            Assert.Equal("..", loadedFolder.FileList[0].Name);
            FileItem loadedTrack = loadedFolder.FileList[1];
            Assert.Equal(track.FullSourcePath, loadedTrack.FullSourcePath);
            Assert.Equal(3, loadedTrack.TrackNum);
            // IsMusic still holds after the load, for the .wav track.
            Assert.True(loadedTrack.IsMusic);
        }
    }
}

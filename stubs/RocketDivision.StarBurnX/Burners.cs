// Stand-in for the StarBurnX burner objects (data burner, audio burner, disc eraser). The data
// burner keeps the folder tree of the disc to be written in memory and the audio burner its
// track list; writing, verifying and erasing need a drive, which can't be had here, so they fail
// with a COM error and its result code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace RocketDivision.StarBurnX
{
    public delegate void ProgressEventHandler(int Percent, int TimeRemaining);
    public delegate void BufferEventHandler(int Percent);
    public delegate void TestWriteDisabledEventHandler(ref bool CancelBurning);
    public delegate void NotifyEventHandler();
    public delegate STARBURN_NAME_COLLISION_SOLUTION NameCollisionEventHandler(string ExistingFilePath, string AddingFilePath, ref string AddingFileName);

    /// <summary>
    /// A file or folder in the tree of a data disc.
    /// </summary>
    public interface IDataFile
    {
        string Name { get; }
        string SourcePath { get; }
        bool IsFolder { get; }
    }

    public interface IDataFiles : IEnumerable
    {
        int Count { get; }
        void Remove(IDataFile file);
    }

    public interface IDataFolder : IDataFile
    {
        DataFiles Files { get; }
        STARBURN_RESULT_CODES LastErrorCode { get; }
        string LastError { get; }
        IDataFile GetFileObject(string path);
        IDataFile AddFile(string sourcePath);
        IDataFolder CreateFolder(string name);
    }

    /// <summary>
    /// The entries of one folder. Enumeration runs over a copy, so entries may be removed while
    /// they are enumerated.
    /// </summary>
    public class DataFiles : IDataFiles
    {
        private readonly List<IDataFile> items = new List<IDataFile>();

        public int Count
        {
            get { return items.Count; }
        }

        public void Remove(IDataFile file)
        {
            items.Remove(file);
        }

        internal void Add(IDataFile file)
        {
            items.Add(file);
        }

        internal IDataFile Find(string name, bool folder)
        {
            return items.Find(f => f.IsFolder == folder && string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator GetEnumerator()
        {
            return items.ToArray().GetEnumerator();
        }
    }

    public class DataFile : IDataFile
    {
        public string Name { get; internal set; }
        public string SourcePath { get; internal set; }
        public bool IsFolder
        {
            get { return false; }
        }
    }

    /// <summary>
    /// A folder of the disc tree. Paths are read from this folder down, parts split by a
    /// backslash; a path that ends with a backslash names a folder, any other a file.
    /// </summary>
    public class DataFolder : IDataFolder
    {
        private readonly DataFiles files = new DataFiles();

        public string Name { get; internal set; }
        public string SourcePath { get; internal set; }
        public bool IsFolder
        {
            get { return true; }
        }
        public DataFiles Files
        {
            get { return files; }
        }
        public STARBURN_RESULT_CODES LastErrorCode { get; protected set; }
        public string LastError { get; protected set; }

        public event NameCollisionEventHandler OnNameCollision;

        public IDataFile GetFileObject(string path)
        {
            string[] parts = (path ?? string.Empty).Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            bool wantFolder = path != null && path.EndsWith("\\");
            DataFolder folder = this;
            for (int i = 0; i < parts.Length; i++)
            {
                bool last = i == parts.Length - 1;
                IDataFile found = folder.files.Find(parts[i], !last || wantFolder);
                if (found == null || last)
                {
                    return found;
                }
                folder = (DataFolder)found;
            }
            return null;
        }

        public IDataFile AddFile(string sourcePath)
        {
            if (!File.Exists(sourcePath))
            {
                return Fail(STARBURN_RESULT_CODES.SB_FILE_NOT_FOUND, "File not found: " + sourcePath);
            }
            string name = Path.GetFileName(sourcePath);
            IDataFile existing = files.Find(name, false);
            if (existing != null)
            {
                STARBURN_NAME_COLLISION_SOLUTION solution = STARBURN_NAME_COLLISION_SOLUTION.NAME_SOLUTION_KEEP_OLD;
                NameCollisionEventHandler handler = OnNameCollision;
                if (handler != null)
                {
                    solution = handler(existing.SourcePath, sourcePath, ref name);
                }
                if (solution == STARBURN_NAME_COLLISION_SOLUTION.NAME_SOLUTION_KEEP_OLD)
                {
                    Succeed();
                    return existing;
                }
                files.Remove(existing);
            }
            DataFile file = new DataFile { Name = name, SourcePath = sourcePath };
            files.Add(file);
            Succeed();
            return file;
        }

        public IDataFolder CreateFolder(string name)
        {
            string folderName = Path.GetFileName((name ?? string.Empty).TrimEnd('\\'));
            DataFolder folder = files.Find(folderName, true) as DataFolder;
            if (folder == null)
            {
                folder = new DataFolder { Name = folderName, SourcePath = name };
                folder.OnNameCollision = OnNameCollision;
                files.Add(folder);
            }
            Succeed();
            return folder;
        }

        protected void Succeed()
        {
            LastErrorCode = STARBURN_RESULT_CODES.SB_SUCCESS;
            LastError = null;
        }

        protected IDataFile Fail(STARBURN_RESULT_CODES code, string message)
        {
            LastErrorCode = code;
            LastError = message;
            throw new COMException(message, (int)code);
        }
    }

    public interface DataBurner : IDataFolder
    {
        Drive Drive { get; set; }
        int WriteSpeed { get; set; }
        STARBURN_WRITE_MODE Mode { get; set; }
        event ProgressEventHandler OnProgress;
        event ProgressEventHandler OnVerify;
        event BufferEventHandler OnBuffer;
        event TestWriteDisabledEventHandler OnTestWriteDisabled;
        event NameCollisionEventHandler OnNameCollision;
        void Burn(bool testWrite, string volumeName, string publisher, string applicationName);
        void Verify();
        void Cancel();
    }

    /// <summary>
    /// The data-disc burner: the root folder of the disc tree, and the writer, which needs a drive.
    /// </summary>
    public class DataBurnerClass : DataFolder, DataBurner
    {
        public DataBurnerClass()
        {
            Name = string.Empty;
        }

        public Drive Drive { get; set; }
        public int WriteSpeed { get; set; }
        public STARBURN_WRITE_MODE Mode { get; set; }
        /// <summary>
        /// None of these events is ever raised here, because nothing is written; StarBurnX raises
        /// them while it burns and verifies.
        /// </summary>
        public event ProgressEventHandler OnProgress;
        public event ProgressEventHandler OnVerify;
        public event BufferEventHandler OnBuffer;
        public event TestWriteDisabledEventHandler OnTestWriteDisabled;

        /// <summary>
        /// Always ends in a COMException. With no drive or an empty root folder it gives
        /// SB_INVALID_PARAMETER, else SB_FAILED, where StarBurnX would write the folder tree to the
        /// disc.
        /// </summary>
        public void Burn(bool testWrite, string volumeName, string publisher, string applicationName)
        {
            if (Drive == null || Files.Count == 0)
            {
                Fail(STARBURN_RESULT_CODES.SB_INVALID_PARAMETER, "No drive or no files to write.");
            }
            Fail(STARBURN_RESULT_CODES.SB_FAILED, "The disc can't be written: no device.");
        }

        /// <summary>
        /// Always throws a COMException, with SB_INVALID_PARAMETER when no drive is set and
        /// SB_FAILED otherwise; StarBurnX would compare the written disc with the source files.
        /// </summary>
        public void Verify()
        {
            Fail(Drive == null ? STARBURN_RESULT_CODES.SB_INVALID_PARAMETER : STARBURN_RESULT_CODES.SB_FAILED, "The disc can't be verified: no device.");
        }

        /// <summary>
        /// Only records SB_CANCELLED as the last result, since no burn or verify can be running
        /// here to stop.
        /// </summary>
        public void Cancel()
        {
            LastErrorCode = STARBURN_RESULT_CODES.SB_CANCELLED;
            LastError = "Cancelled.";
        }
    }

    public interface IAudioTrack
    {
        string Path { get; }
        string Title { get; }
        string Artist { get; }
        int Duration { get; }
    }

    /// <summary>
    /// A track to write; its length in seconds is read from a WAV file's header (other formats
    /// would need the decoder and count 0).
    /// </summary>
    public class AudioTrack : IAudioTrack
    {
        public string Path { get; internal set; }
        public string Title { get; internal set; }
        public string Artist { get; internal set; }
        public int Duration { get; internal set; }

        internal static int ReadWaveSeconds(string path)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                if (reader.BaseStream.Length < 44 || new string(reader.ReadChars(4)) != "RIFF")
                {
                    return 0;
                }
                reader.BaseStream.Position = 28;
                int byteRate = reader.ReadInt32();
                reader.BaseStream.Position = 12;
                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                {
                    string id = new string(reader.ReadChars(4));
                    int size = reader.ReadInt32();
                    if (id == "data")
                    {
                        return byteRate > 0 ? size / byteRate : 0;
                    }
                    reader.BaseStream.Position += size;
                }
                return 0;
            }
        }
    }

    public class AudioTracks : IEnumerable
    {
        private readonly List<AudioTrack> items = new List<AudioTrack>();

        public int Count
        {
            get { return items.Count; }
        }

        public AudioTrack this[int index]
        {
            get { return items[index]; }
        }

        public void Remove(int index)
        {
            items.RemoveAt(index);
        }

        public void Clear()
        {
            items.Clear();
        }

        internal void Add(AudioTrack track)
        {
            items.Add(track);
        }

        public IEnumerator GetEnumerator()
        {
            return items.ToArray().GetEnumerator();
        }
    }

    public interface AudioBurner
    {
        string Artist { get; set; }
        string Title { get; set; }
        Drive Drive { get; set; }
        STARBURN_WRITE_MODE Mode { get; set; }
        AudioTracks Tracks { get; }
        STARBURN_RESULT_CODES LastErrorCode { get; }
        string LastError { get; }
        event ProgressEventHandler OnProgress;
        event BufferEventHandler OnBuffer;
        event NotifyEventHandler OnBufferUnderrun;
        event NotifyEventHandler OnCloseSessionBegin;
        event NotifyEventHandler OnCloseSessionEnd;
        event TestWriteDisabledEventHandler OnTestWriteDisabled;
        IAudioTrack AddFile(string path);
        void Burn(bool testWrite);
        void Cancel();
    }

    /// <summary>
    /// The audio-CD burner: its track list, and the writer, which needs a drive.
    /// </summary>
    public class AudioBurnerClass : AudioBurner
    {
        private readonly AudioTracks tracks = new AudioTracks();

        public string Artist { get; set; }
        public string Title { get; set; }
        public Drive Drive { get; set; }
        public STARBURN_WRITE_MODE Mode { get; set; }
        public AudioTracks Tracks
        {
            get { return tracks; }
        }
        public STARBURN_RESULT_CODES LastErrorCode { get; private set; }
        public string LastError { get; private set; }
        /// <summary>
        /// None of these events is ever raised here, since no track is written, unlike StarBurnX
        /// during a burn.
        /// </summary>
        public event ProgressEventHandler OnProgress;
        public event BufferEventHandler OnBuffer;
        public event NotifyEventHandler OnBufferUnderrun;
        public event NotifyEventHandler OnCloseSessionBegin;
        public event NotifyEventHandler OnCloseSessionEnd;
        public event TestWriteDisabledEventHandler OnTestWriteDisabled;

        public IAudioTrack AddFile(string path)
        {
            if (!File.Exists(path))
            {
                LastErrorCode = STARBURN_RESULT_CODES.SB_FILE_NOT_FOUND;
                LastError = "File not found: " + path;
                throw new COMException(LastError, (int)LastErrorCode);
            }
            AudioTrack track = new AudioTrack
            {
                Path = path,
                Title = System.IO.Path.GetFileNameWithoutExtension(path),
                Artist = Artist,
                Duration = AudioTrack.ReadWaveSeconds(path),
            };
            tracks.Add(track);
            LastErrorCode = STARBURN_RESULT_CODES.SB_SUCCESS;
            LastError = null;
            return track;
        }

        /// <summary>
        /// Always throws a COMException. It gives SB_INVALID_PARAMETER when there is no drive or no
        /// track, and SB_FAILED otherwise, where StarBurnX would write the tracks as an audio CD.
        /// </summary>
        public void Burn(bool testWrite)
        {
            LastErrorCode = Drive == null || tracks.Count == 0 ? STARBURN_RESULT_CODES.SB_INVALID_PARAMETER : STARBURN_RESULT_CODES.SB_FAILED;
            LastError = "The disc can't be written: no device.";
            throw new COMException(LastError, (int)LastErrorCode);
        }

        public void Cancel()
        {
            LastErrorCode = STARBURN_RESULT_CODES.SB_CANCELLED;
            LastError = "Cancelled.";
        }
    }

    public interface IDiscEraser
    {
        Drive Drive { get; set; }
        STARBURN_RESULT_CODES LastErrorCode { get; }
        string LastError { get; }
        event ProgressEventHandler OnProgress;
        void Erase(bool fast);
        void Cancel();
    }

    public interface DiscEraser : IDiscEraser
    {
    }

    /// <summary>
    /// Erases a rewritable disc, which needs a drive.
    /// </summary>
    public class DiscEraserClass : DiscEraser
    {
        public Drive Drive { get; set; }
        public STARBURN_RESULT_CODES LastErrorCode { get; private set; }
        public string LastError { get; private set; }
        public event ProgressEventHandler OnProgress;

        /// <summary>
        /// Always throws a COMException, whether fast is true or false. It gives
        /// SB_INVALID_PARAMETER with no drive and SB_FAILED with one, where StarBurnX would erase
        /// the disc and raise OnProgress.
        /// </summary>
        public void Erase(bool fast)
        {
            LastErrorCode = Drive == null ? STARBURN_RESULT_CODES.SB_INVALID_PARAMETER : STARBURN_RESULT_CODES.SB_FAILED;
            LastError = "The disc can't be erased: no device.";
            throw new COMException(LastError, (int)LastErrorCode);
        }

        public void Cancel()
        {
            LastErrorCode = STARBURN_RESULT_CODES.SB_CANCELLED;
            LastError = "Cancelled.";
        }
    }
}

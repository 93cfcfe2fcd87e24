/*
 * Tests FileService_.AsyncFileCopy on local files. The copy runs on other threads and reports
 * through one callback: a Progress call per chunk with the running byte count, then one final
 * status. The callback records progress under a lock and signals a ManualResetEvent on the final
 * status. Each test waits on that event before checking the copied bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using Xunit;

namespace CalleVex.Services.FileServiceImpl.Tests
{
    // The PC-side copy that the file service runs for a local file or folder: chunked asynchronous
    // reads and writes, progress and a final status through the callback.
    public class LocalCopyTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cvfs-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Progress calls can come from the copy's worker threads, so additions are made under a
        /// lock.
        /// </summary>
        private readonly List<long> _progress = new List<long>();
        /// <summary>
        /// Set only by a non-Progress status, so WaitOne returns once the copy has finished.
        /// </summary>
        private readonly ManualResetEvent _finished = new ManualResetEvent(false);
        private FileService_.FileCopyStatus _status;
        private long _total;

        public LocalCopyTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Any status other than Progress is treated as final, storing the status and total before
        /// signalling.
        /// </summary>
        private void Callback(long cur, long total, FileService_.FileCopyStatus status, DevFileServiceLib.JobError error, IFileJob_ job)
        {
            if (status == FileService_.FileCopyStatus.Progress)
            {
                lock (_progress) _progress.Add(cur);
                return;
            }
            _status = status;
            _total = total;
            _finished.Set();
        }

        /// <summary>
        /// A fixed seed makes each file's random content repeatable, and the parent folder is
        /// created first so nested paths such as disc2 work.
        /// </summary>
        private string WriteFile(string path, int size, int seed)
        {
            var data = new byte[size];
            new Random(seed).NextBytes(data);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            return path;
        }

        [Fact]
        public void FileIsCopiedInChunksWithProgress()
        {
            // 1,300,000 bytes split into 524,288 + 524,288 + 251,424, which gives the three
            // running counts asserted below.
            string src = WriteFile(Path.Combine(_dir, "song.mp3"), 1300000, 1);
            string dst = Path.Combine(_dir, "copy.mp3");

            FileService_.AsyncFileCopy(src, dst, Callback, new FileJob_());

            Assert.True(_finished.WaitOne(20000));
            Assert.Equal(FileService_.FileCopyStatus.Done, _status);
            Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(dst));
            // Three chunks of at most 512 KB, each reported with the running count.
            Assert.Equal(new long[] { 524288, 1048576, 1300000 }, _progress.ToArray());
        }

        [Fact]
        public void FolderIsCopiedWithItsSubfoldersAndOneFinalStatus()
        {
            string src = Path.Combine(_dir, "album");
            WriteFile(Path.Combine(src, "a.mp3"), 1000, 2);
            WriteFile(Path.Combine(src, "disc2", "b.mp3"), 3000, 3);
            string dst = Path.Combine(_dir, "album copy");

            FileService_.AsyncFileCopy(src, dst, Callback, new FileJob_());

            Assert.True(_finished.WaitOne(20000));
            Assert.Equal(FileService_.FileCopyStatus.Done, _status);
            // The folder total is the sum over subfolders: 1000 + 3000 = 4000.
            Assert.Equal(4000, _total);
            Assert.Equal(File.ReadAllBytes(Path.Combine(src, "a.mp3")), File.ReadAllBytes(Path.Combine(dst, "a.mp3")));
            Assert.Equal(File.ReadAllBytes(Path.Combine(src, "disc2", "b.mp3")), File.ReadAllBytes(Path.Combine(dst, "disc2", "b.mp3")));
        }

        [Fact]
        public void CancelledJobStopsAndRemovesThePartialCopy()
        {
            string src = WriteFile(Path.Combine(_dir, "movie.avi"), 700000, 4);
            string dst = Path.Combine(_dir, "movie copy.avi");
            // The job is marked cancelled before the copy starts, so the expected final status is
            // Cancel and no destination file is left.
            var job = new FileJob_ { IsCancel = true };

            FileService_.AsyncFileCopy(src, dst, Callback, job);

            Assert.True(_finished.WaitOne(20000));
            Assert.Equal(FileService_.FileCopyStatus.Cancel, _status);
            Assert.False(File.Exists(dst));
        }
    }
}

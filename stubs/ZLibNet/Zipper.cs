// Stand-in for ZLibNet's Zipper and UnZipper (zip archive writer and reader) that no registry
// serves. Written from its callers: the items are file paths or wildcard patterns; Zip packs the
// matching files into ZipFile, UnZip unpacks the matching entries of ZipFile into Destination.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace ZLibNet
{
    /// <summary>How an entry's path inside the archive is formed.</summary>
    public enum enPathInZip
    {
        /// <summary>Relative to the folder of the item that matched the file.</summary>
        DefaultLevel = 0,
        /// <summary>The file name only.</summary>
        None,
    }

    /// <summary>What UnZip does with a file that already exists in the destination.</summary>
    public enum enIfFileExist
    {
        DoNothing = 0,
        Overwrite,
    }

    public class Zipper
    {
        public string ZipFile { get; set; }
        public List<string[]> ItemList { get; } = new List<string[]>();
        public enPathInZip PathInZip { get; set; }
        public bool Recurse { get; set; }

        public void Zip()
        {
            if (File.Exists(ZipFile))
                File.Delete(ZipFile);
            using (ZipArchive archive = System.IO.Compression.ZipFile.Open(ZipFile, ZipArchiveMode.Create))
            {
                foreach (string[] items in ItemList)
                {
                    foreach (string item in items)
                    {
                        string folder = Path.GetDirectoryName(item);
                        if (string.IsNullOrEmpty(folder))
                            folder = ".";
                        string pattern = Path.GetFileName(item);
                        SearchOption option = Recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                        foreach (string file in Directory.GetFiles(folder, pattern, option))
                        {
                            string name = PathInZip == enPathInZip.None
                                ? Path.GetFileName(file)
                                : file.Substring(folder.Length).TrimStart('\\', '/');
                            archive.CreateEntryFromFile(file, name.Replace('\\', '/'));
                        }
                    }
                }
            }
        }
    }

    public class UnZipper
    {
        public string ZipFile { get; set; }
        public string Destination { get; set; }
        public List<string[]> ItemList { get; } = new List<string[]>();
        public enIfFileExist IfFileExist { get; set; }
        public bool Recurse { get; set; }

        public void UnZip()
        {
            List<Regex> patterns = new List<Regex>();
            foreach (string[] items in ItemList)
                foreach (string item in items)
                    patterns.Add(new Regex("^" + Regex.Escape(item).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase));

            Directory.CreateDirectory(Destination);
            using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(ZipFile))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    if (entry.FullName.EndsWith("/"))
                        continue;
                    string relative = Recurse ? entry.FullName : entry.Name;
                    if (patterns.Count > 0 && !patterns.Exists(p => p.IsMatch(entry.Name)))
                        continue;
                    string target = Path.GetFullPath(Path.Combine(Destination, relative.Replace('/', Path.DirectorySeparatorChar)));
                    if (File.Exists(target) && IfFileExist == enIfFileExist.DoNothing)
                        continue;
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                }
            }
        }
    }
}

// Stand-in for the ShellShortcut class of the MSjogren.Samples.ShellLink sample library (a
// wrapper of the Windows shell's IShellLink, served by no registry): it reads the target path of
// a .lnk file from the file itself (the link target's local base path of the shell link format).
using System;
using System.IO;
using System.Text;

namespace MSjogren.Samples.ShellLink
{
    public class ShellShortcut : IDisposable
    {
        private const int HasLinkTargetIdList = 0x1;
        private const int HasLinkInfo = 0x2;

        public ShellShortcut(string linkPath)
        {
            Path = string.Empty;
            byte[] data = File.ReadAllBytes(linkPath);
            if (data.Length < 0x4C || BitConverter.ToInt32(data, 0) != 0x4C)
                return;

            int flags = BitConverter.ToInt32(data, 0x14);
            int offset = 0x4C;
            if ((flags & HasLinkTargetIdList) != 0)
                offset += 2 + BitConverter.ToUInt16(data, offset);
            if ((flags & HasLinkInfo) == 0 || offset + 0x1C > data.Length)
                return;

            int localBasePathOffset = BitConverter.ToInt32(data, offset + 0x10);
            if (localBasePathOffset == 0)
                return;
            int start = offset + localBasePathOffset;
            int end = Array.IndexOf(data, (byte)0, start);
            if (end > start)
                Path = Encoding.Default.GetString(data, start, end - start);
        }

        /// <summary>
        /// The file or folder the shortcut points at; empty when the link holds no local path.
        /// </summary>
        public string Path { get; private set; }

        public void Dispose()
        {
        }
    }
}

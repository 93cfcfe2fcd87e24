using System;
using com.elrotor.pc.allshare;

using System.Runtime.InteropServices;

namespace com.elrotor.pc.allshare
{
    class Utilities
    {

        /// <summary>
        /// Returns an unmanaged, zero-terminated UTF-8 copy of str allocated with AllocHGlobal. The
        /// caller must release it with FreeHGlobal. An empty string gives a one-byte buffer holding
        /// only the terminator.
        /// </summary>
        internal static IntPtr Marshal_StringToHGlobalUTF8(string str)
        {
            int i;
            IntPtr wcsHeap;
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
            wcsHeap = Marshal.AllocHGlobal(bytes.Length + 1);

            i = 0;

            for (; i < bytes.Length; i++)
            {
                Marshal.WriteByte((IntPtr)((long)wcsHeap + i), bytes[i]);
            }

            Marshal.WriteByte((IntPtr)((long)wcsHeap + i), 0);
            return wcsHeap;
        }

        /// <summary>
        /// Reads bytes up to the first zero byte and decodes them as UTF-8. A null pointer gives an
        /// empty string.
        /// </summary>
        internal static string Marshal_PtrToStringUTF8(IntPtr utf8StrPtr)
        {

            byte[] buff = new byte[0];

            int i = 0;

            if (0 == utf8StrPtr.ToInt64())
            {
                return "";
            }

            do
            {
                // The buffer grows 10 bytes at a time, whenever i reaches a multiple of 10. For
                // example, a 12-byte string plus its terminator needs 13 bytes and ends at 20
                // allocated.
                if (0 == (i % 10))
                {
                    Array.Resize<byte>(ref buff, buff.Length + 10);
                }

                buff[i] = Marshal.ReadByte((IntPtr)((long)utf8StrPtr + i));

            } while (0 != buff[i++]);

            // After the loop, i counts the terminator as well, so i - 1 bytes are decoded and the
            // zero is left out.
            return System.Text.Encoding.UTF8.GetString(buff, 0, i - 1);
        }

        /// <summary>
        /// Marshal_StringToHGlobalUTF8 of the URI's text. A null URI gives a zero pointer, which
        /// FreeHGlobal ignores.
        /// </summary>
        internal static IntPtr Marshal_UriToHGlobalUTF8(Uri uri)
        {
            return (null == uri) ? IntPtr.Zero : Marshal_StringToHGlobalUTF8(uri.ToString());
        }

        /// <summary>
        /// Reads a UTF-8 URL string as a relative or absolute URI. Text that cannot be parsed gives
        /// null.
        /// </summary>
        internal static Uri Marshal_PtrToUri(IntPtr utf8StrPtr)
        {
            Uri uri;
            Uri.TryCreate(Marshal_PtrToStringUTF8(utf8StrPtr), UriKind.RelativeOrAbsolute, out uri);
            return uri;
        }
    }
}

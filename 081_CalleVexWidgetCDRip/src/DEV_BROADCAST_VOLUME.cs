using System.Runtime.InteropServices;

namespace CalleVex.Widget.CDRip
{
    // Structure for volume change messages.
    [StructLayout(LayoutKind.Sequential)]
    internal struct DEV_BROADCAST_VOLUME
    {
        /// <summary>
        /// The field order and sequential layout must match the native volume broadcast structure,
        /// so fields must not be reordered or removed.
        /// </summary>
        public uint dbcv_size;
        public DeviceType dbcv_devicetype;
        private uint dbcv_reserved;
        /// <summary>
        /// Bitmask of drive letters (A=LSB, B=LSB+1, etc.)
        /// </summary>
        private uint dbcv_unitmask;
        /// <summary>
        /// See VolumeChangeFlags.
        /// </summary>
        public VolumeChangeFlags dbcv_flags;


        /// <summary>
        /// Gets an array of drive letters for affected drive(s).
        /// </summary>
        public char[] Drives
        {
            get
            {
                string result = "";
                // Only the 26 bits for A to Z are examined, and any higher bits are ignored.
                for (char c = 'A'; c <= 'Z'; c++)
                {
                    // Bit n stands for the letter 'A'+n, so a mask of 0x14 (bits 2 and 4) gives C
                    // and E.
                    if ((dbcv_unitmask & (1 << (c - 'A'))) != 0)
                        result = result + c;
                }
                // A zero mask returns an empty array.
                return result.ToCharArray();
            }
        }

    }
}

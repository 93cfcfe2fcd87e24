/*
 * Works with a connected Windows CE device through the RAPI library: it starts a session, reads
 * power status, checks for an SD card with enough free space, and reads or writes values in the
 * device registry under HKEY_LOCAL_MACHINE. GetValue opens its session through Connect and
 * SetValue through CeRapiInit. The other public methods end with CeRapiUninit, so
 * GetDeviceSystemPowerStatus and HasSDCard rely on a session being open already. When encrypt is
 * true, string values read back are passed through DecryptDES, a byte-wise cipher built from the
 * bit-permutation helpers, the S0/S1 tables and two subkeys derived from a fixed key.
 * GetDeviceInfo collects a fixed list of such values and traces each one.
 */
namespace CalleVex.FirmwareUpdate.Common {
    using System;
    using System.Runtime.InteropServices;
    using Microsoft.Win32;

    public class Rapi {
        /// <summary>
        /// These are the return codes of WaitForSingleObject that Connect checks.
        /// </summary>
        private const uint WAIT_OBJECT_0 = 0;
        private const uint WAIT_ABANDONED = 128;
        private const uint WAIT_FAILED = 4294967295;

        /// <summary>
        /// Predefined root-key handles passed as plain uint values to the CeReg functions.
        /// </summary>
        private const uint HKEY_CURRENT_USER = 2147483649;
        private const uint HKEY_LOCAL_MACHINE = 2147483650;
        private const uint HKEY_USERS = 2147483651;

        private const short INVALID_HANDLE_VALUE = -1;

        private const short FILE_ATTRIBUTE_DIRECTORY = 0x00000010;
        private const short FILE_ATTRIBUTE_TEMPORARY = 0x00000100;

        /// <summary>
        /// Device registry path used by GetValue(name) and SetDownModeChange.
        /// </summary>
        private const String Root = @"Software\Quavilor\HomeDownloader";

        /// <summary>
        /// F reads these substitution tables by a row and a column, each built from two bits of a
        /// four-bit half. Each cell yields two output bits: S0 supplies the upper pair and S1 the
        /// lower pair.
        /// </summary>
        private int[,] S0 = new int[4, 4] {
            {1, 0, 3, 2},
            {3, 2, 1, 0},
            {0, 2, 1, 3},
            {3, 1, 3, 2} 
        };
        private int[,] S1 = new int[4, 4] { 
            {0, 1, 2, 3}, 
            {2, 0, 1, 3}, 
            {3, 0, 1, 0}, 
            {2, 1, 0, 3}
        };

        [DllImport("kernel32.dll", EntryPoint = "WaitForSingleObject", SetLastError = true)]
        static extern int WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

        public enum KeyType {
            String = 1,
            ExpandString = 2,
            Binary = 3,
            DWord = 4,
            MultiString = 7,
        };

        /// <summary>
        /// CeRapiInitEx fills this struct. cbSize must hold the struct's marshaled size first, and
        /// heRapiInit receives the handle that Connect waits on.
        /// </summary>
        internal struct RAPIINIT {
            public Int32 cbSize;
            public IntPtr heRapiInit;
            public Int32 hrRapiInit;
        }

        /// <summary>
        /// Field order and types must match the native layout, because CeGetSystemPowerStatusEx
        /// fills the struct directly through out marshaling.
        /// </summary>
        public struct SYSTEM_POWER_STATUS_EX {
            public byte ACLineStatus;
            public byte BatteryFlag;
            public byte BatteryLifePercent;
            internal byte Reserved1;
            public int BatteryLifeTime;
            public int BatteryFullLifeTime;
            internal byte Reserved2;
            public byte BackupBatteryFlag;
            public byte BackupBatteryLifePercent;
            internal byte Reserved3;
            public int BackupBatteryLifeTime;
            public int BackupBatteryFullLifeTime;
        }

        /// <summary>
        /// Wraps a 512-byte buffer that the CeFind functions fill. The implicit conversion lets an
        /// instance be passed where a byte[] is expected, and the getters read little-endian fields
        /// at fixed offsets: attributes at 0, times at 4, 12 and 20, and the name at 40.
        /// </summary>
        public class FileInformation {
            public static implicit operator byte[] (FileInformation fi) {
                return fi.data;
            }

            byte[] data = new byte[512];

            public int FileAttributes {
                get {
                    return BitConverter.ToInt32(data, 0);
                }
            }

            public DateTime CreateTime {
                get {
                    // DateTime.FromFileTime interprets the 64-bit FILETIME and converts it to
                    // local time.
                    Int64 filetime = BitConverter.ToInt64(data, 4);
                    return DateTime.FromFileTime(filetime);
                }
            }

            public DateTime LastAccessTime {
                get {
                    Int64 filetime = BitConverter.ToInt64(data, 12);
                    return DateTime.FromFileTime(filetime);
                }
            }

            public DateTime LastWriteTime {
                get {
                    Int64 filetime = BitConverter.ToInt64(data, 20);
                    return DateTime.FromFileTime(filetime);
                }
            }

            public long FileSize {
                get {
                    return BitConverter.ToInt32(data, 28) + BitConverter.ToInt32(data, 32);
                }
            }

            public string FileName {
                get {
                    // Decodes 256 bytes, which is 128 UTF-16 characters, and trims the trailing
                    // NUL padding.
                    return System.Text.Encoding.Unicode.GetString(data, 40, 256).TrimEnd('\0');
                }
            }
        }

        /// <summary>
        /// Holds all zero values until GetDeviceSystemPowerStatus fills it.
        /// </summary>
        public SYSTEM_POWER_STATUS_EX status;

        [DllImport("rapi.dll", EntryPoint = "CeRapiInitEx", CharSet = CharSet.Unicode)]
        internal static extern Int32 CeRapiInitEx([MarshalAs(UnmanagedType.Struct)]ref RAPIINIT pRapiInit);

        [DllImport("rapi.dll", EntryPoint = "CeRapiInit", CharSet = CharSet.Unicode)]
        internal static extern Int32 CeRapiInit();

        [DllImport("rapi.dll", EntryPoint = "CeRapiGetError", CharSet = CharSet.Unicode)]
        internal static extern Int32 CeRapiGetError();

        [DllImport("rapi.dll", EntryPoint = "CeGetSystemPowerStatusEx", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool CeGetSystemPowerStatusEx(out SYSTEM_POWER_STATUS_EX pStatus, bool fUpdate);

        [DllImport("rapi.dll", EntryPoint = "CeRapiUninit", CharSet = CharSet.Unicode)]
        internal static extern Int32 CeRapiUninit();

        [DllImport("rapi.dll", EntryPoint = "CeRegOpenKeyEx", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int RegOpenKeyEx(uint hKey, string lpSubKey, Int32 ulOptions, Int32 samDesired, ref uint phkResult);

        [DllImport("rapi.dll", EntryPoint = "CeRegSetValueEx", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int RegSetValueEx(uint hKey, string lpValueName, Int32 lpReserved, KeyType lpType, byte[] lpData, Int32 lpcbData);

        [DllImport("rapi.dll", EntryPoint = "CeRegQueryValueEx", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int RegQueryValueEx(uint hKey, string lpValueName, Int32 lpReserved, ref KeyType lpType, byte[] lpData, ref Int32 lpcbData);

        [DllImport("rapi.dll", EntryPoint = "CeRegCloseKey", SetLastError = true)]
        private static extern int RegCloseKey(uint hKey);

        [DllImport("rapi.dll", EntryPoint = "CeFindFirstFile", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr CeFindFirstFile(string lpFileName, byte[] lpFindFileData);

        [DllImport("rapi.dll", EntryPoint = "CeFindNextFile", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int CeFindNextFile(IntPtr hFindFile, byte[] lpFindFileData);

        [DllImport("rapi.dll", EntryPoint = "CeFindClose", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int CeFindClose(IntPtr hFindFile);

        [DllImport("rapi.dll", EntryPoint = "CeGetDiskFreeSpaceEx", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int CeGetDiskFreeSpaceEx(string pszMMCName, ref long freeBytesAvailable, ref long totalNumberOfBytes, ref long totalNumberOfFreeBytes);

        /// <summary>
        /// Kept as a field so that the wait loop in Connect reads heRapiInit from the same struct
        /// that CeRapiInitEx filled.
        /// </summary>
        RAPIINIT ri;
        /// <summary>
        /// A non-zero HRESULT from CeRapiInitEx is thrown as an exception. Otherwise the method
        /// waits in 5-second slices until the init handle is signaled. A timeout simply repeats the
        /// wait, while WAIT_FAILED or WAIT_ABANDONED ends the loop and Connect returns without
        /// throwing.
        /// </summary>
        public void Connect() {
            Int32 iReturn = 0;

            ri = new RAPIINIT();
            ri.cbSize = Marshal.SizeOf(this.ri);
            iReturn = CeRapiInitEx(ref this.ri);
            if (iReturn != 0) {
                Marshal.ThrowExceptionForHR(iReturn);
            }

            do {
                iReturn = WaitForSingleObject(this.ri.heRapiInit, 5000);
                if ((uint)iReturn == WAIT_FAILED || (uint)iReturn == WAIT_ABANDONED) {
                    break;
                }
            } while (iReturn != WAIT_OBJECT_0);
        }

        /// <summary>
        /// fUpdate true asks the device for fresh readings rather than cached ones. The session is
        /// closed afterwards, so any further RAPI call needs a new connection.
        /// </summary>
        public void GetDeviceSystemPowerStatus() {
            CeGetSystemPowerStatusEx(out status, true);
            CeRapiUninit();
        }

        /// <summary>
        /// Writes the DWORD 101 to the "Start" value under Root. SetValue opens and closes its own
        /// session for this.
        /// </summary>
        public bool SetDownModeChange() {
            return SetValue(Root, "Start", (Object)101);
        }

        /// <summary>
        /// Returns true only when three conditions hold. The device's SD profile names a folder,
        /// that folder appears among the storage names recorded for deviceID in the local desktop
        /// registry, and the card has more than 512 MiB free. Every exit calls CeRapiUninit.
        /// </summary>
        public bool HasSDCard(string deviceID) {
            bool hassd = false;

            int iRet = 0;
            uint hKey = HKEY_LOCAL_MACHINE;
            uint phkResult = 0;

            string drivename = "";
            iRet = RegOpenKeyEx(hKey, @"System\StorageManager\Profiles\SDMemory", 0, 0, ref phkResult);
            if (iRet == 0) {
                KeyType lpType = 0;
                Int32 pressNakedlen = 0;
                // The first call passes a null buffer to learn the byte length, and the second
                // call fills a buffer of exactly that size.
                RegQueryValueEx(phkResult, "Folder", 0, ref lpType, null, ref pressNakedlen);
                byte[] sdk = new byte[pressNakedlen];
                RegQueryValueEx(phkResult, "Folder", 0, ref lpType, sdk, ref pressNakedlen);
                drivename = System.Text.Encoding.Unicode.GetString(sdk, 0, pressNakedlen).TrimEnd('\0');
            }

            // This is the desktop's own registry via Microsoft.Win32, not the device registry.
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies\DeviceDB\" + deviceID);
            if (regKey == null) { CeRapiUninit(); return false; }

            // A missing value yields the default "", while a value that is not a string yields
            // null through the as cast.
            string sc = regKey.GetValue("StorageCount", "") as string;
            if (sc == null) { CeRapiUninit(); return false; }

            string nm = null;
            string keyname = null;
            // Checks StorageName1 up to StorageName(count-1). Example: a StorageCount of "3"
            // checks StorageName1 and StorageName2.
            for (int i = 1; i < int.Parse(sc); ++i) {
                keyname = string.Format("StorageName{0}", i);
                nm = regKey.GetValue(keyname, "") as string;
                if (nm.CompareTo(drivename) == 0) {
                    hassd = true;
                    break;
                }
            }

            if (hassd == true) {
                long freeBytesAvailable = 0;
                long totalNumberOfBytes = 0;
                long totalNumberOfFreeBytes = 0;
                CeGetDiskFreeSpaceEx(drivename, ref freeBytesAvailable, ref totalNumberOfBytes, ref totalNumberOfFreeBytes);

                // Integer division to MiB. Example: 629145600 free bytes gives 600, so the card
                // counts; exactly 512 MiB does not.
                if (freeBytesAvailable / 1024 / 1024 <= 512) hassd = false; // check whether it is available sd card.
                else hassd = true;
            }
            CeRapiUninit();
            return hassd;
        }

        /// <summary>
        /// Returns bit x of y as 0 or 1; for example, B(2, 6) is 1.
        /// </summary>
        private int B(int x, int y)  // Bit Nr. x of Byte y
        {
            return ((y >> x) & 1);
        }

        /// <summary>
        /// Each output position takes the input bit given in its term. Only bits 0 to 9 of x are
        /// read, and the result fits in 10 bits.
        /// </summary>
        private int p10(int x) {
            //	Permutation P10

            return ((B(7, x) << 9) | (B(5, x) << 8) | (B(8, x) << 7) | (B(3, x) << 6) | (B(6, x) << 5) | (B(0, x) << 4) | (B(9, x) << 3) | (B(1, x) << 2) | (B(2, x) << 1) | B(4, x));
        }

        /// <summary>
        /// Selects 8 of the 10 key bits; input bits 8 and 9 are never read.
        /// </summary>
        private int p8(int x) {
            //	Permutation P8 

            return ((B(4, x) << 7) | (B(7, x) << 6) | (B(3, x) << 5) | (B(6, x) << 4) | (B(2, x) << 3) | (B(5, x) << 2) | (B(0, x) << 1) | B(1, x));
        }

        private int p4(int x) {
            //	Permutation P4

            return ((B(2, x) << 3) | (B(0, x) << 2) | (B(1, x) << 1) | B(3, x));
        }

        /// <summary>
        /// ip_inv places every bit back where ip took it from, so ip_inv(ip(x)) equals x for any
        /// 8-bit x.
        /// </summary>
        private int ip(int x) {
            //	Initial Permutation

            return ((B(6, x) << 7) | (B(2, x) << 6) | (B(5, x) << 5) | (B(7, x) << 4) | (B(4, x) << 3) | (B(0, x) << 2) | (B(3, x) << 1) | B(1, x));
        }

        private int ip_inv(int x) {
            //	Inverse of initial permutation

            return ((B(4, x) << 7) | (B(7, x) << 6) | (B(5, x) << 5) | (B(3, x) << 4) | (B(1, x) << 3) | (B(6, x) << 2) | (B(0, x) << 1) | B(2, x));
        }

        /// <summary>
        /// Widens a 4-bit value to 8 bits, with each input bit appearing twice.
        /// </summary>
        private int ep(int x) {
            //	Expansion / Permutation

            return ((B(0, x) << 7) | (B(3, x) << 6) | (B(2, x) << 5) | (B(1, x) << 4) | (B(2, x) << 3) | (B(1, x) << 2) | (B(0, x) << 1) | B(3, x));
        }

        /// <summary>
        /// Exchanges the two nibbles; for example, 0xA3 becomes 0x3A.
        /// </summary>
        private int sw(int x) {
            //	Switch

            return ((B(3, x) << 7) | (B(2, x) << 6) | (B(1, x) << 5) | (B(0, x) << 4) | (B(7, x) << 3) | (B(6, x) << 2) | (B(5, x) << 1) | B(4, x));
        }

        /// <summary>
        /// Rotates the 5-bit value x left by y places, for y from 0 to 5. Example: ROT_L5(0b10001,
        /// 1) gives 0b00011.
        /// </summary>
        private int ROT_L5(int x, int y)  // Cyclic left rotation, 5 bit
        {
            return (((x << y) | (x >> (5 - y))) & 0x1f);
        }

        /// <summary>
        /// Keeps bits 0 to 4.
        /// </summary>
        private int RIGHT5(int x) // Masks the first three bits
        {
            return (x & 0x1f);
        }

        /// <summary>
        /// Returns bits 5 to 9 as a 5-bit value.
        /// </summary>
        private int LEFT5(int x)  // Shifts the last 5 bits
        {
            return ((x >> 5) & 0x1f);
        }

        private int RIGHT4(int x) // Masks the first four bits
        {
            return (x & 0xf);
        }

        private int LEFT4(int x)  // Shifts the last four bits
        {
            return ((x >> 4) & 0xf);
        }

        /// <summary>
        /// The second subkey rotates the already-rotated halves by a further 2, so each half is
        /// rotated 3 places in total.
        /// </summary>
        private void Subkeys(int k, out int k1, out int k2) {
            //	Generates both subkeys  

            int p10key;
            int leftPart, rightPart;

            p10key = p10(k);          // Permutates key with p10 
            leftPart = LEFT5(p10key);  // First part of key 
            rightPart = RIGHT5(p10key);  // Second part of key 

            leftPart = ROT_L5(leftPart, 1);   // Rotate both parts 
            rightPart = ROT_L5(rightPart, 1);   // separately 

            // The byte cast drops bits 8 and 9, which p8 never reads, so both subkeys depend only
            // on the recombined low 8 bits.
            int key = (byte)((leftPart << 5) | rightPart);        // Recombine both parts of the key 
            k1 = p8(key);            // Permutate with p8: key 1 

            leftPart = ROT_L5(leftPart, 2);    // Rotate both parts again 
            rightPart = ROT_L5(rightPart, 2);    // two slots 

            key = (byte)((leftPart << 5) | rightPart);        // Recombine both parts of the key 
            k2 = p8(key);            // Permutate with p8: key 2 
        }

        /// <summary>
        /// The 4-bit input is expanded to 8 bits and XORed with the subkey. The outer bits (3 and
        /// 0) of each nibble choose the table row and the inner bits (2 and 1) choose the column.
        /// Example: a left nibble of 0b1001 gives row 3 and column 0.
        /// </summary>
        private int F(int x, int k) {
            int r, c;
            int aux;
            int leftPart, rightPart;
            int result;

            aux = (byte)(ep(x) ^ k);   // Expansion/Permutation of the x part and assimilate 
                                           // to exclusives or with key 
            leftPart = LEFT4(aux); // First part 
            rightPart = RIGHT4(aux); // Second part 

            r = (B(3, leftPart) << 1) | B(0, leftPart);
            c = (B(2, leftPart) << 1) | B(1, leftPart);
            result = S0[r, c] << 2;
            r = (byte)((B(3, rightPart) << 1) | B(0, rightPart));
            c = (byte)((B(2, rightPart) << 1) | B(1, rightPart));
            result |= S1[r, c];
            result = p4(result);       // p4-permutation of the result 
            return result;
        }

        /// <summary>
        /// The new left nibble is the old left nibble XOR F(right, k), while the right nibble
        /// passes through unchanged. Applying f_k again with the same key therefore restores the
        /// left nibble.
        /// </summary>
        private int f_k(int x, int k) {
            int leftPart;
            int rightPart;
            int aux;
            int t;
            int resultat;

            leftPart = LEFT4(x); // Divides input into 
            rightPart = RIGHT4(x); // two parts 

            aux = leftPart ^ F(rightPart, k);  // Results of function F in conjunction 
                                               // with key and left part 
            t = aux << 4;
            resultat = (byte)(t | rightPart);      // Results of left part processing become 
                                                   // together with right part.

            return resultat;
        }

        /// <summary>
        /// Applies ip, a round with k1, the nibble swap, a round with k2 and then ip_inv. Only bits
        /// 0 to 7 of input are read, so any higher bits of a character are ignored.
        /// </summary>
        private byte Encrypt(int input, int k1, int k2) {
            int aux;

            aux = ip(input);
            aux = f_k(aux, k1);    // fk with key 1 
            aux = sw(aux);         // Switch 
            aux = f_k(aux, k2);    // fk with key 2 
            aux = ip_inv(aux);
            return (byte)aux;
        }

        /// <summary>
        /// Passing the subkeys in reverse order runs the rounds backwards, so Encrypt(Encrypt(b,
        /// k1, k2), k2, k1) returns b. Each character becomes one byte; Input must be at most 255
        /// characters, and the bytes are decoded with the system's default code page.
        /// </summary>
        private string DecryptDES(string Input) {
            string result = "";
            int i;
            int k = 35;
            int key1;
            int key2;

            Subkeys(k, out key1, out key2);

            Byte[] data = new Byte[255];

            for (i = 0; i < Input.Length; ++i) {
                data[i] = Encrypt(Input[i], key2, key1);
            }

            result = System.Text.Encoding.Default.GetString(data, 0, Input.Length);

            return result;
        }

        /// <summary>
        /// Opens its own session. An init failure is turned into an exception, caught, and reported
        /// as false. data must be a boxed int, because the unboxing cast accepts no other type, and
        /// it is written as a 4-byte DWORD. The key is closed and the session ended on every path
        /// after init.
        /// </summary>
        public bool SetValue(string root, string name, Object data) {
            Int32 iReturn = 0;

            iReturn = CeRapiInit();
            if (iReturn != 0) {
                CeRapiGetError();

                try {
                    Marshal.ThrowExceptionForHR(iReturn);
                }
                catch {
                    CeRapiUninit();
                    return false;
                }
            }

            uint hKey = HKEY_LOCAL_MACHINE;
            uint p = 0;
            byte[] v = BitConverter.GetBytes((int)data);
            int l = v.Length;
            KeyType t = KeyType.DWord;

            iReturn = RegOpenKeyEx(hKey, root, 0, 0, ref p);
            if (iReturn != 0) {
                RegCloseKey(p);
                CeRapiUninit();
                return false;
            }

            iReturn = RegSetValueEx(p, name, 0, t, v, l);

            RegCloseKey(p);
            CeRapiUninit();

            if (iReturn != 0) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads from Root and decrypts strings, with null as the default.
        /// </summary>
        public Object GetValue(string name) {
            return GetValue(root: Root, name: name, defaultValue: null, encrypt: true);
        }

        public Object GetValue(string root, string name) {
            return GetValue(root, name, null, true);
        }

        public Object GetValue(string root, string name, bool encrypt) {
            return GetValue(root, name, null, encrypt);
        }

        /// <summary>
        /// Returns a byte[] for Binary, a uint for DWord, a string for String or ExpandString
        /// (decrypted when encrypt is true), and a string[] for MultiString. It returns false when
        /// the key cannot be opened or the read fails, and defaultValue when the size query returns
        /// 87 or the type is not one of these. Any exception inside, including one from Connect,
        /// surfaces as ObjectDisposedException.
        /// </summary>
        public Object GetValue(string root, string name, Object defaultValue, bool encrypt) {
            try {
                Connect();

                uint hKey = HKEY_LOCAL_MACHINE;
                uint p = 0;
                KeyType lpType = 0;
                int iReturn = 0;

                iReturn = RegOpenKeyEx(hKey, root, 0, 0, ref p);
                if (iReturn != 0) {
                    RegCloseKey(p);
                    CeRapiUninit();
                    return false;
                }

                int i = 0;
                iReturn = RegQueryValueEx(p, name, 0, ref lpType, null, ref i);
                if (iReturn == 87) {
                    RegCloseKey(p);
                    CeRapiUninit();
                    return defaultValue;
                }

                byte[] data = new byte[i];
                iReturn = RegQueryValueEx(p, name, 0, ref lpType, data, ref i);

                RegCloseKey(p);
                CeRapiUninit();

                if (iReturn != 0) {
                    return false;
                }

                switch(lpType) {
                    case KeyType.Binary:
                        return data;
                    case KeyType.DWord:
                        return (BitConverter.ToUInt32(data, 0));
                    case KeyType.String:
                    case KeyType.ExpandString:
                        if (encrypt) {
                            return DecryptDES(System.Text.Encoding.Unicode.GetString(data, 0, i).TrimEnd('\0'));
                        }
                        else {
                            return System.Text.Encoding.Unicode.GetString(data, 0, i).TrimEnd('\0');
                        }
                    case KeyType.MultiString:
                        // Trimming the trailing NULs first keeps empty entries off the end; for
                        // example, "a\0b\0\0" splits into ["a", "b"].
                        string str = System.Text.Encoding.Unicode.GetString(data, 0, i).TrimEnd('\0');
                        return str.Split('\0');
                    default:
                        return defaultValue;
                };

            }
            catch {
                throw new System.ObjectDisposedException("The RegistryKey being manipulated is closed (closed keys cannot be accessed).");
            }
        }

        /// <summary>
        /// Returns 7 entries: the six named values read from Root with decryption, then OrigName
        /// under "Ident" read without it, placed at index 6 because i equals names.Length after the
        /// loop. Each read reconnects to the device.
        /// </summary>
        public Object[] GetDeviceInfo() {
            string[] names = { "Support", "IMEI", "Version", "HiddenVersion", "ProductCode", "Local" };
            Object[] iniArray = new Object[names.Length + 1];

            int i = 0;
            for (i = 0; i < names.Length; ++i) {
                iniArray[i] = GetValue(names[i]);
                FirmwareUpdateInfo.WriteTrace(names[i].ToString() + " : " + iniArray[i].ToString());
            }

            iniArray[i] = GetValue("Ident", "OrigName", false);
            FirmwareUpdateInfo.WriteTrace("OrigName : " + iniArray[i].ToString());

            return iniArray;
        }
    }
}

/*
 * Reads registry values through direct advapi32 calls and writes them through AdminCmdAgent, and
 * adds static helpers for OS version, admin membership, the local IPv4 address, running commands
 * and the WMI OS caption. Reads share one native key handle in the handle field: GetRegValueToOpen
 * opens RootKey\SubKey and stores that handle, and GetRegValue, RegFlush and RegClose then use it,
 * so GetRegValueToOpen must run first. Writes never touch that handle; SetRegValue builds a text
 * path from the hive name and SubKey and passes it to the agent. The static helpers share no state
 * with instances.
 */
using System;
using System.Management;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using CmdAgentLib;
using Microsoft.Win32;

namespace CalleVex.FirmwareUpdate.Common
{

	public class PCInfo
	{
		public RegistryKey RegKey;

		private readonly int NativeBytesPerCharacter = Marshal.SystemDefaultCharSize;
		/// <summary>
		/// Native key handle used by every read; it stays zero until GetRegValueToOpen sets it
		/// through RegOpenKeyEx.
		/// </summary>
		private IntPtr handle = IntPtr.Zero;
		private RegistryHive RootKey = RegistryHive.LocalMachine;
		private string SubKey = "";

		const int Int32ByteSize = 4;
		public const int STANDARD_RIGHTS_REQUIRED = 0x000F0000;
		public const int READ_CONTROL = 0x00020000;
		public const int SYNCHRONIZE = 0x00100000;
		public const int STANDARD_RIGHTS_READ = (READ_CONTROL);
		public const int STANDARD_RIGHTS_WRITE = (READ_CONTROL);
		public const int STANDARD_RIGHTS_EXECUTE = (READ_CONTROL);
		public const int STANDARD_RIGHTS_ALL = 0x001F0000;
		public const int KEY_QUERY_VALUE = 0x0001;
		public const int KEY_SET_VALUE = 0x0002;
		public const int KEY_CREATE_SUB_KEY = 0x0004;
		public const int KEY_ENUMERATE_SUB_KEYS = 0x0008;
		public const int KEY_NOTIFY = 0x0010;
		public const int KEY_CREATE_LINK = 0x0020;
		/// <summary>
		/// Access flags that pick the 32-bit or 64-bit registry view; GetRegValueToOpen adds
		/// KEY_WOW64_64KEY so a 32-bit process still reads the 64-bit view.
		/// </summary>
		public const int KEY_WOW64_32KEY = 0x0200;
		public const int KEY_WOW64_64KEY = 0x0100;
		public const int KEY_ALL_ACCESS = 0x1F003F;
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegCreateKey(IntPtr keyBase, string keyName, out IntPtr keyHandle);
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegCloseKey(IntPtr keyHandle);
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegFlushKey(IntPtr keyHandle);
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegOpenKeyEx(IntPtr keyBase, string keyName, IntPtr reserved, int access, out IntPtr keyHandle);
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegDeleteKey(IntPtr keyHandle, string valueName);
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegDeleteValue(IntPtr keyHandle, string valueName);
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegEnumKey(IntPtr keyBase, int index, System.Text.StringBuilder nameBuffer, int bufferLength);
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegEnumValue(
			IntPtr keyBase, int index, System.Text.StringBuilder nameBuffer,
			ref int nameLength, IntPtr reserved,
			ref RegistryValueKind type, IntPtr data, IntPtr dataLength);
		// Set string(s).
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegSetValueEx(
			IntPtr keyBase, string valueName, IntPtr reserved,
			RegistryValueKind type, System.Text.StringBuilder data, int rawDataLength);
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegSetValueEx(
			IntPtr keyBase, string valueName, IntPtr reserved,
			RegistryValueKind type, string data, int rawDataLength);
		// Set binary.
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegSetValueEx(
			IntPtr keyBase, string valueName, IntPtr reserved,
			RegistryValueKind type, byte[] rawData, int rawDataLength);
		// Set integer.
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegSetValueEx(
			IntPtr keyBase, string valueName, IntPtr reserved,
			RegistryValueKind type, ref int data, int rawDataLength);
		// Get registry values.
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegQueryValueEx(
			IntPtr keyBase, string valueName, IntPtr reserved,
			ref RegistryValueKind type, IntPtr zero, ref int dataSize);
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegQueryValueEx(
			IntPtr keyBase, string valueName, IntPtr reserved,
			ref RegistryValueKind type,
			[Out] byte[] data, ref int dataSize);
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
		static extern int RegQueryValueEx(
			IntPtr keyBase, string valueName, IntPtr reserved,
			ref RegistryValueKind type, ref int data, ref int dataSize);

		/// <summary>
		/// Only stores the hive and subkey path; no key is opened here.
		/// </summary>
		public PCInfo(RegistryHive RootKey, string SubKey)
		{
			this.RootKey = RootKey;
			this.SubKey = SubKey;
		}

		public bool GetRegValue(string name, out object obj, RegistryValueOptions options)
		{
			RegistryValueKind type = RegistryValueKind.Unknown;
			int dataSize = 0;
			// First pass with a null data pointer and size 0: the API writes the value's type and
			// its byte size into type and dataSize, and that size then sizes the buffer for the
			// second read.
			int result = RegQueryValueEx(handle, name,
				IntPtr.Zero, ref type, IntPtr.Zero, ref dataSize);
			if (result != 0)
			{
				obj = null;
				return false;
			}
			// String kinds go through a byte buffer and DecodeString, not straight into a string.
			if (type == RegistryValueKind.String)
			{
				// Do this the hard way.
				byte[] data;
				result = GetBinaryValue(handle, name, type, out data, dataSize);
				obj = DecodeString(data);
			}
			else if (type == RegistryValueKind.ExpandString)
			{
				// Do this the hard way.
				byte[] data;
				result = GetBinaryValue(handle, name, type, out data, dataSize);
				obj = DecodeString(data);
				if ((options &
					RegistryValueOptions.DoNotExpandEnvironmentNames) == 0)
				{
					// Expand environment variable references.
					obj = Environment.ExpandEnvironmentVariables((string)obj);
				}
			}
			else if (type == RegistryValueKind.DWord)
			{
				// Process as an integer.
				int intData = 0;
				// Reads the four-byte value straight into intData, reusing the dataSize from the
				// first query.
				result = RegQueryValueEx(handle, name,
					IntPtr.Zero, ref type, ref intData, ref dataSize);
				obj = intData;
			}
			else if (type == RegistryValueKind.Binary)
			{
				// Receive raw binary data.
				byte[] binaryData;
				result = GetBinaryValue(handle, name, type,
					out binaryData, dataSize);
				obj = binaryData;
			}
			else if (type == RegistryValueKind.MultiString)
			{
				// Process as string array.
				obj = null;
				byte[] data;
				result = GetBinaryValue(handle, name, type, out data, dataSize);
				if (result == 0)
				{
					string dataString = DecodeString(data);
					// Result was technically one string, but the strings inside
					// are null-terminated. Split on the null character.
					char[] nullchar = { '\0' };
					// Example: the bytes of "a\0b\0\0" decode and trim to "a\0b", which splits
					// into {"a", "b"}.
					obj = dataString.Split(nullchar);
				}
			}
			else
			{
				// Kinds with no branch here, such as QWord, throw instead of returning false.
				throw new System.SystemException();
			}
			if (result != 0)
			{
				// Something went wrong in the process of receiving the key - abort.
				return false;
			}
			return true;
		}

		public bool SetRegValue(string name, object value)
		{
			// Root stays empty for any hive not listed below, so the path then starts with a
			// backslash.
			string Root = "";

			if (RootKey == RegistryHive.ClassesRoot)
			{
				Root = "HKEY_CLASSES_ROOT";
			}
			else if (RootKey == RegistryHive.CurrentUser)
			{
				Root = "HKEY_CURRENT_USER";
			}
			else if (RootKey == RegistryHive.LocalMachine)
			{
				Root = "HKEY_LOCAL_MACHINE";
			}
			else if (RootKey == RegistryHive.Users)
			{
				Root = "HKEY_USERS";
			}
			else if (RootKey == RegistryHive.CurrentConfig)
			{
				Root = "HKEY_CURRENT_CONFIG";
			}

			// A null value throws here, before any write is tried.
			Type valueType = value.GetType();

			// Major version above 5 means Vista or later, where the caller's Administrators
			// membership is checked before asking the agent for admin authority.
			if (Environment.OSVersion.Version.Major > 5)
			{
				if (!IsAdministrator())
				{
					GetAuthorityAsAdmin();
				}
			}

			// True only when this process is 64-bit; it then uses the agent's RegSetValue64
			// methods.
			bool isWindowsOS64 = Is64BitComputer();

			AdminCmdAgent cmdAgent = new AdminCmdAgent();

			if (valueType == typeof(int))
			{
				int regValue = (int)value;
				if (isWindowsOS64)
				{
					cmdAgent.RegSetValue64(Root + "\\" + SubKey, name, regValue);
				}
				else
				{
					cmdAgent.RegSetValue(Root + "\\" + SubKey, name, regValue);
				}
			}
			else if (valueType == typeof(byte[]))
			{
				byte[] regValue = (byte[])value;
				if (isWindowsOS64)
				{
					cmdAgent.RegSetValue64(Root + "\\" + SubKey, name, regValue);
				}
				else
				{
					cmdAgent.RegSetValue(Root + "\\" + SubKey, name, regValue);
				}
			}
			else if (valueType == typeof(string[]))
			{
				string[] regValue = (string[])value;
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				// Each string ends with a null and one more null closes the list, so {"a", "b"}
				// becomes "a\0b\0\0", encoded as 10 UTF-16 bytes.
				foreach (string text in regValue)
				{
					builder.Append(text);
					builder.Append('\0');
				}
				builder.Append('\0');
				byte[] bytes = System.Text.Encoding.Unicode.GetBytes(builder.ToString());

				if (isWindowsOS64)
				{
					cmdAgent.RegSetValue64(Root + "\\" + SubKey, name, bytes);
				}
				else
				{
					cmdAgent.RegSetValue(Root + "\\" + SubKey, name, bytes);
				}
			}
			else if (valueType.IsArray)
			{
				throw new ArgumentException("Only string and byte arrays can written as registry values");
			}
			else
			{
				// Any other non-array value is written as its ToString text plus a null, so 5
				// becomes "5\0".
				string regValue = String.Format("{0}{1}", value, '\0');

				if (isWindowsOS64)
				{
					cmdAgent.RegSetValue64(Root + "\\" + SubKey, name, regValue);
				}
				else
				{
					cmdAgent.RegSetValue(Root + "\\" + SubKey, name, regValue);
				}
			}
			cmdAgent = null;
			// Returns true once the agent call returns; nothing here reads a result from the
			// agent.
			return true;
		}

		private string DecodeString(byte[] data)
		{
			// Decodes as UTF-16 and drops only trailing nulls, so the bytes of "ab\0" give "ab";
			// embedded nulls stay for the MultiString split.
			string returnString = System.Text.Encoding.Unicode.GetString(data);
			// Trim NULL characters from end.
			int nullpos = returnString.IndexOf('\0');
			if (nullpos != -1)
				returnString = returnString.TrimEnd('\0');
			return returnString;
		}


		// Get a binary value.
		private int GetBinaryValue(IntPtr handle, string name,
		RegistryValueKind type, out byte[] data, int size)
		{
			// The buffer is sized from the first query's dataSize, and data is handed back even
			// when the read fails, with the error code as the return value.
			byte[] buffer = new byte[size];
			int result = RegQueryValueEx(handle, name,
				IntPtr.Zero, ref type, buffer, ref size);
			data = buffer;
			return result;
		}

		public void RegFlush()
		{
			// Does nothing while no key has been opened.
			if (handle == IntPtr.Zero)
			{
				return;
			}
			int errNo = RegFlushKey(handle);
		}

		public void RegClose()
		{
			// Closes the native key but leaves the handle field as it was.
			if (handle == IntPtr.Zero)
			{
				return;
			}
			int errNo = RegCloseKey(handle);
		}

		private void ShowSecurity(System.Security.AccessControl.RegistrySecurity security)
		{
			// Lists both explicit and inherited rules, with identities given as NTAccount names,
			// writing each rule's fields to the trace.
			foreach (System.Security.AccessControl.RegistryAccessRule rule in security.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount)))
			{
				FirmwareUpdateInfo.WriteTrace(String.Format("        User: {0}", rule.IdentityReference));
				FirmwareUpdateInfo.WriteTrace(String.Format("        Type: {0}", rule.AccessControlType));
				FirmwareUpdateInfo.WriteTrace(String.Format("      Rights: {0}", rule.RegistryRights));
				FirmwareUpdateInfo.WriteTrace(String.Format(" Inheritance: {0}", rule.InheritanceFlags));
				FirmwareUpdateInfo.WriteTrace(String.Format(" Propagation: {0}", rule.PropagationFlags));
				FirmwareUpdateInfo.WriteTrace(String.Format("   Inherited? {0}", rule.IsInherited));
			}
		}

		public object GetRegValueToOpen(string KeyValue)
		{
			FirmwareUpdateInfo.WriteTraceNotUseReg("GetSubKey");
			object obj;

			Type rk = typeof(RegistryKey);
			// Reads RegistryKey's non-public hkey field by reflection to get the native handle of
			// the hive, which RegOpenKeyEx needs as its base key.
			System.Reflection.FieldInfo hkey = rk.GetField("hkey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			RegistryKey myRegKey = RegistryKey.OpenRemoteBaseKey(RootKey, Environment.MachineName);
			System.Runtime.InteropServices.SafeHandle handle1 = (System.Runtime.InteropServices.SafeHandle)hkey.GetValue(myRegKey);
			IntPtr handle = handle1.DangerousGetHandle();

			// Opens SubKey for query only in the 64-bit view and stores the handle in the field,
			// then reads the value named SearchOrderConfig; obj is null when that read fails.
			RegOpenKeyEx(handle, SubKey, IntPtr.Zero, KEY_QUERY_VALUE | KEY_WOW64_64KEY, out this.handle);
			GetRegValue("SearchOrderConfig", out obj, RegistryValueOptions.None);
			return obj;
		}

		public static bool Is64BitComputer()
		{
			// Checks pointer size, so this reports whether the current process is 64-bit.
			if (IntPtr.Size == 8)
			{
				return true;
			}

			return false;
		}

		public static string GetIPv4()
		{
			IPHostEntry IpEntry = Dns.GetHostEntry(Dns.GetHostName());
			string ipaddr = "";
			// Takes the first address that is not one of two fixed addresses and splits into four
			// dot-separated parts; with an IPv6 address listed before an IPv4 one, the IPv4 one is
			// returned.
			foreach (IPAddress IpAddr in IpEntry.AddressList)
			{
				if (IpAddr.ToString().CompareTo("169.254.2.2") != 0 && IpAddr.ToString().CompareTo("192.168.16.21") != 0)
				{
					ipaddr = IpAddr.ToString();
					String[] arrayTemp = IpAddr.ToString().Split('.');
					if (arrayTemp.Length == 4)
					{
						break;
					}
				}
			}
			// If no address splits into four parts, the last one checked that is not excluded is
			// returned, or an empty string when none remain.
			return ipaddr;
		}

		public static bool IsMoreVista()
		{
			bool isMoreVista = false;
			OperatingSystem os = Environment.OSVersion;
			PlatformID platid = os.Platform;
			// Major version 6 or above on an NT platform, that is Vista or later.
			if (platid == PlatformID.Win32NT && os.Version.Major >= 6)
				isMoreVista = true;

			return isMoreVista;
		}

		public static bool IsWin7()
		{
			bool isWin7 = false;
			OperatingSystem os = Environment.OSVersion;
			PlatformID platid = os.Platform;
			// Matches version 6.1 only.
			if (platid == PlatformID.Win32NT && os.Version.Major == 6 && os.Version.Minor == 1)
				isWin7 = true;

			return isWin7;
		}

		public static bool IsAdministrator()
		{
			WindowsIdentity current = WindowsIdentity.GetCurrent();
			WindowsPrincipal windowsPrincipal = new WindowsPrincipal(current);
			// Checks the built-in Administrators group. Under UAC, a filtered admin
			// token reports false here.
			return windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
		}

		public static bool GetAuthorityAsAdmin()
		{
			// Returns true only when GetCommandAgentSuccess reports success; any exception is
			// logged and turned into false.
			AdminCmdAgent cmdAgent = new AdminCmdAgent();
			try
			{
				if (cmdAgent.GetCommandAgentSuccess())
				{
					FirmwareUpdateInfo.WriteTraceNotUseReg("GetAuthorityAsAdmin Success");
					return true;
				}
				return false;
			}
			catch
			{
				FirmwareUpdateInfo.WriteTrace("GetAuthorityAsAdmin False");
				return false;
			}

		}

		public static void ExcuteCmd()
		{
			ExcuteCmd("", 0, true);
		}

		public static void ExcuteCmd(string cmd)
		{
			ExcuteCmd(cmd, 0, true);
		}

		public static void ExcuteCmd(string cmd, bool waitProcess)
		{
			ExcuteCmd(cmd, 0, waitProcess);
		}

		public static void ExcuteCmd(string cmd, int delayTime)
		{
			ExcuteCmd(cmd, delayTime, true);
		}

		/// <summary>
		/// waitProcess picks the agent's Run or RunNotExit, and delayTime is in seconds, so 3
		/// sleeps 3000 ms after the call.
		/// </summary>
		public static void ExcuteCmd(string cmd, int delayTime, bool waitProcess)
		{
			AdminCmdAgent cmdAgent = new AdminCmdAgent();
			if (waitProcess)
			{
				cmdAgent.Run(cmd);
			}
			else
			{
				cmdAgent.RunNotExit(cmd);
			}
			Thread.Sleep(1000 * delayTime);
			cmdAgent = null;
		}

		public static string GetOSInfo()
		{
			ManagementClass manageClass = new ManagementClass("Win32_OperatingSystem");

			ManagementObjectCollection mobjCol = manageClass.GetInstances();

			string osInfo = "";

			// If WMI returns several instances, only the last one's caption is kept, formatted
			// like "[OS] caption(64-bit)".
			foreach (ManagementObject mobj in mobjCol)
			{
				osInfo = "[OS] " + (string)mobj["Caption"] + "(" + (string)mobj["OSArchitecture"] + ")";
			}
			return osInfo;
		}
	}
}

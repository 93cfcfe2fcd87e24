/*
 * Holds the Win32 interop pieces and event argument types the data service uses. WIN32API declares
 * the native calls, and WIN32Message supplies message numbers, including the one SyncHandler
 * registers for its engine callback. The three argument classes carry data for WPF routed events.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using DeviceServiceModelDBLib;

namespace CalleVex.Services.DeviceDataServiceImpl
{
	internal class WIN32API
	{
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="FindWindow")]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint="CLSIDFromProgID")]
		public static extern int CLSIDFromProgID(
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]string lpszProgID, 
			out System.Guid pclsid);

		[System.Runtime.InteropServices.DllImport("user32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto, SetLastError=true)]
		public static extern uint RegisterWindowMessage(string lpString);

		[System.Runtime.InteropServices.DllImport("Kernel32.dll")]
		public static extern bool CloseHandle(IntPtr handle);
	}

	internal class WIN32Message
	{
		//UI
		public static uint UM_USER = 1024;

		//SYNC
		public static uint UM_SYNC_CALLBACK = UM_USER + 1;
		/// <summary>
		/// Registered messages get their number from the system at type initialization, the same in
		/// every process that registers the same string.
		/// </summary>
		public static uint NPS_MAINLIST_LOADING = WIN32API.RegisterWindowMessage("NPS_MAINLIST_LOADING");

		// DataService
		public static uint NPS_FILE_CALLBACK = UM_USER + 101;
		public static uint NPS_COMNCTRL_CHANGE_STATE = UM_USER + 9999;

		//CHANGLOG WIN32 MESSAGE
		public static uint NPS_CHANGELOG = WIN32API.RegisterWindowMessage("NPS_CHANGELOG");
	}

	public class DeviceDataServiceMessageArgs : RoutedEventArgs
	{
        public int poped;
        public int isOverflown;
        public DeviceDataServiceLib.tagACTION action;

        public DeviceDataServiceMessageArgs(RoutedEvent routedEvent, int poped, int isOverflown, DeviceDataServiceLib.tagACTION action)
            : base(routedEvent)
		{
			this.poped = poped;
			this.isOverflown = isOverflown;
			this.action=action;
		}
	}
    public class SyncProgressMessageArgs : RoutedEventArgs
    {
        public int total;
        public int current;
        /// <summary>
        /// Uses the parameterless base constructor, so no routed event is set until the caller
        /// assigns one.
        /// </summary>
        public SyncProgressMessageArgs():base()
        {
        }
    }
    public class DataServiceMessageArgs : RoutedEventArgs
    {
        public int poped;
        public int isOverflown;
        public DeviceDataServiceLib.tagACTION_RESPONSE action;
        public bool isSuccessed;
        public CalleVex.Common.Interfaces.DeviceDataService.SerivceErrorReason errorReason;
        /// <summary>
        /// This overload defaults the reason to Connected, so the event counts as a success.
        /// </summary>
        public DataServiceMessageArgs(RoutedEvent routedEvent, int poped, int isOverflown, DeviceDataServiceLib.tagACTION_RESPONSE action)
            : this(routedEvent, poped, isOverflown, action, CalleVex.Common.Interfaces.DeviceDataService.SerivceErrorReason.Connected) { }
        public DataServiceMessageArgs(RoutedEvent routedEvent, int poped, int isOverflown, DeviceDataServiceLib.tagACTION_RESPONSE action, CalleVex.Common.Interfaces.DeviceDataService.SerivceErrorReason errorReason)
            : base(routedEvent)
		{
			this.poped = poped;
			this.isOverflown = isOverflown;
			this.action=action;
			this.errorReason = errorReason;
			// isSuccessed is true only for the Connected reason; every other reason marks a
			// failure.
			this.isSuccessed = errorReason==CalleVex.Common.Interfaces.DeviceDataService.SerivceErrorReason.Connected?true:false;
		}
	}
}

/*
 * Holds one user's account fields as plain public strings, with the device list as a string array;
 * nothing here parses or validates them.
 */
using System.Windows;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using System.Windows.Controls;


namespace CalleVex.UI.Controls
{
	#region RENLENIX Thunder Data
	public class RENLENIXUserData
	{
		public string _userId;
		public string _userNo;
		public string _streamingExpireDate;
		public string _periodExpireDate;
		public string[] _deviceList;
		public string _boughtPack;
		public string _remainDownload;
		public string _isAdult;
		public string _videoSupportedDevice;
		public string _errorCode;
		public string _errorComment;
	}
	#endregion
}

using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using System;
using System.Collections.Generic;

namespace Kies.Interface.Framework
{
	/// <summary>
	/// Bundles one transfer request. The list and both dictionaries start empty, never null.
	/// Nothing here keeps totalFileSize in step with fileSizeDic.
	/// </summary>
	public class MultimediaTransferItem
	{
		/*
		 * connection information	
		 */
		public IDeviceConnectionInfo conInfo;
		
		/*
		 * total file size
		 */ 
		public UInt64 totalFileSize;

		/*
		 * file path list to transfer
		 */ 
		public List<string> filePathList = new List<string>();

		/*
		 * puoid dictionary to transfer
		 */ 
		public Dictionary<string, string> puoidDic = new Dictionary<string, string>();

		/*
		 * file size dictionary to transfer
		 */ 
		public Dictionary<string, long> fileSizeDic = new Dictionary<string, long>();
	}
}

/*
 * Describes a file attached to a memo by its device and PC paths. One constructor derives the
 * device path from a Base64, UTF-8 encoded absolute path.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
	using System;
	using System.Text;
    using Kies.Common.Util;

    [Serializable]
    public class SMemolink : ICloneable
    {
        public string PCLocalPath { get; set; } 					// PC Local Path
        public string DeviceLocalPath { get; set; } 				// Device Local Path
        public string FileDecode { get; set; }						// Local Path Decode Data

        public SMemolink()
        {

        }

		/// <summary>
		/// Removes every occurrence of internalFolderPath and of the two storage roots, then swaps
		/// slashes for backslashes. For example, /mnt/sdcard/Memo/a.jpg becomes \Memo\a.jpg when
		/// internalFolderPath does not occur in it. Invalid Base64 throws FormatException, and an
		/// empty internalFolderPath throws ArgumentException.
		/// </summary>
		public SMemolink(string base64Path, string internalFolderPath)
		{
			byte[] decodedByte;
			// 1. Make Device Local Path			/////////////////////////////////////
			decodedByte = System.Convert.FromBase64String(base64Path);
			UTF8Encoding utf8Encoding = new UTF8Encoding();
			string tmpPath1 = utf8Encoding.GetString(decodedByte);
			OBRARENLogger.Log(string.Format("[SMemolink][profile Path] = {0} / " + " [device Path ] = {1}", internalFolderPath , tmpPath1));
			
			this.DeviceLocalPath = tmpPath1.Replace(internalFolderPath, "");
			this.DeviceLocalPath = this.DeviceLocalPath.Replace("/mnt/sdcard", "");
			this.DeviceLocalPath = this.DeviceLocalPath.Replace("/storage/sdcard0", "");
			this.DeviceLocalPath = this.DeviceLocalPath.Replace("/", "\\");
			
			this.FileDecode = "";
		}

        public object Clone()
        {
			// A shallow copy suffices because all members are strings.
			return this.MemberwiseClone();
        }

    }

}

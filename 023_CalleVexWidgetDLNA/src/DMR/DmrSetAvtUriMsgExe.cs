/*
 * Converts a renderer's set-URI request from native pointers into managed strings and derives the
 * MIME type from the DIDL metadata. Execute then hands the result to the shared player manager.
 * All conversion happens once, in the constructor, so Execute only publishes the stored copy.
 */
namespace CalleVex.Widget.DLNA.DMR
{
    using System;
	using System.Runtime.InteropServices;
	using System.Text;

	public class DmrSetAvtUriMsgExe : IDmrMsgExe
	{
		private DmrAvtsParam avtParam;

		public DmrSetAvtUriMsgExe(dmr_avts_param_t data)
		{
			DmrAvtsParam thisAvtParam = new DmrAvtsParam();
			thisAvtParam.uri = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(data.uri);
			thisAvtParam.title = stringFromUtf8IntPtr(data.title);			
			thisAvtParam.meta = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(data.meta);
			thisAvtParam.mime = GetMimeFromMetaData(thisAvtParam.meta);
						
			avtParam = thisAvtParam;
		}
		/// <summary>
		/// Returns DRERR_ERROR (1000) if storing on the player manager throws, and 0 otherwise.
		/// </summary>
		int IDmrMsgExe.Execute()
		{
			try
			{
				PlayerManager.Instance.AVTransportParam = avtParam;										
			}
			catch (Exception)
			{					
				return (int)derr.DRERR_ERROR;
			}
			return 0;
		}
		/// <summary>
		/// A null pointer yields an empty string; otherwise the bytes up to the first zero are
		/// decoded as UTF-8.
		/// </summary>
		private static string stringFromUtf8IntPtr(IntPtr ptr)
		{
			if(ptr == IntPtr.Zero)
				return "";
			
			byte[] bytarr = byteArrayFromIntPtr(ptr);
			return Encoding.UTF8.GetString(bytarr,0,bytarr.Length);			
		}
		private static byte[] byteArrayFromIntPtr(IntPtr ptr)
		{
			if(ptr == IntPtr.Zero)
				return new byte[0];

			// The length counts the bytes before the zero terminator, and the terminator is not
			// copied.
			int len = 0;
			while(Marshal.ReadByte(ptr, len) > 0 ) len++;

			byte[] bytarr = new byte[len];
			for(int i=0;i<bytarr.Length;i++) bytarr[i] =  Marshal.ReadByte(ptr,i);

			return bytarr;
		}	
		private static string GetMimeFromMetaData(string meta)
		{
			Global.DebugLog("GetMimeFromMetaData(ENTER)");
			// Unless it is replaced below, the metadata itself is returned, and so is metadata
			// that has no quoted protocolInfo and does not start with a DIDL-Lite tag.
			string strRet = meta;
			
			if(string.IsNullOrEmpty(meta) )
				return strRet;
			
			string strMarker = @"protocolInfo=""";
			int startindex = meta.IndexOf(strMarker);
			// A match at index 0 is not taken. For protocolInfo="http-get:*:video/mp4:*" the
			// substring stops before the closing quote and splits into four parts, and part 2 is
			// video/mp4.
			if(startindex > 0)
			{
				int endindex = meta.IndexOf(@"""",startindex+strMarker.Length);
				int length = endindex - startindex;
				string protocolInfo = meta.Substring(startindex,length);
				string[] info = protocolInfo.Split(':');
				strRet = info[2];
			}
			else
			{
				//protocol Info 값이 " " 으로 묶여있지 않은 경우! 
				if(meta.StartsWith("<DIDL-Lite"))
					strRet = null;
				else 
					Global.DebugLog(" \"로 묶인 경우가 아닌 경우에 대한 처리가 필요함.");
			}
			Global.DebugLog("MIME = " + strRet);
			Global.DebugLog("GetMimeFromMetaData(EXIT)");
			return strRet;
		}		
    }
}

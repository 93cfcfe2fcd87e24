/*
 * Looks up the local host's DNS entry and returns its first address as text, logging every
 * address. Returns an empty string when the lookup fails or finds none.
 */
using System;
using System.Net;

namespace CalleVex.Widget.DLNA.Util
{
	public class NetworkUtil
	{
		public static string GetMyIP()
		{
			string myIP = "";
			
			try
			{
				// 호스트명 구하는 방법
				IPHostEntry ipHost = Dns.GetHostEntry(Dns.GetHostName());
				IPAddress[] addrIP = ipHost.AddressList;
				if (addrIP.Length > 0)
				{
					myIP = addrIP[0].ToString();
				}
				for (int i = 0; i < addrIP.Length; i++)
				{
					Global.DebugLog("IP Address : " + addrIP[i].ToString());
				}
			}
			catch (Exception e)
			{
				Global.DebugLog(e.ToString());
			}
			return myIP;
		}
	}
}

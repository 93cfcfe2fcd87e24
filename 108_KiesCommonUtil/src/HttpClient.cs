/*
 * Downloads an HTTP resource into a new local file, checking connectivity through WinINet before
 * the request and again before every read. The response body is copied in 1024-byte chunks, and
 * any failure shows a message box or logs the exception and returns false. The finally block
 * closes whichever response was obtained.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;
using Kies.UI.Dialogs;


namespace Kies.Common.Util
{
	public class HttpClient
	{
		[Flags]
		private enum InternetConnectionState : int
		{
			INTERNET_CONNECTION_MODEM = 0x1,
			INTERNET_CONNECTION_LAN = 0x2,
			INTERNET_CONNECTION_PROXY = 0x4,
			INTERNET_RAS_INSTALLED = 0x10,
			INTERNET_CONNECTION_OFFLINE = 0x20,
			INTERNET_CONNECTION_CONFIGURED = 0x40
		}

		private const int BUF_LENGTH = 1024;
        private const int OFFSET = 0;
        private const int MAX_TRYCOUNT = 10;

		[DllImport("WININET", CharSet = CharSet.Auto)]
		private static extern bool InternetGetConnectedState(ref InternetConnectionState lpdwFlags, int dwReserved);

		public bool IsNetworkAvailable()
		{
			InternetConnectionState flags = 0;
			// Only the return value is used; the flags it fills in are discarded, so any
			// connection type counts as available.
			return InternetGetConnectedState(ref flags, 0);
		}

		public bool DownloadFile(string serverFilePath, string localFilePath)
		{
			long totalSize = 0;
			long fileSize;
			int retDataSize = 0;
			FileStream fileStream = null;
			System.Net.HttpWebResponse response = null;
			try
			{
				if (!IsNetworkAvailable())
                {
                    KiesMessageBox.Show("네트웍에 문제가 있습니다. 네트웍 상태 확인바랍니다.");
					return false;
				}

				//  원격 호스트에 연결
				System.Net.HttpWebRequest request =
					(HttpWebRequest)WebRequest.Create(serverFilePath);

				// 커넥션 타임아웃을 20초로 한다. 웹에 있는 파일 URI만 연결할때 수초의 시간이 걸린다. 20초 정도면 넉넉하다.
				request.Timeout = 20000;


				//데이타 읽기 타임아웃 - 실제 파일을 가져올 때 NotResponding이 되는 현상 방지
				request.ReadWriteTimeout = 30000;

				// UserAgent 문자열을 설정해 준다.
                request.UserAgent = "QUAVILOR_KIES";

				// 원격 서버로부터 응답을 받는다.
				response =
					(HttpWebResponse)request.GetResponse();

				System.IO.Stream fileInStream =
					response.GetResponseStream();


				//	파일 사이즈를 가져온다.
				fileStream = new FileStream(localFilePath, FileMode.CreateNew);

				// ContentLength is -1 when the server sends no length, and the loop condition then
				// stops at the first empty read instead of comparing byte counts.
				fileSize = response.ContentLength;
				long totalDownloadSize = fileSize;

				// 웹 서버로부터 연결할 파일 다운로드.
				int nTryCount = 0;

				byte[] data = new byte[BUF_LENGTH];
				do
				{
					if (!IsNetworkAvailable())
					{
                        KiesMessageBox.Show("네트웍에 문제가 있습니다. 네트웍 상태 확인바랍니다.");

						if (fileStream != null)
							fileStream.Close();

						return false;
					}

					// 스트림을 읽어드린다.
					retDataSize = fileInStream.Read(data, OFFSET, BUF_LENGTH);

					// 정상적으로 파일을 다운 받았으면
					if (retDataSize > 0)
					{
						// 로컬에 쓰기
						fileStream.Write(data, OFFSET, retDataSize);
						totalSize += retDataSize;
						// Resetting here makes MAX_TRYCOUNT count consecutive empty reads, not
						// total ones. For example, with a declared 5000 bytes and only 4096
						// delivered, ten empty reads in a row return false.
						nTryCount = 0;
					}
					else
					{
						nTryCount++;
						if (nTryCount >= MAX_TRYCOUNT)
						{
                            KiesMessageBox.Show("작업진행 횟수를 초과했습니다.");

							if (fileStream != null)
								fileStream.Close();

							return false;
						}
					}

				} while (totalDownloadSize < 0 ? retDataSize > 0 : totalSize < totalDownloadSize);

				//	스트림을 닫는다
				fileStream.Close();
				fileStream = null;
			}
			catch (Exception exception)
			{
				// Failures land here, including FileMode.CreateNew throwing because localFilePath
				// already exists, so each one is logged and the method returns false.
				OBRARENLogger.Log(exception.ToString());
				if (fileStream != null)
					fileStream.Close();

				return false;
			}
			finally
			{
				if (response != null)
					response.Close();
			}
			return true;
		}
    }
}

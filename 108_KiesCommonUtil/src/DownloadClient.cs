/*
 * Declares callbacks that report an extract or download outcome as a success flag, or download
 * progress as byte counts.
 */
namespace Kies.Common.Util
{
	public delegate void ExtractHandler(object sender, bool isSuccess);

	public delegate void DownloadFileCompletedHandler(object sender, bool isSuccess);

	public delegate void DownloadFileProgressChangedHandler(object sender, long bytesReceived, long totalBytesToReceive);
}

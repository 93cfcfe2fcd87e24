using com.elrotor.pc.allshare;

namespace com.elrotor.pc.allshare.media
{
	/// <summary>
	/// Content to be shown or played on a device
	/// </summary>
	public class Content
	{
		public ContentType contentType;
		public content_item remoteContent;
		public web_content webContent;
		public string filepath;
		/// <summary>
		/// Filled by the show response with the URL the device reports.
		/// </summary>
		public Resp resp;

		//from phone to elrotor device
		public int startingTime = 0;//only for performing resume play, unit is millisecond(0.001seconds)
	}


} // com.elrotor.pc.allshare.media

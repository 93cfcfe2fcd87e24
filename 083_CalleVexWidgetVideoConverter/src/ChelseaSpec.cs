/*
 * Plain data holder with three string properties, VideoDecoder, Resolution and Frame, each stored
 * in its own private field with no validation or defaults.
 */
namespace CalleVex.Widget.VideoConverter
{
	public class ChelseaSpec
	{
		private string _ChelseaVideoDecoder;
		private string _ChelseaResolution;
		private string _ChelseaFrame;

		public string VideoDecoder
		{
			get { return _ChelseaVideoDecoder; }
			set { _ChelseaVideoDecoder = value; }
		}

		public string Resolution
		{
			get { return _ChelseaResolution; }
			set { _ChelseaResolution = value; }
		}

		public string Frame
		{
			get { return _ChelseaFrame; }
			set { _ChelseaFrame = value; }
		}
	}
}

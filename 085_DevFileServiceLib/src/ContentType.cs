/*
 * COM enum numbering content kinds 0 to 2, with Content_All as 3.
 */
namespace DevFileServiceLib{
	using System;
	using System.Runtime.InteropServices;
	[Guid("C2DB668D-633A-4854-A0B7-3CA4BA7F9D69")]
	public enum  ContentType
	{
		Content_Music = 0,
		Content_Video = 1,
		Content_Photo = 2,
		Content_All = 3
	}
}

/*
 * Maps a file path or extension to its media type and format details. IFileFormatInfo carries a
 * format's codec, media type, dialog text, extension list and scan flags.
 */
using System.Collections.Generic;


namespace Kies.Interface.Multimedia
{
    public interface IFileFormatInfo
    {
        ECodecClass CodecClass { get; set; }
        string CodecName { get; set; }
        EMediaType CodecType { get; set; }
        string DialogDesc { get; set; }
        EMediaType MediaType { get;	set; }
        bool PerformPCScan { get; set; }
        bool IsOnlyForTransfer { get; set; } // File associate 되지 않고 Transfer 만 시켜줌
		IList<string> ExtList { get; }
    }

    public interface IFileFormatManager
    {
        /// <summary>
        /// Returns just the EMediaType for a path. GetFileFormatInfo returns the whole format
        /// record when codec or extension details are also needed.
        /// </summary>
        EMediaType RetrieveFileMediaType(string filePath);
        IFileFormatInfo GetFileFormatInfo(string filePath);
        bool KiesSupportFileFormat(string fileExt);
    	/// <summary>
    	/// One overload starts from a path and the other from an EMediaType already known, which
    	/// avoids resolving the path again.
    	/// </summary>
    	string GetMediaTypeString(string filePath);
    	string GetMediaTypeString(EMediaType mediaType);
    }
}

/*
 * Holds one file format's codec and media settings plus its list of file extensions.
 */
using System.Collections.Generic;
using Kies.Interface.Multimedia;

namespace Kies.Common.Metadata{
    public class FileFormatInfo:IFileFormatInfo{
        public ECodecClass CodecClass{get;set;}
        public string CodecName{get;set;}
        public EMediaType CodecType{get;set;}
        public string DialogDesc{get;set;}
        public EMediaType MediaType{get;set;}
        public bool PerformPCScan{get;set;}

        public bool IsOnlyForTransfer { get; set; }
        public IList<string> _extList;
        /// <summary>
        /// Creates the list on first read, so callers never see null unless the public _extList
        /// field was set to null afterwards.
        /// </summary>
        public IList<string> ExtList{
            get{
                if(this._extList == null){
                    this._extList = new List<string>();
                }
                return _extList;
            }
        }
    }
}

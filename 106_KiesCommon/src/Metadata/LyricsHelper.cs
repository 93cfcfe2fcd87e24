/*
 * Gives callers one region-keyed entry point to a Lyrics and a LyricsSearch object, each built on
 * the first read of its property and reused on every later read, so the Lyrics license thread
 * starts only when Lyrics is first read.
 */
using System;
using Kies.Interface.Multimedia.Metadata;


namespace Kies.Common.Metadata
{
    public class LyricsHelper : ILyricsHelper
    {
        #region Property

        private Lyrics _lyrics = null;
        private LyricsSearch _lyricsSearch = null;
        /// <summary>
        /// Replaced by the constructor argument in every instance.
        /// </summary>
        private string _region = "KR";        
        public string Region
        {
            get { return _region;  }
        }

        #endregion

        #region Constructor

        public LyricsHelper(string region)
        {
            _region = region;
        }
        #endregion

        #region Public
        public ILyrics Lyrics
        {
            get
            {
                if (_lyrics == null)
                    _lyrics = new Lyrics();
                return _lyrics;
            }
        }

        public ILyricsSearch LyricsSearch
        {
            get 
            {
                if (_lyricsSearch == null)
                    _lyricsSearch = new LyricsSearch();
                return _lyricsSearch; 
            }
        }

        public bool IsLyricsServiceAvailable
        {
            get
            {
                // Comparison is case-insensitive through ToUpper, and only KR, CN, HK and TW
                // enable the service.
                if (Region.ToUpper() == "KR" || Region.ToUpper() == "CN" || Region.ToUpper() == "HK" || Region.ToUpper() == "TW")
                    return true;
                return false;
            }
        }

        #endregion
    }
}

/*
 * Rewrites the lyrics in an audio file for a given device model, in place, and passes the same
 * path on as an eMp3File output. The inputs are a source path, the model name and the EMediaType.
 * An optional fourth input, when present, supplies the path instead of the first.
 */
using System;
using Kies.Common.Metadata;
using Kies.Interface.Multimedia;
using System.IO;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public class LyricConvertFilter: FileFilter
    {
        private string _sourcePath;
        private string _modelName;
        private EMediaType _mediaType;
        public LyricConvertFilter()            
            : base()
        {

        }

        public override void Do()
        {
            base.Do();
            FilterParam param;
            
            if(_inParams.Count == 4 )
                param= _inParams[3];
            else
                param = _inParams[0];
            
            FilterParam modelParam = _inParams[1];
            FilterParam typeParam = _inParams[2];
            
            _sourcePath = (string)param.param;
            _modelName = (string)modelParam.param;
            _mediaType = (EMediaType)typeParam.param;
                       
            ConvertLyric();

            FilterParam outParam;
            outParam.paramType = ParamType.eMp3File;
            outParam.param = _sourcePath;

            OutParams.Add(outParam);

            if (IsLastFilter)
                TransferFile(_FileJob, _sourcePath);
        }

        protected override void InParamCheck()
        {
            base.InParamCheck();

            if (_inParams.Count != 3 && _inParams.Count != 4)
                throw new ArgumentException("parameter count is invalid");
        }

        public void  ConvertLyric()
        {
            // MP3 and M4A files are converted in place by the library call. OGG output goes to a
            // .temp file that replaces the source only when the call reports success. Other media
            // types are left untouched.
            if (_mediaType == EMediaType.MP3 || _mediaType == EMediaType.M4A)
            {
                if (Lyrics.LyricsFileConvertToPlayerW(_sourcePath, _modelName))
                {
                    return;
                }
            }
            else if (_mediaType == EMediaType.OGG)
            {
                if (Lyrics.LyricsOggConvW(_sourcePath, _modelName, _sourcePath + ".temp"))
                {
                    // The delete comes first because File.Move throws when the destination exists.
                    File.Delete(_sourcePath);
                    File.Move(_sourcePath + ".temp", _sourcePath);
                }
            }
        }
    }
}

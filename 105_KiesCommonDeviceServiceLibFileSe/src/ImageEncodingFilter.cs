/*
 * Resizes an image into the temp convert folder through the native file-service pool. The four
 * inputs are source path, output file name, width and height. Do reads the source, and
 * ConvertImage builds the target name and calls ResizeImageFile, whose returned path becomes the
 * eImageFile output. The last filter also passes that path to TransferFile. An empty source path
 * skips resizing and passes its own value through.
 */
using System;
using System.Text;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public class ImageEncodingFilter : FileFilter
    {
        private string _targetPath;
        private string _sourcePath;
        public ImageEncodingFilter()            
            : base()
        {

        }

        public override void Do()
        {
            base.Do();
            FilterParam param = _inParams[0];
            _sourcePath = (string)param.param;
            
            ConvertImage();

            FilterParam outParam;
            outParam.paramType = ParamType.eImageFile;
            outParam.param = _targetPath;
           
            OutParams.Add(outParam);

            if (IsLastFilter)
                TransferFile(_FileJob, _targetPath);
        }
        
        protected override void InParamCheck()
        {
            base.InParamCheck();

            // Called from base.Do before any param is read, so bad input fails as
            // ArgumentException rather than an index or cast error.
            if (_inParams.Count != 4)
                throw new ArgumentException("parameter count is invalid");

            if(_inParams[0].paramType != ParamType.eImageFile )
                throw new ArgumentException("parameter type is invalid");
        }

        private void ConvertImage()
        {
            // With an empty or null source, the target becomes that same value and is added to the
            // output unchanged.
            if (string.IsNullOrEmpty(_sourcePath))
            {
                FilterParam param = _inParams[0];
                _targetPath = (string)param.param;
                return;
            }

            FilterParam pParam = _inParams[1];
            // Only the file name of this path reaches ResizeImageFile; the 256-byte check matters
            // only because it can shorten that name.
            _targetPath = TempFolderPath + (string)pParam.param;


            int pathLen = Encoding.Default.GetByteCount(_targetPath);
            if (pathLen > 256)
            {
                _targetPath = GetValidPathForEncrypt(_targetPath, 256);
            }

            FilterParam pParam2 = _inParams[2];
            // Unboxing casts, so width and height must be boxed Int32 values.
            int width = (Int32)pParam2.param;

            FilterParam pParam3 = _inParams[3];
            int height = (Int32)pParam3.param;

            _targetPath = CoreWrapper.DevFileServiceWrapper._devFileServicePool.ResizeImageFile(_sourcePath, Path.GetFileName(_targetPath), width, height);
        }
        
        /// <summary>
        /// Stretches the source by drawing it into a width-by-height rectangle and rendering that
        /// to a 96 DPI bitmap, so aspect ratio is not kept.
        /// </summary>
        private BitmapSource CreateResizedImage(BitmapSource source, int width, int height)
        {
        
            Rect rect = new Rect(0, 0, width, height);
            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext dc = dv.RenderOpen())
            {
                dc.DrawImage(source, rect);
            }

            RenderTargetBitmap rbmp = new RenderTargetBitmap((int)rect.Width, (int)rect.Height, 96, 96, PixelFormats.Default);
            rbmp.Render(dv);

            return rbmp;
        }
    }
}

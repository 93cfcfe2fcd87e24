/*
 * Converts between image files, byte arrays and WPF bitmaps: it wraps raw Bgr565 pixels, loads and
 * saves encoded files, copies a bitmap's source stream, and loads icons from packaged resources.
 * Failures inside the work are traced or logged rather than thrown, and the result is then usually
 * null.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Diagnostics;

using CalleVex.Common.Util;

namespace CalleVex.Common.Data
{
    public class ImageHelper
    {
        /// <summary>
        /// Wraps raw Bgr565 pixels, 2 bytes each, at 96 dpi, using stride readSize / imgH; a
        /// readSize of 0 means the whole buffer. For example, a 194 x 250 image with readSize 97000
        /// gets stride 388, which is 194 * 2. The result is null when bs is null, imgH is 0 or
        /// Create rejects the sizes.
        /// </summary>
        public static  BitmapSource MakeBitmapSource(byte[] bs, int imgW, int imgH, int readSize)
        {
            BitmapSource img = null;
            
            if (readSize == 0 && bs != null)
                readSize = bs.Length;
            if (bs != null)
            {
                    try
                    {
                        PixelFormat pf = PixelFormats.Bgr565;
                        int stride = readSize / imgH;
                        BitmapSource source = BitmapSource.Create(imgW, imgH, 96, 96, pf, null, bs, stride);
                        img = source;
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message);
                    }

            }
            return img;
        }
        public static byte[] ImageToBinary(string imagePath)
        {
            byte[] buffer = null;

            // The read runs synchronously on the application's dispatcher thread. Invoke blocks
            // until it finishes, so buffer is set, or still null after an error, by the time it is
            // returned.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                try
                {
                    FileStream fileStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
                    buffer = new byte[fileStream.Length];
                    fileStream.Read(buffer, 0, (int)fileStream.Length);
                    fileStream.Close();
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
            }));
            
          
            return buffer;
        }
        public static byte[] BitmapImageToByte(BitmapImage image)
        {
            byte[] buffer = null;
            if (image == null)
                return buffer;            
            
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                try
                {
                    // Only images built from a stream can be copied; one loaded from a UriSource
                    // leaves the result null.
                    if (image.StreamSource != null)
                    {
                        // The image's own StreamSource is left open, so the bitmap's
                        // stream can be read again after this call.
                        Stream stream = image.StreamSource;
                        {
                            if (stream != null && stream.Length > 0)
                            {
                                using (BinaryReader br = new BinaryReader(stream, System.Text.Encoding.UTF8, true))
                                {
                                    // The stream is read from offset 0 whatever its current
                                    // position.
                                    stream.Position = 0;
                                    buffer = br.ReadBytes((int)stream.Length);
                                }
                            }
                        }
                    }                    
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
            }));
            return buffer;
        }
        /// <summary>
        /// The file is read into memory first, so the bitmap decodes from a MemoryStream and
        /// doesn't hold the file open; the result is null on failure.
        /// </summary>
        public static BitmapImage LoadImage(string ImagePath)
        {
            BitmapImage bitmap = new BitmapImage();
            try
            {
                byte[] buffer = File.ReadAllBytes(ImagePath);
                MemoryStream ms = new MemoryStream(buffer);
                bitmap.BeginInit();
                bitmap.StreamSource = ms;
                bitmap.EndInit();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                bitmap = null;
            }
            return bitmap;
        }
        public static void SaveImage(byte[] buffer, string destPath)
        {
            try
            {
                // Creates or overwrites destPath. Errors are only traced, so callers can't tell
                // that a write failed.
                File.WriteAllBytes(destPath, buffer);
                        
            }catch(Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }
        public static BitmapImage ByteToBitmapImage(byte[] bytes)
        {
            BitmapImage result = null;
            try
            {
                // An empty array returns null, and a null one throws inside the try, which also
                // returns null.
                if (bytes.Length > 0)
                {
                    result = new BitmapImage();
                    MemoryStream stream = new MemoryStream(bytes);
                    
                    // The MemoryStream has the fixed size of bytes, so this copies the same bytes
                    // over themselves and leaves the position at the end; it is reset to 0 before
                    // decoding.
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Position = 0;
                    result.BeginInit();
                    result.StreamSource = stream;
                    result.EndInit();
                }
            }
            catch(Exception e)
            {
                Trace.WriteLine(e.Message);   
            }
            return result;
        }

        public static BitmapImage DefaultBitmapImage(string path)
        {
            BitmapImage image = null;
            try
            {
                // path must be an absolute URI; a relative string makes the Uri constructor throw,
                // and null is returned.
                image = new BitmapImage(new Uri(path));
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            return image;
        }

        public static BitmapImage GetBitmapImageIcon(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            { return null; }

            BitmapImage image = null;
            try
            {
                // The pack URI resolves fileName inside the images folder of a referenced
                // assembly's resources. Failures are logged with the stack trace, and null is
                // returned.
                image = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MyDiary;component/images/" + fileName));
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.Message + e.StackTrace, 3);
            }
            return image;
        }



        public static BitmapImage GetBitmapImageIconLarge(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            { return null; }

            // Decodes at 34 x 34 pixels. Unlike GetBitmapImageIcon, a failure still returns the
            // BitmapImage created here, not null.
            BitmapImage image = new BitmapImage();
            try
            {
                image.BeginInit();
                image.UriSource = new Uri("pack://application:,,,/CalleVex.Widget.MyDiary;component/images/" + fileName);
                image.DecodePixelWidth = 34;
                image.DecodePixelHeight = 34;                
                image.EndInit();
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.Message + e.StackTrace, 3);
            }
            return image;
        }
    }

}

/*
 * Static helpers that move image data between files, byte arrays and WPF BitmapImage objects. The
 * two byte-array readers run their work synchronously on the application's dispatcher thread
 * through Dispatcher.Invoke. All methods catch their own exceptions and write them to Trace,
 * returning null, or doing nothing in SaveImage's case, on failure.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    public class ImageHelper
    {
        /// <summary>
        /// Reads the whole file on the UI thread. Dispatcher.Invoke blocks until the lambda
        /// finishes, so buffer is set before it is returned. It stays null if opening or reading
        /// fails, and the exception is only traced.
        /// </summary>
        public static byte[] ImageToBinary(string imagePath)
        {
            byte[] buffer = null;
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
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
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }

                return;
            }));
            return buffer;
        }

        /// <summary>
        /// Reads the bitmap's source stream from the start on the UI thread. StreamSource is left
        /// open, so it can be read a second time.
        /// </summary>
        public static byte[] BitmapImageToByte(BitmapImage image)
        {
            byte[] buffer = null;
            if (image == null)
                return buffer;

            // Runs on the dispatcher thread. The result is null when StreamSource is null or
            // empty, or when reading throws.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                try
                {
                    if (image.StreamSource != null)
                    {
                        System.IO.Stream stream = image.StreamSource;
                        {
                            if (stream != null && stream.Length > 0)
                            {
                                using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream, System.Text.Encoding.UTF8, true))
                                {
                                    stream.Position = 0;
                                    buffer = br.ReadBytes((int)stream.Length);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }

                return;
            }));
            return buffer;
        }


        /// <summary>
        /// Copies the file into memory first, so the BitmapImage decodes from a MemoryStream
        /// instead of the file. Color profiles are ignored. Returns null if reading or decoding
        /// throws.
        /// </summary>
        public static BitmapImage LoadImage(string ImagePath)
        {
            BitmapImage image = new BitmapImage();
            try
            {
                byte[] imageData = File.ReadAllBytes(ImagePath);

                MemoryStream ms = new MemoryStream(imageData);

                image.BeginInit();
                image.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                image.StreamSource = ms;
                image.EndInit();
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                image = null;
            }

            return image;
        }

        /// <summary>
        /// Writes the whole buffer to destPath, replacing any existing file. Failures are traced
        /// only, so the caller gets no error.
        /// </summary>
        public static void SaveImage(byte[] buffer, string destPath)
        {
            try
            {                
                System.IO.File.WriteAllBytes(destPath, buffer);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Returns null for an empty array or when decoding throws; a null array also ends up there
        /// through the caught exception. The stream wraps the array and its write puts the same
        /// bytes at the same place, so Position is reset to 0 before decoding starts at the first
        /// byte.
        /// </summary>
        public static BitmapImage ByteToBitmapImage(byte[] bytes)
        {
            BitmapImage thumbImg = null;

            try
            {
                if (bytes.Length > 0)
                {
                    thumbImg = new BitmapImage();
                    MemoryStream memThumbStream = new MemoryStream(bytes);
                    memThumbStream.Write(bytes, 0, bytes.Length);
                    memThumbStream.Position = 0;

                    thumbImg.BeginInit();
                    thumbImg.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    thumbImg.StreamSource = memThumbStream;
                    thumbImg.EndInit();
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }


            return thumbImg;
        }
    }
}

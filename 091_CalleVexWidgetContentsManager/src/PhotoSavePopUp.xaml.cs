/*
 * Lets the user step through a set of edited photos, preview each one with its pending rotation
 * and auto-level applied, and choose for each whether to overwrite it, save a copy, or revert it.
 * The constructor builds a save-option list parallel to the edited-file list, and _nCurrIndex
 * indexes both lists; the thumbnail arrows slide the preview and move that index. Saving copies
 * the chosen files' paths and edits into arrays and removes those files from both lists. It then
 * hands the paths to an AddFileWindow, whose callback AddMediaFile rebuilds each image from disk,
 * encodes it and registers the result in the photo database. Closing the hosting frame while
 * photos remain reverts all of them through the same save path, and the file also holds a control
 * that raises a direct routed Register event and a small checkbox-parameter holder.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.Media;
using CalleVex.Common.Data;
using CalleVex.Common;
using CalleVex.UI;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// PhotoSavePopUp.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PhotoSavePopUp : UserControl
    {
        /// <summary>
        /// Edited files under review; entries are removed as they are saved, so the count shrinks
        /// while the popup is open.
        /// </summary>
        RefineFileManager _refineFiles = null;
        /// <summary>
        /// Position of the shown photo in both _refineFiles and _listSelectSaveOption; the two
        /// lists are added to and removed from together, so one index addresses the same photo in
        /// each.
        /// </summary>
        int _nCurrIndex;

        
        #region Information For Saving Image
        /// <summary>
        /// Store how each image will be saved.
        ///  0 - Overwrite Original Image
        ///  1 - Save As New Image
        ///  2 - Revert Original (Do not save)
        /// </summary>
        IList<int> _listSelectSaveOption = new List<int>();

        /// <summary>
        /// Store Save Option for once.
        /// Copy code for 'apply all' to prevent exception error during bitmap encoding when user change the option during saving image.
        /// </summary>
        int tempSaveOption = 2;

        /// <summary>
        /// Store File Paths for once.
        /// Copy code for 'apply all' to prevent exception error during bitmap encoding when user change the option during saving image.
        /// </summary>
        string[] strPaths;

        /// <summary>
        /// Store Rotation Option for once.
        /// Copy code for 'apply all' to prevent exception error during bitmap encoding when user change the option during saving image.
        /// </summary>
        Rotation[] tempRotData;

        /// <summary>
        /// Store AutoLevel Option for once.
        /// Copy code for 'apply all' to prevent exception error during bitmap encoding when user change the option during saving image.
        /// </summary>
        bool[] tempAutoLevelData;

        /// <summary>
        /// Set when an image could not be written.
        /// </summary>
        bool tempIsFail = false;
        #endregion SavePhotoInformation

        /// <summary>
        /// Used by AddMediaFile to fill in PhotoInfo records before they are written to the
        /// database.
        /// </summary>
        MediaFileManager _MediaManager = ContentsManagerData.FileInfoManager;

        /// <summary>
        /// Hosting frame; it must be assigned before Loaded fires, because the Loaded handler
        /// subscribes to its PreviewClose and sets its title.
        /// </summary>
        public CalleVex.UI.Controls.SubFrame SubFrameInstance { get; set; }     

        #region Constructor
        public PhotoSavePopUp(RefineFileManager files)
        {
            InitializeComponent();
            _refineFiles = files;

            // One option per edited photo, each starting at 0 (overwrite), so a photo the user
            // never changes is overwritten if it is saved.
            for (int i = 0; i < _refineFiles.GetRefineImageCount(); i++)
            {
                _listSelectSaveOption.Add(0);
            }

            // Frame-dependent setup waits for Loaded, since a property assigned in an object
            // initializer is still null while the constructor runs.
            this.Loaded += PhotoSavePopUp_Loaded;
        }
        #endregion Constructor


        #region Event Handler
        private void PhotoSavePopUp_Loaded(object sender, RoutedEventArgs e)
        {
            // PreviewClose lets the photos still pending be reverted before the frame closes.
            SubFrameInstance.PreviewClose += SubFrameInstance_PreviewClose;
            

            // With nothing to review, the popup closes at once.
            if (_refineFiles.GetRefineImageCount() == 0)
            {
                SubFrameInstance.Close();
                return;
            }

            // Only the first file's thumbnail is checked; when it is missing, the placeholder icon
            // is shown and LoadToRefinedThumbnail is skipped, so the title, counter and save
            // option are not filled in on this path.
            if (_refineFiles.GetRefinedFile(0).ThumbnailImage == null)
            {
                ui_imgThumbs.Source = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/list_icon_picture.PNG"));
            }
            else
            {
                // _nCurrIndex is still 0 at this point.
                LoadToRefinedThumbnail(_refineFiles.GetRefinedFile(_nCurrIndex));
            }
        }

        void SubFrameInstance_PreviewClose(object obj, FeedbackEventArgs args)
        {
            // An empty option list means every photo has already been saved, so nothing is left to
            // revert.
            if (_listSelectSaveOption.Count == 0)
            {
                return;
            }

            // Checking the revert radio raises ui_SaveOption_Checked, which records 2 for the
            // current photo; apply-all then copies that option to every photo, so each remaining
            // photo is reverted and no file is written.
            ui_cbxApplyAll.IsChecked = true;
            ui_SaveOption3.IsChecked = true;
            // Null sender and args are acceptable because Button_Save_Click reads neither.
            Button_Save_Click(null, null);   //apply all            
        }
        #endregion Event Handler

        /// <summary>
        /// Refreshes everything shown for one photo: the arrows, edit summary, counter and save
        /// option, then the frame title and the preview. The preview is decoded from the stored
        /// thumbnail bytes and passed through the same rotation and auto-level used when saving.
        /// </summary>
        private void LoadToRefinedThumbnail(RefineFile fileData)
        {
            //Print Rotation Info
            PrintRefineDetail(fileData.CurrRotateImage, fileData.IsAutoLevel, _refineFiles.GetIndex(fileData));

            // Only Name is used, for the title.
            System.IO.FileInfo file = new System.IO.FileInfo(fileData.FilePath);

            //Show Image Detail
            SubFrameInstance.Title = Res.CMN_Save + " | " + file.Name;

            //Load Image
            if (fileData.ThumbnailImage == null)
            {
                ui_imgThumbs.Source = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/list_icon_picture.PNG"));
                return;
            }
            // Read-only, non-public stream over the thumbnail bytes.
            MemoryStream stream = new MemoryStream(fileData.ThumbnailImage, 0, fileData.ThumbnailImage.Length, false, false);
            BitmapImage imgOrig = new BitmapImage();
            imgOrig.BeginInit();
            imgOrig.StreamSource = stream;
            imgOrig.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            imgOrig.EndInit();
            if (imgOrig.CanFreeze)
            {
                // A frozen bitmap is immutable, so it can serve as the shared source of the
                // transformed bitmaps built in GetRefinedImage.
                imgOrig.Freeze();
            }

            ui_imgThumbs.Source = GetRefinedImage(imgOrig, fileData.CurrRotateImage, fileData.IsAutoLevel);
        }

        /// <summary>
        /// Sets the arrow visibility, edit summary, position counter and save-option radios for the
        /// photo at nIndex.
        /// </summary>
        private void PrintRefineDetail(Rotation rot, bool IsAutoLevel, int nIndex)
        {
            // Both arrows are reset to visible and then hidden at the ends; with a single photo,
            // index 0 is also the last index, so both are hidden.
            ui_btnThumbPrev.Visibility = Visibility.Visible;
            ui_btnThumbNext.Visibility = Visibility.Visible;
            if (nIndex == 0)
            {
                ui_btnThumbPrev.Visibility = Visibility.Hidden;
            }
            if (nIndex == _refineFiles.GetRefineImageCount() - 1)
            {
                ui_btnThumbNext.Visibility = Visibility.Hidden;
            }

            // Example: Rotate90 with auto-level gives "Rotate90, AutoLevel"; Rotate0 without
            // auto-level leaves the text empty.
            string rotateDetail = string.Empty;
            if (rot != Rotation.Rotate0)
            {
                rotateDetail = rot.ToString();
            }
            if (IsAutoLevel)
            {
                if (rotateDetail != string.Empty)
                    rotateDetail += ", ";

                rotateDetail += "AutoLevel";
            }

            ui_tbRefineDetail.Text = rotateDetail;
            // Example: index 1 of 5 photos shows "2 / 5".
            ui_tbCount.Text = (nIndex + 1).ToString() + " / " + _refineFiles.GetRefineImageCount();

            //Set Save Option
            if (_listSelectSaveOption[nIndex] == 0)
                ui_SaveOption1.IsChecked = true;
            // Checking a radio raises ui_SaveOption_Checked, which writes the same value back into
            // this slot, so this sync leaves the stored option unchanged.
            if (_listSelectSaveOption[nIndex] == 1)
                ui_SaveOption2.IsChecked = true;
            if (_listSelectSaveOption[nIndex] == 2)
                ui_SaveOption3.IsChecked = true;
        }

        /// <summary>
        /// Geta refined image (Rotating and AutoLeveling) and store it to 'imgOrig'
        /// </summary>
        /// <param name="imgOrig"></param>
        /// <param name="rot"></param>
        /// <param name="isAutoLevel"></param>
        /// <returns></returns>
        private BitmapSource GetRefinedImage(BitmapSource imgOrig, Rotation rot, bool isAutoLevel)
        {
            // Rotation is applied before auto-level, so leveling runs on the rotated bitmap; with
            // Rotate0 and no auto-level, the input is returned unchanged.
            if (rot != Rotation.Rotate0)
            {
                imgOrig = GetRotatedImage(imgOrig, rot);
            }

            if (isAutoLevel)
            {
                imgOrig = GetLeveledImage(imgOrig, isAutoLevel);
            }

            return imgOrig;
        }

        /// <summary>
        /// Rotate image by 'rot'
        /// </summary>
        /// <param name="imgOrig"></param>
        /// <param name="rot"></param>
        /// <returns></returns>
        private BitmapSource GetRotatedImage(BitmapSource imgOrig, Rotation rot)
        {
            if (rot != Rotation.Rotate0)
            {
                // The Rotation value times 90 gives the angle; for example, Rotate270 (value 3)
                // gives a 270-degree transform.
                RotateTransform rotTransform = new RotateTransform(90 * (int)rot);
                imgOrig = new TransformedBitmap(imgOrig, rotTransform);
            }
            return imgOrig;
        }

        /// <summary>
        /// Auto-Level image. 
        /// Each color channel is stretched from its own minimum and maximum to the full range.
        /// </summary>
        /// <param name="imgOrig"></param>
        /// <param name="isAutoLevel"></param>
        /// <returns></returns>
        private BitmapSource GetLeveledImage(BitmapSource imgOrig, bool isAutoLevel)
        {
            if (isAutoLevel)
            {
                try
                {
                    // Indexed formats store palette indices rather than color values, so they are
                    // converted to Bgra32 before the per-byte leveling.
                    if (imgOrig.Format == PixelFormats.Indexed8 || imgOrig.Format == PixelFormats.Indexed4 || imgOrig.Format == PixelFormats.Indexed2 || imgOrig.Format == PixelFormats.Indexed1)
                    {
                        imgOrig = new FormatConvertedBitmap(imgOrig, PixelFormats.Bgra32, null, 0);
                    }
                    // Leveled pixels are written into this WriteableBitmap copy, and it is
                    // returned in place of the input bitmap.
                    WriteableBitmap wbSource = new WriteableBitmap(imgOrig);

                    //Source pixel reference
                    PixelFormat sourceFormat = wbSource.Format;

                    // Bits per pixel are rounded up to whole bytes. Bgra32 has 32 bits, giving 4
                    // bytes, so a 100x50 image needs a 20,000-byte buffer and a stride of 400;
                    // rows are taken as tightly packed.
                    byte[] sourcePixels = new byte[((sourceFormat.BitsPerPixel + 7) / 8) * imgOrig.PixelWidth * imgOrig.PixelHeight];
                    wbSource.CopyPixels(sourcePixels, imgOrig.PixelWidth * ((wbSource.Format.BitsPerPixel + 7) / 8), 0);

                    #region find min and max for each color channel

                    // low starts at 255 and high at 0 for each byte position in a pixel, so the
                    // first pixel scanned sets both.
                    int[] low = new int[((wbSource.Format.BitsPerPixel + 7) / 8)];
                    for (int i = 0; i < ((wbSource.Format.BitsPerPixel + 7) / 8); i++)
                    {
                        low[i] = 255;
                    }

                    int[] high = new int[((wbSource.Format.BitsPerPixel + 7) / 8)];
                    for (int i = 0; i < ((wbSource.Format.BitsPerPixel + 7) / 8); i++)
                    {
                        high[i] = 0;
                    }

                    // Scans every pixel and keeps the smallest and largest value seen at each byte
                    // position.
                    for (int i = 0; i < (sourcePixels.Length); i += ((wbSource.Format.BitsPerPixel + 7) / 8))
                    {
                        for (int c = 0; c < ((wbSource.Format.BitsPerPixel + 7) / 8); c++)
                        {
                            if (sourcePixels[i + c] < low[c])
                            {
                                low[c] = sourcePixels[i + c];
                            }

                            if (sourcePixels[i + c] > high[c])
                            {
                                high[c] = sourcePixels[i + c];
                            }
                        }
                    }
                    #endregion

                    #region auto-level each color channel

                    // Each byte position is treated as its own channel, so with Bgra32 the alpha
                    // byte is stretched along with blue, green and red.
                    for (int i = 0; i < sourcePixels.Length; i += ((wbSource.Format.BitsPerPixel + 7) / 8))
                    {
                        for (int c = 0; c < ((wbSource.Format.BitsPerPixel + 7) / 8); c++)
                        {
                            double v = sourcePixels[i + c];
                            // A flat channel, where min equals max, keeps its values, which also
                            // avoids dividing by zero.
                            if (high[c] - low[c] > 0)
                            {
                                // Example: with low 50 and high 200, a value of 125 gives
                                // (125-50)*255/150 = 127.5, which the byte cast truncates to 127;
                                // 50 maps to 0 and 200 maps to 255.
                                v = (v - low[c]) * 255 / (high[c] - low[c]);
                            }

                            // The clamp keeps the byte cast within 0 to 255.
                            v = Math.Min(Math.Max(0, v), 255);
                            sourcePixels[i + c] = (byte)v;
                        }
                    }

                    #endregion
                    // Written back with the same stride used by CopyPixels.
                    wbSource.WritePixels(new Int32Rect(0, 0, wbSource.PixelWidth, wbSource.PixelHeight), sourcePixels, imgOrig.PixelWidth * ((wbSource.Format.BitsPerPixel + 7) / 8), 0);
                    imgOrig = wbSource;
                }
                catch
                {
                    // Any failure returns the bitmap without leveling, after any indexed-to-Bgra32
                    // conversion, so the preview or save continues without auto-level.
                    return imgOrig;
                }
            }
            return imgOrig;
        }
        /// <summary>
        /// Display prev thumbnail.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnThumbPrev_Click(object sender, RoutedEventArgs e)
        {
            // Already at the first photo.
            if (0 > _nCurrIndex - 1)
                return;

            // The handler unhooks itself for the whole slide-out and slide-in, so repeated clicks
            // cannot start overlapping animations or move the index twice; it is re-hooked when
            // the slide-in completes.
            ui_btnThumbPrev.Click -= ui_btnThumbPrev_Click;            

            
            DoubleAnimation animRightOut = new DoubleAnimation();
            animRightOut.From = 0.0;
            animRightOut.To = ui_grdThumb.ActualWidth;            
            animRightOut.AccelerationRatio = 1.0;
            // FillBehavior.Stop drops the animated offset when the slide ends, so the image does
            // not stay off-screen.
            animRightOut.FillBehavior = FillBehavior.Stop;
            animRightOut.Duration = new Duration(TimeSpan.FromSeconds(0.2));

            TranslateTransform translate = new TranslateTransform();
            ui_imgThumbs.RenderTransform = translate;            
            // The index changes only after the old image has slid out to the right; then the new
            // photo is loaded and slides in from the left.
            animRightOut.Completed += delegate(object sender1, EventArgs e1)
            {
                _nCurrIndex--;
                // The clamp keeps the index from going below 0.
                _nCurrIndex = Math.Max(0, _nCurrIndex);
                LoadToRefinedThumbnail(_refineFiles.GetRefinedFile(_nCurrIndex));

                //Start From Left
                DoubleAnimation animRightIn = new DoubleAnimation();
                animRightIn.From = -1 * ui_grdThumb.ActualWidth;
                animRightIn.To = 0.0;
                animRightIn.DecelerationRatio = 1.0;
                animRightIn.FillBehavior = FillBehavior.Stop;
                animRightIn.Duration = new Duration(TimeSpan.FromSeconds(0.2));
                TranslateTransform nextImgTranslate = new TranslateTransform();
                ui_imgThumbs.RenderTransform = nextImgTranslate;

                animRightIn.Completed += delegate(object sender2, EventArgs e2)
                {
                    ui_btnThumbPrev.Click += ui_btnThumbPrev_Click;                   
                };
                nextImgTranslate.BeginAnimation(TranslateTransform.XProperty, animRightIn);
                              
            };
            translate.BeginAnimation(TranslateTransform.XProperty, animRightOut);
        }

        /// <summary>
        /// Display next thumbnail.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnThumbNext_Click(object sender, RoutedEventArgs e)
        {
            // Already at the last photo.
            if (_refineFiles.GetRefineImageCount() <= _nCurrIndex + 1)
                return;

            // Same re-entry guard as the previous button; it is re-hooked when the slide-in ends.
            ui_btnThumbNext.Click -= ui_btnThumbNext_Click;

            
            DoubleAnimation animRightOut = new DoubleAnimation();
            animRightOut.From = 0.0;
            animRightOut.To = ui_grdThumb.ActualWidth * -1;            
            animRightOut.AccelerationRatio = 1.0;
            animRightOut.FillBehavior = FillBehavior.Stop;
            animRightOut.Duration = new Duration(TimeSpan.FromSeconds(0.2));

            TranslateTransform translate = new TranslateTransform();
            ui_imgThumbs.RenderTransform = translate;
            // Mirrors the previous button: the old image leaves to the left and the new one enters
            // from the right, with a 0.3-second slide-in instead of 0.2.
            animRightOut.Completed += delegate(object sender1, EventArgs e1)
            {
                _nCurrIndex++;
                // The clamp keeps the index within the list.
                _nCurrIndex = Math.Min(_refineFiles.GetRefineImageCount() - 1, _nCurrIndex);
                LoadToRefinedThumbnail(_refineFiles.GetRefinedFile(_nCurrIndex));
                
                //From Right Start
                DoubleAnimation animRightIn = new DoubleAnimation();
                animRightIn.From = ui_grdThumb.ActualWidth;
                animRightIn.To = 0.0;
                animRightIn.DecelerationRatio = 1.0;
                animRightIn.FillBehavior = FillBehavior.Stop;
                animRightIn.Duration = new Duration(TimeSpan.FromSeconds(0.3));
                TranslateTransform nextImgTranslate = new TranslateTransform();
                ui_imgThumbs.RenderTransform = nextImgTranslate;

                animRightIn.Completed += delegate(object sender2, EventArgs e2)
                {
                    ui_btnThumbNext.Click += ui_btnThumbNext_Click;   
                };
                nextImgTranslate.BeginAnimation(TranslateTransform.XProperty, animRightIn);
                
            };
            translate.BeginAnimation(TranslateTransform.XProperty, animRightOut);
        }

        /// <summary>
        /// Set as AddFileWindow's callback in Button_Save_Click and called with entries of
        /// strPaths. It reads the full-size image from disk, applies the rotation and auto-level
        /// saved for that path, encodes the result in the file's own format over the original or as
        /// a copy, then registers the result in the photo database. It returns false on an encoding
        /// or database failure, but only an encoding failure sets tempIsFail.
        /// </summary>
        private bool AddMediaFile(string filePath, bool isManaged, EMediaType contentsType)
        {
            int strPathsTempIndex = 0;

            // Finds the saved slot for this path; with duplicate paths the last match wins, and an
            // unmatched path falls back to slot 0.
            for (int i = 0; i < strPaths.Length; i++)
            {
                if (string.Equals(strPaths[i], filePath))
                {
                    strPathsTempIndex = i;
                }
            }

            EMediaType type = FileFormat.Instance.RetrieveFileMediaType(filePath);
            FileInfo file = new FileInfo(filePath);
            string strSavPath = filePath;

            // Option 2 (revert) and a missing file both write nothing, but both still reach the
            // database step with the original path.
            if (file.Exists && tempSaveOption !=2)
            {   
                //Save to File
                FileStream filestrem = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                BitmapImage imgOrig = new BitmapImage();
                imgOrig.BeginInit();                
                imgOrig.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                // OnLoad decodes the whole file now, so the read stream can be closed before the
                // same path is reopened for writing when overwriting.
                imgOrig.CacheOption = BitmapCacheOption.OnLoad;
                imgOrig.StreamSource = filestrem;
                imgOrig.EndInit();
                if (imgOrig.CanFreeze)
                {
                    imgOrig.Freeze();
                }
                filestrem.Close();
                filestrem.Dispose();

                //Save to File
                if (tempSaveOption == 0)
                {
                    strSavPath = filePath;
                }
                else if (tempSaveOption == 1)
                {
                    // Example: C:\pics\a.jpg becomes C:\pics\a_copy.jpg; FileMode.Create below
                    // replaces an existing file of that name.
                    strSavPath = file.DirectoryName + "\\" + Path.GetFileNameWithoutExtension(file.Name) + "_copy" + file.Extension;
                }

                // Refined from the full-size file rather than the thumbnail used for the preview.
                BitmapSource newImage = GetRefinedImage(imgOrig, tempRotData[strPathsTempIndex], tempAutoLevelData[strPathsTempIndex]);                

                // create a filestream to save the result, by editing the initial image we can save quality as best as possible
                FileStream stream = null;
                try
                {
                    #region create correct encoder for each format
                    // The encoder follows the media type detected from the path; any other type
                    // writes nothing and processing continues to the database step.
                    switch (type)
                    {
                        case EMediaType.PHOTO_JPEG:
                            stream = new FileStream(strSavPath, FileMode.Create);
                            JpegBitmapEncoder jpegEnc = new JpegBitmapEncoder();
                            jpegEnc.Frames.Add(BitmapFrame.Create(newImage));
                            jpegEnc.Save(stream);
                            break;
                        case EMediaType.PHOTO_BMP:
                            stream = new FileStream(strSavPath, FileMode.Create);
                            BmpBitmapEncoder bmpEnc = new BmpBitmapEncoder();
                            bmpEnc.Frames.Add(BitmapFrame.Create(newImage));
                            bmpEnc.Save(stream);
                            break;
                        case EMediaType.PHOTO_GIF:
                            stream = new FileStream(strSavPath, FileMode.Create);
                            GifBitmapEncoder gifEnc = new GifBitmapEncoder();
                            gifEnc.Frames.Add(BitmapFrame.Create(newImage));
                            gifEnc.Save(stream);
                            break;
                        case EMediaType.PHOTO_PNG:
                            stream = new FileStream(strSavPath, FileMode.Create);
                            PngBitmapEncoder pngEnc = new PngBitmapEncoder();
                            pngEnc.Frames.Add(BitmapFrame.Create(newImage));
                            pngEnc.Save(stream);
                            break;
                        default:
                            break;
                    }

                    #endregion
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e);
                    if (stream != null)
                    {
                        stream.Close();
                        stream.Dispose();
                        stream = null;
                    }
                    GC.Collect();

                    // Read by the Closed handler in Button_Save_Click, which shows an error
                    // message once the confirmation frame closes.
                    tempIsFail = true;                    
                    return false;
                }

                // IMPORTANT : clean the filestream (!)
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                    stream = null;
                }
                GC.Collect();
            }


            try
            {
                // For a copy, both the original and the new file are registered; otherwise only
                // strSavPath is registered, and it then equals filePath.
                if (tempSaveOption == 1)
                {
                    PhotoInfo photoInfo = new PhotoInfo(filePath);
                    _MediaManager.GetPhotoInfo(ref photoInfo);
                    DBManager.Instance.AddPhoto(photoInfo, true);
                }

                PhotoInfo photoInfoOut = new PhotoInfo(strSavPath);
                _MediaManager.GetPhotoInfo(ref photoInfoOut);
                DBManager.Instance.AddPhoto(photoInfoOut, true);
            }
            catch
            {
                // A database failure returns false without setting tempIsFail, so it produces no
                // error message.
                return false;
            }

            return true;
        }
        /// <summary>
        /// Determine how to save image and execute saving operation.
        /// User can select the saving option as follow.
        /// - Overwrite
        /// - Save As New Image
        /// - Revert Original (Do not save)
        /// If there are some images loaded, user can apply it to all images or just do it for one image.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            // Save is unhooked while the batch is prepared, so it cannot run again until it is
            // re-hooked at the end.
            ui_btnSave.Click -= Button_Save_Click;
            
            int repeatTime = 1;
            if ((bool)ui_cbxApplyAll.IsChecked)
            {
                // Apply-all processes every remaining photo, gives each the current photo's
                // option, and starts from index 0.
                repeatTime = _refineFiles.GetRefineImageCount();

                //To save same option through all pictures if user select 'apply all'.
                for (int i = 0; i < _listSelectSaveOption.Count; i++)
                {
                    _listSelectSaveOption[i] = _listSelectSaveOption[_nCurrIndex];
                }

                _nCurrIndex = 0;
            }         
            
            // New arrays replace the previous batch's arrays; AddMediaFile reads these instead of
            // _refineFiles because the entries are removed below.
            strPaths = new string[repeatTime];
            tempRotData = new System.Windows.Media.Imaging.Rotation[repeatTime];
            tempAutoLevelData = new bool[repeatTime];
            tempIsFail = false;

            for (int i = 0; i < repeatTime; i++)
            {                                                
                // Each pass removes the photo at _nCurrIndex, so the next photo shifts into that
                // index. With 3 photos and apply-all, index 0 is read and removed three times;
                // without apply-all, only the current photo is taken.
                strPaths[i] =_refineFiles.GetRefinedFile(_nCurrIndex).FilePath;
                tempRotData[i] =_refineFiles.GetRefinedFile(_nCurrIndex).CurrRotateImage;
                tempAutoLevelData[i] =_refineFiles.GetRefinedFile(_nCurrIndex).IsAutoLevel;

                _refineFiles.RemoveImage(_nCurrIndex);                
                _listSelectSaveOption.RemoveAt(_nCurrIndex);
            }

            // The option for the whole batch is read from the radios, not from
            // _listSelectSaveOption.
            if ((bool)ui_SaveOption1.IsChecked)
            {
                tempSaveOption = 0;
            }
            else if ((bool)ui_SaveOption2.IsChecked)
            {
                tempSaveOption = 1;
            }
            else if ((bool)ui_SaveOption3.IsChecked)
            {
                tempSaveOption = 2;
            }

            // The paths and the AddMediaFile callback go to AddFileWindow, which is hosted in a
            // message frame whose text depends on whether the batch reverts.
            AddFileWindow windows = new AddFileWindow(strPaths, false, EMediaType.PHOTO, -1);
            windows.AddMediaFileMethod = new AddFileWindow.AddMediaFile(AddMediaFile);

            SubFrame frameInstance;

            if (tempSaveOption == 2)
            {
                frameInstance = new MessageBoxFrame(windows, Res.CTM_TT_RevertOriginalPhoto1);
            }
            else
            {
                frameInstance = new MessageBoxFrame(windows, Res.CMN_Add_File);
            }
            windows.SubFrameInstance = frameInstance;

            //Index 's position moves when image crop or rotate, so we update index for showing the right position of image.
            frameInstance.Closed += delegate(object sender1, CalleVex.UI.Controls.SubFrameCloseEventArgs e1)
            {
                // After the frame closes, this handler refreshes the photo table and reports write
                // failures. It then closes the popup if no photos remain, or clamps the index and
                // shows the photo now at that position.
                CalleVex.Common.Data.DBManager.Instance.UpdateTable(CalleVex.Common.Data.DBManager._tableEnum.PHOTO);

                if (tempIsFail)
                {
                    WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.INFO, Res.CMN_FileAuthorizeFail, Res.CMN_Error);
                }

                if (_refineFiles.GetRefineImageCount() == 0)
                {
                    SubFrameInstance.Close();
                }
                else
                {
                    // Example: with photos at 0 to 3 and photo 3 saved, 3 photos remain, so the
                    // index clamps to 2.
                    _nCurrIndex = Math.Min(_refineFiles.GetRefineImageCount() - 1, _nCurrIndex);
                    LoadToRefinedThumbnail(_refineFiles.GetRefinedFile(_nCurrIndex));
                }

            };

            WidgetEventAgent.PopupSubFrame(this, frameInstance, true);
            // Re-hooked after the frame has been popped up.
            ui_btnSave.Click += Button_Save_Click;
        }

        /// <summary>
        /// Close the popup.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.SubFrameInstance.Close();
        }

        /// <summary>
        /// Store Save Option to correspond with the image.
        /// This Option is used when save the image.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_SaveOption_Checked(object sender, RoutedEventArgs e)
        {
            // Records the checked radio in the current photo's slot; Checked is raised only when a
            // radio becomes checked, so each choice writes one value.
            if (sender == ui_SaveOption1)
            {
                _listSelectSaveOption[_nCurrIndex] = 0;
            }
            else if (sender == ui_SaveOption2)
            {
                _listSelectSaveOption[_nCurrIndex] = 1;
            }
            else if (sender == ui_SaveOption3)
            {
                _listSelectSaveOption[_nCurrIndex] = 2;
            }
        }

        private void ui_cbxApplyAll_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)ui_cbxApplyAll.IsChecked)
            {
                // The warning is visible only while apply-all is checked.
                ui_tbWarning.Visibility = Visibility.Visible;
            }
            else
            {
                ui_tbWarning.Visibility = Visibility.Collapsed;
            }
        }

       
    }


    public partial class NoPhotoRegistered : System.Windows.Controls.UserControl
    {
        public NoPhotoRegistered()
        {
            InitializeComponent();
        }
        #region Register
        // Create a custom routed event by first registering a RoutedEventID
        // This event uses the direct routing strategy       
        public static readonly RoutedEvent RegisterEvent = EventManager.RegisterRoutedEvent("Register", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(NoPhotoRegistered));

        // Provide CLR accessors for the event
        public event RoutedEventHandler Register
        {
            add { this.AddHandler(RegisterEvent, value); }
            remove { this.RemoveHandler(RegisterEvent, value); }
        }

        // This method raises the Register event
        protected virtual void OnRegister(RoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        private void ui_btnRegister_Click(object sender, RoutedEventArgs e)
        {
            // The event is raised with this control as its source; with direct routing, only
            // handlers attached to this control receive it, so parents must subscribe to Register
            // on the instance.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(NoPhotoRegistered.RegisterEvent, this);
            OnRegister(newEventArgs);
        }
        #endregion
    }

    /// <summary>
    /// Pairs a playlist flag with a checked state; Items is not set by the constructor and stays
    /// null until it is assigned.
    /// </summary>
    public class CheckParam
    {
        public CheckParam(bool isUserPlayList, bool isChecked)
        {
            IsUserPlayList = isUserPlayList;
            IsChecked = isChecked;
        }
        public bool IsUserPlayList { get; set; }
        public bool IsChecked { get; set; }
        public System.Collections.ArrayList Items { get; set; }
    }
}

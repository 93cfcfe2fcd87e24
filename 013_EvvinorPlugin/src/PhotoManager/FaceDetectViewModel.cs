/*
 * Detects a face and eye positions in each photo of a bound row list. It then shows one photo at a
 * time with the detection drawn on it, plus similarity scores against the other photos. The
 * constructor reads each row's FilePath, runs the native engine through GetFaceInfo and stores the
 * result as an ImageItem. AdjustImageItem writes straight into the view's mainCanvas, lblPath and
 * listBox. NextCommand and PrevCommand move _ItemIndex and redraw, and they expect the
 * FaceDetectView as their parameter. GDI bitmap handles are held in _HBitmap and _bitmapsToDelete
 * and released with DeleteObject on the next load or render.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.Collections;
using System.Windows.Input;
using Kies.MVVM;
using System.IO;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Runtime.InteropServices;

namespace Kies.Plugin.PhotoManager
{
	/// <summary>
	/// Sequential layout, so the face rectangle is marshalled by reference to
	/// Face_GetDetectFaceEye4D field by field in this order.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct FACE_ROI
	{
		public int x;
		public int y;
		public int width;
		public int height;
	};
	/// <summary>
	/// Filled by the same native call; AdjustImageItem draws lx/ly and rx/ry as the centers of two
	/// 6-pixel eye marks.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct EYE_ROI
	{
		public int lx;
		public int ly;
		public int rx;
		public int ry;
		public int lw;
		public int lh;
		public int rw;
		public int rh;
	};

	/// <summary>
	/// Per-photo result. vectorFace stays null when detection fails or the engine reports no vector
	/// length, and such items are left out of score comparisons.
	/// </summary>
	public class ImageItem
	{
		public string path;
		public BitmapSource bmpSource;
        public int numOfFaces;
        public FACE_ROI faceRc;
        public EYE_ROI eyePos;
		public int[] vectorFace;
	}

    class FaceDetectVM : ViewModelBase
	{
		private List<ImageItem> _ImageList = new List<ImageItem>();
		private int _ItemIndex = 0;
		private RelayCommand _NextCommand = null;
		private RelayCommand _PrevCommand = null;
		/// <summary>
		/// Handle from the latest GetBitmapSource call. It is deleted at the start of the next
		/// call, so at most one such handle is alive at a time.
		/// </summary>
		private IntPtr _HBitmap = IntPtr.Zero;
		[DllImport("gdi32")]
		private static extern int DeleteObject(IntPtr o);
        /// <summary>
        /// Handles from ConvertToBitmapSource, released at the start of its next call.
        /// </summary>
        private readonly List<IntPtr> _bitmapsToDelete = new List<IntPtr>();

		/// <summary>
		/// obj must be an IList of DataRowView rows with a FilePath column. Each file is loaded and
		/// analysed once here, in list order, before the first item is shown.
		/// </summary>
		public FaceDetectVM(object obj, FaceDetectView faceView)
		{
			_ImageList.Clear();
            IList objectList = obj as IList;
            foreach (DataRowView data in objectList)
            {
                ImageItem item = new ImageItem();
                item.path = data["FilePath"] as string;

                BitmapSource source = GetBitmapSource(item.path);
                FACE_ROI rcFace = new FACE_ROI();
                EYE_ROI eyePos = new EYE_ROI();

                // A non-positive count leaves faceRc and eyePos at their zero defaults, and
                // AdjustImageItem then draws no marks.
                int numOfFaces = GetFaceInfo(source, ref rcFace, ref eyePos, ref item.vectorFace);
                item.numOfFaces = numOfFaces;
                if (numOfFaces > 0)
                {
                    item.faceRc = rcFace;
                    item.eyePos = eyePos;
                }
                _ImageList.Add(item);
                // Forces a generation-0 collection after each photo while full-size bitmaps are
                // loaded one after another.
                GC.Collect(0, GCCollectionMode.Forced);
            }
			AdjustImageItem(faceView);
		}
        
		private void AdjustImageItem(FaceDetectView faceView)
		{
            // Canvas and label are cleared first, so an index out of range or a missing file
            // leaves an empty view.
            faceView.mainCanvas.Children.Clear();
			faceView.lblPath.Content = "";
			if (_ImageList.Count > _ItemIndex && _ItemIndex >= 0)
			{
				ImageItem item = _ImageList[_ItemIndex];
                if (File.Exists(item.path) == false)
                    return;

                FileInfo pInfo = new FileInfo(item.path);
				faceView.lblPath.Content = pInfo.Name;
				// The photo is loaded again from disk; GetBitmapSource releases the previous
				// _HBitmap.
				BitmapSource source = GetBitmapSource(item.path);

                System.Drawing.Image img = GetBitmapFromBitmapSource(source);
                System.Drawing.Bitmap bmpTemp = new System.Drawing.Bitmap(img.Width, img.Height);
                System.Drawing.Graphics drawing = System.Drawing.Graphics.FromImage(bmpTemp);
                drawing.DrawImage(img, 0, 0);

				System.Drawing.Brush brRed = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 0, 0));
				System.Drawing.Pen penRed = new System.Drawing.Pen(brRed);
                if (item.numOfFaces>0)
                {
                    System.Drawing.Rectangle rcFace = new System.Drawing.Rectangle(item.faceRc.x, item.faceRc.y, item.faceRc.width, item.faceRc.height);
                    drawing.DrawRectangle(penRed, rcFace);

                    // Each eye mark is a 6 by 6 box centered on the eye point; for example, lx =
                    // 100 gives a box from x 97 to 103.
                    System.Drawing.Rectangle rcLEye = new System.Drawing.Rectangle(item.eyePos.lx-3, item.eyePos.ly-3, 6, 6);
                    System.Drawing.Rectangle rcREye = new System.Drawing.Rectangle(item.eyePos.rx-3, item.eyePos.ry-3, 6, 6);
                    drawing.DrawArc(penRed, rcLEye, 0, 365.0f);
                    drawing.DrawArc(penRed, rcREye, 0, 365.0f);
                }
				// Conversion happens before the GDI+ objects are disposed, because it reads
				// bmpTemp through GetHbitmap.
				BitmapSource bmpSource = ConvertToBitmapSource(bmpTemp);
				penRed.Dispose();
				brRed.Dispose();
				drawing.Dispose();
				bmpTemp.Dispose();
				img.Dispose();

                System.Windows.Controls.Image img1 = new System.Windows.Controls.Image();
                img1.Source = bmpSource;
                img1.Stretch = Stretch.Uniform;
                img1.Width = 600;
                img1.Height = 400;

                faceView.mainCanvas.Children.Add(img1);

                faceView.listBox.Items.Clear();
                foreach(ImageItem image2 in _ImageList)
                {
                    // Every other item that has a feature vector is scored against the current
                    // one, and the current item is skipped by reference. Each entry shows the file
                    // name and score, and its Tag holds the full path.
                    if (item != image2 && item.vectorFace != null && image2.vectorFace != null)
                    {
                        int score = GetScore(item.vectorFace, image2.vectorFace);
                        ListBoxItem lbItem = new ListBoxItem();
                        FileInfo fInfo = new FileInfo(image2.path);
                        lbItem.Content = string.Format("{0} : {1}", fInfo.Name, score);
                        lbItem.Tag = image2.path;
                        faceView.listBox.Items.Add(lbItem);
                    }
                }
			}
		}

		private int GetFaceInfo(BitmapSource source, ref FACE_ROI rcFace, ref EYE_ROI eyePos, ref int[] vectorFace)
		{
			// -1 marks a null source; otherwise the detector's return value is passed through as
			// the face count.
			int result = -1;
			if (source != null)
			{
                // The engine is initialised here and de-initialised at the end of each call, so
                // the two calls must stay paired.
                FaceEngineInterface.Face_InitFaceEngine();
				int vectorLength = FaceEngineInterface.Face_GetFtsExVecLength();
                // The detector is given an 8-bit grayscale buffer. The buffer is pinned so the
                // native code can read it through ptr1 until h1.Free.
                FormatConvertedBitmap bmpGray = new FormatConvertedBitmap(source, PixelFormats.Gray8, null, 0);
                byte[] gray = BufferFromImageSource(bmpGray);
				GCHandle h1 = GCHandle.Alloc(gray, GCHandleType.Pinned);
				IntPtr ptr1 = h1.AddrOfPinnedObject();
				FACE_ROI rcFaceTemp = new FACE_ROI();
				EYE_ROI eyePosTemp = new EYE_ROI();
                int validFace = 0;
                // The fourth argument is passed as 1 to the bIncludingEye parameter; width and
                // height are the source's Width and Height parsed as integers.
                result = FaceEngineInterface.Face_GetDetectFaceEye4D(ptr1, int.Parse(source.Width.ToString()), int.Parse(source.Height.ToString()), 1, ref rcFaceTemp, ref eyePosTemp, ref validFace);
                if (result > 0)
				{
					if (vectorLength > 0)
					{
						vectorFace = new int[vectorLength];
                        // The vector array is allocated whenever a face is found and the length is
                        // positive, but it is filled only when validFace is 1. Otherwise it stays
                        // all zeros and is still scored.
                        if (validFace == 1)
                        {
                            // Face index 0 is requested, and vectorLength ints are copied out of
                            // the returned native pointer.
                            IntPtr vectpr1 = FaceEngineInterface.Face_FtsExGetFeatureVector(ptr1, int.Parse(source.Width.ToString()), int.Parse(source.Height.ToString()), 0);
                            Marshal.Copy(vectpr1, vectorFace, 0, vectorLength);
                            Console.WriteLine();
                        }
					}
					rcFace = rcFaceTemp;
					eyePos = eyePosTemp;
				}
				h1.Free();
                FaceEngineInterface.Face_DelnitFaceEngine();
			}
			return result;
		}

		/// <summary>
		/// Copies both vectors into unmanaged memory at 4 bytes per int, has the engine compare
		/// them, frees the memory and truncates the 64-bit score to int.
		/// </summary>
		private int GetScore(int[] baseFace, int[] compFace)
		{
			int result = 0;
			IntPtr baseFace_p = Marshal.AllocHGlobal(baseFace.Length * 4);
			IntPtr compFace_p = Marshal.AllocHGlobal(compFace.Length * 4);
			Marshal.Copy(baseFace, 0, baseFace_p, baseFace.Length);
			Marshal.Copy(compFace, 0, compFace_p, compFace.Length);
			result = (int)FaceEngineInterface.Face_FtsExCompareFeatureVector(baseFace_p, compFace_p);
			Marshal.FreeHGlobal(baseFace_p);
			Marshal.FreeHGlobal(compFace_p);
			return result;
		}

		private BitmapSource GetBitmapSource(string path)
		{
			if (_HBitmap != IntPtr.Zero)
			{
				DeleteObject(_HBitmap);
			}
			BitmapSource source = null;
			// The Bitmap constructor throws if the file cannot be opened or decoded as an image.
			Bitmap temp = new Bitmap(path);
			_HBitmap = temp.GetHbitmap();
			temp.Dispose();
			System.Windows.Media.Imaging.BitmapSizeOptions options = System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions();
			source = Imaging.CreateBitmapSourceFromHBitmap(_HBitmap, IntPtr.Zero, Int32Rect.Empty, options);
			source.Freeze();
			return source;
		}

        private byte[] BufferFromImageSource(BitmapSource source)
        {
            PixelFormat pf = source.Format;
            int bitsPerPixel = pf.BitsPerPixel;
            int length = source.PixelWidth * source.PixelHeight * bitsPerPixel;
            byte[] pixels = new byte[length];
            // Stride is one row in bytes, with bytes per pixel rounded up. For Gray8 it equals
            // PixelWidth, so a 640-wide image has a 640-byte stride.
            int stride = source.PixelWidth * ((source.Format.BitsPerPixel + 7) / 8);
            GCHandle h1 = GCHandle.Alloc(pixels, GCHandleType.Pinned);
            source.CopyPixels(new Int32Rect(0, 0, source.PixelWidth, source.PixelHeight),
                               h1.AddrOfPinnedObject(),
                               source.PixelWidth * source.PixelHeight * bitsPerPixel,
                               stride);
            h1.Free();
            return pixels;
        }         

		private Bitmap GetBitmapFromBitmapSource(BitmapSource bitmapSource)
		{
			Bitmap bitmap;
			using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
			{

				// Encodes the source as BMP in memory and decodes that into a GDI+ Bitmap.
				BitmapEncoder enc = new BmpBitmapEncoder();
				enc.Frames.Add(BitmapFrame.Create(bitmapSource));
				enc.Save(outStream);
				bitmap = new Bitmap(outStream);
			}
			return bitmap;
		}

		private BitmapSource GetBitmapSourceFromBitmap(Bitmap bitmap)
		{
			BitmapSource source;

			IntPtr ptr;
			ptr = bitmap.GetHbitmap();
			System.Windows.Media.Imaging.BitmapSizeOptions options = System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions();
			source = Imaging.CreateBitmapSourceFromHBitmap(ptr, IntPtr.Zero, Int32Rect.Empty, options);
			source.Freeze();

			return source;
		}

        private void DeleteBitmaps()
        {
            foreach (IntPtr bitmap in _bitmapsToDelete)
            {
                DeleteObject(bitmap);
            }
            _bitmapsToDelete.Clear();
            GC.Collect(0, GCCollectionMode.Forced);
        }

        public BitmapSource ConvertToBitmapSource(System.Drawing.Bitmap source)
        {
            // Handles from the previous render are deleted first; this one is kept in the list
            // until the next call.
            DeleteBitmaps();

            IntPtr hBitmap = source.GetHbitmap();
            _bitmapsToDelete.Add(hBitmap);

            BitmapSource bmpSource = Imaging.CreateBitmapSourceFromHBitmap(
                               hBitmap,
                               IntPtr.Zero,
                               Int32Rect.Empty,
                               BitmapSizeOptions.FromEmptyOptions());
            bmpSource.Freeze();
            return bmpSource;
        }

		public ICommand NextCommand
		{
			get
			{
				if (_NextCommand == null)
				{
					// Created on first access; the command can always execute.
					_NextCommand = new RelayCommand(
					param => this.NextCommand_Execute(param),
					param => true);
				}
				return _NextCommand;
			}
		}
		public void NextCommand_Execute(object sender)
		{
			FaceDetectView faceView = sender as FaceDetectView;
			if (faceView != null)
			{
				// The index is clamped to the last item: with 3 photos it stays at 2, and with no
				// photos it becomes -1, so AdjustImageItem shows nothing.
				_ItemIndex++;
				if (_ItemIndex > _ImageList.Count - 1)
				{
					_ItemIndex = _ImageList.Count - 1;
				}
                AdjustImageItem(faceView);
			}
		}

		public ICommand PrevCommand
		{
			get
			{
				if (_PrevCommand == null)
				{
					_PrevCommand = new RelayCommand(
					param => this.PrevCommand_Execute(param),
					param => true);
				}
				return _PrevCommand;
			}
		}
		public void PrevCommand_Execute(object sender)
		{
			FaceDetectView faceView = sender as FaceDetectView;
			if (faceView != null)
			{
				// The index is clamped at 0, so Prev on the first photo just redraws it.
				_ItemIndex--;
				if (_ItemIndex < 0)
				{
					_ItemIndex = 0;
				}
                AdjustImageItem(faceView);
			}
		}
    }
}

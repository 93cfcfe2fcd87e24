using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Kies.Interface.Multimedia.Imaging.WBMP
{
	/// <summary>
	/// Decoded WBMP image stored as one bool per pixel, row by row, with true for white and false
	/// for black. Bitmap must hold Size.Width * Size.Height entries.
	/// </summary>
	public class WBMPBitmap
	{
		#region properties

		public int Type { get; set; }

		public Size Size { get; set; }

		public bool[] Bitmap { get; set; }

		#endregion properties

		#region methods
		/// <summary>
		/// Converts a bitmap into WBMP data (black pixels become false).
		/// </summary>
		/// <param name="bitmap"></param>
		/// <returns></returns>
		public static WBMPBitmap Convert(Bitmap bitmap)
		{
			int size;
			bool[] raw;
			int x, y;
			Color pixel;
			int pos;

			size = bitmap.Height * bitmap.Width;
			raw = new bool[size];

			// Here x walks rows and y walks columns, so GetPixel takes (y, x). pos is row * width
			// + column: row 2, column 3 of a 10-wide image is 23.
			for (x = 0; x < bitmap.Height; x++)
			{
				for (y = 0; y < bitmap.Width; y++)
				{
					pixel = bitmap.GetPixel(y, x);
					pos = x * bitmap.Width + y;
					// Only opaque pure black maps to false. Every other colour, including dark
					// grey and transparent black, becomes white.
					raw[pos] = (pixel.ToArgb() == Color.Black.ToArgb()) ? false : true;
				}
			}

			WBMPBitmap result = new WBMPBitmap();
			result.Type = 0;
			result.Size = new Size(bitmap.Width, bitmap.Height);
			result.Bitmap = raw;

			return result;
		}

		/// <summary>
		/// Converts WBMP data into a 1 bit per pixel bitmap.
		/// </summary>
		/// <param name="wbmp"></param>
		/// <returns></returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2105:ArrayFieldsShouldNotBeReadOnly")]
		public static unsafe Bitmap Convert(WBMPBitmap wbmp)
		{
			Size size = wbmp.Size;
			// An empty size yields a 1 by 1 image, because Bitmap rejects zero dimensions.
			if (size.Height == 0 || size.Width == 0)
			{
				return new Bitmap(1, 1, PixelFormat.Format1bppIndexed);
			}
			Bitmap bitmap = new Bitmap(size.Width, size.Height, PixelFormat.Format1bppIndexed);
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, size.Width, size.Height), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);

			int pos = 0;
			for (int x = 0; x < size.Height; x++)
			{
				for (int y = 0; y < size.Width; y++)
				{
					byte* pixel = (byte*)(data.Scan0.ToPointer());
					// Stride is the padded byte length of one row, so each row is addressed
					// through it rather than through Width / 8.
					int lineOffset = x * data.Stride;
					// Eight pixels share a byte. Column 13 lands in byte 1 of its row with mask
					// 0x80 >> 5 = 0x04.
					int bitPos = lineOffset + (y >> 3);
					byte mask = (byte)(0x80 >> (y & 7));  // put the most significant bit in far left
					bool raw = wbmp.Bitmap[pos++];

					if (raw == true)
					{
						pixel[bitPos] |= mask;
					}
					else
					{
						// Both branches write the bit, so the result does not depend on what the
						// locked memory held before.
						pixel[bitPos] &= (byte)~mask;
					}
				}
			}
			bitmap.UnlockBits(data);
			return bitmap;
		}

		/// <summary>
		/// Loads a WBMP file as a bitmap.
		/// </summary>
		/// <param name="wbmpFilePath"></param>
		/// <returns></returns>
		public static Bitmap Load(string wbmpFilePath)
		{
			WBMPBitmapDecoder decoder = new WBMPBitmapDecoder();
			WBMPBitmap wbmp = (WBMPBitmap)decoder.Decode(wbmpFilePath);
			if (wbmp == null)
			{
				throw new InvalidDataException("The file is not a valid WBMP image.");
			}
			return WBMPBitmap.Convert(wbmp);
		}

		/// <summary>
		/// Checks whether the file has the .wbmp extension.
		/// </summary>
		/// <param name="filePath">wbmp file path</param>
		/// <returns></returns>
		public static Boolean IsWBMP(string filePath)
		{
			// The comparison is case-insensitive, so ".WBMP" also matches. A path without an
			// extension gives an empty string and returns false.
			string lextName = Path.GetExtension(filePath);
			return lextName.ToLower().Equals(".wbmp");
		}
		#endregion
	}
}

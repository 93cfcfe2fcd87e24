using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace Kies.Interface.Multimedia.Imaging.WBMP
{
	/// <summary>
	/// WBMP Specification
	/// http://www.wapforum.org/what/technical/SPEC-WAESpec-19990524.pdf
	/// A minimal WBMP consists of a header followed by the actual image data in raw (uncompressed) form.
	///	 The header is comprised of three different fields. The byte format of the header is this:
	///		1.Type field (TypeField)
	///       Byte: a multi-byte integer
	///       Value: 0
	///       Serves only to denote the WBMP Type 0: B/W, Uncompressed bitmap
	///  2.FixHeaderField is ALWAYS set to 0x00
	///  3.Width and height dimensions (Dimensions)
	///     Width: multi-byte integer
	///     Height: multi-byte integer
	///     Integers are encoded with 7 bits per byte, most significant group first. The most significant bit is used for continuation.
	///  4.Values (Data)
	///     Depth: 1
	///     Each row is stored in whole bytes, one bit per pixel.
	/// </summary>
	public class WBMPBitmapDecoder
	{
		#region Decode

		/// <summary>
		/// Opens the file read-only and shares read access, so other readers can open it at the
		/// same time. The using block closes the file under the BufferedStream.
		/// </summary>
		public WBMPBitmap Decode(string path)
		{
			WBMPBitmap result = null;
			using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				BufferedStream bs = new BufferedStream(fileStream);
				result = this.Decode(bs);
				fileStream.Close();
				fileStream.Dispose();
			}

			return result;
		}

		/// <summary>
		/// Decode data
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="size"></param>
		/// <returns></returns>
		private bool[] DecodeData(Stream stream, Size size)
		{
			// This product fits in an int because Decode rejects width * height above int.MaxValue
			// before calling.
			int size1 = size.Height * size.Width;
			bool[] result = new bool[size1];
			int resultIndex = 0;
			for (int y = 0; y < size.Height; y++)
			{
				int x = 0;
				// Each row starts on a byte boundary. A 10-pixel row reads 2 bytes, and the last 6
				// bits are padding.
				while (x < size.Width)
				{
					//read 8 bits, 1 byte
					byte tempValue = (byte)stream.ReadByte();
					// Bits are read most significant first, so the leftmost pixel is bit 7.
					for (int i = 7; i >= 0; i--)
					{
						if (x++ < size.Width) //skip the padding bits at the end of a row
						{
							byte mask = (byte)(1 << i);
							byte bit = (byte)(tempValue & mask);
							if (bit != 0) //White = 1
							{
								result[resultIndex] = true; //set decoded  bit values
							}
							else //Black = 0
							{
								result[resultIndex] = false;
							}
							resultIndex++;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// WBMP Decoder
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public WBMPBitmap Decode(Stream stream)
		{
			//1.Type field
			int type = this.ConvertMB(stream);
			// Only type 0, uncompressed black and white, is accepted. Any other type returns null.
			if (type != 0)
			{
				return null;//unknown format
			}
			//2.FixHeaderField
			if (this.ConvertMB(stream) < 0)
			{
				return null;//unknown format
			}

			//3.width
			int width = this.ConvertMB(stream);
			if (width < 0)
			{
				return null;//unknown format
			}

			//4.height
			int height = this.ConvertMB(stream);
			if (height < 0)
			{
				return null;//unknown format
			}

			//each row takes whole bytes, so the remaining data must cover all rows
			long rowBytes = ((long)width + 7) / 8;
			if (rowBytes * height > stream.Length - stream.Position)
			{
				return null;//truncated or malformed data
			}
			// Keeps the pixel count within int so the bool array can be allocated and indexed.
			if ((long)width * height > int.MaxValue)
			{
				return null;//dimensions too large
			}
			Size size = new Size(width, height);
			bool[] data = this.DecodeData(stream, size);

			WBMPBitmap result = new WBMPBitmap();
			result.Type = type;
			result.Bitmap = data;
			result.Size = size;
			return result;
		}

		/// <summary>
		/// Image width and image height are encoded by multi-byte
		/// The numbers are encoded with 7 bits per byte, most significant group first.
		/// The most significant bit is used for continuation.
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		private int ConvertMB(Stream stream)
		{
			int r;
			// Returns 0 if the stream is already at its end. Example: bytes 0x81 0x00 give 1 << 7
			// | 0 = 128.
			int bits = 0;

			while (stream.Position < stream.Length)
			{
				r = stream.ReadByte();
				if (r < 0)
				{
					return -1;
				}
				// Checked before shifting: once bits exceeds int.MaxValue >> 7, another 7-bit
				// group would overflow. Callers treat the returned -1 as an unknown format.
				if (bits > (int.MaxValue >> 7))
				{
					return -1; //value does not fit in an int
				}
				bits = bits << 7 | r & 0x7f; //accummulate r's lower 7 bits to encode number
				if ((r & 0x80) == 0) //if r's MSB is 0, then encoding is finished
				{
					break;
				}
			}

			return bits;
		}
		#endregion
	}
}

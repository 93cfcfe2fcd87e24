/*
 * Wraps a native movie/audio decoder so a file can be read as a PCM WAV byte stream: a 58-byte
 * header followed by decoded samples. Open must run first; it fills the packed format ID, the
 * millisecond length, bytes per second and the total stream length that Read, Seek and GetLength
 * depend on. Read and Seek share _readPos, a byte offset into that stream counting the header,
 * which decides whether the header is emitted. Close releases the native handle and clears it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using CalleVex.Common.Util;

namespace CalleVex.Media.Play
{
	public class AudioDecoder
	{
		/// <summary>
		/// Stream bytes below this offset are header. Read emits the header while _readPos is
		/// inside it, and Seek subtracts this size before converting to time.
		/// </summary>
		private readonly int _pcmHeaderSize = 58;
		private IntPtr _pAudioHandle = IntPtr.Zero;

		/// <summary>
		/// Packed by the native library: sample rate in the low 16 bits, bits per sample in bits
		/// 16–23, channels in bits 24–31. Zero means Open failed.
		/// </summary>
		private int _audioFormatID;
		private int _byteLength;		// PCM data을 가지고 있는 Byte 길이 (Header 제외)
		private int _bytesPerSec;		// BitPerSample * nChannels * samplerate
		private int _readPos;			// 읽은 Byte 길이 (Header 포함)
		private int _timeLength;		// 재생시간 (ms)

		[DllImport("Trans Modules\\\\TG_MOVIE.dll")]
		public static extern IntPtr Movie_Open(
			string source_fname,
			int vFormat,
			int aFormat,
			int decode_mode,
			IntPtr errCode);

		[DllImport("Trans Modules\\\\TG_MOVIE.dll")]
		public static extern IntPtr Movie_OpenW(
			byte[] source_fname,
			int vFormat,
			int aFormat,
			int decode_mode,
			IntPtr errCode);

		[DllImport("Trans Modules\\\\TG_MOVIE.dll")]
		public static extern int Movie_GetAudioFormat(
			IntPtr pHandle,
			IntPtr pFormatBuffer,
			long nFormatBufferSize);

		[DllImport("Trans Modules\\\\TG_MOVIE.dll")]
		public static extern int Movie_GetLength(
			IntPtr pHandle);

		[DllImport("Trans Modules\\\\TG_MOVIE.dll")]
		public static extern int MakePcmWaveFileHeader(
			int aID,
			byte[] pBuffer,
			int buffer_Size,
			int bytesOfFileSize);

		[DllImport("Trans Modules\\\\TG_MOVIE.dll")]
		public static extern int Movie_GetAudioData(
			IntPtr pHandle,
			byte[] pReadBuffer,
			int nRequestReadSize,
			IntPtr pStopOn,
			int max_delay_time,
			IntPtr p_loaded_time);

		[DllImport("Trans Modules\\\\TG_MOVIE.dll")]
		public static extern int Movie_Seek(
			IntPtr pHandle,
			long seek_pos);

		[DllImport("Trans Modules\\\\TG_MOVIE.dll")]
		public static extern void Movie_Close(
			IntPtr pHandle);

		public int Bitrate
		{
			get;
			set;
		}

		public int SampleRate
		{
			get;
			set;
		}

		public bool Open(string filePath)
		{
			this._audioFormatID = 0;
			this._readPos = 0;
			this._timeLength = 0;
			this._byteLength = 0;
			this._bytesPerSec = 0;

			// Open audio file
			this._pAudioHandle = Movie_OpenW(Encoding.Unicode.GetBytes(filePath), -1, 0, 0, IntPtr.Zero); // UNICODE(v0.5.3.14)

			// Header decode
			if (this._pAudioHandle == IntPtr.Zero)
			{
				// A second attempt with decode_mode 1 runs only when the first open returns no
				// handle.
				this._pAudioHandle = Movie_OpenW(Encoding.Unicode.GetBytes(filePath), -1, 0, 1, IntPtr.Zero); // UNICODE(v0.5.3.14)
			}
			
			if (this._pAudioHandle == IntPtr.Zero)
			{
				OBRARENLogger.Log("[AudioDecoder] Open : if (this._pAudioHandle == IntPtr.Zero)");
				return false;
			}

			// Get Information
			this._audioFormatID = Movie_GetAudioFormat(this._pAudioHandle, IntPtr.Zero, 0);
			if (this._audioFormatID == 0)
			{
				OBRARENLogger.Log("[AudioDecoder] Open : if (this._audioFormatID == 0)");
				return false;
			}

			// Pass information
			int aFormat = (int)(this._audioFormatID & 0xFFFF);			
			// With sample rate 44100, 16 bits and 2 channels, aFormat is 44100, nBitsPerSample 16
			// and nChannels 2. Bitrate then receives 16 and SampleRate 44100.
			int nBitsPerSample = (int)((this._audioFormatID & 0xFF0000) >> 16);
			int nChannels = (int)((this._audioFormatID & 0xFF000000) >> 24);

			this.Bitrate = nBitsPerSample;
			this.SampleRate = aFormat;

			this._timeLength = Movie_GetLength(this._pAudioHandle);
			// Only the magnitude of the length is kept.
			if (this._timeLength < 0)
			{
				this._timeLength = -(this._timeLength);
			}

			this._bytesPerSec = aFormat * (nBitsPerSample / 8) * nChannels;
			// The multiplication is done in long because it can exceed int. For 176400 bytes/s and
			// 180000 ms the product is 31,752,000,000, and dividing by 1000 gives 31,752,000.
			this._byteLength = (int)((long)this._bytesPerSec * (long)this._timeLength / 1000);

			try
			{
				// Rounds down to a whole number of sample frames (4 bytes for 16-bit stereo). If
				// bits/8 times channels is 0, the division throws and the length stays unrounded.
				this._byteLength = this._byteLength / (nBitsPerSample / 8 * nChannels) * (nBitsPerSample / 8 * nChannels);
			}
			catch (Exception e)
			{
				OBRARENLogger.Log("[AudioDecoder] Open : may be nChannels is 0" + e.ToString());
			}

			this._byteLength += 58; // PCM header size

			this._readPos = 0; // Initialization

			return true;
		}

		public long GetLength()
		{
			return (long)this._byteLength;
		}

		public int GetPlayLength()
		{
			int playtime = this._timeLength / 1000;
			return playtime;
		}

		public int Read(IntPtr buffer, int length, IntPtr user)
		{
			int decodedLength = 0;
			byte[] readBuffer = new byte[length];

			try
			{
				if (this._readPos < this._pcmHeaderSize)
				{
					byte[] pHeader = new byte[this._pcmHeaderSize];
					// The native call fills a WAV header describing the format and total stream
					// size. Its return value is the header byte count, and the audio data is
					// copied in after it.
					decodedLength = MakePcmWaveFileHeader(this._audioFormatID, pHeader, this._pcmHeaderSize, this._byteLength);
					Array.Copy(pHeader, 0, readBuffer, 0, decodedLength);
				}

				byte[] pAudioData = new byte[length - decodedLength];
				Movie_GetAudioData(this._pAudioHandle, pAudioData, length - decodedLength, IntPtr.Zero, 10 * 1000, IntPtr.Zero);

				Array.Copy(pAudioData, 0, readBuffer, decodedLength, length - decodedLength);
				Marshal.Copy(readBuffer, 0, buffer, length);
			}
			catch (Exception e)
			{
				OBRARENLogger.Log("[AudioDecoder] Read : " + e.ToString());
			}

			decodedLength += length - decodedLength;
			// The reported count is capped at what remains of the stream. With _byteLength
			// 31,752,058, _readPos 31,750,000 and length 4096, it returns 2058 and _readPos
			// reaches the end.
			if (this._readPos + decodedLength >= this._byteLength)
			{
				decodedLength = this._byteLength - this._readPos;
			}

			this._readPos += decodedLength;

			return decodedLength;
		}

		public long Seek(long offset, int from)
		{
			// 왜 그런진 모르겠지만 MIDI에서 종종 Seek함수가 넘어올 때 offset값보다 헤더길이가 짧은 값이
			// 넘어와 그 뒤에 있는 _pcmHeaderSize를 읽어버리는 경우가 생김.
			int nCurPostion = (offset < this._pcmHeaderSize) ? this._pcmHeaderSize : (int)offset;

			// Converts a stream byte offset to milliseconds. At 176400 bytes/s, offset 176458 maps
			// to (176458 − 58) × 1000 / 176400 = 1000 ms. Offsets inside the header map to 0.
			int filePosition = (int)((nCurPostion - this._pcmHeaderSize) * 1000L / (long)this._bytesPerSec);
			long currentPosition = Movie_Seek(this._pAudioHandle, filePosition);
			if (currentPosition < 0)
			{
				OBRARENLogger.Log("[AudioDecoder] Seek : if (currentPosition < 0)");
			}

			// The raw offset is stored, so seeking to 0 makes the next Read emit the header again.
			this._readPos = (int)offset;

			return currentPosition;
		}

		public void Close()
		{
			if (this._pAudioHandle == IntPtr.Zero)
			{
				OBRARENLogger.Log("[AudioDecoder] Close : if (this._pAudioHandle == IntPtr.Zero)");
				return;
			}

			Movie_Close(this._pAudioHandle);
			// Clearing the handle means a repeated Close only logs and returns.
			this._pAudioHandle = IntPtr.Zero;
		}
	}
}

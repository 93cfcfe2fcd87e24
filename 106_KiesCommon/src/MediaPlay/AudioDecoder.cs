using System;
using System.Runtime.InteropServices;

using Kies.Common.Util;
using System.Xml;
using System.IO;
using MediaInfoLib;
using System.Text;
using System.Text.RegularExpressions;
using Kies.UI;

namespace Kies.Common.MediaPlay
{
  public class AudioDecoder
  {
    #region dll메소드 임포트

    [DllImport("KERNEL32.DLL", EntryPoint = "RtlZeroMemory", SetLastError = true)]
    public static extern bool ZeroMemory(IntPtr destinationObject, uint length);

    #endregion

    private readonly int _pcmHeaderSize = 58; //Bug #511
    private IntPtr _pAudioHandle = IntPtr.Zero;

    private int _audioFormatID;
    private int _byteLength;
    private int _bytesPerSec;
    private int _readPos;
    private int _timeLength;

    #region Property

    public int Bitrate { get; set; }
    public int SampleRate { get; set; }
    public string Title { get; set; }
    public string Artist { get; set; }
    public string Album { get; set; }
    public int Track { get; set; }
    public int Year { get; set; }
    public string Genre { get; set; }
    #endregion

    public bool Open(string filePath, bool isNeededMeta)
    {
      // Only the size and time fields are reset. Title, Album, Artist, Track, Year and Genre keep
      // earlier values, and a non-empty or non-zero value blocks the tag value below.
      _audioFormatID = 0;
      _readPos = 0;
      _timeLength = 0;
      _byteLength = 0;
      _bytesPerSec = 0;

      string version;
      var kies3_oMI = new MediaInfodll();
      version = kies3_oMI.Option("Info_Version", "0.7.13.0;MediaInfoDLL_Example_CS;0.7.13.0");

      if (version.Length == 0)
        return false;

      int bitrate, nChannel;
      if (kies3_oMI.Open(filePath) != 0)
      {
        // Convert.ToInt32 throws on a non-integer string; a FormatException makes Open return
        // false.
        try
        {
        _audioFormatID = Convert.ToInt32(kies3_oMI.Get(StreamKind.Audio, 0, "ID"));
        _timeLength = Convert.ToInt32(kies3_oMI.Get(StreamKind.Audio, 0, "Duration")); //File's Playing Time ms
        bitrate = Convert.ToInt32(kies3_oMI.Get(StreamKind.Audio, 0, "BitRate")); //voice Rate
        nChannel = Convert.ToInt32(kies3_oMI.Get(StreamKind.Audio, 0, "Channel(s)")); //ChannelType
        int samplingRate = Convert.ToInt32(kies3_oMI.Get(StreamKind.Audio, 0, "SamplingRate")); // audio sample fre
        SampleRate = samplingRate;
        }
        catch (FormatException e)
        {
          Util.OBRARENLogger.Log("[AudioDecoder] Open : invalid audio field " + e.ToString());
          return false;
        }

        // The reported bitrate is in bits per second. Example: 1411200 bits/s gives 176400 bytes
        // per second.
        _bytesPerSec = bitrate / 8;
        // Widening to long before multiplying keeps the product in range. At 176400 bytes/s and
        // 180000 ms it reaches 31,752,000,000, and dividing by 1000 gives 31,752,000.
        _byteLength = (int)(_bytesPerSec * (long)_timeLength / 1000);
      }
      else
      {
        Util.OBRARENLogger.Log("[AudioDecoder] Open : if (this._pAudioHandle == IntPtr.Zero)");
        return false;
      }

      if (isNeededMeta)
      {
        try
        {
          // Rounds the length down to whole frames of bitrate/8 * nChannel bytes. A zero frame
          // size throws DivideByZeroException, which is logged, and the length stays unrounded.
          try
          {
            //pcm size 보정
            _byteLength = (_byteLength / (bitrate / 8 * nChannel))
                          * (bitrate / 8 * nChannel);
          }
          catch (Exception e)
          {
            Util.OBRARENLogger.Log("[AudioDecoder] Open : may be nChannels is 0" + e.ToString());
          }

          // The fixed header is added only when metadata is requested, so GetLength differs
          // between the two modes.
          _byteLength += _pcmHeaderSize;

          _readPos = 0;

          var metaDataBufSize = 2048;

          IntPtr metaData = Marshal.AllocHGlobal(metaDataBufSize);
          ZeroMemory(metaData, (uint)metaDataBufSize);

          byte[] auddioData = new byte[metaDataBufSize];
          Marshal.Copy(metaData, auddioData, 0, metaDataBufSize);
          Marshal.FreeHGlobal(metaData);

          var trimDelimit = new char[] { '\r', '\n', '\t', '\0' };
          var xmlData = Encoding.UTF8.GetString(auddioData).Trim(trimDelimit);

          //bug:#805 태그 값 안의 & 문자 때문에 XML파서가 파싱에 실패하고 전체 태그를 다 무시하는 오류 처리
          var regex = new Regex(">(?<prefix>.*)&(?<sufix>.*)<");
          xmlData = regex.Replace(xmlData, ">${prefix}&amp;${sufix}<");

          var xmlDS = new StringReader(xmlData);
          var reader = XmlReader.Create(xmlDS);

          while (reader.Read())
          {
            switch (reader.Name.ToLowerInvariant())
            {
              // If the value of this property is not an empty string, do not get a value from xml
              case "title":
                if (!string.IsNullOrEmpty(Title)) break;

                Title = GetXmlValue(reader);
                break;
              case "album":
                if (!string.IsNullOrEmpty(Album)) break;

                Album = GetXmlValue(reader);
                break;
              case "author":
                if (!string.IsNullOrEmpty(Artist)) break;

                Artist = GetXmlValue(reader);
                break;
              case "track":
                if (Track != 0) break;

                var tmpTrack = 0;
                // A failed parse leaves 0, so a later track element can still set Track.
                int.TryParse(GetXmlValue(reader), out tmpTrack);
                Track = tmpTrack;
                break;
              case "date":
                if (Year != 0) break;

                // DateTime.Parse throws on an unparseable date. The outer catch then ends the
                // loop, so later tags are not read.
                var tmpDate = DateTime.Parse(GetXmlValue(reader));
                Year = tmpDate.Year;
                break;
              case "genre":
                if (string.IsNullOrEmpty(Genre))
                {
                  Genre = GetXmlValue(reader);
                }
                break;
            }
          }
        }
        catch (Exception exp)
        {
          Util.OBRARENLogger.Log("[AudioDecoder] Open : MetaData Error" + exp.ToString());
        }
      }

      return true;
    }

    private string GetXmlValue(XmlReader reader)
    {
      // Advances to the node after the start element and returns its trimmed value.
      return reader != null && reader.Read() ? reader.Value.Trim() : string.Empty;
    }

    /// <summary>
    /// 전체 byte 길이를 가져온다.
    /// </summary>
    /// <returns>파일 byte 길이</returns>
    public long GetLength()
    {
      return _byteLength;
    }

    /// <summary>
    /// 전체 챕터 시간을 가져온다.
    /// </summary>
    /// <returns>파일 시간(초) 반환</returns>
    public int GetPlayLength()
    {
      // Integer division truncates: 2999 ms gives 2 seconds.
      return _timeLength / 1000;
    }

    /// <summary>
    /// 통합서버에서 사용하는 reader 함수로 override 되어 있지 않은 것으로 보아 실제로 사용하지 않는 것으로 보인다.
    /// </summary>
    /// <param name="buffer">Buffer pointer to the destination</param>
    /// <param name="length">Length you want to read</param>
    /// <param name="user">MediaStreamer's pointer</param>
    /// <returns>data size</returns>
    public int Read(IntPtr buffer, int length, IntPtr user)
    {
      var code = 0;
      return code;
    }

    /// <summary>
    /// 통합서버에서 사용하는 reader 함수로 override 되어 있지 않은 것으로 보아 실제로 사용하지 않는 것으로 보인다.
    /// </summary>
    /// <param name="offset">Offset you want to seek</param>
    /// <param name="from">0:begin, 1:current, 2:end</param>
    /// <returns>file pos</returns>
    public long Seek(long offset, int from)
    {
      return 0;
    }

    public void Close()
    {
    }
  }
}

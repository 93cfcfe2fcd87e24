/*
 * Holds codec names and stream properties of one media item. Each codec name marshals as an inline
 * 200-character buffer, and the int fields hold timing, frame, size and audio values.
 */
using System.Runtime.InteropServices;

namespace CalleVex.Common.VideoConverter
{
  public struct TagContentProperty
  {
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
    public string uc_VCodecName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
    public string uc_ACodecName;

    public char ul_AFourCC;
    public int ul_TotalTime;
    public int ul_VFourCC;
    public int ul_MicroSecPerFrame;
    public int ul_TotalFrames;
    public int ul_Scale;
    public int ul_Rate;
    public int ul_Width;
    public int ul_Height;
    public int ul_AudioBitrate;
    public int ul_AudioSamplingFrequency;
    public int ui_AudioChannel;
    public int h264Profile;
    public int vc1Profile;

    public bool bDRM;
  }
}

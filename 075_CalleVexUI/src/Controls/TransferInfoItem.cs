/*
 * Holds plain data for one file in a transfer list: its path parts, media type, size, an optional
 * thumbnail, several yes/no flags, and video details such as dimensions, bitrate and frame rate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Media;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{         
    /// <summary>
    /// Delayed Load이 필요하다.
    /// 단, 썸네일은 Download를 했어야만 읽을 수 있다.
    /// </summary>
    public class TransferInfoItem
    {
        public String fullPath;
        public String filename;
        public String parentPath;
        public EMediaType mediaType;
        public Int64 fileSize;
        /// <summary>
        /// Starts null. Every flag below starts false, and Bitrate and FrameRate start at 0.
        /// </summary>
        public BitmapImage thumbnail = null;
        public Boolean isSubscription = false;
        public Boolean isValidity = false;
        public Boolean isSyteBexContents = false;
        public Boolean isSameDevice = false;
        public Int32 nVideoWidth;
        public Int32 nVideoHeight;
        public Int64 Bitrate = 0;
        public int FrameRate = 0;
    }
}

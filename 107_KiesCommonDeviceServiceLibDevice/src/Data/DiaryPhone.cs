/*
 * Plain data holders for the phone's diary data: a byte-per-channel RGB colour, LCD height and
 * width held in static fields that their init methods set to 0 when the type is first used, and a
 * phone record holding two string-keyed sticker maps that it can copy shallowly.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Xml.Schema;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [Serializable]
    public class RGB
    {
        /// <summary>
        /// Each channel is a byte, so values run 0 to 255.
        /// </summary>
        public byte r, g, b;

        public RGB()
        {
        }

        public RGB(byte r, byte g, byte b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }


    public class StaticDiaryPhone
    {
        /// <summary>
        /// These public fields can be reassigned after initialization.
        /// </summary>
        public static int LCDHeight = InitLCDHeight();
        public static int LCDWidth = InitLCDWidth();


        public static int InitLCDHeight()
        {
            int lcdHeight = 0;

            return lcdHeight;
        }

        public static int InitLCDWidth()
        {
            int lcdWidth = 0;

            return lcdWidth;
        }
    }

    public class DiaryPhone
    {
        Dictionary<String, String> todayStickerList = new Dictionary<string, string>();
        Dictionary<String, String> diaryStickerList = new Dictionary<string, string>();

        public DiaryPhone()
        {
        }

        public DiaryPhone(string ModelName)
        {
        }

        /// <summary>
        /// MemberwiseClone copies field references, so the clone shares both sticker dictionaries
        /// with the original.
        /// </summary>
        public object Clone()
        {
            DiaryPhone remote = new DiaryPhone("");
            remote = this.MemberwiseClone() as DiaryPhone;
            return remote;
        }
    }

}

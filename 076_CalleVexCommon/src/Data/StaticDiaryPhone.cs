/*
 * Keeps one process-wide sticker map from "MYDIARY0nnn" codes to PNG file names, read through
 * GetSticker. The map is built once, when the class is first used. LCDHeight and LCDWidth are
 * public static fields set from their init methods during that same type initialization.
 */
using System;
using System.Collections.Generic;

namespace CalleVex.Common.Data
{
    public class StaticDiaryPhone
    {


        public static int LCDHeight = InitLCDHeight();

        public static int LCDWidth = InitLCDWidth();
        
          
        private static Dictionary<string, string> diaryStickerList = InitDiarySticker();

        public static int InitLCDHeight()
        { 
            int _LCDHeight = 0;
            return _LCDHeight;
        }

        public static int InitLCDWidth()
        {            
            int _LCDWidth = 0;
            return _LCDWidth;
        }

        private static Dictionary<string, string> InitDiarySticker()
        {
            Dictionary<String, String> _diaryStickerList = new Dictionary<string, string>();
          
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 30; j++)
                {                          
                    if (i == 7 && j == 19) break;

                    string key = string.Format("MYDIARY0{0}", ((i * 30) + j).ToString("000"));

                    string category = string.Format("addition_0{0}_{1}.png", (i + 1).ToString(), (j + 1).ToString("00"));

                    _diaryStickerList.Add(key, category);
                }
            }

            // Appends keys 229 through 265, so MYDIARY0229 maps to 68pixel_0001.png and
            // MYDIARY0265 to 68pixel_0037.png; the first loop has already used 000 to 228.
            for (int i = 229; i < 266; i++)
            {
                string key = string.Empty;
                string category = string.Empty;
                key = string.Format("MYDIARY0{0}", i.ToString("000"));
                category = string.Format("68pixel_00{0}.png", (i - 228).ToString("00"));
                _diaryStickerList.Add(key, category);
            }

            return _diaryStickerList;
        }





        /// <summary>
        /// Returns an empty string for an unknown code; a null IconType makes ContainsKey throw.
        /// </summary>
        public static string GetSticker(string IconType)
        {
            string sticker = string.Empty;
            if (diaryStickerList.ContainsKey(IconType))
            {
                sticker = diaryStickerList[IconType];
            }
            return sticker;
        }

    }
}

/*
 * Keeps a phone's color tables and sticker maps and turns stored codes into WPF brushes and
 * sticker file names. The constructor builds two dictionaries from "MYDIARY0nnn" keys to PNG
 * names, which GetTodayIcon and GetSticker read. Text colors come from a built-in table indexed by
 * letter. Memo colors come from a table that stays null until InitColorTable, SetMemoColorTable or
 * the MemoBrush setter fills it, so the memo methods and Clone need one of those to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;


namespace CalleVex.Common.Data
{
    public class DiaryPhone
    {        
        /// <summary>
        /// GetTextColorBrush falls back to entry 0 for any code it cannot map; the 18 entries match
        /// letters 'A' through 'R'.
        /// </summary>
        private RGB[] TextBrushTable = new RGB[]
            {
                new RGB(0x00, 0x00, 0x00),
                new RGB(0xF7, 0x8F, 0x1E),
                new RGB(0xE3, 0x18, 0x36),
                new RGB(0xEC, 0x0B, 0x8D),
                new RGB(0x00, 0x7C, 0xC2),
                new RGB(0x48, 0xA9, 0x42),
                new RGB(0xFF, 0xF8, 0xB9),
                new RGB(0xFE, 0xDE, 0xBF),
                new RGB(0xF9, 0xBE, 0xC8),
                new RGB(0xEA, 0xBA, 0xFA),
                new RGB(0xB8, 0xDE, 0xEF),
                new RGB(0xCD, 0xE8, 0xCA),
                new RGB(0x6F, 0x12, 0x00),
                new RGB(0x00, 0x48, 0x12),
                new RGB(0x1E, 0x21, 0x71),
                new RGB(0x7F, 0x7F, 0x7F),
                new RGB(0xFF, 0xFF, 0xFF),
                new RGB(0xFF, 0xEE, 0x00)
            };
        private RGB[] MemoBrushTable = null;


        /// <summary>
        /// Keyed by "MYDIARY0" plus a three-digit number; the values are image file names.
        /// </summary>
        private Dictionary<string, string> todayStickerList = new Dictionary<string, string>();
        private Dictionary<string, string> diaryStickerList = new Dictionary<string, string>();

        public RGB[] TextBrush
        {
            get { return this.TextBrushTable; }
            set { this.TextBrushTable = value; }
        }

        public RGB[] MemoBrush
        {
            get { return this.MemoBrushTable; }
            set { this.MemoBrushTable = value; }
        }

        public DiaryPhone()
        {
            InitSticker();
        }

        public DiaryPhone(string ModelName)
        {
            InitSticker();
        }

        private void InitSticker()
        {
            InitTodaySticker();
            InitDiarySticker();
        }

        private void InitTodaySticker()
        {
            todayStickerList.Clear();

            // Fills keys 000 to 228 in eight groups of up to 30, where the last group stops after
            // 19 entries. Example: i = 2 and j = 4 give key MYDIARY0064 and file
            // addition_03_05.png.
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 30; j++)
                {
                    if (i == 7 && j == 19) break;

                    string key = string.Format("MYDIARY0{0}", ((i * 30) + j).ToString("000"));

                    string category = string.Format("addition_0{0}_{1}.png", (i + 1).ToString(), (j + 1).ToString("00"));

                    todayStickerList.Add(key, category);
                }
            }
        }

        private void InitDiarySticker()
        {
            diaryStickerList.Clear();

            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 30; j++)
                {
                    if (i == 7 && j == 19) break;

                    string key = string.Format("MYDIARY0{0}", ((i * 30) + j).ToString("000"));

                    string category = string.Format("addition_0{0}_{1}.png", (i + 1).ToString(), (j + 1).ToString("00"));

                    diaryStickerList.Add(key, category);
                }
            }

            // Adds keys 229 through 266, numbered from 01, so MYDIARY0229 maps to 68pixel_0001.png
            // and MYDIARY0266 to 68pixel_0038.png. Dictionary.Add throws on a repeated key, so
            // this range must stay clear of the first loop's 000 to 228.
            for (int i = 229; i < 267; i++)
            {
                string key = string.Empty;
                string category = string.Empty;
                key = string.Format("MYDIARY0{0}", i.ToString("000"));
                category = string.Format("68pixel_00{0}.png", (i - 228).ToString("00"));
                diaryStickerList.Add(key, category);
            }
        }

         public string GetTodayIcon(string modelName, string iconType)
        {
            string sticker = string.Empty;
            int iconNo = 0;
            // After "MYDIARY" is removed, the rest must be numeric or int.Parse throws; for
            // example, "MYDIARY0064" parses to 64.
            iconNo = int.Parse(iconType.Replace("MYDIARY", ""));

            // For any model name other than this one, the number is shifted past three slots. Each
            // test sees the value already shifted, so 153 becomes 154, and 206 becomes 207, then
            // 208, then 209.
            if (modelName != "SHW-A170S")
            {
                if (iconNo >= 153) iconNo = iconNo + 1;
                if (iconNo >= 155) iconNo = iconNo + 1;
                if (iconNo >= 208) iconNo = iconNo + 1;
            }

            iconType = string.Format("MYDIARY0{0}", iconNo.ToString("000"));

            // A number above 228 after shifting has no entry in the today map and yields an empty
            // string.
            if (todayStickerList.ContainsKey(iconType))
            {
                sticker = todayStickerList[iconType];
            }

            return sticker;
        }

        public string GetSticker(string iconType)
        {
            string sticker = string.Empty;
            if (diaryStickerList.ContainsKey(iconType))
            {
                sticker = diaryStickerList[iconType];
            }
            return sticker;
        }


        public Brush GetTextColorBrush(string colors,int i)
        {
            int c =0;
            // c stays 0 when colors is null or i falls outside it, so those cases get entry 0.
            // Letters map by subtracting 'A' (65): 'C' gives 2. A character below 'A' or past 'R'
            // also falls through to entry 0.
            if(colors != null&& i>=0 && i< colors.Length)
                c = (int)colors[i] -65;
            
                if(c>=0 && c < this.TextBrushTable.Length)
                    return (new System.Windows.Media.SolidColorBrush(
                                            System.Windows.Media.Color.FromRgb(TextBrushTable[c].r,
                                                                                      TextBrushTable[c].g,
                                                                                       TextBrushTable[c].b)));
             return (new System.Windows.Media.SolidColorBrush(
                                            System.Windows.Media.Color.FromRgb(TextBrushTable[0].r,
                                                                                      TextBrushTable[0].g,
                                                                                       TextBrushTable[0].b)));
        }

        public Brush GetTextMemoColorBrush(int i)
        {

            // The bound is checked against MemoBrushTable and, like GetMemoColorBrush, i selects
            // entry i - 1.
            if (i >= 1 && i <= this.MemoBrushTable.Length)
                return (new System.Windows.Media.SolidColorBrush(
                                            System.Windows.Media.Color.FromRgb(MemoBrushTable[(i - 1)].r,
                                                                                      MemoBrushTable[(i - 1)].g,
                                                                                       MemoBrushTable[(i - 1)].b)));
            // An out-of-range i falls back to the first memo entry rather than null, unlike
            // GetMemoColorBrush.
            return (new System.Windows.Media.SolidColorBrush(
                                            System.Windows.Media.Color.FromRgb(MemoBrushTable[0].r,
                                                                                    MemoBrushTable[0].g,
                                                                                     MemoBrushTable[0].b)));
        }

        /// <summary>
        /// i is 1-based: 1 selects MemoBrushTable[0], while 0, negatives or values past the length
        /// return null.
        /// </summary>
        public Brush GetMemoColorBrush(int i)
        {
            if (i >= 1 && i <= this.MemoBrushTable.Length)
                return (new System.Windows.Media.SolidColorBrush(
                                            System.Windows.Media.Color.FromRgb(MemoBrushTable[(i - 1)].r,
                                                                                      MemoBrushTable[(i - 1)].g,
                                                                                       MemoBrushTable[(i - 1)].b)));

            return null;
        }

        public void InitColorTable()
        {
            RGB[] memoBrush = new RGB[]
            {
                new RGB(0xFF, 0xEE, 0x00),
                new RGB(0xF7, 0x8F, 0x1E),
                new RGB(0xE3, 0x18, 0x36),
                new RGB(0xEC, 0x0B, 0x8D),
                new RGB(0x00, 0x7C, 0xC2),
                new RGB(0x48, 0xA9, 0x42),
                new RGB(0xFF, 0xF8, 0xB9),
                new RGB(0xFE, 0xDE, 0xBF),
                new RGB(0xF9, 0xBE, 0xC8),
                new RGB(0xEA, 0xBA, 0xFA),
                new RGB(0xB8, 0xDE, 0xEF),
                new RGB(0xCD, 0xE8, 0xCA),
                new RGB(0x6F, 0x12, 0x00),
                new RGB(0x00, 0x48, 0x12),
                new RGB(0x1E, 0x21, 0x71),
                new RGB(0x7F, 0x7F, 0x7F),
                new RGB(0xFF, 0xFF, 0xFF),
                new RGB(0x00, 0x00, 0x00)
            };

            this.MemoBrushTable = memoBrush;
        }

        /// <summary>
        /// ToArray copies the list, so later changes to the list do not reach the memo table.
        /// </summary>
        public void SetMemoColorTable(List<RGB> temp) {
            this.MemoBrushTable = temp.ToArray();
        }


        /// <summary>
        /// MemberwiseClone leaves the sticker dictionaries shared with the original. The two color
        /// arrays are copied, so replacing an entry in one phone's table leaves the other's
        /// untouched, though the RGB objects themselves stay shared. MemoBrushTable must be set
        /// first or its Clone call throws.
        /// </summary>
        public Object Clone()
        {
            DiaryPhone tempPhone = new DiaryPhone("");
            tempPhone = this.MemberwiseClone() as DiaryPhone;

            tempPhone.TextBrushTable = this.TextBrushTable.Clone() as RGB[];
            tempPhone.MemoBrushTable = this.MemoBrushTable.Clone() as RGB[];

            return tempPhone;
        }
    }
}

/*
 * Reads the file size from a DIDL-Lite XML string by plain text search, once, inside the
 * constructor. SIZE then returns the value it parsed, or 0 when the text does not start with
 * "<DIDL-Lite", has no size attribute, or fails to parse. Parse errors are logged and never reach
 * the caller.
 */
using System;

namespace CalleVex.Widget.DLNA.Util
{
    /// <summary>
    /// DIDL-Lite 內容解析
    /// </summary>
    public class DIDL
    {
        private string xmlContents = "";
        private long size = 0L;

        /// <summary>
        /// 檔案大小
        /// </summary>
        public long SIZE
        {
            get
            {
                return size;
            }
        }

        public DIDL(string contents)
        {
            xmlContents = contents;
            parse();
        }

        #region 解析內容
        private void parse()
        {
            try
            {
                if (!xmlContents.StartsWith("<DIDL-Lite"))
                {
                    Global.DebugLog("Non DIDL file");
                    return;
                }

                string sizeKey = "size=\"";
                // Only the first size=" in the text is used; it cannot sit at index 0 because the
                // text starts with "<DIDL-Lite".
                int keyIndex = xmlContents.IndexOf(sizeKey);
                if (keyIndex > 0)
                {
                    int valueStart = keyIndex + sizeKey.Length;
                    int valueEnd = xmlContents.IndexOf("\"", valueStart);
                    // For ...size="1048576"..., valueStart points just past the opening quote and
                    // valueEnd at the closing one, so sizeText is "1048576"; a missing closing
                    // quote makes valueEnd -1 and Substring throws, leaving size at 0.
                    string sizeText = xmlContents.Substring(valueStart, valueEnd - valueStart);
                    Global.DebugLog("size:" + sizeText);
                    // size is assigned only after Parse succeeds, so non-numeric text leaves it at
                    // 0.
                    size = long.Parse(sizeText);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }
        #endregion
    }
}

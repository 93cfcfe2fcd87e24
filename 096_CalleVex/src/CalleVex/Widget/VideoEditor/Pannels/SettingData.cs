/*
 * Holds one set of video export options as public fields, starting from the defaults in Init, and
 * moves them between callers and the current user's registry. SetData with arguments overwrites
 * every field. SetData without arguments resets to the defaults and then overlays each value found
 * under the widget's key, so absent values keep their defaults. SaveData writes every field back,
 * but only when the key already exists, because it opens the key rather than creating it.
 */
using System;
using Microsoft.Win32;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    /// <summary>
    /// 사용자가 Setting을 하였을 때 저장하게 되는 data
    /// 비율, quality, 이미지 재생시간, 전환효과 재생시간, 출력포멧, 압축율 , 초당 재생
    /// 프레임률, 출력 사이즈에서 사용자 입력 창이 보이는지 여부, 출력사이즈의 width,
    /// 출력사이즈의 height로 이루어져 있다.
    /// </summary>
    public class SettingData
    {
        /// <summary>
        /// Index in the ratio list; the settings panel maps 0, 1 and 2 to its fill, actual and full
        /// samples.
        /// </summary>
        public int nRatio;
        /// <summary>
        /// Position in the quality list.
        /// </summary>
        public int nQuality;
        public bool bFlipVertical;
        /// <summary>
        /// Picture and transition durations in the units of the panel's duration controls.
        /// </summary>
        public long lPictureDuration;
        public long lTransitionDuration;
        public string strOutFormat;
        /// <summary>
        /// Bitrate number taken from list items such as "1024 kbps".
        /// </summary>
        public long lPreset;
        public long lFPS;
        /// <summary>
        /// True when width and height come from the typed text boxes instead of a listed size.
        /// </summary>
        public bool bCustom;
        public int nOutWidth;
        public int nOutHeight;

        public SettingData()
        {
            Init();
        }
        /// <summary>
        /// default 들을 초기화 한다.
        /// </summary>
        public void Init()
        {
            nRatio = 0;
            nQuality = 0;
            bFlipVertical = false;
            lPictureDuration = 5;
            lTransitionDuration = 1;
            strOutFormat = "AVI";
            lPreset = 1024;
            lFPS = 30;
            bCustom = false;
            nOutWidth = 400;
            nOutHeight = 300;

        }
        /// <summary>
        /// 설정 값을 지정한다.
        /// </summary>
        public void SetData(int nRat, int nQaul, bool bVFlip, long lPDuration, long lTDuration, string strFormat, long lBPS, long lFrameRate, bool bCus,
                                int nWidth, int nHeight)
        {
            nRatio = nRat;
            nQuality = nQaul;
            bFlipVertical = bVFlip;
            lPictureDuration = lPDuration;
            lTransitionDuration = lTDuration;
            strOutFormat = strFormat;
            lPreset = lBPS;
            lFPS = lFrameRate;
            bCustom = bCus;
            nOutWidth = nWidth;
            nOutHeight = nHeight;
        }
        /// <summary>
        /// 저장된 데이터를 읽어들인다.
        /// </summary>
        public void SetData()
        {
            // Resets first, so a missing key, or a missing value within it, falls back to the
            // defaults rather than to values held before.
            Init();
            RegistryKey oReg = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.VideoEditor.VideoEditorWidget");
            if (oReg != null)
            {
                object value;
                // Int32 fields come back as DWORD integers, while longs and bools were stored as
                // text by SaveData; Convert handles both forms, turning "True" into true and
                // "1024" into 1024.
                value = oReg.GetValue("Setting_ImageRatio");
                if (value != null)
                {
                    nRatio = Convert.ToInt32(value);
                }

                value = oReg.GetValue("Setting_FlipVertical");
                if (value != null)
                {
                    bFlipVertical = Convert.ToBoolean(value);
                }

                value = oReg.GetValue("Setting_Quality");
                if (value != null)
                {
                    nQuality = Convert.ToInt32(value);
                }

                value = oReg.GetValue("Setting_PictureDuration");
                if (value != null)
                {
                    lPictureDuration = Convert.ToInt64(value);
                }

                value = oReg.GetValue("Setting_TransitionDuration");
                if (value != null)
                {
                    lTransitionDuration = Convert.ToInt64(value);
                }

                value = oReg.GetValue("Setting_OutputFormat");
                if (value != null)
                {
                    strOutFormat = value.ToString();
                }

                value = oReg.GetValue("Setting_Preset");
                if (value != null)
                {
                    lPreset = Convert.ToInt64(value);
                }

                value = oReg.GetValue("Setting_FPS");
                if (value != null)
                {
                    lFPS = Convert.ToInt64(value);
                }

                value = oReg.GetValue("Setting_Custom");
                if (value != null)
                {
                    bCustom = Convert.ToBoolean(value);
                }

                value = oReg.GetValue("Setting_FrameWidth");
                if (value != null)
                {
                    nOutWidth = Convert.ToInt32(value);
                }

                value = oReg.GetValue("Setting_FrameHeight");
                if (value != null)
                {
                    nOutHeight = Convert.ToInt32(value);
                }

            }
        }
        /// <summary>
        /// 설정 값을 저장한다.
        /// </summary>
        public void SaveData()
        {
            // Opened writable; a null result, as when the key is absent, means nothing is saved.
            RegistryKey oReg = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.VideoEditor.VideoEditorWidget", true);
            if (oReg != null)
            {
                // SetValue stores the Int32 fields as DWORD values and the long, bool and string
                // fields as text, which SetData reads back through Convert.
                oReg.SetValue("Setting_ImageRatio", nRatio);
                oReg.SetValue("Setting_Quality", nQuality);
                oReg.SetValue("Setting_FlipVertical", bFlipVertical);
                oReg.SetValue("Setting_PictureDuration", lPictureDuration);
                oReg.SetValue("Setting_TransitionDuration", lTransitionDuration);
                oReg.SetValue("Setting_OutputFormat", strOutFormat);
                oReg.SetValue("Setting_Preset", lPreset);
                oReg.SetValue("Setting_FPS", lFPS);
                oReg.SetValue("Setting_Custom", bCustom);
                oReg.SetValue("Setting_FrameWidth", nOutWidth);
                oReg.SetValue("Setting_FrameHeight", nOutHeight);
            }
        }

    }
}

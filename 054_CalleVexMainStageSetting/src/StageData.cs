/*
 * Plain holder for the stage's basic display settings: the selected font color, background color
 * and background image indices, the image fill type, and whether each of the three is in use. The
 * properties store and return values unchanged, with no range checks, so whether an index is valid
 * is left to the code that reads it.
 */
using CalleVex.Media;

using CalleVex.Common.Util;

namespace CalleVex.MainStage.Setting
{
    /// <summary>
    /// 기본 설정 정보
    /// </summary>
    public class StageData
    {
        /// <summary>
        /// The indices start at 0 when an object is created, and the use flags start false.
        /// </summary>
        private int _nColorSelIndex;
        private int _nBackColorSelIndex;
        private int _nImageSelIndex;
        private RegistryManager.SettingImageFillType _imageFilltype;
        private bool _bIsUsingFontColor;
        private bool _bIsUsingBackColor;
        private bool _bIsUsingBackImage;

        public int SelectedColorIndex
        {
            get { return _nColorSelIndex; }
            set { _nColorSelIndex = value; }
        }

        public int SelectedBackColorIndex
        {
            get { return _nBackColorSelIndex; }
            set { _nBackColorSelIndex = value; }
        }

        public int SelectedImageIndex
        {
            get { return _nImageSelIndex; }
            set { _nImageSelIndex = value; }
        }

        public RegistryManager.SettingImageFillType ImageFillType
        {
            get { return _imageFilltype; }
            set { _imageFilltype = value; }
        }

        public bool UseFontColor
        {
            get { return _bIsUsingFontColor; }
            set { _bIsUsingFontColor = value; }
        }
        public bool UseBackColor
        {
            get { return _bIsUsingBackColor; }
            set { _bIsUsingBackColor = value; }
        }
        public bool UseBackImage
        {
            get { return _bIsUsingBackImage; }
            set { _bIsUsingBackImage = value; }
        }
    }
}

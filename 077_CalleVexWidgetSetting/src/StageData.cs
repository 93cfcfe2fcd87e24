/*
 * Holds one stage's appearance choices as plain values. These are selected indexes for font
 * colour, background colour and background image, an image fill type, and three flags for whether
 * each is used. Setters store any int or bool as given, with no range check or change
 * notification.
 */
using CalleVex.UI;
using System.Windows.Controls;

namespace CalleVex.Widget.Setting
{
    public class StageData
    {
        /// <summary>
        /// The indexes and fill type start at 0 and every Use flag at false, so a new instance has
        /// no option switched on.
        /// </summary>
        private int _nColorSelIndex = 0;
        private int _nBackColorSelIndex = 0;
        private int _nImageSelIndex = 0;
        private int _nImageFilltype = 0;

        private bool _bIsUsingFontColor = false;
        private bool _bIsUsingBackColor = false;
        private bool _bIsUsingBackImage = false;

        public int SelectedColorIndex
        {
            get
            {
                return _nColorSelIndex;
            }
            set
            {
                _nColorSelIndex = value;
            }
        }

        public int SelectedBackColorIndex
        {
            get
            {
                return _nBackColorSelIndex;
            }
            set
            {
                _nBackColorSelIndex = value;
            }
        }

        public int SelectedImageIndex
        {
            get
            {
                return _nImageSelIndex;
            }
            set
            {
                _nImageSelIndex = value;
            }
        }

        /// <summary>
        /// Kept as a bare int; the meaning of each number is left to the code that reads it.
        /// </summary>
        public int ImageFillType
        {
            set
            {
                _nImageFilltype = value;
            }
            get
            {
                return _nImageFilltype;
            }
        }


        public bool UseFontColor
        {
            set
            {
                _bIsUsingFontColor = value;
            }
            get
            {
                return _bIsUsingFontColor;
            }
        }

        public bool UseBackColor
        {
            set
            {
                _bIsUsingBackColor = value;
            }

            get
            {
                return _bIsUsingBackColor;
            }
        }
        
        public bool UseBackImage
        {
            set
            {
                _bIsUsingBackImage = value;
            }
            get
            {
                return _bIsUsingBackImage;
            }
        }
      
    }
}

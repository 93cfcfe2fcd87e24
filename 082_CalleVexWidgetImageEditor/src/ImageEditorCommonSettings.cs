/*
 * Process-wide shared editor state: two fixed layout values, 15 and 2, plus the currently selected
 * edit and a saved flag that any code can read or overwrite.
 */
using CalleVex.Services;
using CalleVex.Widget.ImageEditor.CustomControl;
namespace CalleVex.Widget.ImageEditor
{
    public static class ImageEditorCommonSettings
    {
        private static bool _isSaved;

        #region Properties
        public static double SizeInfoFontSize { get { return 15; } }

        public static double BouncingBoxBorderThickness { get { return 2; } }

        public static IApplyCancel CurrentSelectedEdit { get; set; }

        public static bool IsSaved
        {

            get { return _isSaved; }

            set
            {
                _isSaved = value;
            }
        }
        #endregion
    }
}

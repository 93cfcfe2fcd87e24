/*
 * Provides the settings page for the image viewer's slide show. It fills four combo boxes with
 * localized choices for repeat, transition animation, slide length and auto-rotate, loads their
 * selection from the registry and writes it back. Both directions go through RegistryManager under
 * one fixed key and depend on the item order set in the constructor: reading maps each stored enum
 * value to an index, while writing casts the index back to the enum. ReadFromRegistry needs the
 * combo boxes filled first, so it runs after construction.
 */
namespace CalleVex.Widget
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media.Animation;
    using CalleVex.Common.Util;
    using Common.Resources;

    public partial class ViewerSettingSlideShow : Page
    {
        #region Singleton

        private static ViewerSettingSlideShow _instance;
        /// <summary>
        /// The getter lazily creates a page on first read. The setter and the constructor can both
        /// replace it, so Instance refers to the most recently created or assigned page.
        /// </summary>
        public static ViewerSettingSlideShow Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ViewerSettingSlideShow();
                }

                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        #endregion

        /// <summary>
        /// Every registry read and write on this page uses this key, so both directions share one
        /// location.
        /// </summary>
        private readonly string _RegistryKey = @"\Widgets\CalleVex.Widget.ImageViewer.ImageViewerWidget";
        public ViewerSettingSlideShow()
        {
            // InitializeComponent creates the named combo boxes, so the Items calls below must
            // come after it.
            this.InitializeComponent();

            // Insert code required on object creation below this point.
            ui_cbbRepeat.Items.Clear();
            // Item positions matter here: index 0 is Stop and 1 is Play in both ReadFromRegistry
            // and WriteToRegistry.
            ui_cbbRepeat.Items.Add(Res.IVW_SlideShowRepeat1);
            ui_cbbRepeat.Items.Add(Res.IVW_SlideShowRepeat2);

            ui_cbbAnimation.Items.Clear();
            // The nine entries line up in order with FadeInFadeOut, Accordion, BarWipe, Deal,
            // Dissolve, Peek, Pico, Structure and Wipe, as mapped in ReadFromRegistry.
            ui_cbbAnimation.Items.Add(Res.IVW_SlideShowAnimation1);
            ui_cbbAnimation.Items.Add(Res.IVW_SlideShowAnimation2);
            ui_cbbAnimation.Items.Add(Res.IVW_SlideShowAnimation3);
            ui_cbbAnimation.Items.Add(Res.IVW_SlideShowAnimation4);
            ui_cbbAnimation.Items.Add(Res.IVW_SlideShowAnimation5);
            ui_cbbAnimation.Items.Add(Res.IVW_SlideShowAnimation6);
            ui_cbbAnimation.Items.Add(Res.IVW_SlideShowAnimation7);
            ui_cbbAnimation.Items.Add(Res.IVW_SlideShowAnimation8);
            ui_cbbAnimation.Items.Add(Res.IVW_SlideShowAnimation9);

            ui_cbbLength.Items.Clear();
            // Indexes 0 to 3 stand for the 5, 10, 15 and 20 second intervals.
            ui_cbbLength.Items.Add(Res.IVW_SlideShowLength1);
            ui_cbbLength.Items.Add(Res.IVW_SlideShowLength2);
            ui_cbbLength.Items.Add(Res.IVW_SlideShowLength3);
            ui_cbbLength.Items.Add(Res.IVW_SlideShowLength4);

            ui_cbbRotate.Items.Clear();
            // Index 0 means auto-rotate is enabled and 1 means it is disabled.
            ui_cbbRotate.Items.Add(Res.IVW_SlideShowAutoRotate1);
            ui_cbbRotate.Items.Add(Res.IVW_SlideShowAutoRotate2);

            // Because of this line, a page created directly with new also becomes Instance,
            // replacing any earlier one.
            _instance = this;
        }

        /// <summary>
        /// 從Registry讀取Runtime的設定資料
        /// </summary>
        public void ReadFromRegistry()
        {
            // A stored value that matches no case leaves the current selection untouched, which is
            // -1 on a fresh page.
            switch (RegistryManager.GetSlideShowRepeat(_RegistryKey))
            {
                case RegistryManager.SlideShowRepeat.Stop:
                    ui_cbbRepeat.SelectedIndex = 0;
                    break;

                case RegistryManager.SlideShowRepeat.Play:
                    ui_cbbRepeat.SelectedIndex = 1;
                    break;
            }

            switch (RegistryManager.GetSlideShowAnimtype(_RegistryKey))
            {
                case RegistryManager.SlideShowAnimType.FadeInFadeOut:
                    ui_cbbAnimation.SelectedIndex = 0;
                    break;
                case RegistryManager.SlideShowAnimType.Accordion:
                    ui_cbbAnimation.SelectedIndex = 1;
                    break;
                case RegistryManager.SlideShowAnimType.BarWipe:
                    ui_cbbAnimation.SelectedIndex = 2;
                    break;
                case RegistryManager.SlideShowAnimType.Deal:
                    ui_cbbAnimation.SelectedIndex = 3;
                    break;
                case RegistryManager.SlideShowAnimType.Dissolve:
                    ui_cbbAnimation.SelectedIndex = 4;
                    break;
                case RegistryManager.SlideShowAnimType.Peek:
                    ui_cbbAnimation.SelectedIndex = 5;
                    break;
                case RegistryManager.SlideShowAnimType.Pico:
                    ui_cbbAnimation.SelectedIndex = 6;
                    break;
                case RegistryManager.SlideShowAnimType.Structure:
                    ui_cbbAnimation.SelectedIndex = 7;
                    break;
                case RegistryManager.SlideShowAnimType.Wipe:
                    ui_cbbAnimation.SelectedIndex = 8;
                    break;
            }

            switch (RegistryManager.GetSlideShowAnimInterval(_RegistryKey))
            {
                case RegistryManager.SlideShowAnimInterval._5sec:
                    ui_cbbLength.SelectedIndex = 0;
                    break;
                case RegistryManager.SlideShowAnimInterval._10sec:
                    ui_cbbLength.SelectedIndex = 1;
                    break;
                case RegistryManager.SlideShowAnimInterval._15sec:
                    ui_cbbLength.SelectedIndex = 2;
                    break;
                case RegistryManager.SlideShowAnimInterval._20sec:
                    ui_cbbLength.SelectedIndex = 3;
                    break;
            }

            switch (RegistryManager.GetSlideShowAutoRotate(_RegistryKey))
            {
                case RegistryManager.SlideShowImageAutoRotate._Enable:
                    ui_cbbRotate.SelectedIndex = 0;
                    break;

                case RegistryManager.SlideShowImageAutoRotate._Disable:
                    ui_cbbRotate.SelectedIndex = 1;
                    break;
            }
        }

        /// <summary>
        /// 將Widget的Settings存到Registry
        /// </summary>
        public void WriteToRegistry()
        {
            // An empty selection (-1) falls back to Play. Otherwise the index is cast straight to
            // the enum, so index 0 is saved as the member with value 0. This round-trips only if
            // the enum values equal the indexes used in ReadFromRegistry.
            if (ui_cbbRepeat.SelectedIndex == -1)
            {
                RegistryManager.SetSlideShowRepeat(_RegistryKey, RegistryManager.SlideShowRepeat.Play);
            }
            else
            {
                RegistryManager.SetSlideShowRepeat(_RegistryKey, (RegistryManager.SlideShowRepeat)ui_cbbRepeat.SelectedIndex);
            }

            if (ui_cbbAnimation.SelectedIndex == -1)
            {
                RegistryManager.SetSlideShowAnimtype(_RegistryKey, RegistryManager.SlideShowAnimType.FadeInFadeOut);
            }
            else
            {
                RegistryManager.SetSlideShowAnimtype(_RegistryKey, (RegistryManager.SlideShowAnimType)ui_cbbAnimation.SelectedIndex);
            }

            // The defaults differ per setting: with no length chosen, 10 seconds is stored, and
            // with no rotate choice, disabled is stored.
            if (ui_cbbLength.SelectedIndex == -1)
            {
                RegistryManager.SetSlideShowAnimInterval(_RegistryKey, RegistryManager.SlideShowAnimInterval._10sec);
            }
            else
            {
                RegistryManager.SetSlideShowAnimInterval(_RegistryKey, (RegistryManager.SlideShowAnimInterval)ui_cbbLength.SelectedIndex);
            }

            if (ui_cbbRotate.SelectedIndex == -1)
            {
                RegistryManager.SetSlideShowAutoRotate(_RegistryKey, RegistryManager.SlideShowImageAutoRotate._Disable);
            }
            else
            {
                RegistryManager.SetSlideShowAutoRotate(_RegistryKey, (RegistryManager.SlideShowImageAutoRotate)ui_cbbRotate.SelectedIndex);
            }
        }
    }
}

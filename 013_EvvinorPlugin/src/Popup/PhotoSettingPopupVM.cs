using Kies.MVVM;
using Kies.Plugin.Properties;

namespace Kies.Plugin.Popup
{
    /// <summary>
    /// The slide show settings while the settings popup is open; Apply writes them to the
    /// photo manager's settings.
    /// </summary>
    public class PhotoSettingPopupVM : ViewModelBase
    {
        public PhotoSettingPopupVM()
        {
            AnimationInterval = Settings.Default.SlideShowAnimationInterval;
            AnimationType = Settings.Default.SlideShowAnimationType;
            IsRepeat = Settings.Default.SlideShowIsRepeat != 0;
        }

        public int AnimationInterval { get; set; }

        public int AnimationType { get; set; }

        public bool IsRepeat { get; set; }

        public void Apply()
        {
            Settings.Default.SlideShowAnimationInterval = AnimationInterval;
            Settings.Default.SlideShowAnimationType = AnimationType;
            Settings.Default.SlideShowIsRepeat = IsRepeat ? 1 : 0;
        }
    }
}

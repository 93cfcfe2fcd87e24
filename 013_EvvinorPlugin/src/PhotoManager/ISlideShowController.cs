using Kies.Interface.Multimedia.Imaging;
using System.Windows.Media.Imaging;

namespace Kies.Plugin.PhotoManager
{
    public delegate void DoSlideShowEventHandler(ISlideShowController sender, IImageHelper helper, string imagePath, int animationType, Rotation rotation);

    public delegate void LoadToMainEventHandler(ISlideShowController sender, IImageHelper helper, string imagePath, Rotation rotation);

    /// <summary>
    /// What the slide show view listens to: the next photo with its animation, a photo shown at
    /// once, and the close of the show.
    /// </summary>
    public interface ISlideShowController
    {
        event DoSlideShowEventHandler DoSlideShow;
        event LoadToMainEventHandler LoadToMain;
    }
}

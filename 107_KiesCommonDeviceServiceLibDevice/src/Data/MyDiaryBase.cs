/*
 * Holds one constant, a WPF pack URI naming an image resource inside a component assembly.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// MyDiary소속
    /// </summary>
    public class MyDiaryBase
    {
        public const string DefaultImagePath = "pack://application:,,,/CalleVex.Widget.MyDiary;component/images/ImageEmpty.png";
    }
}

/*
 * Holds up to four screenshot image addresses, each paired with a same-numbered field whose name
 * ends in b.
 */
namespace Kies.Plugin.AStore.Models
{
    public class ScreenShot : AStoreModelBase
    {
        public string Img1 { get; set; }
        public string Img2 { get; set; }
        public string Img3 { get; set; }
        public string Img4 { get; set; }
        public string Img1b { get; set; }
        public string Img2b { get; set; }
        public string Img3b { get; set; }
        public string Img4b { get; set; }
    }
}

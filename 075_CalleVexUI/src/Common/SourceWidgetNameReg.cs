/*
 * Groups eight public string constants whose values equal their names, giving one spelling for
 * each source widget identifier. Const values are compiled into the assemblies that use them, so
 * changing one requires rebuilding those assemblies.
 */
namespace CalleVex.UI.Common
{
    public class SourceWidgetNameReg
    {
        public const string PhotoManager = "PhotoManager";
        public const string VideoManager = "VideoManager";
        public const string MyComputer = "MyComputer";
        public const string DeviceBrowser = "DeviceBrowser";
        public const string ImageViewer = "ImageViewer";
        public const string MusicManager = "MusicManager";
        public const string MusicPlayerTempList = "MusicPlayerTempList";
        public const string MusicPlayerAlbum = "MusicPlayerAlbum";    
    }
}

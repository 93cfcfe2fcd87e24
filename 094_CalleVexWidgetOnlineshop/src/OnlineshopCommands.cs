/*
 * Static RoutedCommand instances shared across the shop UI, so views and handlers refer to the
 * same objects. Five commands name OnlineshopMainWindow as their owner type, and one names
 * MusicDownload. The string passed to each is only the command's name.
 */
using System.Windows.Input;

using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using System.Windows.Controls;
using CalleVex.UI.Common;

namespace CalleVex.Widget.Onlineshop
{
    public class OnlineshopCommands
    {
        public static RoutedCommand downloadAlbum = new RoutedCommand("DownloadAlbum", typeof(OnlineshopMainWindow));
        public static RoutedCommand downloadContent = new RoutedCommand("DownloadContent", typeof(OnlineshopMainWindow));
        public static RoutedCommand downloadMultiSelectedContent = new RoutedCommand("DownloadMultiSelectedContent", typeof(OnlineshopMainWindow));
        public static RoutedCommand goToPage = new RoutedCommand("GoToPage", typeof(OnlineshopMainWindow));
        public static RoutedCommand multiParameter = new RoutedCommand("MultiParameter", typeof(OnlineshopMainWindow));
        /// <summary>
        /// Unlike the others, this command is owned by MusicDownload.
        /// </summary>
        public static RoutedCommand deleteSongItem = new RoutedCommand("DeleteSongItem", typeof(MusicDownload));
    }
}

/*
 * Extends ListView for music items held as XML elements. A double-click on a selected element that
 * has a StreamingUrl attribute raises a "Playback" store event carrying that URL. Each
 * right-button press installs a fresh one-item context menu whose Click goes to PlaySong.
 */
#pragma warning disable 1591

namespace StoreUI_ko_KR
{
    using System.Windows;
    using System.Windows.Controls;

    using System.Windows.Media.Animation;
    using System.Windows.Input;

    using System.Xml;

    using Common;
    using CalleVex.UI.Controls;

    public class MusicList : ListView
    {
        public MusicList() 
        {
            this.PreviewMouseRightButtonDown += new MouseButtonEventHandler(list_PreviewMouseRightButtonDown);
            this.PreviewMouseDoubleClick += new MouseButtonEventHandler(MusicList_PreviewMouseDoubleClick);
        }

        /// <summary>
        /// Works on SelectedItem rather than on the row under the pointer, so it relies on the
        /// first click of the double-click having already selected the item. Items that are not
        /// XmlElement, or that lack StreamingUrl, are ignored without any event.
        /// </summary>
        private void MusicList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            XmlElement element = this.SelectedItem as XmlElement;

            if (element != null)
            {
                StoreEventArgs storeEvent = new StoreEventArgs();

                storeEvent.EventName = "Playback";
                XmlAttribute attr = element.Attributes["StreamingUrl"];
                if (attr != null)
                {
                    storeEvent.Param1           = attr.Value;
                    StoreUI.GenerateEvent(sender, storeEvent);
                }
            }
        }

        private void list_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContextMenu menu = new ContextMenu();

            MenuItem menuItem = new MenuItem();
            menuItem.Header = "재생";
            menuItem.Click += new RoutedEventHandler(PlaySong);
            menu.Items.Add(menuItem);

            this.ContextMenu = menu;
        }

        private void PlaySong(object sender, RoutedEventArgs args)
        {
        }
    }
}
#pragma warning restore 1591
